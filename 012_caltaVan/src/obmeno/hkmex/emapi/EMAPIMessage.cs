/*
 * Builds and parses a text message made of a fixed 20-character header followed by a body of the
 * form ID=[tag=value|tag=value]. Parsing, through create or loadFromBytes, runs decodeHeader and
 * then decodeContent on the same buffer, filling the header fields and the tagValues dictionary
 * through the indexer. Serializing, through ToString or ToBytes, rebuilds the header from those
 * fields and measures the body that getTagContent produces. The length in the header and MsgSize
 * therefore both come from the same body text. Setting a tag to a value that Library.isEmpty
 * reports as empty removes the tag instead of storing it.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using lib.util;

namespace obmeno.hkmex.emapi
{
    public class EMAPIMessage
    {
        #region Constants
        protected const int HEADER_LEN = 20;
        protected const string MAGIC_SIGN_TAG = "XMMA";
        protected const string HEADER_VERSION_TAG = "10";
        protected const char BEGIN_ENCLOSE = '[';
        protected const char END_ENCLOSE = ']';
        protected const char TAG_SEPERATOR = '|';
        protected const char VALUE_SEPERATOR = '=';
        protected static Encoding DefaultEncoding = Encoding.ASCII;
        #endregion

        #region Public Properties
        /// <summary>
        /// Rebuilds the whole body on every read, so the size follows any tag added or removed
        /// since the last call.
        /// </summary>
        public int MsgSize
        {
            get
            {
                return getTagContent().Length;
            }
        }

        public string ClientTxRef { get; set; }

        public string MsgID { get; set; }

        public string this[string a_tag]
        {
            // Reads through the non-generic IDictionary view, which gives null for a missing tag
            // instead of throwing.
            get
            {
                return tagValues[a_tag] as string;
            }
            set
            {
                // Removing the tag here is what keeps empty pairs such as "x=" out of the body
                // built by getTagContent.
                if (Library.isEmpty(value))
                {
                    tagValues.Remove(a_tag);
                    return;
                }

                tagValues[a_tag] = value;
            }
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// Written as "Y" at header position 18 when true and as a space otherwise. decodeHeader
        /// sets it to true only for "Y".
        /// </summary>
        public bool compressed = false;
        #endregion

        #region Constructor

        public EMAPIMessage()
        {
        }

        public EMAPIMessage(string a_id)
        {
            this.MsgID = a_id;
        }

        #endregion

        #region Static
        public static EMAPIMessage create(byte[] a_data)
        {
            EMAPIMessage msg = new EMAPIMessage();
            msg.loadFromBytes(a_data);
            return msg;
        }

        public static EMAPIMessage create(string a_data)
        {
            EMAPIMessage msg = new EMAPIMessage();
            msg.loadFromBytes(Library.convertStringToByteArray(a_data));
            return msg;
        }
        #endregion

        #region Public Methods

        public void loadFromBytes(byte[] a_data)
        {
            decodeHeader(a_data);
            decodeContent(a_data);
        }

        public byte[] ToBytes()
        {
            ensureTranslated();
            return Library.convertStringToByteArray(this.ToString());
        }

        /// <summary>
        /// Header positions are: 0-3 magic sign, 4-5 version, 6-11 body length padded with zeros to
        /// six digits (an 8-character body gives "000008"), 12-15 ClientTxRef, 16 msgType, 17
        /// contentType, 18 compression flag, 19 contentFormat. The body starts at 20, and
        /// decodeHeader and decodeContent read these same offsets. Example: ClientTxRef "7" is
        /// written as "0007", and "123456" as "3456".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            string content = getTagContent();

            sb.Append(EMAPIMessage.MAGIC_SIGN_TAG);
            sb.Append(EMAPIMessage.HEADER_VERSION_TAG);
            sb.Append(padString(Library.toString(content.Length), 6, '0'));
            // A ClientTxRef longer than 4 characters is cut to its last 4 characters so every later
            // header field keeps its position.
            string txRef = padString(this.ClientTxRef, 4, '0');
            sb.Append(txRef.Substring(txRef.Length - 4));
            // msgType, contentType and contentFormat must each be exactly one character, or every
            // later position, including the body at 20, shifts.
            sb.Append(this.msgType);
            sb.Append(this.contentType);
            sb.Append((compressed ? "Y" : " "));
            sb.Append(this.contentFormat);
            sb.Append(content);

            return sb.ToString();
        }

        #endregion

        #region Protected Methods

        protected void ensureTranslated()
        {
        }

        /// <summary>
        /// A null input is treated as an empty string. PadLeft only lengthens, so text already at
        /// or beyond a_length comes back unchanged.
        /// </summary>
        public static string padString(string a_str, int a_length, char a_char)
        {
            return (a_str ?? "").PadLeft(a_length, a_char);
        }

        /// <summary>
        /// Joins the pairs with '|' and trims the trailing separator. Example: MsgID "AB" with tags
        /// x=1 and y=2 gives "AB=[x=1|y=2]" in the dictionary's enumeration order, and no tags give
        /// "AB=[]".
        /// </summary>
        protected string getTagContent()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.MsgID);
            sb.Append(VALUE_SEPERATOR);
            sb.Append(BEGIN_ENCLOSE);

            StringBuilder pairs = new StringBuilder();
            foreach (DictionaryEntry de in tagValues)
            {
                pairs.Append(de.Key.ToString());
                pairs.Append(VALUE_SEPERATOR);
                pairs.Append(de.Value.ToString());
                pairs.Append(TAG_SEPERATOR);
            }
            sb.Append(pairs.ToString().TrimEnd(TAG_SEPERATOR));
            sb.Append(END_ENCLOSE);
            return sb.ToString();
        }

        /// <summary>
        /// Checks only the minimum length, magic sign and version. The six-digit length field at
        /// 6-11 is checked later by decodeContent.
        /// </summary>
        private void decodeHeader(byte[] a_data)
        {
            if (a_data == null || a_data.Length < HEADER_LEN)
            {
                throw new lib.exception.AppException("EMAPI Message format error: incomplete header.");
            }
            if (Encoding.ASCII.GetString(a_data, 0, 4) != MAGIC_SIGN_TAG)
            {
                throw new lib.exception.AppException("EMAPI Message format error: Magic value XMMA found.");
            }
            else if (Encoding.ASCII.GetString(a_data, 4, 2) != HEADER_VERSION_TAG)
            {
                throw new lib.exception.AppException("EMAPI Message format error: invalid header version.");
            }
            this.ClientTxRef = Encoding.ASCII.GetString(a_data, 12, 4);
            this.msgType = Encoding.ASCII.GetString(a_data, 16, 1);
            this.contentType = Encoding.ASCII.GetString(a_data, 17, 1);
            this.compressed = (Encoding.ASCII.GetString(a_data, 18, 1) == "Y" ? true : false);
            this.contentFormat = Encoding.ASCII.GetString(a_data, 19, 1);
        }

        private void decodeContent(byte[] a_data)
        {
            int contentLength = Library.toInt(Encoding.ASCII.GetString(a_data, 6, 6));
            // Five is the smallest body, the four characters "ID=[" plus the closing ']'. The
            // upper bound keeps the read inside the buffer after the 20 header bytes.
            if (contentLength < 5 || contentLength > a_data.Length - HEADER_LEN)
            {
                throw new lib.exception.AppException("EMAPI Message format error: invalid content length.");
            }
            this.MsgID = Encoding.ASCII.GetString(a_data, HEADER_LEN, 2);

            // Assumes a two-character MsgID. The tag text starts after "ID=[" at offset 24, and
            // its length leaves out that prefix and the ']'. Example: body "AB=[x=1]" has length
            // 8, so 3 characters, "x=1", are read.
            string[] tagPairs = Encoding.ASCII.GetString(a_data, 24, contentLength - 5).Split(TAG_SEPERATOR);
            foreach (string tagValue in tagPairs)
            {
                // Only the text between the first and second '=' is kept as the value. A segment
                // with no '=' is skipped.
                string[] data = tagValue.Split(VALUE_SEPERATOR);
                if (data.Length < 2)
                {
                    continue;
                }
                this[data[0]] = data[1];
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Holds the tag-to-value pairs that the indexer fills and getTagContent serializes. It is
        /// typed as a non-generic IDictionary, which gives the indexer its null-on-missing
        /// behaviour.
        /// </summary>
        protected IDictionary tagValues = new Dictionary<string, string>();
        public string msgType = " ";
        public string contentType = "W";
        public string contentFormat = " ";
        #endregion

        #region Util functions

        /// <summary>
        /// The HSI, HHI and MHI codes print with no forced decimals. Any other code shows at least
        /// two. Example: 25000 gives "25000" for HSI and "25000.00" for others.
        /// </summary>
        private string toPriceString(decimal a_num, string a_code)
        {
            string format = "0.##########";
            if (a_code != "HSI" && a_code != "HHI" && a_code != "MHI")
            {
                format = "0.00########";
            }
            return a_num.ToString(format);
        }

        /// <summary>
        /// Scales a raw numeric string down by the divider. Example: "12345" with divider 100 gives
        /// "123.45". A zero divider throws a decimal DivideByZeroException.
        /// </summary>
        private string toPriceString(string a_num, decimal a_price_divider)
        {
            return (Library.toDecimal(a_num) / a_price_divider).ToString("0.##########");
        }

        private string toShortFormString(string a_data)
        {
            return Library.toShortFormString(Library.toDecimal(a_data));
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        #endregion

    }
}
