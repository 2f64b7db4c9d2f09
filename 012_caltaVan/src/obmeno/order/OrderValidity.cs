/*
 * Order validity codes: day, fill-and-kill, fill-or-kill, good-till-date and good-till-cancel; as
 * constants they can be used in switch cases.
 */
namespace obmeno.order {
public class OrderValidity {
	public const string Day = "DAY";
	public const string FillAndKill = "FAK";
	public const string FillOrKill = "FOK";
	public const string GoodTilDate = "GTD";
	public const string GoodTilCancel = "GTC";
}
}
