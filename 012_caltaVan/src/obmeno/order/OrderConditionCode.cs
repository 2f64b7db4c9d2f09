/*
 * Condition codes that start a condition text. As const strings they can be used in switch cases,
 * and OrderCondition parses and renders them.
 */
namespace obmeno.order {
public class OrderConditionCode {
	public const string Normal = "NORM";
	public const string Hold = "HOLD";
	public const string StopLimit = "SL";
	public const string UpTrigger = "UT";
	public const string DownTrigger = "DT";
	public const string OCO = "OCO";
	public const string TimeToSend = "TIME";
	public const string MIT = "MIT";
	public const string OrderCloseByOCO = "OCLS";
	public const string TradeCloseByOCO = "TCLS";
	public const string TradeNominalTrigger = "TNT";
}
}
