/*
 * Amendment status codes; Completed is null, so compare it with == rather than calling string
 * methods on it.
 */
namespace obmeno.order {
public class AmendStatus {
	public AmendStatus() {
	}
	public static string Completed = null;
	public static string WaitForApprove = "WA";
	public static string ChangeRequestPending = "CR";
	public static string Rejected = "REJ";
}
}
