/*
 * Adapts a host object to the IMTSPLService and IService interfaces by forwarding every call, with
 * the same arguments, to that host and returning its result unchanged. The host is fixed at
 * construction, and there is no remote call, serialization or connection step here, so
 * connectServerService does nothing. Exceptions from the host pass through to the caller.
 */
using System;
using System.Data;

using INSTANT.Library.Security;
using lib.remote;
using lib.service;
using lib.util;
using lib.info;

namespace lib.proxy {
	public class MTSPLServiceBridgeImpl : obmeno.info.IMTSPLService, IService {
		private void	debugOut( object a_msg, params object[] a_param )
		{
			Library.debugOut( this, a_msg, a_param );			
		}
		private obmeno.info.IMTSPLService		host;
		public MTSPLServiceBridgeImpl( object a_host )
		{
			// The cast runs once here, so a host that does not implement IMTSPLService fails at
			// once with InvalidCastException, while a null host is accepted and fails with
			// NullReferenceException on the first call.
			this.host = ( obmeno.info.IMTSPLService )a_host;
		}
		#region IService members
		/// <summary>
		/// Empty because the host reference is already held from the constructor; callers that
		/// invoke this before use get nothing from it.
		/// </summary>
		public void		connectServerService() {  }
		#endregion
		#region obmeno.info.IMTSPLService members
		public virtual void			ProcessTradeRecord( string a_trade_id ) { this.host.ProcessTradeRecord( a_trade_id ); }
		public virtual void			UpdateRecordPrice( string a_record_id, decimal a_new_price ) { this.host.UpdateRecordPrice( a_record_id, a_new_price ); }
		/// <summary>
		/// The reporting methods all take the same filter set of a_cacc, exchange, product and a
		/// start/end time, and pass it on without checking that start comes before end.
		/// </summary>
		public virtual DataTable	getPLIncomingRecordSummary( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLIncomingRecordSummary( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual DataTable	getPLIncomingRecordDetail( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLIncomingRecordDetail( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual DataTable	getPLMatchedRecordSummary( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLMatchedRecordSummary( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual DataTable	getPLMatchedRecordDetail( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLMatchedRecordDetail( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual PLUnmatchedSummary		getPLUnmatchedSummary( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLUnmatchedSummary( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual PLUnmatchedDetail		getPLUnmatchedDetail( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLUnmatchedDetail( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual PLMatchedSummary			getPLMatchedSummary( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLMatchedSummary( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual PLMatchedDetail			getPLMatchedDetail( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLMatchedDetail( a_cacc, a_exchange, a_product, a_start, a_end ); }
		public virtual PLReturnInfo				getPLReturnInfo( string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end ) { return this.host.getPLReturnInfo( a_cacc, a_exchange, a_product, a_start, a_end ); }
		#endregion
	}
}
