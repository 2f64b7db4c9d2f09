/*
 * Server-side relay that holds a secure service instance of its own type and passes each incoming
 * byte array call straight to the matching method on it. setSecureServiceImpl looks that instance
 * up by name in ObjectRepository and must run before any relay method, since until then the field
 * is null and every call would throw NullReferenceException. Each operation is exposed under two
 * names with the same numeric suffix, a plain one and a hex one, and both forward the request
 * bytes and hand back whatever the target writes to its out parameter.
 */
using System;
using lib.util;
using obmeno.hkex.bss;

namespace lib.proxy {
  public class BSSControllerProxy : lib.remote.AbstractServiceImpl {
    /// <summary>
    /// Target of every forwarding call; assigned only by setSecureServiceImpl.
    /// </summary>
    BSSControllerProxy service;

    /// <summary>
    /// Passes this instance as the source so Library.debugOut can tag the message; the extra
    /// parameters go through unchanged.
    /// </summary>
    void debugOut( Object a_msg, params Object[] a_param ) {
      Library.debugOut( this, a_msg, a_param );
    }

    /// <summary>
    /// The cast throws InvalidCastException if the repository returns an object of another type for
    /// this name; calling this again replaces the earlier target.
    /// </summary>
    public override void setSecureServiceImpl( String a_service_name ) {
      this.service = (BSSControllerProxy)lib.service.ObjectRepository.getServerSecureService( a_service_name );
    }

    /// <summary>
    /// Hex-named entry for the same operation as startOG_2; the calling side picks between the two
    /// names, and both land on the same method name of the target here.
    /// </summary>
    public virtual void a5b40a49bbbd5e55de676e7ec222d5000_2( byte[] a_data, out byte[] a_return_data ) {
      service.a5b40a49bbbd5e55de676e7ec222d5000_2( a_data, out a_return_data );
    }

    /// <summary>
    /// The payload is the serialized array built by the caller; it is not inspected here, so any
    /// decoding error arises in the target.
    /// </summary>
    public virtual void startOG_2( byte[] a_data, out byte[] a_return_data ) {
      service.startOG_2( a_data, out a_return_data );
    }
    public virtual void a71c73e32bb695c2b697dfbd7a8ed706c_1( byte[] a_data, out byte[] a_return_data ) {
      service.a71c73e32bb695c2b697dfbd7a8ed706c_1( a_data, out a_return_data );
    }

    /// <summary>
    /// The out value is whatever the target assigns; nothing is added or caught here, so exceptions
    /// from the target reach the caller unchanged.
    /// </summary>
    public virtual void stopOG_1( byte[] a_data, out byte[] a_return_data ) {
      service.stopOG_1( a_data, out a_return_data );
    }
    public virtual void aa3bdab0d8693138dce66a85ff05fef0a_1( byte[] a_data, out byte[] a_return_data ) {
      service.aa3bdab0d8693138dce66a85ff05fef0a_1( a_data, out a_return_data );
    }

    public virtual void getCrossDeviceOrderCancelOG_1( byte[] a_data, out byte[] a_return_data ) {
      service.getCrossDeviceOrderCancelOG_1( a_data, out a_return_data );
    }
    public virtual void a00860e60cfbec4c96979ce4f27c7c108_1( byte[] a_data, out byte[] a_return_data ) {
      service.a00860e60cfbec4c96979ce4f27c7c108_1( a_data, out a_return_data );
    }

    public virtual void findOGInfo_1( byte[] a_data, out byte[] a_return_data ) {
      service.findOGInfo_1( a_data, out a_return_data );
    }
    public virtual void a64466f235712859ede2031af42fc66d0_1( byte[] a_data, out byte[] a_return_data ) {
      service.a64466f235712859ede2031af42fc66d0_1( a_data, out a_return_data );
    }

    public virtual void getDefaultMarket_1( byte[] a_data, out byte[] a_return_data ) {
      service.getDefaultMarket_1( a_data, out a_return_data );
    }
    public virtual void aa1a1aa579c47ced9a026917437a6b983_3( byte[] a_data, out byte[] a_return_data ) {
      service.aa1a1aa579c47ced9a026917437a6b983_3( a_data, out a_return_data );
    }

    /// <summary>
    /// sendBSSMessage_3 and sendSyncBSSMessage_3 are relayed identically; any difference between
    /// them lies in the target.
    /// </summary>
    public virtual void sendBSSMessage_3( byte[] a_data, out byte[] a_return_data ) {
      service.sendBSSMessage_3( a_data, out a_return_data );
    }
    public virtual void ab88a7c3d7291fa4d08e561d9591378be_3( byte[] a_data, out byte[] a_return_data ) {
      service.ab88a7c3d7291fa4d08e561d9591378be_3( a_data, out a_return_data );
    }

    public virtual void sendSyncBSSMessage_3( byte[] a_data, out byte[] a_return_data ) {
      service.sendSyncBSSMessage_3( a_data, out a_return_data );
    }
    public virtual void ada1cf731f07e6dcdf9118e9c05d0159b_3( byte[] a_data, out byte[] a_return_data ) {
      service.ada1cf731f07e6dcdf9118e9c05d0159b_3( a_data, out a_return_data );
    }

    public virtual void traderLogin_3( byte[] a_data, out byte[] a_return_data ) {
      service.traderLogin_3( a_data, out a_return_data );
    }
    public virtual void a9573a4545647716449835ed17bc49b0e_2( byte[] a_data, out byte[] a_return_data ) {
      service.a9573a4545647716449835ed17bc49b0e_2( a_data, out a_return_data );
    }

    public virtual void traderLogout_2( byte[] a_data, out byte[] a_return_data ) {
      service.traderLogout_2( a_data, out a_return_data );
    }
    public virtual void ae9d388d19f41c0267058b38ba598cf14_1( byte[] a_data, out byte[] a_return_data ) {
      service.ae9d388d19f41c0267058b38ba598cf14_1( a_data, out a_return_data );
    }

    public virtual void requestPriceFeed_1( byte[] a_data, out byte[] a_return_data ) {
      service.requestPriceFeed_1( a_data, out a_return_data );
    }
    public virtual void a7ec8319b98af5046daa80a2a6f499e7a_2( byte[] a_data, out byte[] a_return_data ) {
      service.a7ec8319b98af5046daa80a2a6f499e7a_2( a_data, out a_return_data );
    }

    public virtual void requestTradeRecovery_2( byte[] a_data, out byte[] a_return_data ) {
      service.requestTradeRecovery_2( a_data, out a_return_data );
    }
    public virtual void a217db5cc0d5d825d7bd7d4d68f757c78_2( byte[] a_data, out byte[] a_return_data ) {
      service.a217db5cc0d5d825d7bd7d4d68f757c78_2( a_data, out a_return_data );
    }

    public virtual void changeBSSInfo_2( byte[] a_data, out byte[] a_return_data ) {
      service.changeBSSInfo_2( a_data, out a_return_data );
    }
    public virtual void aa92ad08913df6142d5b96cca419c5740_1( byte[] a_data, out byte[] a_return_data ) {
      service.aa92ad08913df6142d5b96cca419c5740_1( a_data, out a_return_data );
    }

    public virtual void cancelExchangeOrder_1( byte[] a_data, out byte[] a_return_data ) {
      service.cancelExchangeOrder_1( a_data, out a_return_data );
    }
    public virtual void ac10a4a4ff8647046e90351076d78b56f_1( byte[] a_data, out byte[] a_return_data ) {
      service.ac10a4a4ff8647046e90351076d78b56f_1( a_data, out a_return_data );
    }

    /// <summary>
    /// Last pair of the set; the calling side reads the reply of this operation back as an
    /// AMSMessage.
    /// </summary>
    public virtual void crossDeviceCancelOrder_1( byte[] a_data, out byte[] a_return_data ) {
      service.crossDeviceCancelOrder_1( a_data, out a_return_data );
    }
  }
}
