/*
 * Tags a class with a command string and an option string, both fixed at construction.
 */
using System;

namespace BaseClasses.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ParamToolCommandLineAttribute : Attribute
    {
        /// <summary>
        /// Omitting the option stores an empty string, not null.
        /// </summary>
        public ParamToolCommandLineAttribute(string command) : this(command, string.Empty) { }
        public ParamToolCommandLineAttribute(string command, string option)
        {
            this.Command = command;
            this.Option = option;
        }
        public string Command { get; private set; }
        public string Option { get; private set; }
    }
}
