/*
 * Order class codes that tag how an order entered the system, such as order agent, FIX, executed,
 * exchange trade, batch, demo or unsolicited.
 */
namespace obmeno.order {
public class OrderClass {
	public OrderClass() {
	}
	public static string OrderAgentOrder = "OA";
	public static string FIXOrder = "FIX";
	public static string ExecutedOrder = "EO";
	public static string ExchangeTrade = "ET";
	public static string BatchOrder = "BO";
	public static string DemoOrder = "DO";
	public static string SpecialLotOrder = "SL";
	public static string UnsolicitedOrder = "USO";
	public static string UnsolicitedTrade = "UST";
	public static string InternalOddLotOrder = "IOL";
}
}
