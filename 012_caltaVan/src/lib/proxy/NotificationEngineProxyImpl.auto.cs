/*
 * Implements INotificationEngine by turning each typed call into one byte-array request on a
 * NotificationEngineProxy. Every method packs the current security session and its arguments into
 * an object array and serializes it using the AppInfo compression and encryption flags. It then
 * picks a readable or a hex-named entry point and deserializes the reply with the same flags. The
 * reply is cast to the return type if there is one. A finally block logs elapsed milliseconds and
 * both flags whether the call returns or throws, and exceptions reach the caller uncaught.
 */
#pragma warning disable 618
using System;
using System.Collections;
using obmeno.hkex.oapi;
using obmeno.order;
using obmeno.pricefeed;

namespace lib.proxy
{
   public class NotificationEngineProxyImpl : obmeno.order.INotificationEngine , lib.service.IService
   {
      string serviceName ;
      NotificationEngineProxy service ;
      /// <summary>
      /// The cast throws InvalidCastException here when a_service is not a NotificationEngineProxy,
      /// so a wrong argument fails at construction and not on the first call. A null a_service is
      /// accepted, and each later call then throws NullReferenceException.
      /// </summary>
      public NotificationEngineProxyImpl( string a_name , object a_service )
      {
         serviceName = a_name ;
         this.service = (NotificationEngineProxy) a_service ;
      }
      private void debugOut( object a_msg , params object[] a_param )
      {
         lib.util.Library.debugOut(this, a_msg, a_param);
      }

      /// <summary>
      /// Does nothing, because the constructor already holds the service reference and no other
      /// step is needed before calling the methods below.
      /// </summary>
      public void connectServerService(  )
      {
      }

      public void processOrderAction( string a_action_code , obmeno.order.DSOrders a_order , obmeno.order.DSOrders a_old_order )
      {
         // This is the start time for the log in finally. For example, a 40 ms call with
         // compression on and encryption off logs "run processOrderAction t=40;c/e=True/False".
         DateTime now = DateTime.Now ;
         try
         {
         // Index 0 is the security session, followed by the arguments in declared order. Adding,
         // removing or reordering elements changes the array the remote method receives.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_action_code, a_order , a_old_order } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         // With compression on, isCallingPlainTextNameRemoteCall picks processOrderAction_3 when
         // true or a17a1b4e70be632dd148d780e9d019af2_3 when false. With compression off,
         // processOrderAction_3 is used whatever that flag says. Only compressed=true with
         // plain=false reaches the hex-named entry point.
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.processOrderAction_3( send_data , out return_data );
            }
            else
            {
               service.a17a1b4e70be632dd148d780e9d019af2_3( send_data , out return_data );
            }
         }
         else
         {
            service.processOrderAction_3( send_data , out return_data );
         }
         // The reply is decoded with the same two flags and then discarded, since this overload
         // returns nothing.
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run processOrderAction t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      /// <summary>
      /// Same as the three-argument overload, except that a_trading_break is sent as element 2 and
      /// the _4 entry points are used. Both overloads write identical log text, so the log alone
      /// cannot tell them apart.
      /// </summary>
      public void processOrderAction( string a_action_code , string a_trading_break , obmeno.order.DSOrders a_order , obmeno.order.DSOrders a_old_order )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_action_code, a_trading_break, a_order , a_old_order } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.processOrderAction_4( send_data , out return_data );
            }
            else
            {
               service.a17a1b4e70be632dd148d780e9d019af2_4( send_data , out return_data );
            }
         }
         else
         {
            service.processOrderAction_4( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run processOrderAction t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      /// <summary>
      /// Sends only the session and the message, routed to sendNotificationMessage_1 or
      /// abbe81eb04f5d183b7c98f1f58b5d7613_1 by the same flag rule.
      /// </summary>
      public void sendNotificationMessage( obmeno.order.NotificationMessage a_msg )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_msg } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendNotificationMessage_1( send_data , out return_data );
            }
            else
            {
               service.abbe81eb04f5d183b7c98f1f58b5d7613_1( send_data , out return_data );
            }
         }
         else
         {
            service.sendNotificationMessage_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run sendNotificationMessage t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      /// <summary>
      /// Built exactly like sendNotificationMessage. It returns only after the forwarded call has
      /// assigned return_data, because an out parameter must be set before the callee returns. Only
      /// the entry points differ.
      /// </summary>
      public void sendNotificationMessageAsync( obmeno.order.NotificationMessage a_msg )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_msg } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendNotificationMessageAsync_1( send_data , out return_data );
            }
            else
            {
               service.a267737285b0e138c34aafcd542b60b40_1( send_data , out return_data );
            }
         }
         else
         {
            service.sendNotificationMessageAsync_1( send_data , out return_data );
         }
         lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run sendNotificationMessageAsync t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public int sendNotificationEmailWithAttachment( string a_subject , string a_content , IList a_mailTo , IList a_attachment )
      {
         DateTime now = DateTime.Now ;
         try
         {
         // Subject, content, recipient list and attachment list follow the session as elements 1
         // to 4.
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_subject, a_content, a_mailTo, a_attachment } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.sendNotificationEmailWithAttachment_4( send_data , out return_data );
            }
            else
            {
               service.acdad9ce0878a5b63471eb36d846a6d6a_4( send_data , out return_data );
            }
         }
         else
         {
            service.sendNotificationEmailWithAttachment_4( send_data , out return_data );
         }
         // The reply is unboxed to int. A null reply throws NullReferenceException and a boxed
         // value of another type throws InvalidCastException, and the finally block still logs the
         // call.
         return (int) lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run sendNotificationEmailWithAttachment t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }

      public obmeno.order.PhoneNumber[] parsePhoneNumbers( string a_phone_numbers )
      {
         DateTime now = DateTime.Now ;
         try
         {
         byte[] send_data = lib.util.Library.serializeToByteArray( new object[] { lib.info.AppInfo.CurrentSecuritySession , a_phone_numbers } , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         byte[] return_data = null ;
         if ( lib.info.AppInfo.isRemotingDataCompressed )
         {
            if ( lib.info.AppInfo.isCallingPlainTextNameRemoteCall )
            {
               service.parsePhoneNumbers_1( send_data , out return_data );
            }
            else
            {
               service.aa1bfb4ac36e8dab3395680e757421c49_1( send_data , out return_data );
            }
         }
         else
         {
            service.parsePhoneNumbers_1( send_data , out return_data );
         }
         // This is a reference cast, so a null reply comes back as a null array. A reply of any
         // other non-array type throws InvalidCastException.
         return (obmeno.order.PhoneNumber[]) lib.util.Library.deserializeFromByteArray( return_data  , lib.info.AppInfo.isRemotingDataCompressed , lib.info.AppInfo.isRemotingDataEncrypted );
         }
         finally
         {
         this.debugOut( "run parsePhoneNumbers t=" + ( DateTime.Now - now ).TotalMilliseconds + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted );
         }
      }
   }
}
