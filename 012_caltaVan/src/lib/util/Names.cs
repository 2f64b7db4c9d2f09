using System;
using System.Xml.Linq;

namespace lib.util
{
    /// <summary>
    /// Other names of an item by language, kept as XML whose elements are named by language, for
    /// example "&lt;names&gt;&lt;big5&gt;...&lt;/big5&gt;&lt;gb&gt;...&lt;/gb&gt;&lt;/names&gt;".
    /// </summary>
    public class Names
    {
        private readonly XElement root;

        /// <summary>Empty or unreadable XML holds no names.</summary>
        public Names(string a_xml)
        {
            if (Library.isEmpty(a_xml)) return;
            try
            {
                root = XElement.Parse(a_xml);
            }
            catch (System.Xml.XmlException)
            {
                root = null;
            }
        }

        /// <summary>The name in the language, or the default when that language has none.</summary>
        public string getName(string a_language, string a_default)
        {
            var name = root?.Element(a_language)?.Value;
            return Library.isEmpty(name) ? a_default : name;
        }
    }

    /// <summary>Reads a phone number into its country code and national number.</summary>
    [Serializable]
    public class Phone : obmeno.order.PhoneNumber
    {

        /// <summary>
        /// "+852 9123 4567" and "852-91234567" give country "852"; a number with no separator is
        /// all national.
        /// </summary>
        public static Phone parse(string a_number)
        {
            var phone = new Phone { country_no = string.Empty };
            var text = (a_number ?? string.Empty).Trim().TrimStart('+');
            int idx = text.IndexOfAny(new[] { '-', ' ' });
            if (idx > 0)
            {
                phone.country_no = text.Substring(0, idx);
                text = text.Substring(idx + 1);
            }
            phone.national_phone_no = text.Replace(" ", string.Empty).Replace("-", string.Empty);
            return phone;
        }
    }
}
