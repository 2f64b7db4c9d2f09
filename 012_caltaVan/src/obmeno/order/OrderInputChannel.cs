/*
 * Channel codes saying where an order came from; OrderInputInfo defaults to TradingStation and
 * OrderUpdateInfo receives a channel in its constructor.
 */
namespace obmeno.order {
public class OrderInputChannel {
	public OrderInputChannel() {
	}
	public static string Internet = "I";
	public static string IVRS = "IVRS";
	public static string Mobile = "M";
	public static string MobileIPhone = "M-IPHONE";
	public static string MobileAndroid = "M-ANDROID";
	public static string TradingStation = "TS";
	public static string Mango = "MANGO";
	public static string GreyMarket = "G";
	public static string EChannel = "E";
}
}
