// Stands in for the Infragistics library: Infragistics.Shared (resource customizing).
using System.Collections.Generic;

namespace Infragistics.Shared
{
    /// <summary>A part of a control that is found by its key.</summary>
    public abstract class KeyedSubObjectBase
    {
        public string Key { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>Holds the strings a program puts in place of a library's own texts.</summary>
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();


    }
}
