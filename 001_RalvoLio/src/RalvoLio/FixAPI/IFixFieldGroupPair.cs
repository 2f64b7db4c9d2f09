using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Interface for gui to a fix field pair
    /// </summary>
    public interface IFixFieldGroupPair
    {
        /// <summary>
        /// A field is keyed by tag plus group, so the same tag may appear in more than one
        /// repeating group.
        /// </summary>
        FixField Field { get; }
        int FieldId { get; }
        int GroupId { get; }

        string ToString();
        /// <summary>
        /// Is Equals to another fix field
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        bool Equals(object o);
        /// <summary>
        /// get HashCode for another fix field
        /// </summary>
        /// <returns></returns>
        int GetHashCode();
    }
}
