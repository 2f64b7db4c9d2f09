// Stands in for the Infragistics library: Infragistics.Shared (resource customizing).
using System.Collections.Generic;

namespace Infragistics.Shared
{
    /// <summary>Holds the strings a program puts in place of a library's own texts.</summary>
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void SetCustomizedString(string name, string value)
        {
            if (value == null) _strings.Remove(name);
            else _strings[name] = value;
        }

        public string GetCustomizedString(string name)
        {
            return _strings.TryGetValue(name, out var s) ? s : null;
        }
    }
}
