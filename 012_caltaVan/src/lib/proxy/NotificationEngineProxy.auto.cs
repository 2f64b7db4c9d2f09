/*
 * Relays remote notification calls to a second NotificationEngineProxy instance taken from
 * ObjectRepository. Each call carries a serialized request byte array and an out reply byte array.
 * setSecureServiceImpl must run first, because it is the only place the service field is filled.
 * Until then each relay method dereferences null and throws NullReferenceException. Each operation
 * appears twice, once under a readable name and once under a hex-named alias. Both copies pass the
 * request array and the out reply to the method of the same name on the target.
 */
using obmeno.hkex.oapi;
using obmeno.order;
using obmeno.pricefeed;

namespace lib.proxy
{
    public class NotificationEngineProxy :
 lib.remote.AbstractServiceImpl
    {
        /// <summary>
        /// The relay target is typed as this same class, so each call lands on the matching method
        /// of another instance and not on an interface.
        /// </summary>
        NotificationEngineProxy service;

        private void debugOut(object a_msg, params object[] a_param)
        {
            lib.util.Library.debugOut(this, a_msg, a_param);
        }

        public override void setSecureServiceImpl(string a_service_name)
        {
            // The cast throws InvalidCastException if the repository returns another type. A null
            // result is stored without error and fails only on the first relayed call.
            this.service = (NotificationEngineProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
        }
            /// <summary>
            /// The suffix equals the parameter count of the typed operation it carries, here the
            /// three-argument processOrderAction. Every relay method has the same byte-array
            /// signature, so only the distinct suffixes let _3 and _4 coexist.
            /// </summary>
            public  virtual void a17a1b4e70be632dd148d780e9d019af2_3(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.a17a1b4e70be632dd148d780e9d019af2_3( a_data
      ,out a_return_data);
        }
            public  virtual void processOrderAction_3(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.processOrderAction_3( a_data
      ,out a_return_data);
        }
            public  virtual void a17a1b4e70be632dd148d780e9d019af2_4(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.a17a1b4e70be632dd148d780e9d019af2_4( a_data
      ,out a_return_data);
        }
            public  virtual void processOrderAction_4(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.processOrderAction_4( a_data
      ,out a_return_data);
        }
            public  virtual void abbe81eb04f5d183b7c98f1f58b5d7613_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.abbe81eb04f5d183b7c98f1f58b5d7613_1( a_data
      ,out a_return_data);
        }
            public  virtual void sendNotificationMessage_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.sendNotificationMessage_1( a_data
      ,out a_return_data);
        }
            public  virtual void a267737285b0e138c34aafcd542b60b40_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.a267737285b0e138c34aafcd542b60b40_1( a_data
      ,out a_return_data);
        }
            public  virtual void sendNotificationMessageAsync_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.sendNotificationMessageAsync_1( a_data
      ,out a_return_data);
        }
            public  virtual void acdad9ce0878a5b63471eb36d846a6d6a_4(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.acdad9ce0878a5b63471eb36d846a6d6a_4( a_data
      ,out a_return_data);
        }
            public  virtual void sendNotificationEmailWithAttachment_4(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.sendNotificationEmailWithAttachment_4( a_data
      ,out a_return_data);
        }
            public  virtual void aa1bfb4ac36e8dab3395680e757421c49_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.aa1bfb4ac36e8dab3395680e757421c49_1( a_data
      ,out a_return_data);
        }
            public  virtual void parsePhoneNumbers_1(
      byte[] a_data
      ,out byte[] a_return_data)
        {
            service.parsePhoneNumbers_1( a_data
      ,out a_return_data);
        }
    }
}
