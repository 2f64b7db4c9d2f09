using System.Collections;

namespace obmeno.info
{
    /// <summary>
    /// The English message table: message key to text. It holds no texts of its own, so a key
    /// reads as itself (Library.msg returns the key), and the other language tables derive from
    /// it and fill in their texts.
    /// </summary>
    public class OBMENOMsg_eng : Hashtable
    {
        public OBMENOMsg_eng()
        {
        }
    }
}
