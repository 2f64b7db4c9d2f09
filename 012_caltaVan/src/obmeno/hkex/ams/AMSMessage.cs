using System;
using System.Text;

namespace obmeno.hkex.ams
{
    /// <summary>
    /// A gateway text message: a fixed header of message ID, sender ID and reference, then CRLF,
    /// the tag content and a closing "-". The raw bytes are kept as received and split into
    /// header and tag content the first time the content is needed.
    /// </summary>
    [Serializable]
    public class AMSMessage
    {
        private const string HeaderEnd = "\r\n";
        private const string MessageEnd = "-";

        public string msgID;
        public string senderID;
        public string msgRef;

        private string rawText;
        private string tagContent = string.Empty;
        private bool translated = true;

        protected void setRawData(byte[] a_data, int a_index, int a_count, Encoding a_encoding)
        {
            rawText = a_encoding.GetString(a_data, a_index, a_count);
            translated = false;
        }

        /// <summary>
        /// Takes the tag content out of the raw text: what follows the header's CRLF, less the
        /// closing "-". Raw text without CRLF has no tag content.
        /// </summary>
        protected void ensureTranslated()
        {
            if (translated) return;
            int start = rawText.IndexOf(HeaderEnd, StringComparison.Ordinal);
            string content = start < 0 ? string.Empty : rawText.Substring(start + HeaderEnd.Length);
            if (content.EndsWith(MessageEnd, StringComparison.Ordinal))
                content = content.Substring(0, content.Length - MessageEnd.Length);
            tagContent = content;
            translated = true;
        }

        protected string getTagContent()
        {
            ensureTranslated();
            return tagContent;
        }

        /// <summary>Pads with spaces on the right, or cuts, to the field's width.</summary>
        protected string padstring(string a_value, int a_length)
        {
            string value = a_value ?? string.Empty;
            return value.Length > a_length ? value.Substring(0, a_length) : value.PadRight(a_length);
        }

        public virtual byte[] toByteArray()
        {
            return Encoding.ASCII.GetBytes(padstring(msgID, 4) + padstring(senderID, 10) + padstring(msgRef, 8) + HeaderEnd + getTagContent() + MessageEnd);
        }
    }

    /// <summary>The order routing server's answer that came with a message.</summary>
    [Serializable]
    public class AMSMessageResponse
    {
    }
}
