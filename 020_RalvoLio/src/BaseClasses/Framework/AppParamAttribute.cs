using System;

namespace BaseClasses.Framework
{
    /// <summary>
    /// AllowMultiple lets one class carry one of these per parameter it accepts. Each instance
    /// describes a single parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AppParamAttribute : Attribute
    {
        /// <param name="paramName">Name of parameter</param>
        /// <param name="optional">Is param optional?</param>
        /// <param name="description">Description</param>
        public AppParamAttribute(string paramName, bool optional, string description) :
            this(paramName, optional, ParamType.String, description, string.Empty)
        {
        }
        /// <param name="paramName">Name of parameter</param>
        /// <param name="optional">Is param optional?</param>
        /// <param name="paramType">Type</param>
        /// <param name="description">Description</param>
        public AppParamAttribute(string paramName, bool optional, ParamType paramType, string description) :
            this(paramName, optional, paramType, description, string.Empty)
        {
        }
        /// <param name="paramName">Name of parameter</param>
        /// <param name="optional">Is param optional?</param>
        /// <param name="paramType">Type</param>
        /// <param name="description">Description</param>
        /// <param name="help">Help</param>
        public AppParamAttribute(string paramName, bool optional, ParamType paramType, string description, string help)
        {
            this.Name = paramName;
            this.Optional = optional;
            this.Type = paramType;
            this.Description = description;
            // The shorter constructors pass string.Empty here, so Help is never null unless null
            // is passed in. The three-argument form also defaults Type to ParamType.String.
            this.Help = help;
        }
        /// <summary>
        /// Name, Optional, Type, Description and Help are fixed by the constructor. Only DependsOn
        /// and Value can be set afterwards, as named arguments on the attribute.
        /// </summary>
        public string Name { get; private set; }
        public bool Optional { get; private set; }
        public ParamType Type { get; private set; }
        public string Description { get; private set; }
        public string Help { get; private set; }
        /// <summary>
        /// Left null unless set as a named argument. No constructor assigns it.
        /// </summary>
        public string DependsOn { get; set; }
        public string Value { get; set; }
    }
}
