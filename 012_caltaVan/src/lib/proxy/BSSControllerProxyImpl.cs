/*
 * Adapts IBSSController calls into byte array round trips through a BSSControllerProxy supplied at
 * construction. Each method packs AppInfo.CurrentSecuritySession followed by its own arguments
 * into an object array, serializes it under the current AppInfo compression and encryption flags,
 * calls one of two entry points on the proxy, and deserializes the reply with the same flags. The
 * hex-named entry is chosen only when compression is on and plain-name calls are off; every other
 * combination uses the plain name. A finally block logs elapsed milliseconds and both flags for
 * each call, whether it returned or threw.
 */
using System;
using System.Data;
using lib.info;
using lib.util;
using obmeno.hkex.ams;
using obmeno.hkex.bss;

namespace lib.proxy {
  public class BSSControllerProxyImpl : IBSSController, lib.service.IService {
    String serviceName;
    /// <summary>
    /// Proxy every method calls through; the constructor casts the supplied object, so passing
    /// anything other than a BSSControllerProxy throws InvalidCastException when this class is
    /// created rather than on the first call.
    /// </summary>
    BSSControllerProxy service;

    /// <summary>
    /// Both arguments are stored as given; no remote work happens until a method is called.
    /// </summary>
    public BSSControllerProxyImpl( String a_name, Object a_service ) {
      this.serviceName = a_name;
      this.service     = (BSSControllerProxy)a_service;
    }

    /// <summary>
    /// Tags log output with this instance; each public method calls it exactly once, from its
    /// finally block, so one line is written per remote call.
    /// </summary>
    void debugOut( Object a_msg, params Object[] a_param ) {
      Library.debugOut( this, a_msg, a_param );
    }

    public void connectServerService() {
    }

    public void startOG( String a_og_code, BSSStartupOption a_option ) {
      // Taken before serialization so the logged time covers packing, the remote call and
      // unpacking, not just the call itself.
      DateTime __obmeno_start = DateTime.Now;
      try {
        // Element 0 is always the security session and the method arguments follow in declaration
        // order, here OG code then startup option; the receiving side gets exactly this array, so
        // adding or reordering elements changes the message it sees.
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_option }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        // Entry choice: compressed with plain-name calls allowed gives startOG_2; compressed with
        // plain-name calls off gives the hex name; uncompressed always gives startOG_2, whatever
        // isCallingPlainTextNameRemoteCall says. Every method below repeats this decision with its
        // own pair of names.
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.startOG_2( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a5b40a49bbbd5e55de676e7ec222d5000_2( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.startOG_2( __obmeno_data, out __obmeno_return_data );
        }
        // Serialization and deserialization each read the AppInfo flags separately, so the flags
        // must not change while a call is in flight or the reply is unpacked under settings
        // different from the request. The deserialized value is discarded here, but any exception
        // from unpacking still reaches the caller.
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        // Runs on success and on exception; for a 12.5 ms call with compression on and encryption
        // off the message reads run startOG t=12.5;c/e=True/False.
        debugOut( "run startOG t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Same round trip as startOG with a two-element payload of session and OG code; the reply is
    /// unpacked and dropped.
    /// </summary>
    public void stopOG( String a_og_code ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.stopOG_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a71c73e32bb695c2b697dfbd7a8ed706c_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.stopOG_1( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run stopOG t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// First method here that returns a value: the deserialized object is cast to String, so a null
    /// reply comes back as null and a non-string object throws InvalidCastException.
    /// </summary>
    public String getCrossDeviceOrderCancelOG( String a_og_code ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.getCrossDeviceOrderCancelOG_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.aa3bdab0d8693138dce66a85ff05fef0a_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.getCrossDeviceOrderCancelOG_1( __obmeno_data, out __obmeno_return_data );
        }
        // The cast happens inside the try, so a failed cast still gets its log line from the
        // finally block.
        return (String)Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run getCrossDeviceOrderCancelOG t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// The reply is cast to DataTable; the cast neither copies nor validates, so the caller gets
    /// whatever table the reply carried, or null.
    /// </summary>
    public DataTable findOGInfo( String a_og_code ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.findOGInfo_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a00860e60cfbec4c96979ce4f27c7c108_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.findOGInfo_1( __obmeno_data, out __obmeno_return_data );
        }
        return (DataTable)Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run findOGInfo t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// The argument is named a_og but occupies the same payload slot, right after the session, that
    /// the other methods use for the OG code.
    /// </summary>
    public String getDefaultMarket( String a_og ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.getDefaultMarket_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a64466f235712859ede2031af42fc66d0_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.getDefaultMarket_1( __obmeno_data, out __obmeno_return_data );
        }
        return (String)Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run getDefaultMarket t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Payload is session, OG code, market, message. sendBSSMessage and sendSyncBSSMessage build
    /// identical arrays and differ only in the entry names they call and in that this one discards
    /// the reply while the other returns it as AMSMessage.
    /// </summary>
    public void sendBSSMessage( String a_og_code, String a_market, BSSMessage a_msg ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_market, a_msg }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.sendBSSMessage_3( __obmeno_data, out __obmeno_return_data );
          } else {
            service.aa1a1aa579c47ced9a026917437a6b983_3( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.sendBSSMessage_3( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run sendBSSMessage t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    public AMSMessage sendSyncBSSMessage( String a_og_code, String a_market, BSSMessage a_msg ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_market, a_msg }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.sendSyncBSSMessage_3( __obmeno_data, out __obmeno_return_data );
          } else {
            service.ab88a7c3d7291fa4d08e561d9591378be_3( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.sendSyncBSSMessage_3( __obmeno_data, out __obmeno_return_data );
        }
        // A reply that deserializes to anything other than an AMSMessage, apart from null, throws
        // InvalidCastException here, after the remote side has already handled the message.
        return (AMSMessage)Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run sendSyncBSSMessage t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// The password is placed in the payload as given; whether it is encrypted on the way depends
    /// only on AppInfo.isRemotingDataEncrypted at the time of the call.
    /// </summary>
    public void traderLogin( String a_og_code, String a_trader, String a_pwd ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_trader, a_pwd }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.traderLogin_3( __obmeno_data, out __obmeno_return_data );
          } else {
            service.ada1cf731f07e6dcdf9118e9c05d0159b_3( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.traderLogin_3( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run traderLogin t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Logout sends session, OG code and trader, with no password, and yields no value.
    /// </summary>
    public void traderLogout( String a_og_code, String a_trader ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_trader }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.traderLogout_2( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a9573a4545647716449835ed17bc49b0e_2( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.traderLogout_2( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run traderLogout t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Single-argument request that returns nothing; because the proxy call is synchronous,
    /// returning without an exception means the reply was received, unpacked and dropped.
    /// </summary>
    public void requestPriceFeed( String a_og_code ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.requestPriceFeed_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.ae9d388d19f41c0267058b38ba598cf14_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.requestPriceFeed_1( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run requestPriceFeed t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// The bool is boxed into the object array, so the receiving side gets it as an object in slot
    /// 2, after session and OG code.
    /// </summary>
    public void requestTradeRecovery( String a_og_code, bool a_full_recovery ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_full_recovery }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.requestTradeRecovery_2( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a7ec8319b98af5046daa80a2a6f499e7a_2( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.requestTradeRecovery_2( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run requestTradeRecovery t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Sends a lib.data.ParameterRow as the third element; it goes through the same serializer as
    /// every other argument.
    /// </summary>
    public void changeBSSInfo( String a_og_code, lib.data.ParameterRow a_data ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_og_code, a_data }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.changeBSSInfo_2( __obmeno_data, out __obmeno_return_data );
          } else {
            service.a217db5cc0d5d825d7bd7d4d68f757c78_2( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.changeBSSInfo_2( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run changeBSSInfo t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// Unlike the OG methods, slot 1 here holds an exchange order id rather than an OG code.
    /// </summary>
    public void cancelExchangeOrder( String a_exch_order_id ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_exch_order_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.cancelExchangeOrder_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.aa92ad08913df6142d5b96cca419c5740_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.cancelExchangeOrder_1( __obmeno_data, out __obmeno_return_data );
        }
        Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        debugOut( "run cancelExchangeOrder t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }

    /// <summary>
    /// The whole DataTable is serialized into the request, so its size drives the payload size; the
    /// reply is returned as AMSMessage.
    /// </summary>
    public AMSMessage crossDeviceCancelOrder( DataTable a_order ) {
      DateTime __obmeno_start = DateTime.Now;
      try {
        byte[] __obmeno_data = Library.serializeToByteArray( new Object[] { AppInfo.CurrentSecuritySession, a_order }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
        byte[] __obmeno_return_data = null;
        if ( AppInfo.isRemotingDataCompressed ) {
          if ( AppInfo.isCallingPlainTextNameRemoteCall ) {
            service.crossDeviceCancelOrder_1( __obmeno_data, out __obmeno_return_data );
          } else {
            service.ac10a4a4ff8647046e90351076d78b56f_1( __obmeno_data, out __obmeno_return_data );
          }
        } else {
          service.crossDeviceCancelOrder_1( __obmeno_data, out __obmeno_return_data );
        }
        return (AMSMessage)Library.deserializeFromByteArray( __obmeno_return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted );
      } finally {
        // The method name in the log text is written out by hand in each method, so renaming a
        // method leaves its log lines under whatever string is here.
        debugOut( "run crossDeviceCancelOrder t=" + ( DateTime.Now - __obmeno_start ).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString() ); 
      }
    }
  }
}
