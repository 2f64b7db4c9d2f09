/*
 * Client-side stubs here turn calls on IClientTradeBookStreamingService and IClTradingEngine into
 * byte-array remote calls, and a bridge hands IClTradingEngine calls straight to a local host
 * object. Each proxy method builds an object array with AppInfo.CurrentSecuritySession first and
 * its arguments after it. It serializes that array with the current AppInfo compression and
 * encryption flags and picks one of two entry points on its service object. It then deserializes
 * the reply with the same flags and casts it to the declared return type.
 * ClientTradeBookStreamingServiceProxy is the object the trade-book stubs call; it forwards each
 * byte-array entry point to another instance fetched from ObjectRepository, so
 * setSecureServiceImpl has to run before any call reaches it. Every proxy method logs its elapsed
 * milliseconds and both flags in a finally block, whether it returns or throws.
 */
using System;
using System.Data;
using lib.service;
using lib.util;
using obmeno.order;

namespace lib.proxy
{
    /// <summary>
    /// Implements IClientTradeBookStreamingService by sending each call through a
    /// ClientTradeBookStreamingServiceProxy. Its only behaviour switches are the static AppInfo
    /// flags, read fresh on each call, so changing them takes effect on the next call without
    /// rebuilding this object.
    /// </summary>
    public class ClientTradeBookStreamingServiceProxyImpl : IClientTradeBookStreamingService, IService
    {
        private string serviceName;
        /// <summary>
        /// Every method below calls through this field, so it must be non-null before any interface
        /// method is used.
        /// </summary>
        private ClientTradeBookStreamingServiceProxy service;

        /// <summary>
        /// a_service must be a ClientTradeBookStreamingServiceProxy or a subclass, or the cast
        /// throws InvalidCastException here rather than on the first call; a null a_service passes
        /// the cast and only fails when a method dereferences it.
        /// </summary>
        public ClientTradeBookStreamingServiceProxyImpl(String a_name, object a_service)
        {
            this.serviceName = a_name;
            this.service = (ClientTradeBookStreamingServiceProxy)a_service;
        }

        /// <summary>
        /// Hands the message to Library.debugOut with this instance as the first argument; only the
        /// finally blocks below call it.
        /// </summary>
        void debugOut(Object a_msg, params Object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Left empty because the service object is already supplied through the constructor.
        /// </summary>
        public void connectServerService()
        {
        }

        public System.String getAE()
        {
            // Taken before serialization, so the logged time covers encoding, the remote call and
            // decoding together.
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// The request always starts with the current security session; getAE has no
				// arguments of its own, so the array holds exactly one element.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				// With compression off, getAE_0 is always used. With compression on,
				// isCallingPlainTextNameRemoteCall picks getAE_0 when true and
				// a304b00ae83cdf9bb9c5625f137680c13_0 when false. Both receive the same request
				// bytes and fill the same out reply.
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.getAE_0(_bytes, out _return_bytes);
					}else{
						service.a304b00ae83cdf9bb9c5625f137680c13_0(_bytes, out _return_bytes);
					}
				}else{
					service.getAE_0(_bytes, out _return_bytes);
				}
				
				// The reply is decoded with the same two flags used to encode the request, so the
				// reply must come back in the same compressed and encrypted form. A null decoded
				// value passes the reference cast and is returned as null.
				return (System.String)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                // Runs on success and on exception. For example, a 250 ms call with compression on
                // and encryption off logs "run getAE t=250;c/e=True/False".
                debugOut("run getAE t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public System.Int32 getPort()
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Same one-element request as getAE; only the entry points that receive it differ.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				// a_ee4393… is not used; aee4393eb95d5b4fc0a224dd224a433fc_0 is reached only when
				// compression is on and the plain-name flag is off, and every other combination
				// goes to getPort_0.
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.getPort_0(_bytes, out _return_bytes);
					}else{
						service.aee4393eb95d5b4fc0a224dd224a433fc_0(_bytes, out _return_bytes);
					}
				}else{
					service.getPort_0(_bytes, out _return_bytes);
				}
				
				// This is an unboxing cast, so the decoded object must be a boxed Int32 exactly. A
				// null result, or a boxed long or short, throws instead of converting.
				return (System.Int32)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run getPort t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void enableClientAccTradeBook(obmeno.order.TradeBookLoginInfo a_info)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Request is [session, a_info]. The numeric suffix on each entry point equals the
				// number of caller arguments after the session: _0 for getAE and getPort, _1 here,
				// _2 for getFiles and _3 for sendUserDefinedAvgCost.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_info}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.enableClientAccTradeBook_1(_bytes, out _return_bytes);
					}else{
						service.a269ea2de9193ecd106ff3b186a28c7a4_1(_bytes, out _return_bytes);
					}
				}else{
					service.enableClientAccTradeBook_1(_bytes, out _return_bytes);
				}
				
				// The reply is still decoded and its value dropped. An exception thrown while
				// decoding propagates to the caller after the finally block has logged.
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run enableClientAccTradeBook t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public System.String[] getFiles(System.String a_path, System.String a_pattern)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Arguments follow the session in declared order: [session, a_path, a_pattern],
				// three elements in all.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_path, a_pattern}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.getFiles_2(_bytes, out _return_bytes);
					}else{
						service.aa7b6276d3816ab468013c40cea1ed88e_2(_bytes, out _return_bytes);
					}
				}else{
					service.getFiles_2(_bytes, out _return_bytes);
				}
				
				// A decoded value that is not a string[] throws InvalidCastException; a null one
				// is returned as null.
				return (System.String[])Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run getFiles t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public System.Byte[] getFile(System.String a_file_name)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Request is [session, a_file_name].
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_file_name}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.getFile_1(_bytes, out _return_bytes);
					}else{
						service.aa0a344a9838d868e03c58b28f728a41c_1(_bytes, out _return_bytes);
					}
				}else{
					service.getFile_1(_bytes, out _return_bytes);
				}
				
				// The whole file comes back as one byte array in a single reply; this method
				// neither splits nor streams it.
				return (System.Byte[])Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run getFile t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void sendUserDefinedAvgCost(System.String a_client_acc, System.String a_product_id, System.Decimal a_ud_avg_cost)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Four elements: session, account, product id, then a_ud_avg_cost boxed as a
				// decimal, so it goes into the request as a decimal and not as a double.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_client_acc, a_product_id, a_ud_avg_cost}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.sendUserDefinedAvgCost_3(_bytes, out _return_bytes);
					}else{
						service.abc92cc952d773e02ca1daec346b61c70_3(_bytes, out _return_bytes);
					}
				}else{
					service.sendUserDefinedAvgCost_3(_bytes, out _return_bytes);
				}
				
				// As in the other void methods, the reply is decoded and its value is ignored.
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run sendUserDefinedAvgCost t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }
    }

    /// <summary>
    /// Receiving side of the trade-book calls. Each public virtual method takes already-encoded
    /// request bytes and passes them unchanged to the instance in service, which writes the reply
    /// into a_return_data. This class does no serialization, flag checking or timing of its own.
    /// </summary>
    public class ClientTradeBookStreamingServiceProxy : lib.remote.AbstractServiceImpl
    {
		/// <summary>
		/// Assigned only in setSecureServiceImpl; calling any forwarding method before that
		/// dereferences null and throws NullReferenceException.
		/// </summary>
		private ClientTradeBookStreamingServiceProxy service;

        void debugOut(Object a_msg, params Object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Fetches the named service from ObjectRepository and casts it to this same class, so a
        /// lookup result of any other type throws InvalidCastException. Because the target is also
        /// this class, forwarding stops at the first instance whose method a subclass overrides; a
        /// plain instance passes the call on through its own service field.
        /// </summary>
        public override void setSecureServiceImpl(String a_service_name)
        {
			service = (ClientTradeBookStreamingServiceProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
        }
       
		/// <summary>
		/// Methods come in pairs that share a numeric suffix, one hex-named and one plain-named.
		/// Each forwards to the method of the same name on service, so the two routes the client
		/// chooses between stay separate at the next level.
		/// </summary>
		public virtual void a304b00ae83cdf9bb9c5625f137680c13_0(byte[] a_data, out byte[] a_return_data){
			service.a304b00ae83cdf9bb9c5625f137680c13_0(a_data, out a_return_data);
		}
		/// <summary>
		/// a_return_data is an out parameter, so its value is whatever the forwarded call writes
		/// into it; no default is set here.
		/// </summary>
		public virtual void getAE_0(byte[] a_data, out byte[] a_return_data){
			service.getAE_0(a_data, out a_return_data);
		}
		public virtual void aee4393eb95d5b4fc0a224dd224a433fc_0(byte[] a_data, out byte[] a_return_data){
			service.aee4393eb95d5b4fc0a224dd224a433fc_0(a_data, out a_return_data);
		}
		public virtual void getPort_0(byte[] a_data, out byte[] a_return_data){
			service.getPort_0(a_data, out a_return_data);
		}
		/// <summary>
		/// Receives the one-argument enableClientAccTradeBook request when compression is on and
		/// the plain-name flag is off.
		/// </summary>
		public virtual void a269ea2de9193ecd106ff3b186a28c7a4_1(byte[] a_data, out byte[] a_return_data){
			service.a269ea2de9193ecd106ff3b186a28c7a4_1(a_data, out a_return_data);
		}
		public virtual void enableClientAccTradeBook_1(byte[] a_data, out byte[] a_return_data){
			service.enableClientAccTradeBook_1(a_data, out a_return_data);
		}
		/// <summary>
		/// Carries the getFiles request, which holds a path and a pattern after the session.
		/// </summary>
		public virtual void aa7b6276d3816ab468013c40cea1ed88e_2(byte[] a_data, out byte[] a_return_data){
			service.aa7b6276d3816ab468013c40cea1ed88e_2(a_data, out a_return_data);
		}
		public virtual void getFiles_2(byte[] a_data, out byte[] a_return_data){
			service.getFiles_2(a_data, out a_return_data);
		}
		/// <summary>
		/// Carries the single-argument getFile request; the file bytes come back undecoded through
		/// a_return_data.
		/// </summary>
		public virtual void aa0a344a9838d868e03c58b28f728a41c_1(byte[] a_data, out byte[] a_return_data){
			service.aa0a344a9838d868e03c58b28f728a41c_1(a_data, out a_return_data);
		}
		public virtual void getFile_1(byte[] a_data, out byte[] a_return_data){
			service.getFile_1(a_data, out a_return_data);
		}
		/// <summary>
		/// The three-argument sendUserDefinedAvgCost request passes through still encoded.
		/// </summary>
		public virtual void abc92cc952d773e02ca1daec346b61c70_3(byte[] a_data, out byte[] a_return_data){
			service.abc92cc952d773e02ca1daec346b61c70_3(a_data, out a_return_data);
		}
		public virtual void sendUserDefinedAvgCost_3(byte[] a_data, out byte[] a_return_data){
			service.sendUserDefinedAvgCost_3(a_data, out a_return_data);
		}
	}

    /// <summary>
    /// In-process implementation of IClTradingEngine. Each call goes straight to a host object with
    /// no serialization, no security session, no flag check and no timing log.
    /// </summary>
    public class ClTradingEngineBridgeImpl : IClTradingEngine, IService
    {
        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private IClTradingEngine host;

        /// <summary>
        /// A host that does not implement IClTradingEngine makes the cast throw
        /// InvalidCastException here; a null host is accepted and fails on the first forwarded
        /// call.
        /// </summary>
        public ClTradingEngineBridgeImpl(object a_host)
        {
            this.host = (IClTradingEngine)a_host;
        }

        void debugOut(Object a_msg, params Object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Left empty because the host is passed in directly and needs no connection step.
        /// </summary>
        public void connectServerService()
        {
        }

        /// <summary>
        /// All methods are virtual, so a subclass can intercept one operation while the rest keep
        /// forwarding unchanged to host.
        /// </summary>
        public virtual obmeno.order.ClOrderReturnInfo placeClOrder(obmeno.order.ClOrderInputInfo a_input)
        {
            return host.placeClOrder(a_input);
        }

        public virtual obmeno.order.ClOrderReturnInfo updateClOrder(obmeno.order.ClOrderUpdateInfo a_info)
        {
            return host.updateClOrder(a_info);
        }

        public virtual obmeno.order.ClOrderReturnInfo cancelClOrder(obmeno.order.ClOrderCancelInfo a_info)
        {
            return host.cancelClOrder(a_info);
        }

        /// <summary>
        /// Kept separate from cancelClOrder even though both take ClOrderCancelInfo, because each
        /// forwards to its own method on host.
        /// </summary>
        public virtual obmeno.order.ClOrderReturnInfo cancelSentClOrder(obmeno.order.ClOrderCancelInfo a_info)
        {
            return host.cancelSentClOrder(a_info);
        }

        /// <summary>
        /// Returns whatever DataTable the host returns, null included.
        /// </summary>
        public virtual System.Data.DataTable getClOrderById(System.String a_cacc_order_id)
        {
            return host.getClOrderById(a_cacc_order_id);
        }

        public virtual void acknowledgeClOrder(System.String a_cacc_order_id)
        {
            host.acknowledgeClOrder(a_cacc_order_id);
        }

        public virtual void acceptClOrderCR(System.String a_cacc_order_id)
        {
            host.acceptClOrderCR(a_cacc_order_id);
        }

        public virtual void acceptClOrder(System.String a_cacc_order_id)
        {
            host.acceptClOrder(a_cacc_order_id);
        }

        public virtual void rejectClOrderCR(System.String a_cacc_order_id)
        {
            host.rejectClOrderCR(a_cacc_order_id);
        }

        public virtual void requestBroadcast(System.String a_cacc_order_id)
        {
            host.requestBroadcast(a_cacc_order_id);
        }

        /// <summary>
        /// Both strings reach host in the order they arrive.
        /// </summary>
        public virtual void setAlgoTrading(System.String a_cacc_order_id, System.String a_prog_trade)
        {
            host.setAlgoTrading(a_cacc_order_id, a_prog_trade);
        }
    }

    /// <summary>
    /// Remote counterpart to ClTradingEngineBridgeImpl. It implements the same IClTradingEngine
    /// operations, encodes each with the security session and sends it through a
    /// ClTradingEngineProxy. It uses the same flag-driven entry-point choice, reply decoding and
    /// timing log as the trade-book proxy.
    /// </summary>
    public class ClTradingEngineProxyImpl : IClTradingEngine, IService
    {
        private string serviceName;
        /// <summary>
        /// Every method below dereferences this field.
        /// </summary>
        private ClTradingEngineProxy service;

        /// <summary>
        /// Throws InvalidCastException for any a_service that is not a ClTradingEngineProxy.
        /// </summary>
        public ClTradingEngineProxyImpl(String a_name, object a_service)
        {
            this.serviceName = a_name;
            this.service = (ClTradingEngineProxy)a_service;
        }

        void debugOut(Object a_msg, params Object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public void connectServerService()
        {
        }

        public obmeno.order.ClOrderReturnInfo placeClOrder(obmeno.order.ClOrderInputInfo a_input)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Request is [session, a_input], so the order details travel as one serialized
				// object rather than field by field.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_input}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				// The plain placeClOrder_1 is used unless compression is on and the plain-name
				// flag is off, in which case ade7e03003725f2f09b6aa1d4503b27c9_1 is used.
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.placeClOrder_1(_bytes, out _return_bytes);
					}else{
						service.ade7e03003725f2f09b6aa1d4503b27c9_1(_bytes, out _return_bytes);
					}
				}else{
					service.placeClOrder_1(_bytes, out _return_bytes);
				}
				
				// A null decoded reply passes the reference cast and reaches the caller as a null
				// ClOrderReturnInfo.
				return (obmeno.order.ClOrderReturnInfo)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run placeClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public obmeno.order.ClOrderReturnInfo updateClOrder(obmeno.order.ClOrderUpdateInfo a_info)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Same two-element shape as placeClOrder, with the update info in second place.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_info}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.updateClOrder_1(_bytes, out _return_bytes);
					}else{
						service.a50d7f21a7e4c62fefca7840567340ed3_1(_bytes, out _return_bytes);
					}
				}else{
					service.updateClOrder_1(_bytes, out _return_bytes);
				}
				
				// A reply of any type other than ClOrderReturnInfo throws InvalidCastException
				// after the remote call has already run.
				return (obmeno.order.ClOrderReturnInfo)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run updateClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public obmeno.order.ClOrderReturnInfo cancelClOrder(obmeno.order.ClOrderCancelInfo a_info)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// cancelClOrder and cancelSentClOrder build identical [session, ClOrderCancelInfo]
				// requests. Only the entry points differ, so calling the wrong method still
				// encodes cleanly but reaches the other operation.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_info}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.cancelClOrder_1(_bytes, out _return_bytes);
					}else{
						service.afccd1be8e4ba80f819a1db39de52e362_1(_bytes, out _return_bytes);
					}
				}else{
					service.cancelClOrder_1(_bytes, out _return_bytes);
				}
				
				return (obmeno.order.ClOrderReturnInfo)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run cancelClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public obmeno.order.ClOrderReturnInfo cancelSentClOrder(obmeno.order.ClOrderCancelInfo a_info)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Request shape matches cancelClOrder; the difference lies only in the entry
				// points chosen below.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_info}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.cancelSentClOrder_1(_bytes, out _return_bytes);
					}else{
						service.a22feee63bf0dd9e303ef8eb1a249fa9d_1(_bytes, out _return_bytes);
					}
				}else{
					service.cancelSentClOrder_1(_bytes, out _return_bytes);
				}
				
				return (obmeno.order.ClOrderReturnInfo)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run cancelSentClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public System.Data.DataTable getClOrderById(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// The order id is the only argument after the session.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.getClOrderById_1(_bytes, out _return_bytes);
					}else{
						service.a312e6704d63a5d6928a8a5c185362bd8_1(_bytes, out _return_bytes);
					}
				}else{
					service.getClOrderById_1(_bytes, out _return_bytes);
				}
				
				// The reply must decode to a DataTable or null; anything else fails the cast.
				return (System.Data.DataTable)Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run getClOrderById t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void acknowledgeClOrder(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Like every method here that takes only a_cacc_order_id, this sends [session,
				// id], and both of its entry points carry the _1 suffix.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.acknowledgeClOrder_1(_bytes, out _return_bytes);
					}else{
						service.a9383fdb4e7c571656c965910573bee49_1(_bytes, out _return_bytes);
					}
				}else{
					service.acknowledgeClOrder_1(_bytes, out _return_bytes);
				}
				
				// The reply is decoded and dropped; nothing reaches the caller unless decoding
				// throws.
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run acknowledgeClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void acceptClOrderCR(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Same [session, id] request as acknowledgeClOrder; only the entry points below
				// tell the two operations apart.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.acceptClOrderCR_1(_bytes, out _return_bytes);
					}else{
						service.aa428bd9a3abd71fe6d8cc6c9f92b8954_1(_bytes, out _return_bytes);
					}
				}else{
					service.acceptClOrderCR_1(_bytes, out _return_bytes);
				}
				
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run acceptClOrderCR t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void acceptClOrder(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Distinct from acceptClOrderCR only through the entry points chosen below, since
				// both requests have the same shape.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.acceptClOrder_1(_bytes, out _return_bytes);
					}else{
						service.ac9e3fcde99ac369dc047772fb315ddc6_1(_bytes, out _return_bytes);
					}
				}else{
					service.acceptClOrder_1(_bytes, out _return_bytes);
				}
				
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run acceptClOrder t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void rejectClOrderCR(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Same [session, id] shape as the other order-id operations; rejectClOrderCR_1 and
				// a31ed073e11e7bdd1bf744daa421d84b3_1 are what set it apart.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.rejectClOrderCR_1(_bytes, out _return_bytes);
					}else{
						service.a31ed073e11e7bdd1bf744daa421d84b3_1(_bytes, out _return_bytes);
					}
				}else{
					service.rejectClOrderCR_1(_bytes, out _return_bytes);
				}
				
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run rejectClOrderCR t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void requestBroadcast(System.String a_cacc_order_id)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Same two-element request as the other order-id operations; requestBroadcast_1 or
				// a0f5f39cac8d5c657d9b5abe6fe50f472_1 receives it.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.requestBroadcast_1(_bytes, out _return_bytes);
					}else{
						service.a0f5f39cac8d5c657d9b5abe6fe50f472_1(_bytes, out _return_bytes);
					}
				}else{
					service.requestBroadcast_1(_bytes, out _return_bytes);
				}
				
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                debugOut("run requestBroadcast t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }

        public void setAlgoTrading(System.String a_cacc_order_id, System.String a_prog_trade)
        {
            DateTime dtStart = DateTime.Now;
            
            try
            {
				// Three elements: session, order id, then a_prog_trade. The _2 suffix counts the
				// two caller arguments.
				byte[] _bytes = Library.serializeToByteArray(new Object[]{lib.info.AppInfo.CurrentSecuritySession, a_cacc_order_id, a_prog_trade}, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] _return_bytes = null;
				if (lib.info.AppInfo.isRemotingDataCompressed){
					if (lib.info.AppInfo.isCallingPlainTextNameRemoteCall){
						service.setAlgoTrading_2(_bytes, out _return_bytes);
					}else{
						service.a5b3b33f01407d53473d5d25feedb95cd_2(_bytes, out _return_bytes);
					}
				}else{
					service.setAlgoTrading_2(_bytes, out _return_bytes);
				}
				
				Library.deserializeFromByteArray(_return_bytes, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
            {
                // Runs on every exit, including when the remote call or decoding throws, so a
                // failed call still leaves a timing line with both flag values.
                debugOut("run setAlgoTrading t=" + (DateTime.Now - dtStart).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed + "/" + lib.info.AppInfo.isRemotingDataEncrypted);
            }
        }
    }
}
