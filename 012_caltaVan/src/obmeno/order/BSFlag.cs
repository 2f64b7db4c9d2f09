/*
 * Order side codes: "B" for buy and "S" for sell, which OrderCondition compares by value.
 */
namespace obmeno.order {
public class BSFlag {
	public BSFlag() {
	}
	
	public static string Buy = "B";
	public static string Sell = "S";
}
}
