/*
 * Lists the integer message-type identifiers for the derivatives feed, grouped as the section
 * comments show. Decoding code can compare a record's message type, the a_msgType handed to
 * loadFromByteArray, against these values. Every member is a const, so no instance is needed to
 * use them.
 */
namespace obmeno.hkex.omd.derivatives
{
	/// <summary>
	/// Summary description for OMDDerivativesMsgType.
	/// </summary>
	public class OMDDerivativesMsgType
	{
		public OMDDerivativesMsgType()
		{
		}

		//Session Control Message
		public const int SEQUENCE_RESET = 100;
		public const int LOGON = 101;
		public const int LOGON_RESPONSE = 102;
		public const int DISASTER_RECOVERY_SIGNAL = 105;

		//Retransmission Messages
		public const int RETRAN_REQUEST = 201;
		public const int RETRAN_RESPONSE = 202;
		public const int REFRESH_COMPLETE = 203;

		//Reference Data
		public const int COMMODITY_DEFINITION = 301;
		public const int CLASS_DEFINITION = 302;
		public const int SERIES_DEFINITION_BASE = 303;
		public const int SERIES_DEFINITION_EXTENDED = 304;
		public const int COMBINATION_DEFINITION = 305;

		//Intra-day Status Messages
		public const int MARKET_STATUS = 320;
		public const int SERIES_STATUS = 321;
		public const int COMMODITY_STATUS = 322;
		
		//Business Event Messages
		public const int AGGREGATE_ORDER_BOOK_UPDATE = 353;
		/// <summary>
		/// Within a group the values are not in ascending order: 353 is listed before 336.
		/// </summary>
		public const int QUOTE_REQUEST = 336;
		public const int TRADE = 350;
		public const int TRADE_AMENDMENT = 356;
		
		//Statistics and Indicative Override
		public const int TRADE_STATISTICS = 360;
		public const int SERIES_STATISTICS = 363;
		public const int CALCULATED_OPENING_PRICE = 364;
		public const int ESTIMATED_AVERAGE_SETTLEMENT_PRICE = 365;
		/// <summary>
		/// MARKET_ALERT sits under statistics, but its value 323 falls right after the status
		/// values 320–322.
		/// </summary>
		public const int MARKET_ALERT = 323;
		public const int OPEN_INTEREST = 366;
		public const int IMPLIED_VOLATILITY = 367;
	}
}
