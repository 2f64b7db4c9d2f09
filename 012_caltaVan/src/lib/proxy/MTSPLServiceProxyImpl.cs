using System;
using System.Data;

using lib.info;
using lib.util;
using lib.remote;
using lib.service;


namespace lib.proxy
{
  //Generate proxy implemetation code for MTSPLService
  public class MTSPLServiceProxyImpl : obmeno.info.IMTSPLService, IService
  {
    /// <summary>
    /// Name passed in at construction; nothing shown reads it after it is stored.
    /// </summary>
    private string serviceName;
    /// <summary>
    /// Stub that every call goes through; the constructor casts the given object to this type, so
    /// any other type throws InvalidCastException there rather than on first use.
    /// </summary>
    private MTSPLServiceProxy service;
    /// <summary>
    /// The service object must be an MTSPLServiceProxy or construction fails with an invalid cast.
    /// </summary>
    public MTSPLServiceProxyImpl(string a_name, object a_service)
    {
#region Run in client
      serviceName = a_name;
      this.service = (MTSPLServiceProxy)a_service;
#endregion Run in client
    }
    /// <summary>
    /// Log lines are tagged with this instance as the source.
    /// </summary>
    private void debugOut(object a_msg, params object[] a_param)
    {
      Library.debugOut(this, a_msg, a_param);
    }
#region IService Members
    /// <summary>
    /// Nothing to connect here: the stub is handed in ready through the constructor.
    /// </summary>
    public void connectServerService()
    {
    }
#endregion
    
		public void ProcessTradeRecord(
      string a_trade_id
    )
{
		// Start time for the elapsed-time log written in the finally block, so the time is logged
		// even when the call throws.
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      // The security session always goes first, ahead of the method's own arguments, and the same
      // compression and encryption flags must be used to unpack the reply.
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_trade_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      // The hashed-name method is only reachable when compression is on; without compression the
      // plain name is always called, whatever isCallingPlainTextNameRemoteCall says.
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.ProcessTradeRecord_1(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of ProcessTradeRecord_1; the _1 suffix matches the one argument after the
          // session.
          this.service.a79ae9cb9c0965af2bd010131aab12041_1(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.ProcessTradeRecord_1(__a_data, out __a_return_data);
      }
			// The result is unpacked and thrown away, so a failure in unpacking still surfaces as
			// an exception even though the method returns nothing.
			Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      // Logs milliseconds taken and the compression/encryption flags, e.g.
      // "t=12.5;c/e=True/False".
      this.debugOut("run ProcessTradeRecord t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public void UpdateRecordPrice(
      string a_record_id, 
      decimal a_new_price
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      // Order of the packed array is the wire contract: session, record id, then the new price as
      // a decimal.
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_record_id, a_new_price }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.UpdateRecordPrice_2(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of UpdateRecordPrice_2; the _2 suffix matches the two arguments after the
          // session.
          this.service.a7a799a5163872e73ece203da5ba67c37_2(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.UpdateRecordPrice_2(__a_data, out __a_return_data);
      }
			// Reply is unpacked only to surface failures; no value is returned.
			Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run UpdateRecordPrice t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public System.Data.DataTable getPLIncomingRecordSummary(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      // The five query arguments follow the session in the order account, exchange, product,
      // start, end; every query method below packs them the same way.
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          // The _5 suffix matches the five arguments packed after the session.
          this.service.getPLIncomingRecordSummary_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLIncomingRecordSummary_5.
          this.service.ad10fbc8211effa93ff40ad1c7a77ce56_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLIncomingRecordSummary_5(__a_data, out __a_return_data);
      }
			// The cast throws InvalidCastException if the reply holds anything other than a
			// DataTable; a null reply comes back as null.
			return (System.Data.DataTable)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLIncomingRecordSummary t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public System.Data.DataTable getPLIncomingRecordDetail(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLIncomingRecordDetail_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLIncomingRecordDetail_5.
          this.service.a2508471af8296fefdbd6bda96bd1b907_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLIncomingRecordDetail_5(__a_data, out __a_return_data);
      }
			return (System.Data.DataTable)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLIncomingRecordDetail t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public System.Data.DataTable getPLMatchedRecordSummary(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLMatchedRecordSummary_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLMatchedRecordSummary_5.
          this.service.a2998535b8680eca9c194ce38c3df3177_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLMatchedRecordSummary_5(__a_data, out __a_return_data);
      }
			return (System.Data.DataTable)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLMatchedRecordSummary t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public System.Data.DataTable getPLMatchedRecordDetail(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLMatchedRecordDetail_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLMatchedRecordDetail_5.
          this.service.aa9a46a51bf5fada3f7b2feebe047d6c4_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLMatchedRecordDetail_5(__a_data, out __a_return_data);
      }
			return (System.Data.DataTable)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLMatchedRecordDetail t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public PLUnmatchedSummary getPLUnmatchedSummary(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLUnmatchedSummary_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLUnmatchedSummary_5.
          this.service.a16df9e5c32a03f47269aa538eb84aef4_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLUnmatchedSummary_5(__a_data, out __a_return_data);
      }
			// Reply must unpack to a PLUnmatchedSummary or the cast throws.
			return (PLUnmatchedSummary)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLUnmatchedSummary t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public PLUnmatchedDetail getPLUnmatchedDetail(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLUnmatchedDetail_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLUnmatchedDetail_5.
          this.service.ab257fedab1a8e7d2141ed31125ff8d7a_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLUnmatchedDetail_5(__a_data, out __a_return_data);
      }
			return (PLUnmatchedDetail)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLUnmatchedDetail t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public PLMatchedSummary getPLMatchedSummary(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLMatchedSummary_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLMatchedSummary_5.
          this.service.a092c825fad8f6fc6366a3491c6cc3254_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLMatchedSummary_5(__a_data, out __a_return_data);
      }
			return (PLMatchedSummary)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLMatchedSummary t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public PLMatchedDetail getPLMatchedDetail(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLMatchedDetail_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLMatchedDetail_5.
          this.service.a6a188a3771e20199ad36924248f45449_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLMatchedDetail_5(__a_data, out __a_return_data);
      }
			return (PLMatchedDetail)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLMatchedDetail t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
    
		public PLReturnInfo getPLReturnInfo(
      string a_cacc, 
      string a_exchange, 
      string a_product, 
      DateTime a_start, 
      DateTime a_end
    )
{
		DateTime timerLog = DateTime.Now;
    try
    {
#region Run in client
      byte[] __a_data = Library.serializeToByteArray(new object[]{ AppInfo.CurrentSecuritySession, a_cacc, a_exchange, a_product, a_start, a_end }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
      byte[] __a_return_data = null;
      if (AppInfo.isRemotingDataCompressed) //For method parameter is plain text name and will not cause the error since SYSTEM 2.12.1020
      {
        if (AppInfo.isCallingPlainTextNameRemoteCall) //cal remote plain text name method
        {
          this.service.getPLReturnInfo_5(__a_data, out __a_return_data);
        }
        else //call remote hash value name method
        {
          // Hashed alias of getPLReturnInfo_5.
          this.service.a9f549bf21194297d2dd2960c574fcd69_5(__a_data, out __a_return_data);//cal remote hash value name method
        }
      }
      else
      {
        this.service.getPLReturnInfo_5(__a_data, out __a_return_data);
      }
			// Reply must unpack to a PLReturnInfo or the cast throws.
			return (PLReturnInfo)Library.deserializeFromByteArray(__a_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); 
#endregion Run in client

    }
    finally
    {
      this.debugOut("run getPLReturnInfo t=" + (DateTime.Now - timerLog).TotalMilliseconds.ToString() +  
		  ";c/e=" + AppInfo.isRemotingDataCompressed + "/" + AppInfo.isRemotingDataEncrypted); 
    }
}
  }
} //namespace lib.proxy
