using System;

namespace BaseUtils
{
    /// <summary>
    /// Marks a member that is not part of a message's binary layout: IOReady.SizeOf leaves it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class IOExcludeAttribute : Attribute
    {
    }
}
