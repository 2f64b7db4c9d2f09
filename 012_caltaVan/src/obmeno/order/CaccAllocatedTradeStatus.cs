/*
 * Allocated trade status codes; WaitForApprove uses the short "WA" while the other three are full
 * words.
 */
namespace obmeno.order {
public class CaccAllocatedTradeStatus {
	public CaccAllocatedTradeStatus() {
	}
	public static string WaitForApprove = "WA";
	public static string Rejected = "Rejected";
	public static string Confirmed = "Confirmed";
	public static string Cancelled = "Cancelled";
}
}
