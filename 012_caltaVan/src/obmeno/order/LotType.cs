/*
 * Lot type codes: "O" for odd lot and "S" for special lot.
 */
namespace obmeno.order {
public class LotType {
	public LotType() {
	}
	
	public static string OddLot = "O";
	public static string SpecialLot = "S";
}
}
