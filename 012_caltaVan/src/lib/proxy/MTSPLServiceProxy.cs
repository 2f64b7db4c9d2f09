/*
 * Forwards byte-array remote calls to a server-side object of this same class, which
 * setSecureServiceImpl looks up by name in ObjectRepository. Each operation takes a byte array in
 * and returns one through an out parameter, and passes both unread to the same-named member of
 * that object. Operations come in pairs under two names, and MTSPLServiceProxyImpl picks one of
 * each pair from AppInfo flags. setSecureServiceImpl must run before any forwarding call, since it
 * is the only code that sets the target.
 */
using lib.info;
using lib.util;
using lib.remote;
using lib.service;

using obmeno.info;


namespace lib.proxy
{
  //Generate proxy code for MTSPLService
  public class MTSPLServiceProxy : AbstractServiceImpl
  {
    /// <summary>
    /// Target of every forwarded call. It stays null until setSecureServiceImpl assigns it, so an
    /// earlier call throws NullReferenceException.
    /// </summary>
    private MTSPLServiceProxy service;

    private void debugOut(object a_msg, params object[] a_param)
    {
      Library.debugOut(this, a_msg, a_param);
    }

    /// <summary>
    /// Casts the named repository object to this class. An object of another type throws
    /// InvalidCastException and leaves the target unchanged. Calling this again redirects all later
    /// calls.
    /// </summary>
    public override void setSecureServiceImpl(string a_service_name)
    {
	  this.service = (MTSPLServiceProxy)ObjectRepository.getServerSecureService(a_service_name);
    }
    
		/// <summary>
		/// MTSPLServiceProxyImpl builds a_data from the security session followed by the caller's
		/// arguments. The numeric suffix matches that argument count: ProcessTradeRecord packs the
		/// session plus a_trade_id, so both of its names end in _1.
		/// </summary>
		virtual public void a79ae9cb9c0965af2bd010131aab12041_1(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a79ae9cb9c0965af2bd010131aab12041_1(a_data, out a_return_data);
}

		/// <summary>
		/// MTSPLServiceProxyImpl calls this name when compression is off or when plain-text naming
		/// is on.
		/// </summary>
		virtual public void ProcessTradeRecord_1(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.ProcessTradeRecord_1(a_data, out a_return_data);
}

		virtual public void a7a799a5163872e73ece203da5ba67c37_2(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a7a799a5163872e73ece203da5ba67c37_2(a_data, out a_return_data);
}

		/// <summary>
		/// The _2 pair carries the session, a record id and a decimal price. The caller
		/// deserializes the reply but discards it.
		/// </summary>
		virtual public void UpdateRecordPrice_2(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.UpdateRecordPrice_2(a_data, out a_return_data);
}

		/// <summary>
		/// Each _5 pair carries the session, account, exchange, product, and start and end dates.
		/// The pairs differ only in the type the caller casts the reply to.
		/// </summary>
		virtual public void ad10fbc8211effa93ff40ad1c7a77ce56_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.ad10fbc8211effa93ff40ad1c7a77ce56_5(a_data, out a_return_data);
}

		virtual public void getPLIncomingRecordSummary_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLIncomingRecordSummary_5(a_data, out a_return_data);
}

		virtual public void a2508471af8296fefdbd6bda96bd1b907_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a2508471af8296fefdbd6bda96bd1b907_5(a_data, out a_return_data);
}

		virtual public void getPLIncomingRecordDetail_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLIncomingRecordDetail_5(a_data, out a_return_data);
}

		virtual public void a2998535b8680eca9c194ce38c3df3177_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a2998535b8680eca9c194ce38c3df3177_5(a_data, out a_return_data);
}

		virtual public void getPLMatchedRecordSummary_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLMatchedRecordSummary_5(a_data, out a_return_data);
}

		virtual public void aa9a46a51bf5fada3f7b2feebe047d6c4_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.aa9a46a51bf5fada3f7b2feebe047d6c4_5(a_data, out a_return_data);
}

		virtual public void getPLMatchedRecordDetail_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLMatchedRecordDetail_5(a_data, out a_return_data);
}

		virtual public void a16df9e5c32a03f47269aa538eb84aef4_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a16df9e5c32a03f47269aa538eb84aef4_5(a_data, out a_return_data);
}

		virtual public void getPLUnmatchedSummary_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLUnmatchedSummary_5(a_data, out a_return_data);
}

		virtual public void ab257fedab1a8e7d2141ed31125ff8d7a_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.ab257fedab1a8e7d2141ed31125ff8d7a_5(a_data, out a_return_data);
}

		virtual public void getPLUnmatchedDetail_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLUnmatchedDetail_5(a_data, out a_return_data);
}

		virtual public void a092c825fad8f6fc6366a3491c6cc3254_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a092c825fad8f6fc6366a3491c6cc3254_5(a_data, out a_return_data);
}

		virtual public void getPLMatchedSummary_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLMatchedSummary_5(a_data, out a_return_data);
}

		virtual public void a6a188a3771e20199ad36924248f45449_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a6a188a3771e20199ad36924248f45449_5(a_data, out a_return_data);
}

		virtual public void getPLMatchedDetail_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLMatchedDetail_5(a_data, out a_return_data);
}

		virtual public void a9f549bf21194297d2dd2960c574fcd69_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.a9f549bf21194297d2dd2960c574fcd69_5(a_data, out a_return_data);
}

		/// <summary>
		/// The caller casts this pair's reply to PLReturnInfo.
		/// </summary>
		virtual public void getPLReturnInfo_5(
      byte[] a_data,
      out byte[] a_return_data
    )
{
      this.service.getPLReturnInfo_5(a_data, out a_return_data);
}

  }
} //namespace lib.proxy
