/*
 * Order sub-status codes that qualify a main status, such as inactive or a fill-or-kill quote
 * request.
 */
namespace obmeno.order {
public class OrderSubStatus {
	public OrderSubStatus() {
	}
	
	public static string MWS = "MWS";
	public static string Inactive = "I";
	public static string FillOrKillQuoteRequest = "FOK";
}
}
