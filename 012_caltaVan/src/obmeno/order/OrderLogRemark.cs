/*
 * Prefix text used in order log remarks to mark entries about program trades.
 */
namespace obmeno.order {
public class OrderLogRemark {
	public OrderLogRemark() {
	}
	public static string ProgramTradePrefix = "ProgramTrade=";
}
}
