/*
 * Holds an issuer plus public key strings, key identifier arrays and expiry date arrays for an
 * agent and two machines. It is serializable and has no behaviour of its own.
 */
using System;

namespace obmeno.data
{
	/// <summary>
	/// Summary description for FiniInfo.
	/// </summary>
	[Serializable]
	public class FiniInfo
	{
		public string issuer ;
		public string agent_public_keys ;
		public string machine1_public_keys ;
		public string machine2_public_keys ;

		public string[] agent_kids ;
		public string[] machine1_kids ;
		public string[] machine2_kids ;

		public System.DateTime[] agent_expiry_dates ;
		public System.DateTime[] machine1_expiry_dates ;
		public System.DateTime[] machine2_expiry_dates ;
	}
}
