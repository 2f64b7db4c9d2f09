/*
 * Exposes a key-value settings dictionary as typed properties with defaults, for the rest of the
 * program to read. The constructor keeps the caller's dictionary. Every property reads it again
 * through getString on each access, so nothing is cached and later edits to that dictionary show
 * through at once. Most properties take one of a few shapes: raw strings, strings with a fallback
 * when empty, Y/N flags that default either off or on, and numbers parsed by the Library helpers
 * with a fallback. A few chain to other properties or to outside constants, and one throws when
 * its key is empty.
 */
using System;
using System.Collections.Generic;

using lib.util;
using lib.info;

namespace obmeno.info {
	/// <summary>
	/// System feature utility
	/// </summary>
	[Serializable()]
	public class OBMENOSystemFeature {
		/// <summary>
		/// The only state in the class: the caller's dictionary, held by reference and not copied.
		/// The class is marked serializable, so this field is serialized along with it, and the
		/// dictionary passed in must itself be serializable for that to succeed.
		/// </summary>
		System.Collections.IDictionary data;

		/// <summary>
		/// The reference is stored without any check. A null dictionary is accepted here and fails
		/// only later, when a property calls getString and the indexer is used on null.
		/// </summary>
		public OBMENOSystemFeature(System.Collections.IDictionary a_data) {
			data = a_data;
		}
		
		/// <summary>
		/// Every property reads through this one method. The cast to string throws
		/// InvalidCastException if a stored value is of some other type, so entries must be strings
		/// or null. What a missing key yields depends on the dictionary implementation passed in.
		/// Many callers test the result with Library.isEmpty before using it, and fall back to a
		/// default in that case.
		/// </summary>
		public string getString(string a_key) {
			return (string)data[a_key];
		}

		public String ClientPorfolioPage {
			get {
				// The key is "OBMENOClientPortfolio". The default is a type-style page name, used
				// whenever the key is missing or empty.
				string v = getString("OBMENOClientPortfolio");
				return Library.isEmpty(v)?"obmeno.ui.ViewClientPortfolioSecurities":v;
			}
		}

		/// <summary>
		/// Unlike most numeric settings in this class, the guard tests the parsed number, not the
		/// raw text.
		/// </summary>
		public int ExternalInterfaceRunTimeoutInSec {
			get {
				// The text is parsed first and then checked. "45" gives 45, while "0" or "-5" fail
				// the positive test and give 120. An empty setting gives 120 whenever
				// Library.toInt turns it into a non-positive number.
				int v = Library.toInt(getString("ExternalInterfaceRunTimeoutInSec"));
				return (v>0)?v:120;
			}
		}

		/// <summary>
		/// Uses the same pattern as ClientPorfolioPage but with its own key and a different
		/// type-style default page name. The two pages are therefore configured independently, and
		/// setting one leaves the other at its default.
		/// </summary>
		public String ClientPorfolioPageFO {
			get {
				string v = getString("OBMENOClientPortfolioFO");
				return Library.isEmpty(v)?"obmeno.ui.ViewClientPortfolioFutureOption":v;
			}
		}

		/// <summary>
		/// No fallback is applied. Whatever getString returns, including an empty string, is passed
		/// straight through, so callers must handle an unset value themselves.
		/// </summary>
		public String ClientOtherInfoPage {
			get {
				return getString("OBMENOClientOtherInfo");
			}
		}

		/// <summary>
		/// Despite the Show prefix, this returns the raw string rather than a parsed flag. Callers
		/// must compare the text themselves.
		/// </summary>
		public String ShowMWSOrderEnquiry {
			get {
				return getString("MWSOrderEnquiry");
			}
		}

		/// <summary>
		/// A default-off flag: an empty value gives false.
		/// </summary>
		public bool ShowWebInputConfirmation {
			get {
				// Only the exact text "Y" gives true. string.Equals is an ordinal, case-sensitive
				// comparison, so "y", "Yes" and "N" all give false. The key is read twice, once
				// for the emptiness test and once for the comparison.
				return Library.isEmpty(getString("ShowWebInputConfirm")) ? false : (getString("ShowWebInputConfirm").Equals("Y") ? true : false);
			}
		}

		/// <summary>
		/// Falls back to ShowWebInputConfirmation when its own key is empty. A setup with
		/// ShowWebInputConfirm=Y and no cancel key therefore shows both confirmations.
		/// </summary>
		public bool ShowWebCancelConfirmation {
			get {
				// Once the cancel key is set, it alone decides the result. "Y" enables it, and any
				// other text, such as "N", disables it whatever the input setting says.
				return Library.isEmpty(getString("ShowWebCancelConfirm")) ? ShowWebInputConfirmation : (getString("ShowWebCancelConfirm").Equals("Y") ? true : false);
			}
		}

		public bool ShowLoginOnWebLogout {
			get {
				return Library.isEmpty(getString("WebLogoutUrl")) ? false : (getString("WebLogoutUrl").Equals("Y") ? true : false);
			}
		}

		/// <summary>
		/// A default-on flag: an empty value gives true.
		/// </summary>
		public bool ShowPriceWhenSellPortfolio {
			get {
				// "Y" also gives true. Any other non-empty text, such as "N" or "n", turns the
				// flag off, because the comparison is exact.
				return Library.isEmpty(getString("ShowPriceWhenSellPortfolio")) ? true : (getString("ShowPriceWhenSellPortfolio").Equals("Y") ? true : false);
			}
		}

		public String UrlOtherRTQuote {
			get {
				return getString("UrlOtherRTQuote");
			}
		}

		/// <summary>
		/// The default here is a relative page name rather than a full address. An unset key still
		/// yields a usable non-empty value.
		/// </summary>
		public String UrlFinetRTSnapshot {
			get {
				string v = getString("UrlFinetRTSnapshot");
				return Library.isEmpty(v)?"blank.htm":v;
			}
		}

		/// <summary>
		/// The default template carries the numbered slots {0}, {1} and {2}, unlike the named
		/// tokens such as {lang} used by most other templates in this class. It suits string.Format
		/// and is returned unexpanded.
		/// </summary>
		public String UrlFinetRTQuote {
			get {
				string v = getString("UrlFinetRTQuote");
				return Library.isEmpty(v)?"https://www.e-finet.net/FIE/login/client_login.php?username={0}&password={1}&UD2={2}":v;
			}
		}

		/// <summary>
		/// This property and the next one fall back to identical template text. Unless at least one
		/// of the keys is set, both return the same string, so they must be configured separately
		/// if they are to differ.
		/// </summary>
		public String UrlFinetRTStreaming {
			get {
				string v = getString("UrlFinetRTStreaming");
				// The named tokens {spkey} and {time} are left in place. This class never
				// substitutes them.
				return Library.isEmpty(v)?"https://203.0.113.10/FIE/login/sharppoint_login.php?company=client&username=clientuser&key={spkey}&lang=zh-HK&time={time}":v;
			}
		}
		
		public String UrlFinetPasskey {
			get {
				string v = getString("UrlFinetPasskey");
				return Library.isEmpty(v)?"https://203.0.113.10/FIE/login/sharppoint_login.php?company=client&username=clientuser&key={spkey}&lang=zh-HK&time={time}":v;
			}
		}
		
		/// <summary>
		/// Unlike the two templates above, this default contains no brace-delimited tokens at all.
		/// </summary>
		public String UrlFinetRTQuote_800_600 {
			get {
				string v = getString("UrlFinetRTQuote_800_600");
				return Library.isEmpty(v)?"https://203.0.113.10/FIE/login/gethash2010?company=client&username=clientuser":v;
			}
		}
		
		/// <summary>
		/// Despite the Url prefix, this returns a short code rather than a URL. The fallback is a
		/// fixed three-letter text.
		/// </summary>
		public String UrlInfocastRTQuoteBroker {
			get {
				string v = getString("UrlInfocastRTQuoteBroker");
				return Library.isEmpty(v)?"EXB":v;
			}
		}
		
		public String UrlInfocastRTQuote {
			get {
				return getString("UrlInfocastRTQuote");
			}
		}
		
		public String UrlInfocastRTQuoteEncryptKey {
			get {
				string v = getString("UrlInfocastRTQuoteEncryptKey");
				return Library.isEmpty(v)?"YOUR_INFOCAST_ENCRYPT_KEY":v;
			}
		}
		
		/// <summary>
		/// The default template contains {user} and {password} tokens, returned unexpanded, so
		/// whoever builds the request must fill them in.
		/// </summary>
		public String UrlETNetGetToken {
			get {
				string v = getString("UrlETNetGetToken");
				return Library.isEmpty(v)?"http://iq.etnet.com.hk/iqservice/jsp/MIQ/Login.jsp?request=login&uid={user}&pwd={password}":v;
			}
		}
		
		/// <summary>
		/// The default ends with an empty theme parameter. A configured value replaces the whole
		/// template, not just the tokens.
		/// </summary>
		public String UrlETNetSignOn {
			get {
				string v = getString("UrlETNetSignOn");
				return Library.isEmpty(v)?"http://iq.etnet.com.hk/iqservice/jsp/MIQ/MIQ_Client2.jsp?uid={user}&passport={passport}&lang={lang}&theme=":v;
			}
		}
		
		public String UrlETNetGetScript {
			get {
				return getString("UrlETNetGetScript");
			}
		}
		
		/// <summary>
		/// Another code-valued setting with a Url prefix. Its fallback is a short word, not an
		/// address.
		/// </summary>
		public String UrlFinetRTQuoteBroker {
			get {
				string v = getString("UrlFinetRTQuoteBroker");
				return Library.isEmpty(v)?"broker":v;
			}
		}

		/// <summary>
		/// This property and the next one share the same default template and differ only in the
		/// key they read. With neither key set, they return the same text.
		/// </summary>
		public String UrlAAStockRTSnapshot {
			get {
				string v = getString("UrlAAStockRTSnapshot");
				return Library.isEmpty(v)?"https://secure.aastocks.com/pkages/broker/login_broker/auto_all.asp":v;
			}
		}

		public String UrlAAStockRTQuote {
			get {
				string v = getString("UrlAAStockRTQuote");
				return Library.isEmpty(v)?"https://secure.aastocks.com/pkages/broker/login_broker/auto_all.asp":v;
			}
		}

		public String UrlAAStockRTQuoteUS {
			get {
				string v = getString("UrlAAStockRTQuoteUS");
				return Library.isEmpty(v)?"http://logon-uat.aastocks.com/hk/qw/login.asp":v;
			}
		}

		/// <summary>
		/// Returns a code rather than a URL. The same default text is also used by the broker code
		/// of another quote template further down, so both resolve alike when unset.
		/// </summary>
		public String UrlAAStockRTQuoteBroker {
			get {
				string v = getString("UrlAAStockRTQuoteBroker");
				return Library.isEmpty(v)?"VellaTro":v;
			}
		}

		/// <summary>
		/// The fallback is itself the empty string. The property therefore differs from a raw
		/// getString call only in turning a value that Library.isEmpty treats as empty into "".
		/// </summary>
		public String UrlAAStockDelayQuote {
			get {
				string v = getString("UrlAAStockDelayQuote");
				return Library.isEmpty(v)?"":v;
			}
		}

		/// <summary>
		/// The default template has four named tokens, {company}, {lang}, {username} and
		/// {password}. All of them are returned unexpanded.
		/// </summary>
		public String UrlPowerTickerRTQuote {
			get {
				string v = getString("UrlPowerTickerRTQuote");
				return Library.isEmpty(v)?"https://www.powerticker.com/client/streamerlogin.jsp?client={company}&userLang={lang}&userLogin={username}&userPasswd={password}":v;
			}
		}

		public String UrlPowerTickerRTQuoteBroker {
			get {
				string v = getString("UrlPowerTickerRTQuoteBroker");
				return Library.isEmpty(v)?"client":v;
			}
		}

		/// <summary>
		/// The default contains a single {token} slot. The token has to be obtained separately, for
		/// example through the companion get-token template below.
		/// </summary>
		public String UrlProStickRTQuote {
			get {
				string v = getString("UrlProStickRTQuote");
				return Library.isEmpty(v)?"http://prosticks.hk/bwc/bwc.asp?action=checkpassport&passport={token}":v;
			}
		}

		/// <summary>
		/// The default targets the same machine this code runs on and carries {d_time}, {lang} and
		/// {user} tokens. Deployments on other hosts need this key set.
		/// </summary>
		public String UrlProStickGetToken {
			get {
				string v = getString("UrlProStickGetToken");
				return Library.isEmpty(v)?"http://127.0.0.1/obmeno.web/RTQuotes_ProStick_GetToken.asp?action=genpassport&datetime={d_time}&lang={lang}&userid={user}":v;
			}
		}

		public String UrlTSCIRTQuote {
			get {
				string v = getString("UrlTSCIRTQuote");
				return Library.isEmpty(v)?"http://203.0.113.12/api/Login.aspx?N={id}&P={password}":v;
			}
		}

		public String UrlPrintAccOpenForm {
			get {
				string v = getString("UrlPrintAccOpenForm");
				return Library.isEmpty(v)?"https://accopen.brokerage.example/PrintAccOpenForm.aspx":v;
			}
		}

		/// <summary>
		/// Inverted flag read from a negatively named key: NoLunchTimeWarning=Y gives false, and
		/// anything else gives true, including a missing or empty value.
		/// </summary>
		public bool ShowLunchTimeWarning {
			get {
				// No isEmpty test is needed here. String == handles null, so a null setting
				// compares unequal to "Y" and the warning stays on.
				return getString("NoLunchTimeWarning") == "Y" ? false : true;
			}
		}

		/// <summary>
		/// The three HKEx identity settings are plain pass-through reads with no default. An unset
		/// key yields whatever getString returned.
		/// </summary>
		public string HKExBrokerSeat {
			get {
				return getString("HKExBrokerSeat");
			}
		}

		public string HKExParticipantId {
			get {
				return getString("HKExPartId");
			}
		}

		public string HKExCENum {
			get {
				return getString("HKExCENum");
			}
		}

		/// <summary>
		/// The version defaults to 1 when unset. A set value goes through Library.toInt, so "2"
		/// gives 2, and a configured "0" is returned as 0 rather than replaced.
		/// </summary>
		public int HKExOCGVersion {
			get {
				string v = getString("HKExOCGVersion");
				return Library.isEmpty(v) ? 1 : Library.toInt(v);
			}
		}

		/// <summary>
		/// None of the web column-list keys here has a default. Each returns the raw configured
		/// list or nothing.
		/// </summary>
		public string WebPortfolioColumns {
			get {
				return getString("WebPortfolioCols");
			}
		}

		public string WebPortfolioSummaryColumns {
			get {
				return getString("WebPortfolioSummaryCols");
			}
		}

		public string WebPortfolioSummaryColumnsWidth {
			get {
				return getString("WebPortfolioSummaryColsWidth");
			}
		}

		public String WebTradeHistoryColumns {
			get {
				return getString("WebTradeHistoryCols");
			}
		}

		/// <summary>
		/// A multiplier with a neutral default of 1. The int literal 1 is converted to decimal by
		/// the conditional, so both branches yield decimal.
		/// </summary>
		public Decimal WebOrderRowHeightFactor {
			get {
				string v = getString("WebOrderRowHeightFactor");
				// A configured "1.5" yields 1.5 through Library.toDecimal. The emptiness test
				// guards the text, not the number, so "0" passes through as 0.
				return Library.isEmpty(v) ? 1 : Library.toDecimal(v);
			}
		}

		/// <summary>
		/// Defaults to 12. Any set value is parsed as is, with no lower or upper bound.
		/// </summary>
		public int WebFontSize {
			get {
				string v = getString("WebFontSize");
				return Library.isEmpty(v) ? 12 : Library.toInt(v);
			}
		}

		/// <summary>
		/// Per-call quote count, defaulting to 6. Together with the per-period call count below, it
		/// gives two independent limits, each parsed on its own.
		/// </summary>
		public int IVRSQuotesPerCall {
			get {
				string v = getString("IVRSQuotesPerCall");
				return Library.isEmpty(v) ? 6 : Library.toInt(v);
			}
		}

		/// <summary>
		/// Defaults to 100 calls. Nothing links this value to the per-call count above.
		/// </summary>
		public int IVRSCallsPerPeriod {
			get {
				string v = getString("IVRSCallsPerPeriod");
				return Library.isEmpty(v) ? 100 : Library.toInt(v);
			}
		}

		/// <summary>
		/// The purge settings for transactions and orders default to 1000 and 100. Only empty text
		/// triggers the default, so a configured 0 is returned as 0.
		/// </summary>
		public int PurgeCaccTxnDay {
			get {
				string v = getString("PurgeCaccTxnDay");
				return Library.isEmpty(v) ? 1000 : Library.toInt(v);
			}
		}

		public int PurgeOrderDay {
			get {
				string v = getString("PurgeOrderDay");
				return Library.isEmpty(v) ? 100 : Library.toInt(v);
			}
		}

		/// <summary>
		/// Text flag that defaults to "N". Any non-empty value, not only Y or N, is passed through
		/// unchanged, unlike the normalised flags further down.
		/// </summary>
		public string BSSCNFMFlag {
			get {
				string v = getString("BSSCNFMFlag");
				return Library.isEmpty(v) ? "N" : v;
			}
		}

		/// <summary>
		/// A default-on flag. With the key empty the result is true, and only an explicit value
		/// other than "Y" turns it off.
		/// </summary>
		public bool UpdateFEXOrderAvgPrice {
			get {
				string v = getString("UpdateFEXOrderAvgPrice");
				return Library.isEmpty(v) ? true : v == "Y";
			}
		}


		/// <summary>
		/// A default-off flag. Empty gives false and only the exact text "Y" gives true.
		/// </summary>
		public bool ClearOrderInputShortcutValues {
			get {
				string v = getString("ClearOrderInputShortcutValues");
				return Library.isEmpty(v) ? false : v == "Y";
			}
		}

		/// <summary>
		/// Default-on: an empty key enables it, "Y" enables it, and any other text, such as "N",
		/// disables it.
		/// </summary>
		public bool AutoIVRSLoginId {
			get {
				string v = getString("AutoIVRSLoginId");
				return Library.isEmpty(v) ? true : v == "Y";
			}
		}

		/// <summary>
		/// Same default-on rule, read from its own key.
		/// </summary>
		public bool AutoConfirmExecutedOrder {
			get {
				string v = getString("AutoConfirmExecutedOrder");
				return Library.isEmpty(v) ? true : v == "Y";
			}
		}

		/// <summary>
		/// Default-off: only an explicit "Y" enables it.
		/// </summary>
		public bool UseBatchPinGen {
			get {
				string v = getString("UseBatchPinGen");
				return Library.isEmpty(v) ? false : v == "Y";
			}
		}

		/// <summary>
		/// Normalises the setting to one of two strings. An exact "Y" stays "Y", and null, empty or
		/// any other text becomes "N", so callers get a string flag they can compare without null
		/// checks.
		/// </summary>
		public String WebPlaySound {
			get {
				return getString("WebPlaySound") == "Y" ? "Y" : "N";
			}
		}

		/// <summary>
		/// String == treats null as unequal to "Y", so a missing key gives false with no separate
		/// emptiness test.
		/// </summary>
		public bool WebSingleLogin {
			get {
				return getString("WebSingleLogin") == "Y" ? true : false;
			}
		}

		/// <summary>
		/// Zero when unset. A configured value is parsed with Library.toInt and not range-checked,
		/// so a negative number passes through as it is.
		/// </summary>
		public int OrderExpiryDay {
			get {
				string v = getString("OrderExpiryDay");
				return Library.isEmpty(v) ? 0 : Library.toInt(v);
			}
		}

		/// <summary>
		/// Zero when unset. The count is parsed as is, so any integer the setting holds is returned
		/// unchanged.
		/// </summary>
		public int AutoSocketConnectorReconnectCount {
			get {
				string v = getString("AutoSocketConnectorReconnectCount");
				return Library.isEmpty(v) ? 0 : Library.toInt(v);
			}
		}

		/// <summary>
		/// The limit-code settings default to fixed upper-case codes, "LOAN" here and "PP" below.
		/// Any non-empty configured text replaces the default verbatim.
		/// </summary>
		public string WebLoanLimitCode {
			get {
				string v = getString("WebLoanLimitCode");
				return Library.isEmpty(v) ? "LOAN" : v;
			}
		}

		public string WebPPLimitCode {
			get {
				string v = getString("WebPPLimitCode");
				return Library.isEmpty(v) ? "PP" : v;
			}
		}

		/// <summary>
		/// Zero when unset, otherwise the parsed day count.
		/// </summary>
		public int SuspendedProductValueDay {
			get {
				string v = getString("SuspendedProductValueDay");
				return Library.isEmpty(v) ? 0 : Library.toInt(v);
			}
		}

		/// <summary>
		/// The five OtherTradeCost settings share one pattern and are independent of each other.
		/// Empty yields decimal 0, and a set value is parsed by Library.toDecimal, so "12.5" gives
		/// 12.5.
		/// </summary>
		public decimal OtherTradeCost {
			get {
				string v = getString("OtherTradeCost");
				return Library.isEmpty(v) ? 0 : Library.toDecimal(v);
			}
		}

		public decimal OtherTradeCost1 {
			get {
				string v = getString("OtherTradeCost1");
				return Library.isEmpty(v) ? 0 : Library.toDecimal(v);
			}
		}

		public decimal OtherTradeCost2 {
			get {
				string v = getString("OtherTradeCost2");
				return Library.isEmpty(v) ? 0 : Library.toDecimal(v);
			}
		}

		public decimal OtherTradeCost3 {
			get {
				string v = getString("OtherTradeCost3");
				return Library.isEmpty(v) ? 0 : Library.toDecimal(v);
			}
		}

		public decimal OtherTradeCost4 {
			get {
				string v = getString("OtherTradeCost4");
				return Library.isEmpty(v) ? 0 : Library.toDecimal(v);
			}
		}

		/// <summary>
		/// Falls back to AppInfo.HostRemoting, which is read at each access. If that value changes
		/// at run time the fallback follows it, while a non-empty configured key takes precedence.
		/// </summary>
		public string PriceQuoteServer {
			get {
				string v = getString("PriceQuoteServer");
				return Library.isEmpty(v) ? AppInfo.HostRemoting : v;
			}
		}

		/// <summary>
		/// Uses the same fallback as PriceQuoteServer. Both servers therefore resolve to one host
		/// unless at least one key is configured.
		/// </summary>
		public string MarketDepthQuoteServer {
			get {
				string v = getString("MarketDepthQuoteServer");
				return Library.isEmpty(v) ? AppInfo.HostRemoting : v;
			}
		}

		/// <summary>
		/// Default-off: the result is true only for the exact text "Y".
		/// </summary>
		public bool PriceQuoteAutoFillMktSwapBS {
			get {
				string v = getString("PriceQuoteAutoFillMktSwapBS");
				return !Library.isEmpty(v) && v == "Y";
			}
		}

		/// <summary>
		/// Default-on, unlike the market-swap flag just above. With neither key set, this returns
		/// true and the previous property returns false.
		/// </summary>
		public bool PriceQuoteAutoFillSwapBS {
			get {
				string v = getString("PriceQuoteAutoFillSwapBS");
				return Library.isEmpty(v) ? true : v == "Y";
			}
		}

		/// <summary>
		/// Default-off, enabled only by the exact text "Y".
		/// </summary>
		public bool PriceQuoteAutoFillQtyFull {
			get {
				string v = getString("PriceQuoteAutoFillQtyFull");
				return !Library.isEmpty(v) && v == "Y";
			}
		}

		/// <summary>
		/// A port setting where 0 stands in the unset case. A configured port is parsed without any
		/// range check.
		/// </summary>
		public int AFEAutoFillListenerPort {
			get {
				string v = getString("AFEAutoFillListenerPort");
				return Library.isEmpty(v) ? 0 : Library.toInt(v);
			}
		}

		/// <summary>
		/// The same pattern with its own key: 0 when empty, otherwise the parsed integer.
		/// </summary>
		public int AASTOCKSAutoFillListenerPort {
			get {
				string v = getString("AASTOCKSAutoFillListenerPort");
				return Library.isEmpty(v) ? 0 : Library.toInt(v);
			}
		}

		/// <summary>
		/// Returns a double, not a decimal or int, with a default of 1.0, so a fractional interval
		/// such as "0.5" is kept as 0.5. The key is read twice, once for the test and once for
		/// parsing.
		/// </summary>
		public double FuturesOptionsPortfolioRefreshInterval => Library.isEmpty(getString("FuturesOptionsPortfolioRefreshInterval")) ? 1.0 : Library.toDouble(getString("FuturesOptionsPortfolioRefreshInterval"));

        /// <summary>
        /// Defaults to 60. An explicit value is parsed as it stands, so "0" gives 0.
        /// </summary>
        public int WebTimeout => Library.isEmpty(getString("WebTimeout")) ? 60 : Library.toInt(getString("WebTimeout"));

        /// <summary>
        /// Default-off: enabled only by the exact text "Y".
        /// </summary>
        public bool WebApprovalWarning => !Library.isEmpty(getString("WebApprovalWarning")) && getString("WebApprovalWarning") == "Y";

        /// <summary>
        /// No emptiness guard here. A missing key yields whatever Library.toInt returns for that
        /// input, so there is no explicit default.
        /// </summary>
        public int WebPriceAlertCnt => Library.toInt(getString("WebPriceAlertCnt"));

        public bool WebTradeAlert => !Library.isEmpty(getString("WebTradeAlert")) && getString("WebTradeAlert") == "Y";

        public bool WebStatement => !Library.isEmpty(getString("WebStatement")) && getString("WebStatement") == "Y";

        public bool WebDailyStatement => !Library.isEmpty(getString("WebDailyStatement")) && getString("WebDailyStatement") == "Y";

        /// <summary>
        /// Falls back to a relative page name when unset.
        /// </summary>
        public string WebStatementUrl => Library.isEmpty(getString("WebStatementUrl")) ? "StatementList.aspx" : getString("WebStatementUrl");

        /// <summary>
        /// Default-on. It is paired with WebIPOAppUrl below, which has its own page-name default.
        /// </summary>
        public bool WebIPOApp => Library.isEmpty(getString("WebIPOApp")) ? true : getString("WebIPOApp") == "Y";
        public string WebIPOAppUrl => Library.isEmpty(getString("WebIPOAppUrl")) ? "IPOList.aspx" : getString("WebIPOAppUrl");

        /// <summary>
        /// The default is a dotted identifier rather than message text. A configured value replaces
        /// it verbatim.
        /// </summary>
        public string WebIPOConfirmMsg => Library.isEmpty(getString("WebIPOConfirmMsg")) ? "ASP.IPOInputConfirm.Remark2" : getString("WebIPOConfirmMsg");

        public string WebIPOInputExistedMsg => Library.isEmpty(getString("WebIPOInputExistedMsg")) ? "ASP.IPOInput.Existed" : getString("WebIPOInputExistedMsg");

        /// <summary>
        /// The default is a formula-like text naming two quantities joined by +. It is returned as
        /// text and not evaluated here.
        /// </summary>
        public string WebFundWithdrawMaxAmt => Library.isEmpty(getString("WebFundWithdrawMaxAmt")) ? "BAL+UNSETTLED_BUY" : getString("WebFundWithdrawMaxAmt");

        /// <summary>
        /// Like WebPriceAlertCnt, this has no emptiness guard. The result for an unset key is
        /// whatever Library.toInt gives.
        /// </summary>
        public int WebFundWithdrawExtraRemarkWordCount => Library.toInt(getString("WebFundWithdrawExtraRemarkWordCount"));

        /// <summary>
        /// The fund-withdraw, client-portfolio and fund-deposit features each pair a default-off
        /// flag with a page-name setting. The page names have defaults even while their flags are
        /// off.
        /// </summary>
        public bool WebFundWithdraw => !Library.isEmpty(getString("WebFundWithdraw")) && getString("WebFundWithdraw") == "Y";

        public string WebFundWithdrawUrl => Library.isEmpty(getString("WebFundWithdrawUrl")) ? "FundWithdraw.aspx" : getString("WebFundWithdrawUrl");

        public bool WebClientPortfolio => !Library.isEmpty(getString("WebClientPortfolio")) && getString("WebClientPortfolio") == "Y";

        public string WebClientPortfolioUrl => Library.isEmpty(getString("WebClientPortfolioUrl")) ? "ClientPortfolio.aspx" : getString("WebClientPortfolioUrl");

        public bool WebFundDeposit => !Library.isEmpty(getString("WebFundDeposit")) && getString("WebFundDeposit") == "Y";

        public string WebFundDepositUrl => Library.isEmpty(getString("WebFundDepositUrl")) ? "FundDeposit.aspx" : getString("WebFundDepositUrl");
        /// <summary>
        /// Default-off, and it has no companion URL setting.
        /// </summary>
        public bool WebFundReport => !Library.isEmpty(getString("WebFundReport")) && getString("WebFundReport") == "Y";

        /// <summary>
        /// Default-on: empty or "Y" enables it, any other text disables it.
        /// </summary>
        public bool OrderInputShortcutInput => Library.isEmpty(getString("OrderInputShortcutInput")) ? true : getString("OrderInputShortcutInput") == "Y";

        /// <summary>
        /// Default-on, so an explicit value other than "Y" is needed to turn it off.
        /// </summary>
        public bool WebChangeLoginId => Library.isEmpty(getString("WebChangeLoginId")) ? true : getString("WebChangeLoginId") == "Y";

        public string WebTitle => getString("WebTitle");

        public string PNSBrokerComment => getString("PNSBrokerComment");

        /// <summary>
        /// Default-off: only "Y" holds non-trading-hour changes.
        /// </summary>
        public bool HoldNonTradingHourCR => !Library.isEmpty(getString("HoldNonTradingHourCR")) && getString("HoldNonTradingHourCR") == "Y";

        /// <summary>
        /// A service-hour window given as start-end text. The default covers the whole day, from
        /// 00:00:00 to 24:00:00, and the string is not parsed or validated here.
        /// </summary>
        public string IPOServiceHour => Library.isEmpty(getString("IPOServiceHour")) ? "00:00:00-24:00:00" : getString("IPOServiceHour");

        /// <summary>
        /// The four disclaimer language variants are each read raw, with no fallback to one
        /// another. Setting only one leaves the rest empty.
        /// </summary>
        public string UrlIPODisclaimer => getString("UrlIPODisclaimer");
        public string UrlIPODisclaimerEng => getString("UrlIPODisclaimerEng");
        public string UrlIPODisclaimerBig5 => getString("UrlIPODisclaimerBig5");
        public string UrlIPODisclaimerGB => getString("UrlIPODisclaimerGB");

        /// <summary>
        /// Default-on. The two flags that follow default off, so with an empty table only this one
        /// of the three is true.
        /// </summary>
        public bool IPOCustomLoanInput => Library.isEmpty(getString("IPOCustomLoanInput")) ? true : getString("IPOCustomLoanInput") == "Y";
        public bool IPOAdvInput => !Library.isEmpty(getString("IPOAdvInput")) && getString("IPOAdvInput") == "Y";
        public bool WebOrderStatusName => !Library.isEmpty(getString("WebOrderStatusName")) && getString("WebOrderStatusName") == "Y";

        /// <summary>
        /// The default template carries five named tokens, from {domain} through {autofill_url}.
        /// None of them is substituted here.
        /// </summary>
        public string UrlQuotePowerRTQuote => Library.isEmpty(getString("UrlQuotePowerRTQuote")) ? "http://www.quotepower.com/web/client/qpjmain.asp?domain={domain}&uid={user}&ekey={ekey}&token={token}&url={autofill_url}" : getString("UrlQuotePowerRTQuote");

        public string UrlQuotePowerRTQuoteBroker => Library.isEmpty(getString("UrlQuotePowerRTQuoteBroker")) ? "VellaTro" : getString("UrlQuotePowerRTQuoteBroker");

        public string UrlAFERTQuote => Library.isEmpty(getString("UrlAFERTQuote")) ? "https://www.afe.com.hk/smp/ss_logonprocess.asp" : getString("UrlAFERTQuote");

        public string UrlAFESmxRTQuote => Library.isEmpty(getString("UrlAFESmxRTQuote")) ? "http://www.alpha.afe.com.hk/smi" : getString("UrlAFESmxRTQuote");

        public string UrlAFESmxRTQuoteKey => Library.isEmpty(getString("UrlAFESmxRTQuoteKey")) ? "YOUR_AFE_SMX_KEY" : getString("UrlAFESmxRTQuoteKey");

        public string UrlAFESmxRTQuoteSiteId => Library.isEmpty(getString("UrlAFESmxRTQuoteSiteId")) ? "YOUR_AFE_SITE_ID" : getString("UrlAFESmxRTQuoteSiteId");
        public string UrlAFESmxRTQuotePlanId => Library.isEmpty(getString("UrlAFESmxRTQuotePlanId")) ? "YOUR_AFE_PLAN_ID" : getString("UrlAFESmxRTQuotePlanId");

        /// <summary>
        /// Zero when unset, otherwise the parsed port number.
        /// </summary>
        public int WebAutoFillPort => Library.isEmpty(getString("WebAutoFillPort")) ? 0 : Library.toInt(getString("WebAutoFillPort"));

        /// <summary>
        /// This default-off flag and the default-on flag below answer related update-order
        /// questions. With both keys empty they give false and true respectively.
        /// </summary>
        public bool ChangePriceQuoteWhenUpdateOrder => !Library.isEmpty(getString("ChangePriceQuoteWhenUpdateOrder")) && getString("ChangePriceQuoteWhenUpdateOrder") == "Y";

        public bool ChangeHoldReleaseCondWhenUpdateOrder => Library.isEmpty(getString("ChangeHoldReleaseCondWhenUpdateOrder")) ? true : getString("ChangeHoldReleaseCondWhenUpdateOrder") == "Y";

        /// <summary>
        /// Default-off: only "Y" enables it.
        /// </summary>
        public bool WebSendNominal => !Library.isEmpty(getString("WebSendNominal")) && getString("WebSendNominal") == "Y";

        /// <summary>
        /// Each of the three delayed-quote language variants has its own default, unlike the
        /// disclaimer variants above. An unset key never yields empty text here.
        /// </summary>
        public string UrlDelayQuote_eng => Library.isEmpty(getString("UrlDelayQuote_eng")) ? "http://203.0.113.11/client/QuoteInfoen.aspx" : getString("UrlDelayQuote_eng");

        public string UrlDelayQuote_big5 => Library.isEmpty(getString("UrlDelayQuote_big5")) ? "http://203.0.113.11/client/QuoteInfo.aspx" : getString("UrlDelayQuote_big5");

        public string UrlDelayQuote_gb => Library.isEmpty(getString("UrlDelayQuote_gb")) ? "http://203.0.113.11/client/QuoteInfosc.aspx" : getString("UrlDelayQuote_gb");

        /// <summary>
        /// The default lists two time ranges separated by a comma, each written as start-end in
        /// HH:MM:SS. It is returned unparsed.
        /// </summary>
        public string QuoteMeterLogPeriod => Library.isEmpty(getString("QuoteMeterLogPeriod")) ? "09:30:00-12:45:00,14:30:00-16:15:00" : getString("QuoteMeterLogPeriod");

        public bool HoldReleaseQueuedOrder => !Library.isEmpty(getString("HoldReleaseQueuedOrder")) && getString("HoldReleaseQueuedOrder") == "Y";

        public bool WebInputReference => !Library.isEmpty(getString("WebInputReference")) && getString("WebInputReference") == "Y";

        public string IPOLoanSources => getString("IPOLoanSources");

        /// <summary>
        /// The export format defaults to "csv". A configured value is returned verbatim, with no
        /// check against known formats.
        /// </summary>
        public string IPOExportFormat => Library.isEmpty(getString("IPOExportFormat")) ? "csv" : getString("IPOExportFormat");

        public string UploadBatchOrderFileFormat => getString("UploadBatchOrderFileFormat");

        public bool AutoShortcutClientCodeTranslation => !Library.isEmpty(getString("AutoShortcutClientCodeTranslation")) && getString("AutoShortcutClientCodeTranslation") == "Y";

        /// <summary>
        /// This and AllowTimeToSend both default on. Each is disabled only by an explicit value
        /// other than "Y".
        /// </summary>
        public bool AllowProgramTrading => Library.isEmpty(getString("AllowProgramTrading")) ? true : getString("AllowProgramTrading") == "Y";

        public bool AllowTimeToSend => Library.isEmpty(getString("AllowTimeToSend")) ? true : getString("AllowTimeToSend") == "Y";
        /// <summary>
        /// Cut-off times are HH:MM:SS text. This one defaults to 10:30:00, while the five cut-offs
        /// that follow all default to 23:59:59, the last second of the day.
        /// </summary>
        public string AutoInvestCutOffTime => Library.isEmpty(getString("AutoInvestCutOffTime")) ? "10:30:00" : getString("AutoInvestCutOffTime");
        public string CashFxCutOffTime => Library.isEmpty(getString("CashFxCutOffTime")) ? "23:59:59" : getString("CashFxCutOffTime");
        public string CashDepositCutOffTime => Library.isEmpty(getString("CashDepositCutOffTime")) ? "23:59:59" : getString("CashDepositCutOffTime");
        public string ProductDepositCutOffTime => Library.isEmpty(getString("ProductDepositCutOffTime")) ? "23:59:59" : getString("ProductDepositCutOffTime");
        public string CashWithdrawCutOffTime => Library.isEmpty(getString("CashWithdrawCutOffTime")) ? "23:59:59" : getString("CashWithdrawCutOffTime");
        public string ProductWithdrawCutOffTime => Library.isEmpty(getString("ProductWithdrawCutOffTime")) ? "23:59:59" : getString("ProductWithdrawCutOffTime");

        /// <summary>
        /// Gives the same result as the default-off pattern. String == returns false for null,
        /// empty and any text other than "Y".
        /// </summary>
        public bool UseEChannelCashWithdrawCheckLogicOnly => getString("UseEChannelCashWithdrawCheckLogicOnly") == "Y" ? true : false;

        /// <summary>
        /// The check-logic settings default to short lower-case names. CashWithdrawCheckLogic uses
        /// "avail_bal" and IPOFundCheckLogic uses "avail_amt", while ProductWithdrawCheckLogic has
        /// no default.
        /// </summary>
        public string CashWithdrawCheckLogic => Library.isEmpty(getString("CashWithdrawCheckLogic")) ? "avail_bal" : getString("CashWithdrawCheckLogic");

        public string CashMoveAlertEmails => getString("CashMoveAlertEmails");
        public string ProductWithdrawCheckLogic => getString("ProductWithdrawCheckLogic");
        public string IPOFundCheckLogic => Library.isEmpty(getString("IPOFundCheckLogic")) ? "avail_amt" : getString("IPOFundCheckLogic");
        /// <summary>
        /// Six service-hour windows, for deposit, withdraw and transfer across web and API, all
        /// default to the whole day. Each reads its own key, so narrowing one leaves the others
        /// open.
        /// </summary>
        public string WebFundDepositServiceHour => Library.isEmpty(getString("WebFundDepositServiceHour")) ? "00:00:00-24:00:00" : getString("WebFundDepositServiceHour");
        public string WebFundWithdrawServiceHour => Library.isEmpty(getString("WebFundWithdrawServiceHour")) ? "00:00:00-24:00:00" : getString("WebFundWithdrawServiceHour");
        public string WebProductDepositServiceHour => Library.isEmpty(getString("WebProductDepositServiceHour")) ? "00:00:00-24:00:00" : getString("WebProductDepositServiceHour");
        public string WebProductWithdrawServiceHour => Library.isEmpty(getString("WebProductWithdrawServiceHour")) ? "00:00:00-24:00:00" : getString("WebProductWithdrawServiceHour");
        public string WebFundTransferServiceHour => Library.isEmpty(getString("WebFundTransferServiceHour")) ? "00:00:00-24:00:00" : getString("WebFundTransferServiceHour");
        public string APIFundWithdrawServiceHour => Library.isEmpty(getString("APIFundWithdrawServiceHour")) ? "00:00:00-24:00:00" : getString("APIFundWithdrawServiceHour");
        /// <summary>
        /// Default-off: only the exact "Y" requires a reason.
        /// </summary>
        public bool InputApproveReason => !Library.isEmpty(getString("InputApproveReason")) && getString("InputApproveReason") == "Y";
        public bool WebLoginInTerminal => !Library.isEmpty(getString("WebLoginInTerminal")) && getString("WebLoginInTerminal") == "Y";

        public bool WebDirectUrlTradeBookLogin => !Library.isEmpty(getString("WebDirectUrlTradeBookLogin")) && getString("WebDirectUrlTradeBookLogin") == "Y";
        public string WebOrderBookColumns => getString("WebOrderBookColumns");
        /// <summary>
        /// Default-on, unlike its default-off neighbours. Price is shown on copy unless the key is
        /// set to something other than "Y".
        /// </summary>
        public bool ShowPriceWhenCopyOrder => Library.isEmpty(getString("ShowPriceWhenCopyOrder")) ? true : getString("ShowPriceWhenCopyOrder") == "Y";
        public bool ShowSelfOrderJournalOrders => !Library.isEmpty(getString("ShowSelfOrderJournalOrders")) && getString("ShowSelfOrderJournalOrders") == "Y";
        public string FIXInputUser => Library.isEmpty(getString("FIXInputUser")) ? "BLOOMBERG" : getString("FIXInputUser");
        public string DefaultFIXCompID => Library.isEmpty(getString("DefaultFIXCompID")) ? "BLP" : getString("DefaultFIXCompID");
        public string FIXSenderCompID => getString("FIXSenderCompID");
        public string FIXSenderSubID => getString("FIXSenderSubID");

        /// <summary>
        /// Defaults to 1 when unset, otherwise the value parsed by Library.toDecimal.
        /// </summary>
        public decimal OutstandBuyOrderLVFactor => Library.isEmpty(getString("OutstandBuyOrderLVFactor")) ? 1 : Library.toDecimal(getString("OutstandBuyOrderLVFactor"));
        /// <summary>
        /// A separate factor, also defaulting to 1, that does not fall back to the general one
        /// above. Setting only the first leaves this at 1.
        /// </summary>
        public decimal OutstandBuyOrderLVFactorForCashClient => Library.isEmpty(getString("OutstandBuyOrderLVFactorForCashClient")) ? 1 : Library.toDecimal(getString("OutstandBuyOrderLVFactorForCashClient"));

        public string TELED_SMS_IPs => getString("TELED_SMS_IPs");
        /// <summary>
        /// No emptiness guard: an unset key gives whatever Library.toInt returns.
        /// </summary>
        public int SMSServerNoForIPOResult => Library.toInt(getString("SMSServerNoForIPOResult"));
        public string SMSServer => getString("SMSServer");
        public string SMSMainlandServer => getString("SMSMainlandServer");
        public string SMSMainlandMobilePrefix => getString("SMSMainlandMobilePrefix");
        /// <summary>
        /// Default-off: only "Y" enables it.
        /// </summary>
        public bool SMSDayEndCancelPartialExec => !Library.isEmpty(getString("SMSDayEndCancelPartialExec")) && getString("SMSDayEndCancelPartialExec") == "Y";

        public bool SMSNotification => !Library.isEmpty(getString("SMSNotification")) && getString("SMSNotification") == "Y";

        /// <summary>
        /// Both e-mail notification flags default on. Each can be turned off only by setting its
        /// key to a value other than "Y".
        /// </summary>
        public bool EmailNotification => Library.isEmpty(getString("EmailNotification")) ? true : getString("EmailNotification") == "Y";

        public bool InternetEmailNotification => Library.isEmpty(getString("InternetEmailNotification")) ? true : getString("InternetEmailNotification") == "Y";

        /// <summary>
        /// Default-off flags for IPO deposit input and the exposure-remark details follow. Each
        /// needs an explicit "Y".
        /// </summary>
        public bool InputIPOByDeposit => !Library.isEmpty(getString("InputIPOByDeposit")) && getString("InputIPOByDeposit") == "Y";

        public bool ShowBalanceOnExposureRemark => !Library.isEmpty(getString("ShowBalanceOnExposureRemark")) && getString("ShowBalanceOnExposureRemark") == "Y";

        public bool ShowInitMarginHoldPctOnExposureRemark => !Library.isEmpty(getString("ShowInitMarginHoldPctOnExposureRemark")) && getString("ShowInitMarginHoldPctOnExposureRemark") == "Y";

        /// <summary>
        /// These status defaults pass any set value through verbatim, so text other than Y or N can
        /// reach callers. The three withdraw statuses default to "Y" and the deposit status to "N".
        /// </summary>
        public string WebDefaultCashWithdrawStatus => Library.isEmpty(getString("WebDefaultCashWithdrawStatus")) ? "Y" : getString("WebDefaultCashWithdrawStatus");
        public string WebDefaultCashWithdrawFXStatus => Library.isEmpty(getString("WebDefaultCashWithdrawFXStatus")) ? "Y" : getString("WebDefaultCashWithdrawFXStatus");
        public string WebDefaultCashWithdrawOtherStatus => Library.isEmpty(getString("WebDefaultCashWithdrawOtherStatus")) ? "Y" : getString("WebDefaultCashWithdrawOtherStatus");
        public string WebDefaultCashDepositStatus => Library.isEmpty(getString("WebDefaultCashDepositStatus")) ? "N" : getString("WebDefaultCashDepositStatus");

        /// <summary>
        /// Normalised to Y or N: empty gives "N", exactly "Y" gives "Y", and anything else gives
        /// "N". The nested conditional reads as empty ? "N" : (value == "Y" ? "Y" : "N").
        /// </summary>
        public string WebDefaultProductMoveStatus => Library.isEmpty(getString("WebDefaultProductMoveStatus")) ? "N" : getString("WebDefaultProductMoveStatus") == "Y" ? "Y" : "N";

        /// <summary>
        /// Uses the same normalisation but gives "Y" when empty. Only an explicit non-Y value, such
        /// as "N" or "x", yields "N".
        /// </summary>
        public string DefaultCashMoveStatus => Library.isEmpty(getString("DefaultCashMoveStatus")) ? "Y" : getString("DefaultCashMoveStatus") == "Y" ? "Y" : "N";

        /// <summary>
        /// The same default-Y normalisation as DefaultCashMoveStatus, read from its own key.
        /// </summary>
        public string DefaultProductMoveStatus => Library.isEmpty(getString("DefaultProductMoveStatus")) ? "Y" : getString("DefaultProductMoveStatus") == "Y" ? "Y" : "N";

        /// <summary>
        /// Zero when unset, otherwise the decimal parsed from the setting.
        /// </summary>
        public decimal DefaultCashWithdrawFee => Library.isEmpty(getString("DefaultCashWithdrawFee")) ? 0 : Library.toDecimal(getString("DefaultCashWithdrawFee"));

        /// <summary>
        /// The cash-move and product-move fee flags are independent and both default off.
        /// </summary>
        public bool EnableCashMoveFee => !Library.isEmpty(getString("EnableCashMoveFee")) && getString("EnableCashMoveFee") == "Y";

        public bool EnableProductMoveFee => !Library.isEmpty(getString("EnableProductMoveFee")) && getString("EnableProductMoveFee") == "Y";
        public bool ShowPriceWhenPriceWarning => !Library.isEmpty(getString("ShowPriceWhenPriceWarning")) && getString("ShowPriceWhenPriceWarning") == "Y";
        public bool ShowOrderUpdateConfirmation => !Library.isEmpty(getString("ShowOrderUpdateConfirmation")) && getString("ShowOrderUpdateConfirmation") == "Y";
        public bool AutoSelectOrderQty => !Library.isEmpty(getString("AutoSelectOrderQty")) && getString("AutoSelectOrderQty") == "Y";
        /// <summary>
        /// Default-on: market orders are allowed unless the key holds something other than "Y".
        /// </summary>
        public bool MarketOrder => Library.isEmpty(getString("MarketOrder")) ? true : getString("MarketOrder") == "Y";

        /// <summary>
        /// The guard tests the parsed number, not the text. Any value that parses to 0, including
        /// "0", gives 1.025, and otherwise the parsed factor is used, so "1.05" gives 1.05. The
        /// (Decimal) cast converts the double literal 1.025.
        /// </summary>
        public decimal MarketOrderPriceFactor => Library.toDecimal(getString("MarketOrderPriceFactor")) == 0 ? (Decimal)1.025 : Library.toDecimal(getString("MarketOrderPriceFactor"));

        /// <summary>
        /// Defaults to 5 when the text is empty.
        /// </summary>
        public int MarketOrderMinSpread => Library.isEmpty(getString("MarketOrderMinSpread")) ? 5 : Library.toInt(getString("MarketOrderMinSpread"));
        /// <summary>
        /// Defaults to decimal 5 built from an int. A configured value is parsed with
        /// Library.toDecimal.
        /// </summary>
        public decimal MarketOrderAHTMaxRangePercentage => Library.isEmpty(getString("MarketOrderAHTMaxRangePercentage")) ? new decimal(5) : Library.toDecimal(getString("MarketOrderAHTMaxRangePercentage"));
        public bool NumericOrderReference => !Library.isEmpty(getString("NumericOrderReference")) && getString("NumericOrderReference") == "Y";
        public bool AllowCancelReplaceOrder => !Library.isEmpty(getString("AllowCancelReplaceOrder")) && getString("AllowCancelReplaceOrder") == "Y";
        public bool WebEnhancedProgramTrading => !Library.isEmpty(getString("WebEnhancedProgramTrading")) && getString("WebEnhancedProgramTrading") == "Y";
        /// <summary>
        /// new decimal(.5) builds 0.5 from a double literal, and that is the default threshold
        /// price.
        /// </summary>
        public decimal LowPriceWarrantCheckerPrice => Library.isEmpty(getString("LowPriceWarrantCheckerPrice")) ? new decimal(.5) : Library.toDecimal(getString("LowPriceWarrantCheckerPrice"));
        public bool WebShowLastLoginTime => !Library.isEmpty(getString("WebShowLastLoginTime")) && getString("WebShowLastLoginTime") == "Y";
        public string WebTitleHeading => getString("WebTitleHeading");
        /// <summary>
        /// Default-on, so the warning is checked unless it is explicitly set to a non-Y value.
        /// </summary>
        public bool CheckNoNominalWarning => Library.isEmpty(getString("CheckNoNominalWarning")) ? true : getString("CheckNoNominalWarning") == "Y";
        public string PortfolioCols => getString("PortfolioCols");
        /// <summary>
        /// The default is a comma-separated list of field and button names giving column order. A
        /// configured list replaces it entirely and is not merged with it.
        /// </summary>
        public string PortfolioOsOrderCols => Library.isEmpty(getString("PortfolioOsOrderCols")) ? "order_status,cr_action_code,order_no,bs_flag,product_code,product_name,price_down,price,price_up,qty,btnUpdate,btnCancel,exec_qty,create_user,create_time,exchange_code,updated_time,charge" : getString("PortfolioOsOrderCols");

        /// <summary>
        /// The default list for today's orders, returned as one comma-separated string.
        /// </summary>
        public string PortfolioTodayOrderCols => Library.isEmpty(getString("PortfolioTodayOrderCols")) ? "order_status,order_no,bs_flag,product_code,product_name,price,qty,exec_qty,multi_trade,create_user,create_time,exchange_code,updated_time,charge" : getString("PortfolioTodayOrderCols");

        /// <summary>
        /// The default list for today's trades. The same replace-not-merge rule applies.
        /// </summary>
        public string PortfolioTodayTradeCols => Library.isEmpty(getString("PortfolioTodayTradeCols")) ? "bs_flag,product_code,product_name,price,qty,allocated_qty,gc,nominal,base_pl,ccy,pl,net_gc,exchange_code" : getString("PortfolioTodayTradeCols");

        public string PortfolioSummaryColsWeb => getString("PortfolioSummaryColsWeb");
        public string PortfolioSummaryCols => getString("PortfolioSummaryCols");
        public string PortfolioFOSummaryCols => getString("PortfolioFOSummaryCols");

        /// <summary>
        /// The default window name is dotted text. The market-order window below falls back to this
        /// property.
        /// </summary>
        public string DefaultOrderInputWindow => Library.isEmpty(getString("DefaultOrderInputWindow")) ? "OBMENO.OrderInputGlobal" : getString("DefaultOrderInputWindow");

        public decimal DefaultIPOMaxMarginRatio => Library.isEmpty(getString("DefaultIPOMaxMarginRatio")) ? new decimal(90) : Library.toDecimal(getString("DefaultIPOMaxMarginRatio"));
        /// <summary>
        /// Chains to DefaultOrderInputWindow. With neither key set, both return the same built-in
        /// name, and with only the general key set, this returns that configured name too.
        /// </summary>
        public string DefaultMktOrderInputWindow => Library.isEmpty(getString("DefaultMktOrderInputWindow")) ? DefaultOrderInputWindow : getString("DefaultMktOrderInputWindow");
        /// <summary>
        /// Defaults to "BEST_ALL". Other text is passed through unchanged.
        /// </summary>
        public string AutoFillQtyMode => Library.isEmpty(getString("AutoFillQtyMode")) ? "BEST_ALL" : getString("AutoFillQtyMode");

        /// <summary>
        /// Empty gives 2. A set value is clamped to at least 1 by Math.Max, so "0" or "-3" give 1
        /// and "3" gives 3.
        /// </summary>
        public int AutoFillMouseClickCount { get => Library.isEmpty(getString("AutoFillMouseClickCount")) ? 2 : Math.Max(1, Library.toInt(getString("AutoFillMouseClickCount"))); }

        /// <summary>
        /// A three-valued mode. "Y" and "E" are returned as they are, and every other value,
        /// including null, empty and lower-case letters, becomes "N".
        /// </summary>
        public string IgnoreSPANLongOptionMin {
            get {
                string mode = getString("IgnoreSPANLongOptionMin");
                return mode == "Y" || mode == "E" ? mode : "N";
            }
        }
        public bool WebShowMaxQtyButton => !Library.isEmpty(getString("WebShowMaxQtyButton")) && getString("WebShowMaxQtyButton") == "Y";
        public bool WebShowLotsize => !Library.isEmpty(getString("WebShowLotsize")) && getString("WebShowLotsize") == "Y";
        /// <summary>
        /// Default-on, as is UpdatePersonalDetails on the next line. Each is hidden only by an
        /// explicit non-Y value.
        /// </summary>
        public bool WebShowUpdateClientInfo => Library.isEmpty(getString("WebShowUpdateClientInfo")) ? true : getString("WebShowUpdateClientInfo") == "Y";
        public bool WebShowUpdatePersonalDetails => Library.isEmpty(getString("WebShowUpdatePersonalDetails")) ? true : getString("WebShowUpdatePersonalDetails") == "Y";
        public bool WarningConfirmationDefault => Library.isEmpty(getString("WarningConfirmationDefault")) ? true : getString("WarningConfirmationDefault") == "Y";
        /// <summary>
        /// Defaults to 5 clients. A configured value is parsed without a lower bound.
        /// </summary>
        public int WebUserMaxClientCount => Library.isEmpty(getString("WebUserMaxClientCount")) ? 5 : Library.toInt(getString("WebUserMaxClientCount"));
        /// <summary>
        /// Defaults to "A". Any configured text passes through.
        /// </summary>
        public string NominalDeviationCheckPriceMode => Library.isEmpty(getString("NominalDeviationCheckPriceMode")) ? "A" : getString("NominalDeviationCheckPriceMode");
        public string UnsolicitedOrderClientAcc => getString("UnsolicitedOrderClientAcc");
        public bool HandleOAPIUnsolicitedOrder => !Library.isEmpty(getString("HandleOAPIUnsolicitedOrder")) && getString("HandleOAPIUnsolicitedOrder") == "Y";
        public string WebConfirmMsg => getString("WebConfirmMsg");
        public bool WebConfirmCashMove => !Library.isEmpty(getString("WebConfirmCashMove")) && getString("WebConfirmCashMove") == "Y";

        public bool WebConfirmProductMove => !Library.isEmpty(getString("WebConfirmProductMove")) && getString("WebConfirmProductMove") == "Y";

        /// <summary>
        /// The web minimum interval defaults to 1000, while the API interval on the next line
        /// defaults to 0. The two are independent.
        /// </summary>
        public int WebOrderInputMinInterval => Library.isEmpty(getString("WebOrderInputMinInterval")) ? 1000 : Library.toInt(getString("WebOrderInputMinInterval"));
        public int APIOrderInputMinInterval => Library.isEmpty(getString("APIOrderInputMinInterval")) ? 0 : Library.toInt(getString("APIOrderInputMinInterval"));
        public bool APIGroupMarketOrder => !Library.isEmpty(getString("APIGroupMarketOrder")) && getString("APIGroupMarketOrder") == "Y";
        /// <summary>
        /// Defaults to "R". Any configured text is returned as it is.
        /// </summary>
        public string APIPortfolioWithPrice => Library.isEmpty(getString("APIPortfolioWithPrice")) ? "R" : getString("APIPortfolioWithPrice");
        public bool EnableExchTradeTimeDisplay => !Library.isEmpty(getString("EnableExchTradeTimeDisplay")) && getString("EnableExchTradeTimeDisplay") == "Y";

        /// <summary>
        /// Most of these SMS gateway templates carry {msg} and {phone} tokens, while the
        /// status-check one carries {id}. All are returned unexpanded.
        /// </summary>
        public string UrlToSMSAccessYou => Library.isEmpty(getString("UrlToSMSAccessYou")) ? "http://www.accessyou.com/sms/sendsms.php?msg={msg}&phone={phone}&pwd=YOUR_PASSWORD&accountno=YOUR_ACCOUNT_NO&size=l" : getString("UrlToSMSAccessYou");
        public string UrlToSMSXGate => Library.isEmpty(getString("UrlToSMSXGate")) ? "http://smsc.xgate.com.hk/smshub/sendsms?UserID=YOUR_USER_ID&UserPassword=YOUR_PASSWORD&MessageType=TEXT&MessageLanguage=UTF8&MessageReceiver={phone}&MessageBody={msg}" : getString("UrlToSMSXGate");
        public string UrlToSMSAccessYouCheckStatus => Library.isEmpty(getString("UrlToSMSAccessYouCheckStatus")) ? "http://www.accessyou.com/sms/getstatus.php?id={id}&pwd=YOUR_PASSWORD&accountno=YOUR_ACCOUNT_NO" : getString("UrlToSMSAccessYouCheckStatus");
        public string UrlToSMSPro => Library.isEmpty(getString("UrlToSMSPro")) ? "https://able1.able-sms.com:8443/service/smsapi2.asmx/SendMessage?Username=YOUR_USERNAME&Password=YOUR_PASSWORD&Hex=&Message={msg}&Telephone={phone}&UserDefineNo=" : getString("UrlToSMSPro");
        public string UrlToSMSIMotion => Library.isEmpty(getString("UrlToSMSIMotion")) ? "http://www.imotionhk.com/com/smsapi.asp?uid=YOUR_USER_ID&pwd=YOUR_PASSWORD&rec={phone}&msg={msg}" : getString("UrlToSMSIMotion");
        public string UrlToSMSXuanWu => Library.isEmpty(getString("UrlToSMSXuanWu")) ? "http://203.0.113.13:18013/cgi-bin/sendsms?username=YOUR_USERNAME&password=YOUR_PASSWORD&to={phone}&text={msg}&subid=0&msgtype=4" : getString("UrlToSMSXuanWu");
        /// <summary>
        /// Besides {msg} and {phone}, this default also has {lang} and {time} tokens to fill.
        /// </summary>
        public string UrlToSMSQuotePower => Library.isEmpty(getString("UrlToSMSQuotePower")) ? "http://ymt.quotepower.com:8012/QPAdmin/3rdpmsg?domain=ncs&user=YOUR_USERNAME&channel=SMS&lang={lang}&address={phone}&from=client&body={msg}&tstamp={time}" : getString("UrlToSMSQuotePower");

        public string PATSApiAppId => Library.isEmpty(getString("PATSApiAppId")) ? "YOUR_PATS_APP_ID" : getString("PATSApiAppId");
        public string PATSApiAppLicense => Library.isEmpty(getString("PATSApiAppLicense")) ? "YOUR_PATS_APP_LICENSE" : getString("PATSApiAppLicense");

        /// <summary>
        /// The deposit and withdraw limits both default to 500000, and NetBuyAlertLimit defaults to
        /// 50000000. All three use the decimal(int) constructor.
        /// </summary>
        public decimal MaxCashDepositAmt => Library.isEmpty(getString("MaxCashDepositAmt")) ? new decimal(500000) : Library.toDecimal(getString("MaxCashDepositAmt"));
        public decimal MaxCashWithdrawAmt => Library.isEmpty(getString("MaxCashWithdrawAmt")) ? new decimal(500000) : Library.toDecimal(getString("MaxCashWithdrawAmt"));
        public decimal NetBuyAlertLimit => Library.isEmpty(getString("NetBuyAlertLimit")) ? new decimal(50000000) : Library.toDecimal(getString("NetBuyAlertLimit"));
        /// <summary>
        /// Both client-setup password options default on and are read independently.
        /// </summary>
        public bool AllowRegenPwdOnClientSetup => Library.isEmpty(getString("AllowRegenPwdOnClientSetup")) ? true : getString("AllowRegenPwdOnClientSetup") == "Y";
        public bool AllowGenPwdOnClientSetup => Library.isEmpty(getString("AllowGenPwdOnClientSetup")) ? true : getString("AllowGenPwdOnClientSetup") == "Y";
        public string HKFPriceDepthProducts => getString("HKFPriceDepthProducts");
        public bool ShowApproveRejectBtnOnPortfolioEnq => !Library.isEmpty(getString("ShowApproveRejectBtnOnPortfolioEnq")) && getString("ShowApproveRejectBtnOnPortfolioEnq") == "Y";
        /// <summary>
        /// Three of the four portfolio-enquiry button flags, this one and the two after it, default
        /// on. The approve/reject button just above defaults off.
        /// </summary>
        public bool ShowHoldReleaseBtnOnPortfolioEnq => Library.isEmpty(getString("ShowHoldReleaseBtnOnPortfolioEnq")) ? true : getString("ShowHoldReleaseBtnOnPortfolioEnq") == "Y";
        public bool ShowResendNotificationBtnOnPortfolioEnq => Library.isEmpty(getString("ShowResendNotificationBtnOnPortfolioEnq")) ? true : getString("ShowResendNotificationBtnOnPortfolioEnq") == "Y";
        public bool ShowAckUnackOrderBtnOnPortfolioEnq => Library.isEmpty(getString("ShowAckUnackOrderBtnOnPortfolioEnq")) ? true : getString("ShowAckUnackOrderBtnOnPortfolioEnq") == "Y";
        public bool ExternalSysDataSync => !Library.isEmpty(getString("ExternalSysDataSync")) && getString("ExternalSysDataSync") == "Y";

        /// <summary>
        /// Defaults to port 7001 when unset.
        /// </summary>
        public int ExPQConnectorPort => Library.isEmpty(getString("ExPQConnectorPort")) ? 7001 : Library.toInt(getString("ExPQConnectorPort"));
        public string MaxQtyCalcMode => getString("MaxQtyCalcMode");

        public string SystemAlertUserGroups => getString("SystemAlertUserGroups");
        public string SystemAlertUsers => getString("SystemAlertUsers");
        public string SystemAlertEmails => getString("SystemAlertEmails");
        public string SystemAlertSMSPhones => getString("SystemAlertSMSPhones");

        /// <summary>
        /// The alert ratio defaults to 70 and the normal ratio below to 50. Nothing here enforces
        /// any order between them.
        /// </summary>
        public decimal LoanToPortfolioAlertRatio => Library.isEmpty(getString("LoanToPortfolioAlertRatio")) ? new decimal(70) : Library.toDecimal(getString("LoanToPortfolioAlertRatio"));
        /// <summary>
        /// A comma-separated list of HH:MM times. The default lists eleven times and is returned
        /// unparsed.
        /// </summary>
        public string LoanToPortfolioMonitorAlertTimes => Library.isEmpty(getString("LoanToPortfolioMonitorAlertTimes")) ? "09:45,10:15,10:45,11:15,11:45,12:15,12:45,14:45,15:15,15:45,16:15" : getString("LoanToPortfolioMonitorAlertTimes");

        public decimal LoanToPortfolioNormalRatio => Library.isEmpty(getString("LoanToPortfolioNormalRatio")) ? new decimal(50) : Library.toDecimal(getString("LoanToPortfolioNormalRatio"));
        /// <summary>
        /// The default lists three times, comma-separated.
        /// </summary>
        public string LoanToPortfolioNormalAlertTimes => Library.isEmpty(getString("LoanToPortfolioNormalAlertTimes")) ? "15:45,15:50,15:55" : getString("LoanToPortfolioNormalAlertTimes");

        public bool AllowMultipleDayAutoInvestAction => !Library.isEmpty(getString("AllowMultipleDayAutoInvestAction")) && getString("AllowMultipleDayAutoInvestAction") == "Y";

        public bool AllowLocalMarketOnGlobalOrderInput => Library.isEmpty(getString("AllowLocalMarketOnGlobalOrderInput")) ? true : getString("AllowLocalMarketOnGlobalOrderInput") == "Y";

        /// <summary>
        /// Zero when unset, otherwise the parsed interval.
        /// </summary>
        public int MarginCallClientNotifyInterval => Library.isEmpty(getString("MarginCallClientNotifyInterval")) ? 0 : Library.toInt(getString("MarginCallClientNotifyInterval"));
        /// <summary>
        /// Defaults to "A". Other text passes through.
        /// </summary>
        public string ShowAllButtonsInOrderJournal => Library.isEmpty(getString("ShowAllButtonsInOrderJournal")) ? "A" : getString("ShowAllButtonsInOrderJournal");
        public int AutoClickUpDownButtonDelayInterval => Library.isEmpty(getString("AutoClickUpDownButtonDelayInterval")) ? 0 : Library.toInt(getString("AutoClickUpDownButtonDelayInterval"));
        /// <summary>
        /// Defaults to 100000000 built from an int, which fits within the int range.
        /// </summary>
        public decimal IPOLoanAlertLimit => Library.isEmpty(getString("IPOLoanAlertLimit")) ? new decimal(100000000) : Library.toDecimal(getString("IPOLoanAlertLimit"));
        public bool OAPIReadAllPF => !Library.isEmpty(getString("OAPIReadAllPF")) && getString("OAPIReadAllPF") == "Y";
        public bool BackDateTradeAllocation => Library.isEmpty(getString("BackDateTradeAllocation")) ? true : getString("BackDateTradeAllocation") == "Y";
        public bool SeparateSPANMarginForExpiringContract => !Library.isEmpty(getString("SeparateSPANMarginForExpiringContract")) && getString("SeparateSPANMarginForExpiringContract") == "Y";
        public bool UseOrderActionChannelToCheckCredit => Library.isEmpty(getString("UseOrderActionChannelToCheckCredit")) ? true : getString("UseOrderActionChannelToCheckCredit") == "Y";
        public string WebIPOInputRemarkFont => getString("WebIPOInputRemarkFont");
        public bool SendPriceAlertEmailOnHoliday => !Library.isEmpty(getString("SendPriceAlertEmailOnHoliday")) && getString("SendPriceAlertEmailOnHoliday") == "Y";
        public bool RequireHKExPriceQuoteLicenseKey => !Library.isEmpty(getString("RequireHKExPriceQuoteLicenseKey")) && getString("RequireHKExPriceQuoteLicenseKey") == "Y";
        /// <summary>
        /// Defaults to 443 when unset.
        /// </summary>
        public int WebBehindFirewallStreamingPort => Library.isEmpty(getString("WebBehindFirewallStreamingPort")) ? 443 : Library.toInt(getString("WebBehindFirewallStreamingPort"));
        /// <summary>
        /// Defaults to 4 decimal places.
        /// </summary>
        public int CDOrderAvgPriceDecimalPlace => Library.isEmpty(getString("CDOrderAvgPriceDecimalPlace")) ? 4 : Library.toInt(getString("CDOrderAvgPriceDecimalPlace"));
        public bool UserFuncShortcut => Library.isEmpty(getString("UserFuncShortcut")) ? true : getString("UserFuncShortcut") == "Y";
        public bool AutoApproveCDOrderCR => Library.isEmpty(getString("AutoApproveCDOrderCR")) ? true : getString("AutoApproveCDOrderCR") == "Y";
        public bool AutoFillOrderType => !Library.isEmpty(getString("AutoFillOrderType")) && getString("AutoFillOrderType") == "Y";
        /// <summary>
        /// The trade-history count defaults to 200 and the client cache size below to 5.
        /// </summary>
        public int PriceQuoteMaxTradeHistCount => Library.isEmpty(getString("PriceQuoteMaxTradeHistCount")) ? 200 : Library.toInt(getString("PriceQuoteMaxTradeHistCount"));
        public int PriceQuoteDataClientCacheSize => Library.isEmpty(getString("PriceQuoteDataClientCacheSize")) ? 5 : Library.toInt(getString("PriceQuoteDataClientCacheSize"));
        public bool AutoFillProductWhenPortfolioBS => !Library.isEmpty(getString("AutoFillProductWhenPortfolioBS")) && getString("AutoFillProductWhenPortfolioBS") == "Y";
        public bool WebFeeCalc => !Library.isEmpty(getString("WebFeeCalc")) && getString("WebFeeCalc") == "Y";
        public bool SendHKExLimitOrderDuringAO => Library.isEmpty(getString("SendHKExLimitOrderDuringAO")) ? true : getString("SendHKExLimitOrderDuringAO") == "Y";
        /// <summary>
        /// Uses the same clamp as AutoFillMouseClickCount. Empty gives 2, and a set value below 1
        /// becomes 1.
        /// </summary>
        public int SellPortfolioMouseClickCount => Library.isEmpty(getString("SellPortfolioMouseClickCount")) ? 2 : Math.Max(1, Library.toInt(getString("SellPortfolioMouseClickCount")));
        /// <summary>
        /// The default 99999 is large, so the deviation test rarely applies unless a smaller value
        /// is configured.
        /// </summary>
        public int OAPIIgnoreLastIfDeviateOver => Library.isEmpty(getString("OAPIIgnoreLastIfDeviateOver")) ? 99999 : Library.toInt(getString("OAPIIgnoreLastIfDeviateOver"));
        public string OAPIUpdateClosingPriceTimes => getString("OAPIUpdateClosingPriceTimes");
        public bool ShowAEInClientPortfolio => !Library.isEmpty(getString("ShowAEInClientPortfolio")) && getString("ShowAEInClientPortfolio") == "Y";
        /// <summary>
        /// A text flag defaulting to "N". Any set text is passed through.
        /// </summary>
        public string ResetHighRiskAfterBSSMarketDownload => Library.isEmpty(getString("ResetHighRiskAfterBSSMarketDownload")) ? "N" : getString("ResetHighRiskAfterBSSMarketDownload");
        public bool ResetCondGTDToDayOrderWhenTriggered => Library.isEmpty(getString("ResetCondGTDToDayOrderWhenTriggered")) ? true : getString("ResetCondGTDToDayOrderWhenTriggered") == "Y";
        public string AutoRejectManualTradeBrokerCodes => getString("AutoRejectManualTradeBrokerCodes");
        public bool NoScalingMarginCall => !Library.isEmpty(getString("NoScalingMarginCall")) && getString("NoScalingMarginCall") == "Y";
        public string AccOpenPinMailerFormat => getString("AccOpenPinMailerFormat");
        public bool AccOpenPinMailerPlusNotification => !Library.isEmpty(getString("AccOpenPinMailerPlusNotification")) && getString("AccOpenPinMailerPlusNotification") == "Y";
        public bool ClientPortfolioCcyEqv => Library.isEmpty(getString("ClientPortfolioCcyEqv")) ? true : getString("ClientPortfolioCcyEqv") == "Y";
        public bool SmallConfirmationBox => !Library.isEmpty(getString("SmallConfirmationBox")) && getString("SmallConfirmationBox") == "Y";

        /// <summary>
        /// Empty gives 1, and a set value is clamped to at least 1. Both an unset key and "0" yield
        /// a single input, while "4" gives 4.
        /// </summary>
        public int TradeAllocationInputCount => Library.isEmpty(getString("TradeAllocationInputCount")) ? 1 : Math.Max(1, Library.toInt(getString("TradeAllocationInputCount")));
        public bool LotOrderWarning => Library.isEmpty(getString("LotOrderWarning")) ? true : getString("LotOrderWarning") == "Y";
        /// <summary>
        /// The order-input font size defaults to 12, like WebFontSize, but reads its own key.
        /// </summary>
        public int WebFontSizeOrderInput => Library.isEmpty(getString("WebFontSizeOrderInput")) ? 12 : Library.toInt(getString("WebFontSizeOrderInput"));
        public bool UseArrowKeyAsAddSubtractShortcut => !Library.isEmpty(getString("UseArrowKeyAsAddSubtractShortcut")) && getString("UseArrowKeyAsAddSubtractShortcut") == "Y";
        public bool WebHidePortfolio => !Library.isEmpty(getString("WebHidePortfolio")) && getString("WebHidePortfolio") == "Y";

        /// <summary>
        /// Defaults to 4000 days when unset.
        /// </summary>
        public int GTCOrderDayEndNotificationAlertDay => Library.isEmpty(getString("GTCOrderDayEndNotificationAlertDay")) ? 4000 : Library.toInt(getString("GTCOrderDayEndNotificationAlertDay"));
        public string BankHoldProcessor => getString("BankHoldProcessor");
        public bool EnableClientCashHold => !Library.isEmpty(getString("EnableClientCashHold")) && getString("EnableClientCashHold") == "Y";
        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public int DefaultFuturesOptionsOrderInputQty => Library.isEmpty(getString("DefaultFuturesOptionsOrderInputQty")) ? 0 : Library.toInt(getString("DefaultFuturesOptionsOrderInputQty"));

        /// <summary>
        /// IPO rows default on in the client portfolio, while balance and transaction history below
        /// default off.
        /// </summary>
        public bool ShowIPOInClientPortfolio => Library.isEmpty(getString("ShowIPOInClientPortfolio")) ? true : getString("ShowIPOInClientPortfolio") == "Y";
        public bool ShowBalanceInClientPortfolio => !Library.isEmpty(getString("ShowBalanceInClientPortfolio")) && getString("ShowBalanceInClientPortfolio") == "Y";
        public bool ShowTranHistInClientPortfolio => !Library.isEmpty(getString("ShowTranHistInClientPortfolio")) && getString("ShowTranHistInClientPortfolio") == "Y";

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int MaxPriceQuotePerSummary => Library.isEmpty(getString("MaxPriceQuotePerSummary")) ? 0 : Library.toInt(getString("MaxPriceQuotePerSummary"));

        public bool AutoRefreshTodayTradePL => !Library.isEmpty(getString("AutoRefreshTodayTradePL")) && getString("AutoRefreshTodayTradePL") == "Y";

        public bool AllowAECancelIPO => !Library.isEmpty(getString("AllowAECancelIPO")) && getString("AllowAECancelIPO") == "Y";

        /// <summary>
        /// The default is the two characters K and . separated by a space, returned as one string
        /// and not split here.
        /// </summary>
        public string Qty000ShortCutKeys => Library.isEmpty(getString("Qty000ShortCutKeys")) ? "K ." : getString("Qty000ShortCutKeys");

        public bool DisableQty000ShortCutKeys => !Library.isEmpty(getString("DisableQty000ShortCutKeys")) && getString("DisableQty000ShortCutKeys") == "Y";

        public bool IgnoreCancelOrderMessage => !Library.isEmpty(getString("IgnoreCancelOrderMessage")) && getString("IgnoreCancelOrderMessage") == "Y";

        public bool WebTokenLogin => !Library.isEmpty(getString("WebTokenLogin")) && getString("WebTokenLogin") == "Y";

        /// <summary>
        /// Defaults to 3. The time period on the next line has no default.
        /// </summary>
        public int CAMSSendOrderDelayInterval => Library.isEmpty(getString("CAMSSendOrderDelayInterval")) ? 3 : Library.toInt(getString("CAMSSendOrderDelayInterval"));

        public string CAMSSendOrderDelayTimePeriod => getString("CAMSSendOrderDelayTimePeriod");

        public bool AllowEmailUserPwd => Library.isEmpty(getString("AllowEmailUserPwd")) ? true : getString("AllowEmailUserPwd") == "Y";

        public bool InternetPassEmailInput => Library.isEmpty(getString("InternetPassEmailInput")) ? true : getString("InternetPassEmailInput") == "Y";

        public bool AutoAssignCrossDeviceOG => !Library.isEmpty(getString("AutoAssignCrossDeviceOG")) && getString("AutoAssignCrossDeviceOG") == "Y";

        public bool AutoCreateWebUserForWebClientAcc => Library.isEmpty(getString("AutoCreateWebUserForWebClientAcc")) ? true : getString("AutoCreateWebUserForWebClientAcc") == "Y";

        public bool AutoConvertUpdateWhenOGDisconnect => !Library.isEmpty(getString("AutoConvertUpdateWhenOGDisconnect")) && getString("AutoConvertUpdateWhenOGDisconnect") == "Y";

        /// <summary>
        /// The program-trading window defaults to 10:00:00 to 15:59:59, with a lunch break from
        /// 12:00:00 to 13:00:00 below. Nothing here checks that the break lies inside the window.
        /// </summary>
        public string CDOrderProgTradeStartTime => Library.isEmpty(getString("CDOrderProgTradeStartTime")) ? "10:00:00" : getString("CDOrderProgTradeStartTime");

        public string CDOrderProgTradeEndTime => Library.isEmpty(getString("CDOrderProgTradeEndTime")) ? "15:59:59" : getString("CDOrderProgTradeEndTime");

        public string CDOrderProgTradeLunchStartTime => Library.isEmpty(getString("CDOrderProgTradeLunchStartTime")) ? "12:00:00" : getString("CDOrderProgTradeLunchStartTime");

        public string CDOrderProgTradeLunchEndTime => Library.isEmpty(getString("CDOrderProgTradeLunchEndTime")) ? "13:00:00" : getString("CDOrderProgTradeLunchEndTime");

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int AlertNoTradeClient => Library.isEmpty(getString("AlertNoTradeClient")) ? 0 : Library.toInt(getString("AlertNoTradeClient"));

        /// <summary>
        /// Operator precedence makes this (!empty &amp;&amp; "Y".Equals(value)) ? true : false.
        /// Calling Equals on the literal avoids calling a method on a null value.
        /// </summary>
        public bool AutoFillClientAccount => !Library.isEmpty(getString("AutoFillClientAccount")) && "Y".Equals(getString("AutoFillClientAccount")) ? true : false;

        /// <summary>
        /// Defaults to "Y". Other configured text passes through verbatim.
        /// </summary>
        public string WebTradePwdMode => Library.isEmpty(getString("WebTradePwdMode")) ? "Y" : getString("WebTradePwdMode");

        public bool SupportIPOReleaseHoldFund => !Library.isEmpty(getString("SupportIPOReleaseHoldFund")) && getString("SupportIPOReleaseHoldFund") == "Y";

        public bool EnableClientGroupOrderAllocation => !Library.isEmpty(getString("EnableClientGroupOrderAllocation")) && getString("EnableClientGroupOrderAllocation") == "Y";

        public string ClientGroupOrderAllocationAccount => getString("ClientGroupOrderAllocationAccount");

        public bool EnableClientOrderGroupOrderAllocation => !Library.isEmpty(getString("EnableClientOrderGroupOrderAllocation")) && getString("EnableClientOrderGroupOrderAllocation") == "Y";

        public string ClientOrderGroupOrderAllocationAccount => getString("ClientOrderGroupOrderAllocationAccount");

        public string SMSAccOpenMode => getString("SMSAccOpenMode");

        public string BSSAutoGenCTFOrderMode => getString("BSSAutoGenCTFOrderMode");

        public bool BSSAutoRecoveryOGOrder => !Library.isEmpty(getString("BSSAutoRecoveryOGOrder")) && getString("BSSAutoRecoveryOGOrder") == "Y";

        public bool NonEChannelSMSNotification => !Library.isEmpty(getString("NonEChannelSMSNotification")) && getString("NonEChannelSMSNotification") == "Y";

        /// <summary>
        /// The fallback is "", so these four properties differ from a raw read only by turning an
        /// empty result into "".
        /// </summary>
        public string NonAutoTradeAlertTradeType => Library.isEmpty(getString("NonAutoTradeAlertTradeType")) ? "" : getString("NonAutoTradeAlertTradeType");
        public string NonAutoTradeAlertUserGroup => Library.isEmpty(getString("NonAutoTradeAlertUserGroup")) ? "" : getString("NonAutoTradeAlertUserGroup");
        public string UserSettingDefaultAccount => Library.isEmpty(getString("UserSettingDefaultAccount")) ? "" : getString("UserSettingDefaultAccount");
        public string UserShortcutDefaultAccount => Library.isEmpty(getString("UserShortcutDefaultAccount")) ? "" : getString("UserShortcutDefaultAccount");

        public bool WebQuoteApp => !Library.isEmpty(getString("WebQuoteApp")) && getString("WebQuoteApp") == "Y";

        public bool IPOSettCcyInput => !Library.isEmpty(getString("IPOSettCcyInput")) && getString("IPOSettCcyInput") == "Y";

        /// <summary>
        /// Default token-fetch address with no placeholders.
        /// </summary>
        public string UrlQuotePowerRTQuoteToken => Library.isEmpty(getString("UrlQuotePowerRTQuoteToken")) ? "http://www.quotepower.com/web/login/gettoken.asp" : getString("UrlQuotePowerRTQuoteToken");

        /// <summary>
        /// The snapshot and streaming defaults below both take {lang}, {user}, {encryptedToken},
        /// {domain} and {token}.
        /// </summary>
        public string UrlQuotePowerRTQuoteSnapShot => Library.isEmpty(getString("UrlQuotePowerRTQuoteSnapShot")) ? "https://snap.quotes.example/web/CIG/stocks_quote_new.jsp?lang={lang}&uid={user}&token={encryptedToken}&domain={domain}&key={token}" : getString("UrlQuotePowerRTQuoteSnapShot");

        public string UrlQuotePowerRTQuoteStreaming => Library.isEmpty(getString("UrlQuotePowerRTQuoteStreaming")) ? "https://snap.quotes.example/applet/CIG/jstreaming_new.jsp?lang={lang}&uid={user}&token={encryptedToken}&domain={domain}&key={token}" : getString("UrlQuotePowerRTQuoteStreaming");

        /// <summary>
        /// The key read has a Url prefix that the property name lacks. The two properties after it
        /// follow the same naming, so the settings must use those prefixed keys.
        /// </summary>
        public string QuotePowerRTQuoteDoamin => Library.isEmpty(getString("UrlQuotePowerRTQuoteDoamin")) ? "NCS" : getString("UrlQuotePowerRTQuoteDoamin");

        public string QuotePowerRTQuoteEnvKey => Library.isEmpty(getString("UrlQuotePowerRTQuoteEnvKey")) ? "PROD" : getString("UrlQuotePowerRTQuoteEnvKey");

        /// <summary>
        /// The default is a query-style template with five named tokens. It is returned as text for
        /// the caller to fill.
        /// </summary>
        public string QuotePowerRTQuoteEncrytToken => Library.isEmpty(getString("UrlQuotePowerRTQuoteEncrytToken")) ? "domain={domain}&uid={user}&password={password}&key={token}&env_key={env_key}" : getString("UrlQuotePowerRTQuoteEncrytToken");

        public bool AllowRegenPwdModifyITradingProperties => !Library.isEmpty(getString("AllowRegenPwdModifyITradingProperties")) && getString("AllowRegenPwdModifyITradingProperties") == "Y";

        public bool BWCZoneApp => !Library.isEmpty(getString("BWCZoneApp")) && getString("BWCZoneApp") == "Y";

        /// <summary>
        /// Empty-fallback pair: an unset key gives "" rather than anything else getString might
        /// return.
        /// </summary>
        public string UrlDerivativeProductDisclaimer => Library.isEmpty(getString("UrlDerivativeProductDisclaimer")) ? "" : getString("UrlDerivativeProductDisclaimer");
        public string UrlDerivativeProductDisclaimerArg => Library.isEmpty(getString("UrlDerivativeProductDisclaimerArg")) ? "" : getString("UrlDerivativeProductDisclaimerArg");  
        public string ClientBalanceFilePath => getString("ClientBalanceFilePath");
        public string ClientBalanceHKDFilePathArgs => getString("ClientBalanceHKDFilePathArgs");
        public string ClientBalanceUSDFilePathArgs => getString("ClientBalanceUSDFilePathArgs");
        public bool AutoShortcutClientGroupTranslation => !Library.isEmpty(getString("AutoShortcutClientGroupTranslation")) && getString("AutoShortcutClientGroupTranslation") == "Y";

        /// <summary>
        /// Default-off: only "Y" compresses.
        /// </summary>
        public bool CompressPriceQuoteData => !Library.isEmpty(getString("CompressPriceQuoteData")) && getString("CompressPriceQuoteData") == "Y";

        public bool AutoShortcutClientOrderGroupTranslation => !Library.isEmpty(getString("AutoShortcutClientOrderGroupTranslation")) && getString("AutoShortcutClientOrderGroupTranslation") == "Y";

        public string BankHoldServiceTime => getString("BankHoldServiceTime");

        public bool WebHideChangePassword => !Library.isEmpty(getString("WebHideChangePassword")) && getString("WebHideChangePassword") == "Y";

        public bool WebAllowGlobalExchange => !Library.isEmpty(getString("WebAllowGlobalExchange")) && getString("WebAllowGlobalExchange") == "Y";

        public string DayendNotificationEmail => getString("DayendNotificationEmail");

        public bool EnableClientProductLoanLimit => !Library.isEmpty(getString("EnableClientProductLoanLimit")) && getString("EnableClientProductLoanLimit") == "Y";

        public string WebAdvertisementUrl => getString("WebAdvertisementUrl");

        public string WebApiLoginSecretKey => getString("WebApiLoginSecretKey");

        public bool WebGTSLiteAccOpen => !Library.isEmpty(getString("WebGTSLiteAccOpen")) && getString("WebGTSLiteAccOpen") == "Y";

        public string WebGTSLiteAccOpenUrl => getString("WebGTSLiteAccOpenUrl");

        public string GenInetPwdCreateUserSqlKey => getString("GenInetPwdCreateUserSqlKey");

        public bool EnableAEOrderJournalPrint => !Library.isEmpty(getString("EnableAEOrderJournalPrint")) && getString("EnableAEOrderJournalPrint") == "Y";
        public bool EnableTradeAllocationApproval => !Library.isEmpty(getString("EnableTradeAllocationApproval")) && getString("EnableTradeAllocationApproval") == "Y";
        public bool EnableTradeAllocationApprovalAuto => !Library.isEmpty(getString("EnableTradeAllocationApprovalAuto")) && getString("EnableTradeAllocationApprovalAuto") == "Y";
        public bool EnableUserExchangeInfoSplitOrderAction => !Library.isEmpty(getString("EnableUserExchangeInfoSplitOrderAction")) && getString("EnableUserExchangeInfoSplitOrderAction") == "Y";

        public bool ShareRejectReasonWithApprovalReason => !Library.isEmpty(getString("ShareRejectReasonWithApprovalReason")) && getString("ShareRejectReasonWithApprovalReason") == "Y";

        public bool EnableOrderJournalHideOrder => !Library.isEmpty(getString("EnableOrderJournalHideOrder")) && getString("EnableOrderJournalHideOrder") == "Y";

        public bool EnableOrderAllocationApproval => !Library.isEmpty(getString("EnableOrderAllocationApproval")) && getString("EnableOrderAllocationApproval") == "Y";
        public bool EnableOrderAllocationApprovalAuto => !Library.isEmpty(getString("EnableOrderAllocationApprovalAuto")) && getString("EnableOrderAllocationApprovalAuto") == "Y";

        public bool OrderAllocUseAllocIDAsTranID => !Library.isEmpty(getString("OrderAllocUseAllocIDAsTranID")) && getString("OrderAllocUseAllocIDAsTranID") == "Y";

        public string AEOrderJournalOrderAllocation => getString("AEOrderJournalOrderAllocation");

        public bool OrderAllocationNoAck => !Library.isEmpty(getString("OrderAllocationNoAck")) && getString("OrderAllocationNoAck") == "Y";

        public bool WebProductDeposit => !Library.isEmpty(getString("WebProductDeposit")) && getString("WebProductDeposit") == "Y";

        /// <summary>
        /// Like the fund pages, the product deposit and withdraw pages have page-name defaults next
        /// to default-off flags.
        /// </summary>
        public string WebProductDepositUrl => Library.isEmpty(getString("WebProductDepositUrl")) ? "ProductDeposit.aspx" : getString("WebProductDepositUrl");

        public bool WebProductWithdraw => !Library.isEmpty(getString("WebProductWithdraw")) && getString("WebProductWithdraw") == "Y";

        public string WebProductWithdrawUrl => Library.isEmpty(getString("WebProductWithdrawUrl")) ? "ProductWithdraw.aspx" : getString("WebProductWithdrawUrl");

        public bool UserSettingSplitLargeLotReadOnly => !Library.isEmpty(getString("UserSettingSplitLargeLotReadOnly")) && getString("UserSettingSplitLargeLotReadOnly") == "Y";

        public bool UserSettingSplitOrderActionReadOnly => !Library.isEmpty(getString("UserSettingSplitOrderActionReadOnly")) && getString("UserSettingSplitOrderActionReadOnly") == "Y";
        /// <summary>
        /// Default-on, unlike the day-end flag on the next line, which defaults off.
        /// </summary>
        public bool AutoGenBCAN_HKIDR => Library.isEmpty(getString("AutoGenBCAN_HKIDR")) ? true : getString("AutoGenBCAN_HKIDR") == "Y";
        public bool DayEndCancelGTDToWA => !Library.isEmpty(getString("DayEndCancelGTDToWA")) && getString("DayEndCancelGTDToWA") == "Y";

        public string UrlOtherRTQuote_2 => getString("UrlOtherRTQuote_2");

        public bool EnableUserExchangeInfoMaxOrderQty => !Library.isEmpty(getString("EnableUserExchangeInfoMaxOrderQty")) && getString("EnableUserExchangeInfoMaxOrderQty") == "Y";

        /// <summary>
        /// Default-on, disabled only by a non-Y value.
        /// </summary>
        public bool AllowTSFTrading => Library.isEmpty(getString("AllowTSFTrading")) ? true : getString("AllowTSFTrading") == "Y";

        public bool EnableOrderAllocationAcknowledgeProcess => !Library.isEmpty(getString("EnableOrderAllocationAcknowledgeProcess")) && getString("EnableOrderAllocationAcknowledgeProcess") == "Y";

        public bool EnableOrderAllocationValidation => !Library.isEmpty(getString("EnableOrderAllocationValidation")) && getString("EnableOrderAllocationValidation") == "Y";

        public bool EnableProductGroupPositionLimit => !Library.isEmpty(getString("EnableProductGroupPositionLimit")) && getString("EnableProductGroupPositionLimit") == "Y";

        /// <summary>
        /// The day-end offset, Hong Kong GTC and holiday-expiry flags default on, while the OCG
        /// game-mode flag between them defaults off.
        /// </summary>
        public bool DayEndCancelOffsetInEffect => Library.isEmpty(getString("DayEndCancelOffsetInEffect")) ? true : getString("DayEndCancelOffsetInEffect") == "Y";

        public bool AllowHongKongGTCOrder => Library.isEmpty(getString("AllowHongKongGTCOrder")) ? true : getString("AllowHongKongGTCOrder") == "Y";

        public bool AllowOCGGameMode => !Library.isEmpty(getString("AllowOCGGameMode")) && getString("AllowOCGGameMode") == "Y";

        public bool AllowOrderExpiryOnHoliday => Library.isEmpty(getString("AllowOrderExpiryOnHoliday")) ? true : getString("AllowOrderExpiryOnHoliday") == "Y";

        public bool AllowUpdateOrderRefLocally => !Library.isEmpty(getString("AllowUpdateOrderRefLocally")) && getString("AllowUpdateOrderRefLocally") == "Y";

        public bool ShowOrderChargesBreakdown => !Library.isEmpty(getString("ShowOrderChargesBreakdown")) && getString("ShowOrderChargesBreakdown") == "Y";

        public bool ShowTradeNetAmount => !Library.isEmpty(getString("ShowTradeNetAmount")) && getString("ShowTradeNetAmount") == "Y";

        public bool EnableGTDHoldFund => !Library.isEmpty(getString("EnableGTDHoldFund")) && getString("EnableGTDHoldFund") == "Y";

        /// <summary>
        /// The negated test puts the parsed value first and the default 300000 second. It behaves
        /// the same as the empty-then-default properties.
        /// </summary>
        public int CentralTradeRefreshTime => !Library.isEmpty(getString("CentralTradeRefreshTime")) ? Library.toInt(getString("CentralTradeRefreshTime")) : 300000;

        public bool UseLoanLimitAsMarginValueCeiling => !Library.isEmpty(getString("UseLoanLimitAsMarginValueCeiling")) && getString("UseLoanLimitAsMarginValueCeiling") == "Y";

        public bool EnableIPOApplicationAcknowledge => !Library.isEmpty(getString("EnableIPOApplicationAcknowledge")) && getString("EnableIPOApplicationAcknowledge") == "Y";

        public bool GTDOrderStraightThrough => !Library.isEmpty(getString("GTDOrderStraightThrough")) && getString("GTDOrderStraightThrough") == "Y";

        public bool EnableRestrictedAllowance => !Library.isEmpty(getString("EnableRestrictedAllowance")) && getString("EnableRestrictedAllowance") == "Y";

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int IPOApplicationRefreshIntervalSec => !Library.isEmpty(getString("IPOApplicationRefreshIntervalSec")) ? Library.toInt(getString("IPOApplicationRefreshIntervalSec")) : 0;

        public string RejectApprovedCashSetting => getString("RejectApprovedCashSetting");

        /// <summary>
        /// These eight schedule settings, from the HK recheck through the WA GTD schedule, are
        /// returned raw with no default.
        /// </summary>
        public string AutoWorkflowHKRecheckSchedule => getString("AutoWorkflowHKRecheckSchedule");

        public string AutoWorkflowCNYRecheckSchedule => getString("AutoWorkflowCNYRecheckSchedule");

        public string AutoWorkflowUSRecheckSchedule => getString("AutoWorkflowUSRecheckSchedule");

        public string AutoWorkflowHKMarketCloseSchedule => getString("AutoWorkflowHKMarketCloseSchedule");

        public string AutoWorkflowUSMarketCloseSchedule => getString("AutoWorkflowUSMarketCloseSchedule");

        public string AutoWorkflowCNYMarketCloseSchedule => getString("AutoWorkflowCNYMarketCloseSchedule");

        public string AutoWorkflowDayEndRejCashSchedule => getString("AutoWorkflowDayEndRejCashSchedule");

        public string AutoWorkflowWAGTDSchedule => getString("AutoWorkflowWAGTDSchedule");

        /// <summary>
        /// Default-off: only "Y" enables the holiday schedule.
        /// </summary>
        public bool EnableWorkflowAutomationHolidaySchedule => !Library.isEmpty(getString("EnableWorkflowAutomationHolidaySchedule")) && getString("EnableWorkflowAutomationHolidaySchedule") == "Y";   

        public bool DisableViewOrdersUpDownKeyMapping => !Library.isEmpty(getString("DisableViewOrdersUpDownKeyMapping")) && getString("DisableViewOrdersUpDownKeyMapping") == "Y";

        public string WebUnitTrustURL => getString("WebUnitTrustURL");

        public bool AllowAckPEXOrder => !Library.isEmpty(getString("AllowAckPEXOrder")) && getString("AllowAckPEXOrder") == "Y";

        public bool NeedAckForOrderUpdate => !Library.isEmpty(getString("NeedAckForOrderUpdate")) && getString("NeedAckForOrderUpdate") == "Y";

        public bool TradingGroupShowProductCode => !Library.isEmpty(getString("TradingGroupShowProductCode")) && getString("TradingGroupShowProductCode") == "Y";

        public bool EnableOrderJournalOrderAllocMessage => !Library.isEmpty(getString("EnableOrderJournalOrderAllocMessage")) && getString("EnableOrderJournalOrderAllocMessage") == "Y";

        public bool ShowClientAccSetting => !Library.isEmpty(getString("ShowClientAccSetting")) && getString("ShowClientAccSetting") == "Y";

        public bool ShowBuySellGCAndPercentPLInTodayTrade => !Library.isEmpty(getString("ShowBuySellGCAndPercentPLInTodayTrade")) && getString("ShowBuySellGCAndPercentPLInTodayTrade") == "Y";

        public bool EnableTradeBroadcast => !Library.isEmpty(getString("EnableTradeBroadcast")) && getString("EnableTradeBroadcast") == "Y";

        public bool EnableTodayTradeExport => !Library.isEmpty(getString("EnableTodayTradeExport")) && getString("EnableTodayTradeExport") == "Y";

        public bool CalculateHigherPriceInAOBuy => !Library.isEmpty(getString("CalculateHigherPriceInAOBuy")) && getString("CalculateHigherPriceInAOBuy") == "Y";

        public bool ConvertOrderWithExpiryDateToGTD => !Library.isEmpty(getString("ConvertOrderWithExpiryDateToGTD")) && getString("ConvertOrderWithExpiryDateToGTD") == "Y";

        public bool OrderConditionSeperate => !Library.isEmpty(getString("OrderConditionSeperate")) && getString("OrderConditionSeperate") == "Y";

        /// <summary>
        /// Connection settings for one messaging client. Host, user, VPN name, retries and
        /// compression fall back to fixed defaults, and the numeric ones are parsed by
        /// Library.toInt.
        /// </summary>
        public string Solace_Host => !Library.isEmpty(getString("Solace_Host")) ? getString("Solace_Host") : "203.0.113.14";
        public string Solace_UserName => !Library.isEmpty(getString("Solace_UserName")) ? getString("Solace_UserName") : "YOUR_SOLACE_USER";
        public string Solace_Password => !Library.isEmpty(getString("Solace_Password")) ? getString("Solace_Password") : "";
        public string Solace_VPNName => !Library.isEmpty(getString("Solace_VPNName")) ? getString("Solace_VPNName") : "client_cache";
        /// <summary>
        /// Defaults to 3 retries. A configured "0" is returned as 0, not replaced.
        /// </summary>
        public int Solace_ReconnectRetries => !Library.isEmpty(getString("Solace_ReconnectRetries")) ? Library.toInt(getString("Solace_ReconnectRetries")) : 3;
        /// <summary>
        /// Defaults to 9. Any parsed value is returned without range checking.
        /// </summary>
        public int Solace_CompressionLevel => !Library.isEmpty(getString("Solace_CompressionLevel")) ? Library.toInt(getString("Solace_CompressionLevel")) : 9;
        /// <summary>
        /// Default-on, as is sequence-number generation further down. The blocking options between
        /// them default off.
        /// </summary>
        public bool Solace_ReapplySubscriptions => Library.isEmpty(getString("Solace_ReapplySubscriptions")) ? true : getString("Solace_ReapplySubscriptions") == "Y";
        public bool Solace_ConnectBlocking => !Library.isEmpty(getString("Solace_ConnectBlocking")) && getString("Solace_ConnectBlocking") == "Y";
        public bool Solace_BlockWhileConnecting => !Library.isEmpty(getString("Solace_BlockWhileConnecting")) && getString("Solace_BlockWhileConnecting") == "Y";
        public bool Solace_GenerateSequenceNumber => Library.isEmpty(getString("Solace_GenerateSequenceNumber")) ? true : getString("Solace_GenerateSequenceNumber") == "Y";
        public bool Solace_SendBlocking => !Library.isEmpty(getString("Solace_SendBlocking")) && getString("Solace_SendBlocking") == "Y";
        public bool Solace_SubscribeBlocking => !Library.isEmpty(getString("Solace_SubscribeBlocking")) && getString("Solace_SubscribeBlocking") == "Y";
        /// <summary>
        /// Defaults to 5000. A set value is parsed as an integer.
        /// </summary>
        public int Solace_SubscribeConfirmTimeoutInMsecs => !Library.isEmpty(getString("Solace_SubscribeConfirmTimeoutInMsecs")) ? Library.toInt(getString("Solace_SubscribeConfirmTimeoutInMsecs")) : 5000;
        /// <summary>
        /// Default-on: duplicate-subscription errors are ignored unless the key is set to a non-Y
        /// value.
        /// </summary>
        public bool Solace_IgnoreDuplicateSubscriptionError => Library.isEmpty(getString("Solace_IgnoreDuplicateSubscriptionError")) ? true : getString("Solace_IgnoreDuplicateSubscriptionError") == "Y";

        public string UrlClientWebstatementLogin => getString("UrlClientWebstatementLogin");

        public string UrlServerWebstatementLogin => getString("UrlServerWebstatementLogin");

        /// <summary>
        /// The default points at the root of the local machine. Any non-empty setting replaces it.
        /// </summary>
        public string UrlWebstatementRequest => !Library.isEmpty(getString("UrlWebstatementRequest")) ? getString("UrlWebstatementRequest") : "http://127.0.0.1/";

        public string UrlClientWebMyAccountCALLELIX => getString("UrlClientWebMyAccountCALLELIX");

        public string UrlServerWebMyAccountCALLELIX => getString("UrlServerWebMyAccountCALLELIX");

        public bool LogCreditLimitAction => !Library.isEmpty(getString("LogCreditLimitAction")) && getString("LogCreditLimitAction") == "Y";

        /// <summary>
        /// Both this and SyncSameClientAccOrderRequest default on.
        /// </summary>
        public bool TradingStationUpdateOrderChannel => Library.isEmpty(getString("TradingStationUpdateOrderChannel")) ? true : getString("TradingStationUpdateOrderChannel") == "Y";

        public bool SyncSameClientAccOrderRequest => Library.isEmpty(getString("SyncSameClientAccOrderRequest")) ? true : getString("SyncSameClientAccOrderRequest") == "Y";

        public bool ShowExchangeSettleDay => !Library.isEmpty(getString("ShowExchangeSettleDay")) && getString("ShowExchangeSettleDay") == "Y";

        public bool TradingGroupShowLoanRatio => !Library.isEmpty(getString("TradingGroupShowLoanRatio")) && getString("TradingGroupShowLoanRatio") == "Y";

        /// <summary>
        /// Defaults to 60 when unset.
        /// </summary>
        public int LegarMarginCallRefreshIntervalSec => !Library.isEmpty(getString("LegarMarginCallRefreshIntervalSec")) ? Library.toInt(getString("LegarMarginCallRefreshIntervalSec")) : 60;

        public bool HighlightHKExBrokerNum => !Library.isEmpty(getString("HighlightHKExBrokerNum")) && getString("HighlightHKExBrokerNum") == "Y";

        public bool ShowGlobalTradingTimeForRef => !Library.isEmpty(getString("ShowGlobalTradingTimeForRef")) && getString("ShowGlobalTradingTimeForRef") == "Y";

        /// <summary>
        /// A long multi-paragraph notice, with lines separated by \r\n, is used when the key is
        /// empty. The three language variants each fall back to their own built-in text, and none
        /// falls back to another.
        /// </summary>
        public string OrderInputGlobal5ImportantNoteEng => !Library.isEmpty(getString("OrderInputGlobal5ImportantNoteEng")) ? getString("OrderInputGlobal5ImportantNoteEng") : "Important Notice\r\n\r\nBy continuing to proceed or trade US securities, you are deemed to agree to the following.  You are advised to read the following terms carefully.\r\n\r\nYou hereby declare and agree that you: \r\n\r\n(1)  are not citizen or resident of the United States of America (“USA”); \r\n\r\n(2)  agree to sign the W8BEN Form (“Form”) as required by US tax authority to declare your foreign person status as beneficial owner, and irrevocably give the power of attorney to Sample Brokerage Company (“SBC”) and its authorized person to execute the Form or any other incidental documents for and on your behalf to confirm your status and for the purposes above mentioned as SBC thinks fit;\r\n\r\n(3)  will not enter into US securities transaction through SBC at any time if your status is changed or becomes inconsistent to the above-mentioned status; and\r\n\r\n(4)  will fully indemnify SBC and its agents against any expenses, losses and damages and the like suffered as a result of breach of the above mentioned terms.\r\n\r\n(5)  in case of any discrepancy between the English text and Chinese text, the English text prevails.\r\n";

        public string OrderInputGlobal5ImportantNoteBig5 => !Library.isEmpty(getString("OrderInputGlobal5ImportantNoteBig5")) ? getString("OrderInputGlobal5ImportantNoteBig5") : "重要通知\r\n\r\n閣下如繼續進行或買賣美國證券，將被視為同意以下條款，故建議閣下細心閱讀以下條款。\r\n\r\n閣下就此聲明及同意，閣下:\r\n\r\n(1)  不是美國公民或居民；\r\n\r\n(2)  同意簽署美國稅局所要求的W8BEN表格(“表格”)，以作出聲明閣下乃實益擁有人的外國人身份，及不可撤銷地授權樣本經紀公司(“樣本經紀”)及其授權人，以樣本經紀認為合適的情況，確認閣下以上所述的身份及為以上目的，代表閣下簽立表格或其他附帶之文件；\r\n\r\n(3)  倘若閣下的身份於任何時候作出了改變或是變成不附合以上所述的身份，閣下將不會再透過樣本經紀進行美國證券交易；\r\n\r\n(4)  有關因為違反以上所述條款而產生的費用、損失及賠償等而充份彌償樣本經紀及其代理人；及\r\n\r\n(5)  中英文版本如有歧異，一概以英文版本為準。\r\n";

        public string OrderInputGlobal5ImportantNoteGb => !Library.isEmpty(getString("OrderInputGlobal5ImportantNoteGb")) ? getString("OrderInputGlobal5ImportantNoteGb") : "重要通知\r\n\r\n阁下如继续进行或买卖美国证券，将被视为同意以下条款，故建议阁下细心阅读以下条款。\r\n\r\n阁下就此声明及同意，阁下:\r\n\r\n(1)  不是美国公民或居民；\r\n\r\n(2)  同意签署美国税局所要求的W8BEN表格(“表格”) ，以作出声明阁下乃实益拥有人的外国人身份，及不可撤销地授权样本经纪公司(“样本经纪”)及其授权人，以样本经纪认为合适的情况，确认阁下以上所述的身份及为以上目的，代表阁下签立表格或其他附带之文件；\r\n\r\n(3)  倘若阁下的身份于任何时候作出了改变或是变成不附合以上所述的身份，阁下将不会再透过样本经纪进行美国证券交易；\r\n\r\n(4)  有关因为违反以上所述条款而产生的费用、损失及赔偿等而充份弥偿样本经纪及其代理人；及\r\n\r\n(5)  中英文版本如有歧异，一概以英文版本为准。\r\n";

        public bool DisplayExitBeforeSaveWarning => !Library.isEmpty(getString("DisplayExitBeforeSaveWarning")) && getString("DisplayExitBeforeSaveWarning") == "Y";

        public bool LogNoBuySellAction => !Library.isEmpty(getString("LogNoBuySellAction")) && getString("LogNoBuySellAction") == "Y";

        public bool SkipCalculatingChargeForProQueue => !Library.isEmpty(getString("SkipCalculatingChargeForProQueue")) && getString("SkipCalculatingChargeForProQueue") == "Y";

        public bool LogAECodeInOrderHistory => !Library.isEmpty(getString("LogAECodeInOrderHistory")) && getString("LogAECodeInOrderHistory") == "Y";

        /// <summary>
        /// Defaults to a fixed program name. A set value replaces it.
        /// </summary>
        public string OrderLogExportProgram => !Library.isEmpty(getString("OrderLogExportProgram")) ? getString("OrderLogExportProgram") : "export_order_log";

        public bool IgnoreAuctionPeriodPriceTrigger => !Library.isEmpty(getString("IgnoreAuctionPeriodPriceTrigger")) && getString("IgnoreAuctionPeriodPriceTrigger") == "Y";

        public string ClientPortfolioSecuritiesFilter => getString("ClientPortfolioSecuritiesFilter");

        public bool UpdateExposuresWhenUpdateOrderStatus => !Library.isEmpty(getString("UpdateExposuresWhenUpdateOrderStatus")) && getString("UpdateExposuresWhenUpdateOrderStatus") == "Y";

        public bool CheckShortSellQtyWhenPriceZero => !Library.isEmpty(getString("CheckShortSellQtyWhenPriceZero")) && getString("CheckShortSellQtyWhenPriceZero") == "Y";

        public bool EnableStockChartX => !Library.isEmpty(getString("EnableStockChartX")) && getString("EnableStockChartX") == "Y";

        public bool EnableWebSecondPassword => !Library.isEmpty(getString("EnableWebSecondPassword")) && getString("EnableWebSecondPassword") == "Y";

        public bool WebLoginEmailNotification => !Library.isEmpty(getString("WebLoginEmailNotification")) && getString("WebLoginEmailNotification") == "Y";

        public bool DisablePriceCheckInSpanCalculator => !Library.isEmpty(getString("DisablePriceCheckInSpanCalculator")) && getString("DisablePriceCheckInSpanCalculator") == "Y";

        /// <summary>
        /// Default-on, unlike most neighbouring flags.
        /// </summary>
        public bool EnableT1SessionOrder => Library.isEmpty(getString("EnableT1SessionOrder")) ? true : getString("EnableT1SessionOrder") == "Y";

        public bool EnableGTCTradingBreakNotification => !Library.isEmpty(getString("EnableGTCTradingBreakNotification")) && getString("EnableGTCTradingBreakNotification") == "Y";

		public bool SMSTradingBreakCancelPartialExec => !Library.isEmpty(getString("SMSTradingBreakCancelPartialExec")) && getString("SMSTradingBreakCancelPartialExec") == "Y";

        public bool HKFShortProductGroupCode => !Library.isEmpty(getString("HKFShortProductGroupCode")) && getString("HKFShortProductGroupCode") == "Y";

        public bool GetCaccClOrderInCaccPortfolio => !Library.isEmpty(getString("GetCaccClOrderInCaccPortfolio")) && getString("GetCaccClOrderInCaccPortfolio") == "Y";

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int MaxGTSXClientAcc => !Library.isEmpty(getString("MaxGTSXClientAcc")) ? Library.toInt(getString("MaxGTSXClientAcc")) : 0;

        public bool ShowExternalCreateUser => !Library.isEmpty(getString("ShowExternalCreateUser")) && getString("ShowExternalCreateUser") == "Y";

        public bool InitMarginLimitExcludeScaling => !Library.isEmpty(getString("InitMarginLimitExcludeScaling")) && getString("InitMarginLimitExcludeScaling") == "Y";

        /// <summary>
        /// Zero when unset, otherwise the parsed decimal-place count.
        /// </summary>
        public int APIPortfolioEnqDecimalPlace => !Library.isEmpty(getString("APIPortfolioEnqDecimalPlace")) ? Library.toInt(getString("APIPortfolioEnqDecimalPlace")) : 0;

        public bool UserGroupDisallowSameOS => !Library.isEmpty(getString("UserGroupDisallowSameOS")) && getString("UserGroupDisallowSameOS") == "Y";

        public bool WebShowPwdComplexityWhenChangePwd => !Library.isEmpty(getString("WebShowPwdComplexityWhenChangePwd")) && getString("WebShowPwdComplexityWhenChangePwd") == "Y";

        public bool ClientAccTradeAllocShowCaccName => !Library.isEmpty(getString("ClientAccTradeAllocShowCaccName")) && getString("ClientAccTradeAllocShowCaccName") == "Y";

        public bool EnableIPOAppStatus => !Library.isEmpty(getString("EnableIPOAppStatus")) && getString("EnableIPOAppStatus") == "Y";

        public bool KeepMarginCallLastNotifyTime => !Library.isEmpty(getString("KeepMarginCallLastNotifyTime")) && getString("KeepMarginCallLastNotifyTime") == "Y";

        /// <summary>
        /// Default-on: journal e-mail notify is sent unless explicitly disabled.
        /// </summary>
        public bool EnableMarginCallJournalEmailNotify => Library.isEmpty(getString("EnableMarginCallJournalEmailNotify")) ? true : getString("EnableMarginCallJournalEmailNotify") == "Y";

        public bool DisableOrderInputQtyValidation => !Library.isEmpty(getString("DisableOrderInputQtyValidation")) && getString("DisableOrderInputQtyValidation") == "Y";

        public bool SPSimulation => !Library.isEmpty(getString("SPSimulation")) && getString("SPSimulation") == "Y";

        /// <summary>
        /// Defaults to "AO". A set value passes through verbatim.
        /// </summary>
        public string SPAOOrderType => !Library.isEmpty(getString("SPAOOrderType")) ? getString("SPAOOrderType") : "AO";
        public string UrlSPLogo => getString("UrlSPLogo");

        public bool ShowRptOrderSheetClientAcctName => !Library.isEmpty(getString("ShowRptOrderSheetClientAcctName")) && getString("ShowRptOrderSheetClientAcctName") == "Y";

        public bool EnableOddLotSpecialLotPrevPage => !Library.isEmpty(getString("EnableOddLotSpecialLotPrevPage")) && getString("EnableOddLotSpecialLotPrevPage") == "Y";

        public bool TradingGroupShowOSLimit => !Library.isEmpty(getString("TradingGroupShowOSLimit")) && getString("TradingGroupShowOSLimit") == "Y";

        public bool EnableDayCutOffTradeRALVONIX => !Library.isEmpty(getString("EnableDayCutOffTradeRALVONIX")) && getString("EnableDayCutOffTradeRALVONIX") == "Y";

        public string FullDayCutOffTime => getString("FullDayCutOffTime");

        public string HalfDayCutOffTime => getString("HalfDayCutOffTime");

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int RALVONIXForceSellInterval => !Library.isEmpty(getString("RALVONIXForceSellInterval")) ? Library.toInt(getString("RALVONIXForceSellInterval")) : 0;

        /// <summary>
        /// Default-on: a non-Y value is needed to turn it off.
        /// </summary>
        public bool EnableUniqueSolaceAccount => Library.isEmpty(getString("EnableUniqueSolaceAccount")) ? true : getString("EnableUniqueSolaceAccount") == "Y";
        /// <summary>
        /// Empty-fallback: an unset key gives "".
        /// </summary>
        public string PlaceOrderDetailLogItems => !Library.isEmpty(getString("PlaceOrderDetailLogItems")) ? getString("PlaceOrderDetailLogItems") : "";

        /// <summary>
        /// Default-on: filtering applies unless explicitly disabled.
        /// </summary>
        public bool EnableIPOInfoFilterManagedCacc => Library.isEmpty(getString("EnableIPOInfoFilterManagedCacc")) ? true : getString("EnableIPOInfoFilterManagedCacc") == "Y";

        public string APIResetPwdRequireDocID => getString("APIResetPwdRequireDocID");

        public bool CalcCommUsingClientAcc => !Library.isEmpty(getString("CalcCommUsingClientAcc")) && getString("CalcCommUsingClientAcc") == "Y";

        public bool CalcCommUsingClientAccHKExOnly => !Library.isEmpty(getString("CalcCommUsingClientAccHKExOnly")) && getString("CalcCommUsingClientAccHKExOnly") == "Y";

        public bool OAPICompressGatewayData => !Library.isEmpty(getString("OAPICompressGatewayData")) && getString("OAPICompressGatewayData") == "Y";

        public bool WebDisablePopupTrade => !Library.isEmpty(getString("WebDisablePopupTrade")) && getString("WebDisablePopupTrade") == "Y";

        public bool TradingGroupShowEmptyAlert => !Library.isEmpty(getString("TradingGroupShowEmptyAlert")) && getString("TradingGroupShowEmptyAlert") == "Y";

        public bool CaccCashInfoIncludeAdvCol => !Library.isEmpty(getString("CaccCashInfoIncludeAdvCol")) && getString("CaccCashInfoIncludeAdvCol") == "Y";

        public bool RALVONIXEnableOneToTenTrade => !Library.isEmpty(getString("RALVONIXEnableOneToTenTrade")) && getString("RALVONIXEnableOneToTenTrade") == "Y";

        public bool EnableWebAPI => !Library.isEmpty(getString("EnableWebAPI")) && getString("EnableWebAPI") == "Y";
        
        public bool EnableAPIMarginScaling => !Library.isEmpty(getString("EnableAPIMarginScaling")) && getString("EnableAPIMarginScaling") == "Y";

        public bool EnableSendTodayNewsSelection => !Library.isEmpty(getString("EnableSendTodayNewsSelection")) && getString("EnableSendTodayNewsSelection") == "Y";

        public bool DisableShortSell => !Library.isEmpty(getString("DisableShortSell")) && getString("DisableShortSell") == "Y";

        public string FundActionAlertEmail => getString("FundActionAlertEmail");

        public bool EnableOrderBasedExposureApproval => !Library.isEmpty(getString("EnableOrderBasedExposureApproval")) && getString("EnableOrderBasedExposureApproval") == "Y";

        /// <summary>
        /// Default-on, while the shortcut-share flag below defaults off.
        /// </summary>
        public bool EnableLogLoginSuccessWhenLoginAPI => Library.isEmpty(getString("EnableLogLoginSuccessWhenLoginAPI")) ? true : getString("EnableLogLoginSuccessWhenLoginAPI") == "Y";

        public bool EnableOrderInputPriceQtyShortcutShare => !Library.isEmpty(getString("EnableOrderInputPriceQtyShortcutShare")) && getString("EnableOrderInputPriceQtyShortcutShare") == "Y";

        public bool UseBidAskToMarkToMarket => !Library.isEmpty(getString("UseBidAskToMarkToMarket")) && getString("UseBidAskToMarkToMarket") == "Y";

        public bool UseNewMarkToMarket => !Library.isEmpty(getString("UseNewMarkToMarket")) && getString("UseNewMarkToMarket") == "Y";

        public bool HSGlobalSLCondOnly => !Library.isEmpty(getString("HSGlobalSLCondOnly")) && getString("HSGlobalSLCondOnly") == "Y";

        public bool FastRefreshOrderJournal => !Library.isEmpty(getString("FastRefreshOrderJournal")) && getString("FastRefreshOrderJournal") == "Y";

        public bool DisableHoldReleaseOrderAlert => !Library.isEmpty(getString("DisableHoldReleaseOrderAlert")) && getString("DisableHoldReleaseOrderAlert") == "Y";

        public bool EnableBetterPriceWarning => !Library.isEmpty(getString("EnableBetterPriceWarning")) && getString("EnableBetterPriceWarning") == "Y";

        public bool DisableInputFocusRTQuote => !Library.isEmpty(getString("DisableInputFocusRTQuote")) && getString("DisableInputFocusRTQuote") == "Y";

        public bool EnableProductPositionSummaryTotal => !Library.isEmpty(getString("EnableProductPositionSummaryTotal")) && getString("EnableProductPositionSummaryTotal") == "Y";

        public string APIWaiveWebChargeChannel => getString("APIWaiveWebChargeChannel");

        public bool EnableClientOrderGroupPosManualInput => !Library.isEmpty(getString("EnableClientOrderGroupPosManualInput")) && getString("EnableClientOrderGroupPosManualInput") == "Y";

        public string PurchaseLimitIncludeCharge => getString("PurchaseLimitIncludeCharge");

        public bool OrderInputClearButtonOverrideRetain => !Library.isEmpty(getString("OrderInputClearButtonOverrideRetain")) && getString("OrderInputClearButtonOverrideRetain") == "Y";

        public bool EnablePriceQuotePatsImpliedValue => !Library.isEmpty(getString("EnablePriceQuotePatsImpliedValue")) && getString("EnablePriceQuotePatsImpliedValue") == "Y";

        public bool TimeToSendOneDayOnly => !Library.isEmpty(getString("TimeToSendOneDayOnly")) && getString("TimeToSendOneDayOnly") == "Y";

        public string OAPIDisconnectNotificationEmail => getString("OAPIDisconnectNotificationEmail");

        public bool EnableOrderInputShortcutBestPrice => !Library.isEmpty(getString("EnableOrderInputShortcutBestPrice")) && getString("EnableOrderInputShortcutBestPrice") == "Y";

        public bool HandleInactiveGTOrderRecovery => !Library.isEmpty(getString("HandleInactiveGTOrderRecovery")) && getString("HandleInactiveGTOrderRecovery") == "Y";

        public bool AllowInternalOddLotOrder => !Library.isEmpty(getString("AllowInternalOddLotOrder")) && getString("AllowInternalOddLotOrder") == "Y";

        /// <summary>
        /// Defaults to 100 when unset.
        /// </summary>
        public int MaxFileSize => !Library.isEmpty(getString("MaxFileSize")) ? Library.toInt(getString("MaxFileSize")) : 100;

        public bool EnableClientOrderGroupSettleAll => !Library.isEmpty(getString("EnableClientOrderGroupSettleAll")) && getString("EnableClientOrderGroupSettleAll") == "Y";

        public bool EnableIDCProductCodeMapping => !Library.isEmpty(getString("EnableIDCProductCodeMapping")) && getString("EnableIDCProductCodeMapping") == "Y";

        public bool DisableOrderJournalDefaultShortcut => !Library.isEmpty(getString("DisableOrderJournalDefaultShortcut")) && getString("DisableOrderJournalDefaultShortcut") == "Y";

        /// <summary>
        /// The VWAP, charge-level and price up/down button flags default on.
        /// </summary>
        public bool EnableAlgoTradingVWAP => Library.isEmpty(getString("EnableAlgoTradingVWAP")) ? true : getString("EnableAlgoTradingVWAP") == "Y";

        public bool EnableChargeByDiffLevel => Library.isEmpty(getString("EnableChargeByDiffLevel")) ? true : getString("EnableChargeByDiffLevel") == "Y";

        public bool EnableOrderJournalPriceUpDownButton => Library.isEmpty(getString("EnableOrderJournalPriceUpDownButton")) ? true : getString("EnableOrderJournalPriceUpDownButton") == "Y";

        /// <summary>
        /// Defaults to 7 days.
        /// </summary>
        public int OrderJournalHistoryNumOfDay => !Library.isEmpty(getString("OrderJournalHistoryNumOfDay")) ? Library.toInt(getString("OrderJournalHistoryNumOfDay")) : 7;

        public bool EnableTradeNominalTrigger => !Library.isEmpty(getString("EnableTradeNominalTrigger")) && getString("EnableTradeNominalTrigger") == "Y";
        public string StockColorIndicatorInfo => getString("StockColorIndicatorInfo");

        /// <summary>
        /// Default-on: the max-sell button shows unless disabled.
        /// </summary>
        public bool EnableOrderInputHKEX4BtnMaxSell => Library.isEmpty(getString("EnableOrderInputHKEX4BtnMaxSell")) ? true : getString("EnableOrderInputHKEX4BtnMaxSell") == "Y";

        public bool ShowInvalidLotSizeProductCode => !Library.isEmpty(getString("ShowInvalidLotSizeProductCode")) && getString("ShowInvalidLotSizeProductCode") == "Y";

        public string MarginCallJournalForceSettleRatio => getString("MarginCallJournalForceSettleRatio");

        public string MarginCallJournalMarginCallRatio => getString("MarginCallJournalMarginCallRatio");

        public string MarginCallJournalShowRatio => getString("MarginCallJournalShowRatio");

        /// <summary>
        /// Defaults to decimal 200. This is the only margin-call journal ratio here that is parsed;
        /// the force-settle, margin-call and show ratios above stay as text.
        /// </summary>
        public decimal MarginCallJournalSaveRatio => !Library.isEmpty(getString("MarginCallJournalSaveRatio")) ? Library.toDecimal(getString("MarginCallJournalSaveRatio")) : new decimal(200);

        public string MarginCallJournalAlertNewClient => getString("MarginCallJournalAlertNewClient");

        public bool MarginCallShowAvailBalance => !Library.isEmpty(getString("MarginCallShowAvailBalance")) && getString("MarginCallShowAvailBalance") == "Y";

        public bool MarginCallShowWorseInitMarginReq => !Library.isEmpty(getString("MarginCallShowWorseInitMarginReq")) && getString("MarginCallShowWorseInitMarginReq") == "Y";

        public bool MarginCallCashIncludeUnclear => !Library.isEmpty(getString("MarginCallCashIncludeUnclear")) && getString("MarginCallCashIncludeUnclear") == "Y";

        /// <summary>
        /// Default-on, while the other margin-call display flags around it default off.
        /// </summary>
        public bool MarginCallShowEquity => Library.isEmpty(getString("MarginCallShowEquity")) ? true : getString("MarginCallShowEquity") == "Y";

        public bool MarginCallShowScaleCode => !Library.isEmpty(getString("MarginCallShowScaleCode")) && getString("MarginCallShowScaleCode") == "Y";

        /// <summary>
        /// Defaults to a fixed upper-case method name.
        /// </summary>
        public string PortfolioAvgCostCalcMethod => !Library.isEmpty(getString("PortfolioAvgCostCalcMethod")) ? getString("PortfolioAvgCostCalcMethod") : "NET_AMT_AND_CHARGE";

        public string OAPIOrderInfoFormat => getString("OAPIOrderInfoFormat");
        public string OAPIAlwaysSendOrder => getString("OAPIAlwaysSendOrder");
        /// <summary>
        /// Both market-depth lists use the empty fallback, giving "" when unset.
        /// </summary>
        public string CSCOSMarketDepthList => !Library.isEmpty(getString("CSCOSMarketDepthList")) ? getString("CSCOSMarketDepthList") : "";
        public string CSCTWMarketDepthList => !Library.isEmpty(getString("CSCTWMarketDepthList")) ? getString("CSCTWMarketDepthList") : "";
        public bool ConvertShortsellToBase => !Library.isEmpty(getString("ConvertShortsellToBase")) && getString("ConvertShortsellToBase") == "Y";
        public string InsertProductHKEXInfoWithExchange => getString("InsertProductHKEXInfoWithExchange");

        public string PriceQuoteMonList => getString("PriceQuoteMonList");
        public String EnableDefaultManagedUserWhenCreateCacc => getString("EnableDefaultManagedUserWhenCreateCacc");

        public bool ShowInsuffProductCCY => !Library.isEmpty(getString("ShowInsuffProductCCY")) && getString("ShowInsuffProductCCY") == "Y";
        public bool ShowExposure => !Library.isEmpty(getString("ShowExposure")) && getString("ShowExposure") == "Y";

        public bool ShowAllClientInMarginCallJournal => !Library.isEmpty(getString("ShowAllClientInMarginCallJournal")) && getString("ShowAllClientInMarginCallJournal") == "Y";

        /// <summary>
        /// Empty-fallback: an unset key gives "".
        /// </summary>
        public string JapanVettingDebugContent => !Library.isEmpty(getString("JapanVettingDebugContent")) ? getString("JapanVettingDebugContent") : "";   

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int ShowProductMaxExpiryDay => !Library.isEmpty(getString("ShowProductMaxExpiryDay")) ? Library.toInt(getString("ShowProductMaxExpiryDay")) : 0;

        public string UrlPromotionLinkEng => getString("UrlPromotionLinkEng");

        public string UrlPromotionLinkBig5 => getString("UrlPromotionLinkBig5");

        public string UrlPromotionLinkGB => getString("UrlPromotionLinkGB");

        public string UrlClientWebLitcow => !Library.isEmpty(getString("UrlClientWebLitcow")) ? getString("UrlClientWebLitcow") : "http://reuters.litcow.hk/Services/Service.asmx/GetToken";

        public string UrlServerWebLitcow => !Library.isEmpty(getString("UrlServerWebLitcow")) ? getString("UrlServerWebLitcow") : "http://reuters.litcow.hk/Default.aspx?lang={lang}&uid={uid}&token={encryptedtoken}&domain={domain}&key={token}";

        /// <summary>
        /// A query-style template with {domain}, {uid}, {password} and {token}, returned
        /// unexpanded.
        /// </summary>
        public string MIDENOLitcowEncrytToken => !Library.isEmpty(getString("MIDENOLitcowEncrytToken")) ? getString("MIDENOLitcowEncrytToken") : "domain={domain}&uid={uid}&password={password}&key={token}";

        public string MIDENOLitcowPassword => !Library.isEmpty(getString("MIDENOLitcowPassword")) ? getString("MIDENOLitcowPassword") : "YOUR_LITCOW_PASSWORD"; 

        public bool EnableModifyOrderJournalRemark => !Library.isEmpty(getString("EnableModifyOrderJournalRemark")) && getString("EnableModifyOrderJournalRemark") == "Y";

        public string OGDisconnectionAlertEmail => getString("OGDisconnectionAlertEmail");

        /// <summary>
        /// The two key-file defaults are bare file names with no directory part.
        /// </summary>
        public string OCGPEMKeyFile => !Library.isEmpty(getString("OCGPEMKeyFile")) ? getString("OCGPEMKeyFile") : "hkex_ocg_public_key_202309.pem";

        public string CCCGPEMKeyFile => !Library.isEmpty(getString("CCCGPEMKeyFile")) ? getString("CCCGPEMKeyFile") : "hkex_cccg_public_key.pem";

        /// <summary>
        /// The default lists two sessions, comma-separated, each written as start-end in HH:MM:SS.
        /// </summary>
        public string CCCGTradingHour => !Library.isEmpty(getString("CCCGTradingHour")) ? getString("CCCGTradingHour") : "09:10:00-11:30:00,12:55:00-15:00:00";

        public bool AcknowledgeOrderAffectActionUserOnly => !Library.isEmpty(getString("AcknowledgeOrderAffectActionUserOnly")) && getString("AcknowledgeOrderAffectActionUserOnly") == "Y";

        public bool EnableBankID => !Library.isEmpty(getString("EnableBankID")) && getString("EnableBankID") == "Y";

        public string NoProgTradeError => getString("NoProgTradeError");

        public bool EnableSqlParameterRow => !Library.isEmpty(getString("EnableSqlParameterRow")) && getString("EnableSqlParameterRow") == "Y";

        public string CSS_SMS_IPs => getString("CSS_SMS_IPs");

        public bool DisableManualInputWebCLientPwd => !Library.isEmpty(getString("DisableManualInputWebCLientPwd")) && getString("DisableManualInputWebCLientPwd") == "Y";

        /// <summary>
        /// Default-on: batch regeneration is used unless disabled.
        /// </summary>
        public bool RegenTradePosByBatch => Library.isEmpty(getString("RegenTradePosByBatch")) ? true : getString("RegenTradePosByBatch") == "Y";

        /// <summary>
        /// Defaults to 6 months.
        /// </summary>
        public int WebStatementNumberOfMonth => !Library.isEmpty(getString("WebStatementNumberOfMonth")) ? Library.toInt(getString("WebStatementNumberOfMonth")) : 6;

        public bool EnableAdvClientLogForChecking => !Library.isEmpty(getString("EnableAdvClientLogForChecking")) && getString("EnableAdvClientLogForChecking") == "Y";

        public bool ShowMarginScaleInClientAccInfo => !Library.isEmpty(getString("ShowMarginScaleInClientAccInfo")) && getString("ShowMarginScaleInClientAccInfo") == "Y";

        public bool ShowClosedIPOApp => !Library.isEmpty(getString("ShowClosedIPOApp")) && getString("ShowClosedIPOApp") == "Y";

        public bool EnableAutoApproveOrderByApprovalLevel => !Library.isEmpty(getString("EnableAutoApproveOrderByApprovalLevel")) && getString("EnableAutoApproveOrderByApprovalLevel") == "Y";

        public bool ShowMarginReqAnnouncementURL => !Library.isEmpty(getString("ShowMarginReqAnnouncementURL")) && getString("ShowMarginReqAnnouncementURL") == "Y";

        /// <summary>
        /// Default-on, as are the two client-position flags further down.
        /// </summary>
        public bool EnableLockCaccWhenUserManagedOneCacc => Library.isEmpty(getString("EnableLockCaccWhenUserManagedOneCacc")) ? true : getString("EnableLockCaccWhenUserManagedOneCacc") == "Y";

        public bool EnableAvailBalIncludeUnclearedAmt => !Library.isEmpty(getString("EnableAvailBalIncludeUnclearedAmt")) && getString("EnableAvailBalIncludeUnclearedAmt") == "Y";

        public bool EnableClientPositionSendDoc => Library.isEmpty(getString("EnableClientPositionSendDoc")) ? true : getString("EnableClientPositionSendDoc") == "Y";

        public bool EnableClientPositionResendNotification => Library.isEmpty(getString("EnableClientPositionResendNotification")) ? true : getString("EnableClientPositionResendNotification") == "Y";

        /// <summary>
        /// Defaults to the text "-1", returned unparsed.
        /// </summary>
        public string SPPortfolioFOMarginCallAlertRatio => !Library.isEmpty(getString("SPPortfolioFOMarginCallAlertRatio")) ? getString("SPPortfolioFOMarginCallAlertRatio") : "-1";

        public bool EnableShortSellBankHold => !Library.isEmpty(getString("EnableShortSellBankHold")) && getString("EnableShortSellBankHold") == "Y";

        /// <summary>
        /// The T1 trade, stock-option and group-routing flags all default on.
        /// </summary>
        public bool ShowHKFT1Trade => Library.isEmpty(getString("ShowHKFT1Trade")) ? true : getString("ShowHKFT1Trade") == "Y";

        public bool TradingGroupOptionsIncludeStkOpt => Library.isEmpty(getString("TradingGroupOptionsIncludeStkOpt")) ? true : getString("TradingGroupOptionsIncludeStkOpt") == "Y";

        public bool EnableClientGroupRouting => Library.isEmpty(getString("EnableClientGroupRouting")) ? true : getString("EnableClientGroupRouting") == "Y";

        public bool ShowExecutedOrderRefInput => !Library.isEmpty(getString("ShowExecutedOrderRefInput")) && getString("ShowExecutedOrderRefInput") == "Y";

        public bool EnableThreadSafeTradeTable => !Library.isEmpty(getString("EnableThreadSafeTradeTable")) && getString("EnableThreadSafeTradeTable") == "Y";

        public bool APIReturnExchangeInfo => !Library.isEmpty(getString("APIReturnExchangeInfo")) && getString("APIReturnExchangeInfo") == "Y";

        public string SPHelpPageURL => !Library.isEmpty(getString("SPHelpPageURL")) ? getString("SPHelpPageURL") : "https://www.vellatro.example/Trader_Futures.pdf";

        /// <summary>
        /// The default template uses upper-case tokens {EXCH_CODE}, {PRODUCT_GROUP_CODE} and
        /// {PRODUCT_CODE}, unlike the lower-case tokens elsewhere.
        /// </summary>
        public string SPProductInfoURL => !Library.isEmpty(getString("SPProductInfoURL")) ? getString("SPProductInfoURL") : "http://spsystem.info/spinfo/prdt.php?lang=1&market_code={EXCH_CODE}&instmnt_code={PRODUCT_GROUP_CODE}&prod_code={PRODUCT_CODE}";

        public bool ShowURLByIE => !Library.isEmpty(getString("ShowURLByIE")) && getString("ShowURLByIE") == "Y";

        /// <summary>
        /// Default-on.
        /// </summary>
        public bool CheckAppFunctionForActiveInactive => Library.isEmpty(getString("CheckAppFunctionForActiveInactive")) ? true : getString("CheckAppFunctionForActiveInactive") == "Y";

        public bool ShowBaseCcyInViewSPSummary => Library.isEmpty(getString("ShowBaseCcyInViewSPSummary")) ? true : getString("ShowBaseCcyInViewSPSummary") == "Y";

        public bool DisallowEmptyOrderType => !Library.isEmpty(getString("DisallowEmptyOrderType")) && getString("DisallowEmptyOrderType") == "Y";

        /// <summary>
        /// The three approve-own flags default on. Each is disabled only by a non-Y value.
        /// </summary>
        public bool ApproveOwnOrder => Library.isEmpty(getString("ApproveOwnOrder")) ? true : getString("ApproveOwnOrder") == "Y";

        public bool ApproveOwnCaccCashTxn => Library.isEmpty(getString("ApproveOwnCaccCashTxn")) ? true : getString("ApproveOwnCaccCashTxn") == "Y";

        public bool ApproveOwnCaccProductTxn => Library.isEmpty(getString("ApproveOwnCaccProductTxn")) ? true : getString("ApproveOwnCaccProductTxn") == "Y";

        public string OAPIUnkwownOrderHandling => getString("OAPIUnkwownOrderHandling");

        public bool EnableMaxShortsellQty => !Library.isEmpty(getString("EnableMaxShortsellQty")) && getString("EnableMaxShortsellQty") == "Y";

        public string UrlDBPowerRTQuoteToken => !Library.isEmpty(getString("UrlDBPowerRTQuoteToken")) ? getString("UrlDBPowerRTQuoteToken") : "http://secure.dbpower.com.hk/uat/GetToken.php";

        public string UrlDBPowerRTQuoteBroker => !Library.isEmpty(getString("UrlDBPowerRTQuoteBroker")) ? getString("UrlDBPowerRTQuoteBroker") : "DBP";

        public string MegahubRTQuote => !Library.isEmpty(getString("MegahubRTQuote")) ? getString("MegahubRTQuote") : "https://shielduat.megahubhk.com/meg/tc/Account/GetMegaHubSwitcher?b=YOUR_BROKER_ID&u=YOUR_USER_ID&p=YOUR_PASSWORD";

        public string TSCIRTQuote => !Library.isEmpty(getString("TSCIRTQuote")) ? getString("TSCIRTQuote") : "https://web.iqdii.com/ExtraLogin/ToLoginReal?org=zzz&key=YOUR_KEY";

        public string ETNetRTQuote => !Library.isEmpty(getString("ETNetRTQuote")) ? getString("ETNetRTQuote") : "https://corpservice2uat.etnet.com.hk/etnetProduct/User/VerifyUser?company=examplebroker";

        public string ETNetAESKey => !Library.isEmpty(getString("ETNetAESKey")) ? getString("ETNetAESKey") : "AES_KEY_16_CHARS";

        public string DBPowerRTQuoteDoamin => !Library.isEmpty(getString("DBPowerRTQuoteDoamin")) ? getString("DBPowerRTQuoteDoamin") : "DBP";

        public string DBPowerRTQuoteEnvKey => !Library.isEmpty(getString("DBPowerRTQuoteEnvKey")) ? getString("DBPowerRTQuoteEnvKey") : "UAT";

        public string UrlDBPowerRTQuote => !Library.isEmpty(getString("UrlDBPowerRTQuote")) ? getString("UrlDBPowerRTQuote") : "https://secure.dbpower.com.hk/uat/login_jv.php?domain={domain}&uid={user}&lang={lang}&env_key={ekey}&token={token}&key={key}";

        /// <summary>
        /// A query-style template with {domain}, {uid}-style user, {password} and {token} tokens.
        /// </summary>
        public string DBPowerRTQuoteEncrytToken => !Library.isEmpty(getString("DBPowerRTQuoteEncrytToken")) ? getString("DBPowerRTQuoteEncrytToken") : "domain={domain}&uid={user}&password={password}&key={token}";

        public string AASTOCKLogoutPage => !Library.isEmpty(getString("AASTOCKLogoutPage")) ? getString("AASTOCKLogoutPage") : "https://secure.aastocks.com/pkages/broker/login_broker/logout_minifw.asp";

        public string DefaultWebUserDesktopSetting => getString("DefaultWebUserDesktopSetting");

        /// <summary>
        /// The default is a comparison expression held as text and returned unevaluated.
        /// </summary>
        public string MarginCallFilter => !Library.isEmpty(getString("MarginCallFilter")) ? getString("MarginCallFilter") : "margin_ratio < 100";

        /// <summary>
        /// Empty-fallback: an unset key gives "".
        /// </summary>
        public string HandlePATSNotFoundOrder => !Library.isEmpty(getString("HandlePATSNotFoundOrder")) ? getString("HandlePATSNotFoundOrder") : "";

        public bool ExitClientOnDisconnect => !Library.isEmpty(getString("ExitClientOnDisconnect")) && getString("ExitClientOnDisconnect") == "Y";

        public bool UserCaccSinglePwd => !Library.isEmpty(getString("UserCaccSinglePwd")) && getString("UserCaccSinglePwd") == "Y";
        public bool ProductLookupWithLastNotify => !Library.isEmpty(getString("ProductLookupWithLastNotify")) && getString("ProductLookupWithLastNotify") == "Y";

        public string ProductDocTemplates => getString("ProductDocTemplates");

        public bool UseNominalCostWhenDayEndPurgePos => !Library.isEmpty(getString("UseNominalCostWhenDayEndPurgePos")) && getString("UseNominalCostWhenDayEndPurgePos") == "Y";

        /// <summary>
        /// Default-on.
        /// </summary>
        public bool AutoSelectT1Session => Library.isEmpty(getString("AutoSelectT1Session")) ? true : getString("AutoSelectT1Session") == "Y";

        public string TradeChargeCreditAcc => getString("TradeChargeCreditAcc");

        /// <summary>
        /// Zero when unset.
        /// </summary>
        public int TradingHourCheckTolerence => !Library.isEmpty(getString("TradingHourCheckTolerence")) ? Library.toInt(getString("TradingHourCheckTolerence")) : 0;

        /// <summary>
        /// The force-stop default of 5 minutes and the alert-stop default of 30 below are
        /// independent. Nothing orders them.
        /// </summary>
        public int TCLSOrderForceStopMinutes => !Library.isEmpty(getString("TCLSOrderForceStopMinutes")) ? Library.toInt(getString("TCLSOrderForceStopMinutes")) : 5;

        public int TCLSOrderAlertStopMinutes => !Library.isEmpty(getString("TCLSOrderAlertStopMinutes")) ? Library.toInt(getString("TCLSOrderAlertStopMinutes")) : 30;

        /// <summary>
        /// Default-on, and the calculator version below defaults to 1.
        /// </summary>
        public bool SPANIgnoreExpiredProduct => Library.isEmpty(getString("SPANIgnoreExpiredProduct")) ? true : getString("SPANIgnoreExpiredProduct") == "Y";

        public int SPANCalculatorVersion => !Library.isEmpty(getString("SPANCalculatorVersion")) ? Library.toInt(getString("SPANCalculatorVersion")) : 1;

        public bool RejectAllNEWOrdersWhenStart => !Library.isEmpty(getString("RejectAllNEWOrdersWhenStart")) && getString("RejectAllNEWOrdersWhenStart") == "Y";
        public string FiniAuthHost => Library.isEmpty(getString("FiniAuthHost")) ? "https://connect-am.hkex.com.hk:443" : getString("FiniAuthHost");

        public string FiniMachineUUID => getString("FiniMachineUUID");

        public string FiniRefDataHost => getString("FiniRefDataHost");

        public string FiniApiHost => Library.isEmpty(getString("FiniApiHost")) ? "https://fini.hkex.com.hk" : getString("FiniApiHost");

        public string FiniCompanyId => getString("FiniCompanyId");

        public string FiniIssuer => Library.isEmpty(getString("FiniIssuer")) ? "https://www.vellatro.example" : getString("FiniIssuer");

        public string UrlIPOSubscriptionBroadcast => getString("UrlIPOSubscriptionBroadcast");

        /// <summary>
        /// Defaults to 570 minutes when unset.
        /// </summary>
        public int DefaultIPOStartTimeInMinute => Library.isEmpty(getString("DefaultIPOStartTimeInMinute")) ? 570 : Library.toInt(getString("DefaultIPOStartTimeInMinute"));

        public string ExportIPOAppMode => getString("ExportIPOAppMode");

        /// <summary>
        /// new decimal(0.1) converts from a double literal, giving 0.1 as the default.
        /// </summary>
        public decimal MaxAllowedRoundingDiff => Library.isEmpty(getString("MaxAllowedRoundingDiff")) ? new decimal(0.1) : Library.toDecimal(getString("MaxAllowedRoundingDiff"));

        /// <summary>
        /// Defaults to the exchange code "HKEX".
        /// </summary>
        public string BussDateExchange => Library.isEmpty(getString("BussDateExchange")) ? "HKEX" : getString("BussDateExchange");

        /// <summary>
        /// Defaults to "BOS_ONLY". Other text passes through.
        /// </summary>
        public string CreateClientAccApiMode => Library.isEmpty(getString("CreateClientAccApiMode")) ? "BOS_ONLY" : getString("CreateClientAccApiMode");

        /// <summary>
        /// Falls back to a constant on BOSCreateAccStatus rather than a literal, so the default
        /// follows that constant's value.
        /// </summary>
        public string DefaultBosCreateAccStatus => Library.isEmpty(getString("DefaultBosCreateAccStatus")) ? BOSCreateAccStatus.PENDING_CONFIRM : getString("DefaultBosCreateAccStatus");

        /// <summary>
        /// Defaults to "CLIENT_ID".
        /// </summary>
        public string EddaMappingMode => Library.isEmpty(getString("EddaMappingMode")) ? "CLIENT_ID" : getString("EddaMappingMode");

        public bool EnableSQLTableCache => !Library.isEmpty(getString("EnableSQLTableCache")) && getString("EnableSQLTableCache") == "Y";

        /// <summary>
        /// Default-on: charges count towards max buy/sell unless explicitly disabled.
        /// </summary>
        public bool IncludeChargeInMaxBuySell => Library.isEmpty(getString("IncludeChargeInMaxBuySell")) ? true : getString("IncludeChargeInMaxBuySell") == "Y";

        public string WebDavBaseUrl => getString("WebDavBaseUrl");

        public string WebDavUserAndPassword => Library.isEmpty(getString("WebDavUserAndPassword")) ? "vellatro-renrabex/[secret-e]" : getString("WebDavUserAndPassword");

        /// <summary>
        /// A required setting. The throw expression inside the conditional raises an Exception with
        /// a message naming the key whenever the value is empty, so every read of this property
        /// throws until the key is set.
        /// </summary>
        public string RenrabexBOSNats => Library.isEmpty(getString("RenrabexBOSNats")) ? throw new Exception("No Connection to RenrabexBOS, please specify 'RenrabexBOSNats' in system_features") : getString("RenrabexBOSNats");

        public string OpenAIEndpoint => Library.isEmpty(getString("OpenAIEndpoint")) ? "https://openrouter.ai/api/v1" : getString("OpenAIEndpoint");

        public string DownloadClientDocAIModel => Library.isEmpty(getString("DownloadClientDocAIModel")) ? "qwen/qwen2.5-vl-72b-instruct" : getString("DownloadClientDocAIModel");

        /// <summary>
        /// Empty-fallback: an unset key gives "".
        /// </summary>
        public string DownloadClientDocAPIKey => Library.isEmpty(getString("DownloadClientDocAPIKey")) ? "" : getString("DownloadClientDocAPIKey");

        /// <summary>
        /// Defaults to 100000 when unset.
        /// </summary>
        public int DownloadClientDocMaxOutputToken => Library.isEmpty(getString("DownloadClientDocMaxOutputToken")) ? 100000 : Library.toInt(getString("DownloadClientDocMaxOutputToken"));
    }
}
