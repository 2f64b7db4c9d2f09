/*
 * Turns each PNS controller call into a remote call that carries byte arrays.
 * PNSControllerProxyImpl packs the current security session and the caller's arguments into one
 * object array and serializes it using the app-wide compression and encryption flags. It then
 * calls one of two entry points on a PNSControllerProxy and deserializes the reply with the same
 * flags. PNSControllerProxy only forwards each byte-array call to the object it fetched in
 * setSecureServiceImpl, so that method must run before any call reaches it. Every call is timed
 * and logged in a finally block, so a duration line appears even when the call throws.
 */
using System;
using System.Collections.ObjectModel; // since .Net 2.0, e.g. ReadOnlyCollection<T>
using System.Data;
using lib.info;
using lib.remote;
using lib.security;
using lib.service;
using lib.util;
using lib.info;
using obmeno;
using obmeno.hkex.pns;
using obmeno.order;

namespace lib.proxy
{
public class PNSControllerProxyImpl : IPNSController, IService
{
    private string serviceName;
    private lib.proxy.PNSControllerProxy service;
    
    public PNSControllerProxyImpl(string a_name, object a_service)
    {
        this.serviceName = a_name;
        // The passed object must be a PNSControllerProxy. Any other type throws
        // InvalidCastException here, at construction, rather than at the first call.
        this.service = (lib.proxy.PNSControllerProxy)a_service;
    }
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    /// <summary>
    /// Left empty because the remote object already arrives through the constructor, so no separate
    /// connect step is done.
    /// </summary>
    public void connectServerService()
    {
    }
    
    public DataSet enquiryOrderAndTrade(PNSOrderEnquiryInfo a_info)
    {
		// Start time for the duration logged in finally, read from the local wall clock. Example:
		// a call taking 15.6 ms with compression on and encryption off logs "run
		// enquiryOrderAndTrade t=15.6;c/e=True/False".
		DateTime top = System.DateTime.Now;
		// There is no catch, so errors from serializing, the remote call or the result cast reach
		// the caller; finally only logs.
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The session always sits at index 0 and the arguments follow in signature order, so
	        // the receiving side must unpack in that order. With compression on,
	        // isCallingPlainTextNameRemoteCall picks enquiryOrderAndTrade_1 or
	        // af82a5675315ad674ecd2a1b564c9912c_1; with compression off the plain name is always
	        // used. return_data is preset to null only for definite assignment before the out
	        // call. The same flag pair serializes the request and deserializes the reply, so both
	        // ends must agree on it.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_info}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.enquiryOrderAndTrade_1(data, out return_data);}else{service.af82a5675315ad674ecd2a1b564c9912c_1(data, out return_data);}}else{service.enquiryOrderAndTrade_1(data, out return_data);}return (DataSet)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "enquiryOrderAndTrade" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public DSOrders enqireyORSOrder(String a_order_id)
    {
		// Same steps as enquiryOrderAndTrade, with the order id as the only argument.
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The reply is cast to DSOrders, so a payload of any other type throws
	        // InvalidCastException after the remote work is already done.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_order_id}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.enqireyORSOrder_1(data, out return_data);}else{service.abdbf4796d2433414bc3d7ca09660feab_1(data, out return_data);}}else{service.enqireyORSOrder_1(data, out return_data);}return (DSOrders)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "enqireyORSOrder" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void performORSOrderRecovery(String a_order_id)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The reply is still deserialized and then dropped, so a reply that cannot be decoded
	        // raises an exception even though the method returns nothing.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_order_id}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.performORSOrderRecovery_1(data, out return_data);}else{service.a5817c0cac5ed984d3ba4bf1e2cdcb52c_1(data, out return_data);}}else{service.performORSOrderRecovery_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "performORSOrderRecovery" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void setDeviceReady(String a_device, bool a_ready)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // There are two caller arguments, so the array is {session, device, ready} and the _2
	        // entry points are used. In every pair in this file the suffix equals the number of
	        // caller arguments.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_device, a_ready}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.setDeviceReady_2(data, out return_data);}else{service.ad0574d5007dc0119ba287e287b0574d2_2(data, out return_data);}}else{service.setDeviceReady_2(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "setDeviceReady" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void receiveConnectionStatus(PNSConnectionStatus a_status)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The status object is packed after the session just like any other single argument,
	        // and the reply is decoded and discarded.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_status}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.receiveConnectionStatus_1(data, out return_data);}else{service.a377052f1efd79d16250a9c937c583b45_1(data, out return_data);}}else{service.receiveConnectionStatus_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "receiveConnectionStatus" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
}
/// <summary>
/// Server-facing side of the pair: each method hands the already-serialized bytes unchanged to
/// service, so no packing, flag checks or timing happen here.
/// </summary>
public class PNSControllerProxy : AbstractServiceImpl
{
    /// <summary>
    /// This field is null until setSecureServiceImpl runs, so calling any forwarding method before
    /// then throws NullReferenceException.
    /// </summary>
    private PNSControllerProxy service;
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    public override void setSecureServiceImpl(string a_service_name)
    {
        // The cast goes through object so it compiles whatever getServerSecureService is declared
        // to return. At run time the result must still be a PNSControllerProxy, or an
        // InvalidCastException is thrown.
        this.service = (PNSControllerProxy)(object)ObjectRepository.getServerSecureService(a_service_name);
    }

    /// <summary>
    /// Each operation has two entry points that forward the same bytes. One has the plain name;
    /// PNSControllerProxyImpl uses the other only when compression is on and plain-name calls are
    /// off.
    /// </summary>
    public virtual void af82a5675315ad674ecd2a1b564c9912c_1(Byte[] a_data, out Byte[] a_return_data)
    { service.af82a5675315ad674ecd2a1b564c9912c_1(a_data, out a_return_data); }
    public virtual void enquiryOrderAndTrade_1(Byte[] a_data, out Byte[] a_return_data)
    { service.enquiryOrderAndTrade_1(a_data, out a_return_data); }
    public virtual void abdbf4796d2433414bc3d7ca09660feab_1(Byte[] a_data, out Byte[] a_return_data)
    { service.abdbf4796d2433414bc3d7ca09660feab_1(a_data, out a_return_data); }
    public virtual void enqireyORSOrder_1(Byte[] a_data, out Byte[] a_return_data)
    { service.enqireyORSOrder_1(a_data, out a_return_data); }
    public virtual void a5817c0cac5ed984d3ba4bf1e2cdcb52c_1(Byte[] a_data, out Byte[] a_return_data)
    { service.a5817c0cac5ed984d3ba4bf1e2cdcb52c_1(a_data, out a_return_data); }
    public virtual void performORSOrderRecovery_1(Byte[] a_data, out Byte[] a_return_data)
    { service.performORSOrderRecovery_1(a_data, out a_return_data); }
    public virtual void ad0574d5007dc0119ba287e287b0574d2_2(Byte[] a_data, out Byte[] a_return_data)
    { service.ad0574d5007dc0119ba287e287b0574d2_2(a_data, out a_return_data); }
    /// <summary>
    /// The _2 suffix matches the two caller arguments packed after the session.
    /// </summary>
    public virtual void setDeviceReady_2(Byte[] a_data, out Byte[] a_return_data)
    { service.setDeviceReady_2(a_data, out a_return_data); }
    public virtual void a377052f1efd79d16250a9c937c583b45_1(Byte[] a_data, out Byte[] a_return_data)
    { service.a377052f1efd79d16250a9c937c583b45_1(a_data, out a_return_data); }
    public virtual void receiveConnectionStatus_1(Byte[] a_data, out Byte[] a_return_data)
    { service.receiveConnectionStatus_1(a_data, out a_return_data); }
}
}
