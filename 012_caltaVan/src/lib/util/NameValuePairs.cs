/*
 * Parses and rebuilds a '|'-separated list of name=value pairs held in an ordered list. Text read
 * by the constructor, edited through the indexer and written by ToString keeps the order in which
 * each name first appeared.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace lib.util
{
    /// <summary>
    /// "name=value" pairs joined by '|', as kept in remark columns, for example
    /// "price=12.5|qty=1000". A missing name reads as null.
    /// </summary>
    [Serializable]
    public class NameValuePairs
    {
        private const char PairDelimiter = '|';
        private const char ValueDelimiter = '=';
        /// <summary>
        /// A list rather than a dictionary, so ToString writes pairs in insertion order; every
        /// lookup scans it from the start.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

        public NameValuePairs()
        {
        }

        /// <summary>Text without '=' is skipped; a later pair of the same name wins.</summary>
        public NameValuePairs(string a_text)
        {
            if (Library.isEmpty(a_text)) return;
            foreach (var pair in a_text.Split(PairDelimiter))
            {
                int idx = pair.IndexOf(ValueDelimiter);
                // idx > 0 also drops a pair whose name is empty, such as "=5". Only the name is
                // trimmed, and the value keeps everything after the first '=', so " qty =10=2"
                // stores qty with value "10=2".
                if (idx > 0)
                    this[pair.Substring(0, idx).Trim()] = pair.Substring(idx + 1);
            }
        }

        public string this[string a_name]
        {
            get
            {
                // Names compare exactly and case-sensitively, and the getter does not trim, so a
                // lookup must use the trimmed name the constructor stored.
                int idx = pairs.FindIndex(p => p.Key == a_name);
                return idx >= 0 ? pairs[idx].Value : null;
            }
            set
            {
                int idx = pairs.FindIndex(p => p.Key == a_name);
                // Replacing in place keeps the pair's original position in the output.
                if (idx >= 0) pairs[idx] = new KeyValuePair<string, string>(a_name, value);
                else pairs.Add(new KeyValuePair<string, string>(a_name, value));
            }
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var pair in pairs)
            {
                // The delimiter goes before every pair but the first, so pairs qty=1 and px=2 give
                // "qty=1|px=2".
                if (text.Length > 0) text.Append(PairDelimiter);
                text.Append(pair.Key).Append(ValueDelimiter).Append(pair.Value);
            }
            return text.ToString();
        }
    }
}
