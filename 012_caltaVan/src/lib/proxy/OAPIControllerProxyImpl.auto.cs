/*
 * Implements IOAPIController by serializing each call into a byte-array request for an
 * OAPIControllerProxy and decoding the byte-array reply. Every method packs
 * AppInfo.CurrentSecuritySession and its arguments, serializes them with the global compression
 * and encryption flags, and picks a readable or a hex-named entry point. It deserializes the reply
 * with the same flags and casts it to the declared return type. A finally block logs the method
 * name, elapsed milliseconds and both flags on success or failure, and exceptions reach the
 * caller. Entry-point suffixes equal the parameter count, so overloads map to distinct remote
 * names.
 */
#pragma warning disable 618
using System;
using System.Data;
using obmeno.hkex.oapi;
using obmeno.order;
using obmeno.pricefeed;

namespace lib.proxy
{
   public class OAPIControllerProxyImpl : obmeno.hkex.oapi.IOAPIController , lib.service.IService
   {
      string serviceName ;
      OAPIControllerProxy service ;
      /// <summary>
      /// The cast throws InvalidCastException at construction when a_service is not an
      /// OAPIControllerProxy. A null a_service is accepted, and each method then fails with
      /// NullReferenceException on first use.
      /// </summary>
      public OAPIControllerProxyImpl( string a_name , object a_service )
      {
         serviceName = a_name ;
         this.service = (OAPIControllerProxy) a_service ;
      }
      private void debugOut( object a_msg , params object[] a_param )
      {
         lib.util.Library.debugOut(this, a_msg, a_param);
      }

      /// <summary>
      /// Does nothing, because the service reference is set by the constructor and no method here
      /// depends on a connect step.
      /// </summary>
      public void connectServerService(  )
      {
      }

      public DataTable initSetting(  )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // The payload holds only the security session, because initSetting takes no arguments,
         // which is also why its entry points end in _0.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession  } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         // With compression true and plain names false, the call goes to
         // a31c5ebd32cec08d50a6d48deeedc12af_0. With compression true and plain names true, or
         // with compression false whatever the plain-name flag is, it goes to initSetting_0. So
         // one of the four flag combinations reaches the hex-named entry, and every method in this
         // class follows that rule.
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.initSetting_0( send_data , out return_data );
            }
            else
            {
               service.a31c5ebd32cec08d50a6d48deeedc12af_0( send_data , out return_data );
            }
         }
         else
         {
            service.initSetting_0( send_data , out return_data );
         }
         // A null reply is returned as null. A reply of another type throws InvalidCastException,
         // and the finally block still logs the call.
         return (DataTable) lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run initSetting t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void startOAPI( string a_code , obmeno.hkex.oapi.OAPIStartupOption a_option )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // Element 1 is a_code and element 2 is a_option, so the startup option travels inside the
         // same serialized array as the session.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_code, a_option } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.startOAPI_2( send_data , out return_data );
            }
            else
            {
               service.aa5ab56e178de78eaeea1a4e066ccd38f_2( send_data , out return_data );
            }
         }
         else
         {
            service.startOAPI_2( send_data , out return_data );
         }
         // Decoding runs on every call even though startOAPI returns nothing, and the decoded
         // value is then dropped.
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run startOAPI t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void stopOAPI( string a_code )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // With compression on and plain names off, the request goes to
         // a8fc08b13a46302cba9c978ef7eea1701_1. In the other three flag cases it goes to
         // stopOAPI_1.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_code } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.stopOAPI_1( send_data , out return_data );
            }
            else
            {
               service.a8fc08b13a46302cba9c978ef7eea1701_1( send_data , out return_data );
            }
         }
         else
         {
            service.stopOAPI_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run stopOAPI t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      /// <summary>
      /// Sends the same two-element payload as stopOAPI but casts the reply to DataTable and
      /// returns it. The two methods differ only in entry point and result handling.
      /// </summary>
      public DataTable findOAPIInfo( string a_code )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_code } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.findOAPIInfo_1( send_data , out return_data );
            }
            else
            {
               service.a876bf07c406e3f86c7a7fdd747fa2b46_1( send_data , out return_data );
            }
         }
         else
         {
            service.findOAPIInfo_1( send_data , out return_data );
         }
         return (DataTable) lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run findOAPIInfo t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      /// <summary>
      /// In the single-argument overload, entry points end in _1. The three-argument overload below
      /// uses _3, and both share the a459469a9cab15656d7f65e308cc869e1 stem in their hex-named
      /// form.
      /// </summary>
      public void sendQuoteRequest( string a_product_id )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_product_id } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendQuoteRequest_1( send_data , out return_data );
            }
            else
            {
               service.a459469a9cab15656d7f65e308cc869e1_1( send_data , out return_data );
            }
         }
         else
         {
            service.sendQuoteRequest_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         // Both sendQuoteRequest overloads write identical log text, so the log line alone does
         // not show which overload ran.
         this.debugOut( "run sendQuoteRequest t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void sendQuoteRequest( string a_product_id , string a_bs , decimal a_qty )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // The payload is the session, a_product_id, a_bs and a_qty, with the decimal boxed into
         // the object array.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_product_id, a_bs, a_qty } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendQuoteRequest_3( send_data , out return_data );
            }
            else
            {
               service.a459469a9cab15656d7f65e308cc869e1_3( send_data , out return_data );
            }
         }
         else
         {
            service.sendQuoteRequest_3( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run sendQuoteRequest t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public string sendPriceQuotation( bool a_mass_quote , obmeno.hkex.oapi.OAPIPriceQuotation[] a_quotes )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // a_mass_quote is boxed and placed before the quote array, so element 1 is the flag and
         // element 2 is the array.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_mass_quote, a_quotes } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendPriceQuotation_2( send_data , out return_data );
            }
            else
            {
               service.a8e48b565020e15ddcb5655f04408cb5d_2( send_data , out return_data );
            }
         }
         else
         {
            service.sendPriceQuotation_2( send_data , out return_data );
         }
         // The reply is cast to string. A null reply yields null and any non-string reply throws
         // InvalidCastException.
         return (string) lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run sendPriceQuotation t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void login( string a_oapi_code , string a_user , string a_password , string a_new_password )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // The current and new passwords travel in the same serialized array as the other
         // arguments. Whether that array is encrypted depends only on isRemotingDataEncrypted at
         // call time.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_oapi_code, a_user, a_password, a_new_password } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.login_4( send_data , out return_data );
            }
            else
            {
               service.a07aa183a147b8c8b0ea1e7df8589579c_4( send_data , out return_data );
            }
         }
         else
         {
            service.login_4( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         // Only the method name, time and flags are logged. The arguments, including the
         // passwords, are not part of the log text.
         this.debugOut( "run login t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void logout( string a_oapi_code )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // Sends the session and a_oapi_code, routed to logout_1 or
         // a58bac0aa34e7ff5106e85fd5452adf5c_1.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_oapi_code } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.logout_1( send_data , out return_data );
            }
            else
            {
               service.a58bac0aa34e7ff5106e85fd5452adf5c_1( send_data , out return_data );
            }
         }
         else
         {
            service.logout_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run logout t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void changePwd( string a_oapi_code , string a_old_password , string a_new_password )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // Like login, this puts password arguments at elements 2 and 3 of the serialized array,
         // under the same encryption flag.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_oapi_code, a_old_password, a_new_password } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.changePwd_3( send_data , out return_data );
            }
            else
            {
               service.a47720c4451c6490cd19b11345159a1f4_3( send_data , out return_data );
            }
         }
         else
         {
            service.changePwd_3( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run changePwd t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void loadPriceQuoteDataFromDb( string a_exchange )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // The payload is the session and a_exchange, with no check on a_exchange before sending.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_exchange } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.loadPriceQuoteDataFromDb_1( send_data , out return_data );
            }
            else
            {
               service.a01b2c354f217bb8258d87b16494835d2_1( send_data , out return_data );
            }
         }
         else
         {
            service.loadPriceQuoteDataFromDb_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run loadPriceQuoteDataFromDb t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public void refreshPriceQuoteFromDb( string a_exchange , obmeno.pricefeed.PQField[] a_fields )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // The field array goes as element 2 as passed. Nothing here checks it for null or
         // emptiness before sending.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_exchange, a_fields } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.refreshPriceQuoteFromDb_2( send_data , out return_data );
            }
            else
            {
               service.ad97a3ec2c6f841a6e4677d5ac176b658_2( send_data , out return_data );
            }
         }
         else
         {
            service.refreshPriceQuoteFromDb_2( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         // This runs on both normal return and exception. The elapsed time therefore covers
         // serialization, the remote call and decoding.
         this.debugOut( "run refreshPriceQuoteFromDb t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }
   }
}
