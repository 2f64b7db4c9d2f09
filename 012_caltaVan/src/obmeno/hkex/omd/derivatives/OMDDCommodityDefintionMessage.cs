/*
 * Decodes a derivatives commodity-definition record into raw fields: a two-byte commodity code, a
 * price-decimals count, ISIN, base currency, a one-byte price unit, a 32-byte name, a signed
 * 64-bit nominal value, a 20-byte underlying code, one-byte underlying type and effective-tomorrow
 * values, and a 6-byte commodity ID. All strings are trimmed ASCII, and no numeric value is scaled
 * here. printMessage writes a few identifying fields.
 */
using System;

namespace obmeno.hkex.omd.derivatives
{
	/// <summary>
	/// Summary description for OMDDCommodityDefintion.
	/// </summary>
	public class OMDDCommodityDefintionMessage : OMDMessage 
	{
		public UInt32 commodityCode;
		public UInt32 decimalInUnderlyingPrice;
		public String isinCode;
		public String baseCurrency;
		public UInt32 underlyingPriceUnit;
		public String commodityName;
		public Int64 nominalValue;
		public String underlyingCode;
		public UInt32 underlyingType;
		public UInt32 effectiveTomorrow;
		public String commodityID;

		public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
		{
			base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            // The fields are packed back to back, each offset being the previous one plus its
            // width. The name, for example, spans 24–55 and the nominal value 56–63.
            this.commodityCode = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 2);
            this.decimalInUnderlyingPrice = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 6, 2);
			this.isinCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 8, 12).Trim();
			this.baseCurrency = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 20, 3).Trim();
            this.underlyingPriceUnit = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 23, 1);
			this.commodityName = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 24, 32).Trim();
            this.nominalValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 56, 8);
			this.underlyingCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 64, 20).Trim();
            this.underlyingType = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 84, 1);
            this.effectiveTomorrow = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 85, 1);
			this.commodityID = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 86, 6).Trim();
		}

		public void printMessage()
		{
			// Prints only the code, ID, name, underlying code and underlying type, joined by "|".
			string l_outputStr = "CD:" + this.commodityCode.ToString()
				+ "|" + this.commodityID
				+ "|" + this.commodityName
				+ "|" + this.underlyingCode
				+ "|" + this.underlyingType.ToString();
			lib.util.Library.debugOut(this, l_outputStr);
		}
	}
}
