/*
 * Order status codes; "WA" and "REJ" have the same values as the matching AmendStatus codes, and
 * Unknown is "???".
 */
namespace obmeno.order {
public class OrderStatus {
	public OrderStatus() {
	}
	public static string New = "NEW";
	public static string WaitForApprove = "WA";
	public static string Cancelled = "CAN";
	public static string Rejected = "REJ";
	public static string FullyExec = "FEX";
	public static string PartialExec = "PEX";
	public static string Queued = "Q";
	public static string Processing = "PRO";
	public static string Unknown = "???";
	public static string Paused = "PAUSED";
	public static string Allocated = "ALLOC";
}
}
