using System;

namespace obmeno.cache
{
	/// <summary>
	/// Summary description for CACCProductGroup.
	/// </summary>
	[Serializable]
	public class CaccProductGroup
	{
		/// <summary>
		/// Links an exchange and product group to a commission formula.
		/// </summary>
		public string exchange_code ;
		public string product_group ;
		public string comm_formula ;
	}
}
