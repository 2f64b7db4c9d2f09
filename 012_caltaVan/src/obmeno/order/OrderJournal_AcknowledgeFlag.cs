/*
 * Acknowledge filter codes for order journal queries: "A" for all, "Y" for acknowledged, "N" for
 * not acknowledged.
 */
namespace obmeno.order {
public class OrderJournal_AcknowledgeFlag {
	public OrderJournal_AcknowledgeFlag() {
	}
	
	public static string All = "A";
	public static string Acknowledged = "Y";
	public static string NotAcknowledged = "N";
}
}
