using System;

namespace RalvoLio.Models.OldFixXml
{
    /// <summary>
    /// One account offered to the user, as the back end sends it in XML. It shows (and sorts) as
    /// its account number, so a list of them can be bound and sorted as text.
    /// </summary>
    [Serializable()]
    public class AccountInformation : IComparable
    {
        public string Account;

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(Account, (obj as AccountInformation)?.Account);
        }

        public override string ToString()
        {
            return Account;
        }
    }

    [Serializable()]
    public class AccountList
    {
        /// <summary>
        /// Field name is the XML element name of the array.
        /// </summary>
        public AccountInformation[] accountInformation;
    }
}
