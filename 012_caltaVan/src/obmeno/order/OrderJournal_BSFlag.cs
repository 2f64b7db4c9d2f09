/*
 * Side filter codes for order journal queries: "A" for all, "B" for buy only, "S" for sell only.
 */
namespace obmeno.order {
public class OrderJournal_BSFlag {
	public OrderJournal_BSFlag() {
	}
	
	public static string All = "A";
	public static string BuyOnly = "B";
	public static string SellOnly = "S";
}
}
