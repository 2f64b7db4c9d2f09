namespace obmeno.data
{
	/// <summary>
	/// Summary description for ProductIPOQty.
	/// </summary>
	public class ProductIPOQty
	{
		/// <summary>
		/// Quantity and amount for the IPO with this id.
		/// </summary>
		public string id;
		public decimal  qty;
		public decimal  amount;
	}
}
