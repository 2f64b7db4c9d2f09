/*
 * Program trade action codes: the "X_" codes cancel and then hold or place a new order, and the
 * "F_" codes fill and then add a close-by-OCO condition.
 */
namespace obmeno.order {
public class ProgTrade {
	public ProgTrade() {
	}
	public static string CancelAndHold = "X_HOLD";
	public static string CancelAndPlaceMarketLimit = "X_ML";
	public static string CancelAndPlaceOCOStop = "X_OCO_STOP";
	public static string CancelAndPlaceOCOStopMkt = "X_OCO_STOP_MKT";
	public static string CancelAndPlaceNew = "X_NEW";
	public static string FillAndOrderCloseByOCO = "F_OCLS";
	public static string FillAndTradeCloseByOCO = "F_TCLS";
}
}
