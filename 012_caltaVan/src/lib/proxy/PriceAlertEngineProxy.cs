/*
 * Gives callers of IPriceAlertEngine two ways to reach an engine. PriceAlertEngineBridgeImpl calls
 * a host object directly, passing arguments and results as they are. PriceAlertEngineProxyImpl
 * instead packs the current security session and the arguments into one object array and
 * serializes it using the app-wide compression and encryption flags. It sends the bytes through a
 * PriceAlertEngineProxy entry point, deserializes the reply with the same flags and logs the
 * elapsed time in a finally block. PriceAlertEngineProxy only forwards byte arrays to the object
 * set by setSecureServiceImpl, which must be called before any entry point is used.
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
using obmeno.pricefeed;

namespace lib.proxy
{
/// <summary>
/// In-process path with no serialization, session or timing, so the host's return values and
/// exceptions reach the caller directly.
/// </summary>
public class PriceAlertEngineBridgeImpl : IPriceAlertEngine, IService
{
    private IPriceAlertEngine host;

    public PriceAlertEngineBridgeImpl(object a_host)
    {
        // The cast throws InvalidCastException here if the host does not implement
        // IPriceAlertEngine. A null host passes the cast but makes every later call throw
        // NullReferenceException.
        this.host = (IPriceAlertEngine) a_host;
    }
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    /// <summary>
    /// Empty because the host is already supplied at construction, so there is nothing to connect.
    /// </summary>
    public void connectServerService()
    {
    }

    /// <summary>
    /// The members are virtual, so a subclass can override single operations and keep the rest
    /// forwarded to the host.
    /// </summary>
    public virtual DataTable getCaccPriceAlert(String a_cacc_id)
    {
        return host.getCaccPriceAlert(a_cacc_id);
    }
    /// <summary>
    /// All five arguments, including the decimal price, go to the host unchanged, and the host's
    /// string result is returned as is.
    /// </summary>
    public virtual String addCaccPriceAlert(String a_cacc_id, String a_exchange, String a_product_code, String a_alert_type, decimal a_price)
    {
        return host.addCaccPriceAlert(a_cacc_id, a_exchange, a_product_code, a_alert_type, a_price);
    }
    public virtual void removeCaccPriceAlert(String a_alert_id)
    {
        host.removeCaccPriceAlert(a_alert_id);
    }
    public virtual void setPrice(PriceFeedData a_price)
    {
        host.setPrice(a_price);
    }
    public virtual void addPriceAlert(PriceAlert a_alert)
    {
        host.addPriceAlert(a_alert);
    }
    public virtual void removePriceAlert(String a_id)
    {
        host.removePriceAlert(a_id);
    }
    /// <summary>
    /// Takes no arguments, so the bridge adds nothing before handing the call on.
    /// </summary>
    public virtual void checkAllPriceAlerts()
    {
        host.checkAllPriceAlerts();
    }
}

/// <summary>
/// Client-side remote path. Every public method follows the same steps and differs only in its
/// argument list, its entry-point pair and the cast applied to the reply.
/// </summary>
public class PriceAlertEngineProxyImpl : IPriceAlertEngine, IService
{
    private string serviceName;
    private lib.proxy.PriceAlertEngineProxy service;
    
    public PriceAlertEngineProxyImpl(string a_name, object a_service)
    {
        this.serviceName = a_name;
        // The passed object must be a PriceAlertEngineProxy, or InvalidCastException is thrown at
        // construction.
        this.service = (lib.proxy.PriceAlertEngineProxy)a_service;
    }
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    public void connectServerService()
    {
    }
    
    public DataTable getCaccPriceAlert(String a_cacc_id)
    {
		// Start time for the logged duration. Example: getCaccPriceAlert finishing after 8 ms with
		// both flags true logs "run getCaccPriceAlert t=8;c/e=True/True".
		DateTime top = System.DateTime.Now;
		// There is no catch, so any failure propagates to the caller after the finally block has
		// logged the duration.
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The session is always element 0, followed by the account id. With compression on,
	        // isCallingPlainTextNameRemoteCall picks getCaccPriceAlert_1 or
	        // ac12466e737bbe6426d724a43b16e8edf_1; with compression off the plain name is always
	        // used. The reply is decoded with the same flags that encoded the request and cast to
	        // DataTable, so a payload of another type throws InvalidCastException.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_cacc_id}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.getCaccPriceAlert_1(data, out return_data);}else{service.ac12466e737bbe6426d724a43b16e8edf_1(data, out return_data);}}else{service.getCaccPriceAlert_1(data, out return_data);}return (DataTable)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "getCaccPriceAlert" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public String addCaccPriceAlert(String a_cacc_id, String a_exchange, String a_product_code, String a_alert_type, decimal a_price)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The five caller arguments follow the session in signature order, hence the _5 entry
	        // points. The price travels as a boxed decimal inside the object array. The decoded
	        // reply is cast to String, so the other side must send back a string.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_cacc_id, a_exchange, a_product_code, a_alert_type, a_price}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.addCaccPriceAlert_5(data, out return_data);}else{service.aa6e06fb282c85fa3afe70a9d257c55e5_5(data, out return_data);}}else{service.addCaccPriceAlert_5(data, out return_data);}return (String)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "addCaccPriceAlert" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void removeCaccPriceAlert(String a_alert_id)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The reply bytes are still decoded and the result dropped, so a reply that cannot be
	        // decoded raises an exception even though the method is void.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_alert_id}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.removeCaccPriceAlert_1(data, out return_data);}else{service.a64fa34904ddd03edcca91b70d715e636_1(data, out return_data);}}else{service.removeCaccPriceAlert_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "removeCaccPriceAlert" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void setPrice(PriceFeedData a_price)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // The single PriceFeedData argument is packed after the session; as with the other
	        // void calls, the reply is decoded and discarded.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_price}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.setPrice_1(data, out return_data);}else{service.a1107d648bf0b74b91f90423f215a12cb_1(data, out return_data);}}else{service.setPrice_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "setPrice" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void addPriceAlert(PriceAlert a_alert)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // Same shape as setPrice, sending the whole PriceAlert object as the one argument
	        // after the session.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_alert}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.addPriceAlert_1(data, out return_data);}else{service.a707ef81b39334eda2769a91e2eff0498_1(data, out return_data);}}else{service.addPriceAlert_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "addPriceAlert" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void removePriceAlert(String a_id)
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // Removes by id through the _1 pair. The id goes into the array as is, and the reply
	        // is decoded and ignored.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession, a_id}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.removePriceAlert_1(data, out return_data);}else{service.ac7ecbf99e33f34f763cebed563aa31dc_1(data, out return_data);}}else{service.removePriceAlert_1(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "removePriceAlert" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
    
    public void checkAllPriceAlerts()
    {
		DateTime top = System.DateTime.Now;
		try { 
	        Byte[] data;
	        Byte[] return_data;
	        // With no caller arguments the array holds only the session, so the _0 entry points
	        // are used. In this file every suffix equals the count of caller arguments.
	        data = Library.serializeToByteArray(new Object[]{AppInfo.CurrentSecuritySession}, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);return_data = null; if(AppInfo.isRemotingDataCompressed){if(AppInfo.isCallingPlainTextNameRemoteCall){service.checkAllPriceAlerts_0(data, out return_data);}else{service.acc004f3301f731dff27d0f9e45d2dc72_0(data, out return_data);}}else{service.checkAllPriceAlerts_0(data, out return_data);}Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
		}finally{ debugOut("run " + "checkAllPriceAlerts" + " t=" + (System.DateTime.Now-top).TotalMilliseconds 
				+ ";c/e=" +AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted
				);}
    }
}
/// <summary>
/// Server-facing forwarder: each method passes the already-serialized bytes unchanged to service,
/// with no flag checks, packing or timing.
/// </summary>
public class PriceAlertEngineProxy : AbstractServiceImpl
{
    /// <summary>
    /// This field is null until setSecureServiceImpl runs, so any entry point called before then
    /// throws NullReferenceException.
    /// </summary>
    private PriceAlertEngineProxy service;
    private void debugOut(object a_msg, params object[] a_param)
    {
        Library.debugOut(this, a_msg, a_param);
    }
    public override void setSecureServiceImpl(string a_service_name)
    {
        // Casting through object lets the code compile whatever getServerSecureService is declared
        // to return. At run time a result that is not a PriceAlertEngineProxy throws
        // InvalidCastException.
        this.service = (PriceAlertEngineProxy)(object)ObjectRepository.getServerSecureService(a_service_name);
    }

    /// <summary>
    /// Each operation has two entry points with identical bodies. The plain-named one is used
    /// whenever compression is off; the other is used only when compression is on and plain-name
    /// calls are off.
    /// </summary>
    public virtual void ac12466e737bbe6426d724a43b16e8edf_1(Byte[] a_data, out Byte[] a_return_data)
    { service.ac12466e737bbe6426d724a43b16e8edf_1(a_data, out a_return_data); }
    public virtual void getCaccPriceAlert_1(Byte[] a_data, out Byte[] a_return_data)
    { service.getCaccPriceAlert_1(a_data, out a_return_data); }
    /// <summary>
    /// The _5 pair carries the five-argument addCaccPriceAlert request built by the client side.
    /// </summary>
    public virtual void aa6e06fb282c85fa3afe70a9d257c55e5_5(Byte[] a_data, out Byte[] a_return_data)
    { service.aa6e06fb282c85fa3afe70a9d257c55e5_5(a_data, out a_return_data); }
    public virtual void addCaccPriceAlert_5(Byte[] a_data, out Byte[] a_return_data)
    { service.addCaccPriceAlert_5(a_data, out a_return_data); }
    public virtual void a64fa34904ddd03edcca91b70d715e636_1(Byte[] a_data, out Byte[] a_return_data)
    { service.a64fa34904ddd03edcca91b70d715e636_1(a_data, out a_return_data); }
    public virtual void removeCaccPriceAlert_1(Byte[] a_data, out Byte[] a_return_data)
    { service.removeCaccPriceAlert_1(a_data, out a_return_data); }
    public virtual void a1107d648bf0b74b91f90423f215a12cb_1(Byte[] a_data, out Byte[] a_return_data)
    { service.a1107d648bf0b74b91f90423f215a12cb_1(a_data, out a_return_data); }
    public virtual void setPrice_1(Byte[] a_data, out Byte[] a_return_data)
    { service.setPrice_1(a_data, out a_return_data); }
    public virtual void a707ef81b39334eda2769a91e2eff0498_1(Byte[] a_data, out Byte[] a_return_data)
    { service.a707ef81b39334eda2769a91e2eff0498_1(a_data, out a_return_data); }
    public virtual void addPriceAlert_1(Byte[] a_data, out Byte[] a_return_data)
    { service.addPriceAlert_1(a_data, out a_return_data); }
    public virtual void ac7ecbf99e33f34f763cebed563aa31dc_1(Byte[] a_data, out Byte[] a_return_data)
    { service.ac7ecbf99e33f34f763cebed563aa31dc_1(a_data, out a_return_data); }
    public virtual void removePriceAlert_1(Byte[] a_data, out Byte[] a_return_data)
    { service.removePriceAlert_1(a_data, out a_return_data); }
    /// <summary>
    /// The _0 pair carries a request array that holds only the session.
    /// </summary>
    public virtual void acc004f3301f731dff27d0f9e45d2dc72_0(Byte[] a_data, out Byte[] a_return_data)
    { service.acc004f3301f731dff27d0f9e45d2dc72_0(a_data, out a_return_data); }
    public virtual void checkAllPriceAlerts_0(Byte[] a_data, out Byte[] a_return_data)
    { service.checkAllPriceAlerts_0(a_data, out a_return_data); }
}
}
