/*
 * Holds one shared text fragment, " days ago ", padded with spaces.
 */
using System;


namespace CybeVio.Attribute
{
    public static class OldToRemoveValuesTimeMappingItem
    {
        internal const string StaticDaysAgo = " days ago ";
    }
}
