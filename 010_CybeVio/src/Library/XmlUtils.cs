/*
 * Answers whether a default exists for an indicator, and always answers false.
 */
using System.Collections.Concurrent;



  
namespace CybeVio.Library
{
    public static class XmlUtils
    {
        public static bool CheckIfDefaultForIndicatorExists(string Name)
        {
            return false;
           
        }
    }
}
