/*
 * Message and status types for a text protocol built on ams.AMSMessage. create parses a
 * fixed-width ASCII header from a byte range, and toByteArray writes the header back padded,
 * followed by CRLF, the tag content and a "-" terminator. PNSConnectionStatus holds connection
 * flags that all start false, and PNSOrderEnquiryInfo carries the string fields of one order
 * enquiry.
 */
using System;
using lib.util;

namespace obmeno.hkex.pns
{
    [Serializable]
    public class PNSConnectionStatus
    {
        public Boolean isConnected = false;
        public Boolean isSendOrderEnabled = false;
        public Boolean isAlertDisconnect = false;
        public Boolean isAlertMarketDataReady = false;
        public String connectionCode;
    }

    [Serializable]
    public class PNSMessage :  ams.AMSMessage
    {
        private static System.Text.Encoding DefaultEncoding = System.Text.Encoding.ASCII;

        public PNSMessage(){}

        public static PNSMessage create(byte[] a_data)
        {
            return PNSMessage.create(a_data, 0, a_data.Length);
        }

        public static PNSMessage create(byte[] a_data, int a_index, int a_count)
        {
			
            System.Text.Encoding lEncoding = DefaultEncoding; 
            PNSMessage lMsg = new PNSMessage();
            lMsg.setRawData(a_data, a_index, a_count, lEncoding);
            // Header layout from a_index: message ID is 4 chars, sender ID is 10 at offset 4, and
            // the reference is 8 at offset 14. a_data therefore needs at least 22 bytes from
            // a_index, whatever a_count is.
            lMsg.msgID = lEncoding.GetString(a_data, a_index + 0, 4);
            lMsg.senderID = lEncoding.GetString(a_data, a_index + 4, 10);
            lMsg.msgRef = lEncoding.GetString(a_data, a_index + 14, 8);
            return lMsg;
        }

        public static byte[] toByteArray(string a_str)
        {
            return PNSMessage.DefaultEncoding.GetBytes(a_str);
        }

        public override byte[] toByteArray()
        {
            this.ensureTranslated();
            System.Text.StringBuilder lBuilder = new System.Text.StringBuilder();
            // padstring gets the same widths that create reads (4, 10, 8), so the header columns
            // line up on both sides.
            lBuilder.Append(this.padstring(this.msgID, 4));
            lBuilder.Append(this.padstring(this.senderID, 10));
            lBuilder.Append(this.padstring(this.msgRef, 8));
            lBuilder.Append("\r\n");
            lBuilder.Append(this.getTagContent());
            lBuilder.Append("-");
            // The output bytes come from Library.convertStringToByteArray, not from
            // DefaultEncoding.
            return Library.convertStringToByteArray(lBuilder.ToString());
        }

        public obmeno.hkex.ams.AMSMessageResponse orsResponse = null;
		public string delayMessageId = null;
		
		/// <summary>
		/// A message counts as delayed once delayMessageId holds a non-empty ID; a response is
		/// marked by orsResponse being non-null.
		/// </summary>
		public bool isDelayed() {
			return !Library.isEmpty( delayMessageId );
		}
		public bool isORSResponseMsg() {
			return orsResponse != null;
		}
	}
	
	[Serializable]
	public class PNSOrderEnquiryInfo 
	{
		public string order_no;
		public string product_code;
		public string bs;
		public string order_type;
		public string order_cond;
		public string date;
        public string pns_investor_id;
        public string pns_device_id;
    }
}
