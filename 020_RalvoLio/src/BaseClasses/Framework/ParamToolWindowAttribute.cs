/*
 * Tags a class with a command and an option, both fixed at construction.
 */
using System;

namespace BaseClasses.Framework
{
    /// <summary>
    /// Without AllowMultiple, a class can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ParamToolWindowAttribute : Attribute
    {
        public ParamToolWindowAttribute(string command) : this(command, string.Empty) { }
        public ParamToolWindowAttribute(string command, string option)
        {
            this.Command = command;
            this.Option = option;
        }
        public string Command { get; private set; }
        public string Option { get; private set; }
    }
}
