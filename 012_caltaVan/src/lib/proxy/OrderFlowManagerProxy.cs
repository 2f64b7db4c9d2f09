/*
 * Forwards remote order-flow calls to a second OrderFlowManagerProxy instance that
 * ObjectRepository returns for a service name. Each call takes one serialized byte array and hands
 * one back through an out parameter. Every public method is a single pass-through that does no
 * decoding, checking or logging of the bytes. The payload format is therefore set entirely by the
 * caller and by the target instance. Readable names such as findOrderById_1 sit beside methods
 * with long letter-and-digit names, and each one forwards to the method of the same name on the
 * target. setSecureServiceImpl must run before any forwarding call, because until then the target
 * field is null and every call throws NullReferenceException.
 */
using lib.info;
using lib.remote;
using lib.service;
using lib.util;
using lib.data;


namespace lib.proxy
{
	/// <summary>
	/// This class implements the OBMENO OrderFlowManagerProxy Class
	/// </summary>
	public class OrderFlowManagerProxy : lib.remote.AbstractServiceImpl
	{
		/// <summary>
		/// Target of every forwarding call. Only setSecureServiceImpl assigns it. Its type is this
		/// same class, so each method here calls the method of the same name on the instance the
		/// repository returned.
		/// </summary>
		private OrderFlowManagerProxy service;

		/// <summary>
		/// Hands this instance to Library.debugOut together with the message and its format
		/// parameters.
		/// </summary>
		private void debugOut(object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}
		/// <summary>
		/// Overrides the AbstractServiceImpl hook that binds this proxy to a named service. The
		/// cast throws InvalidCastException if the repository returns any other type. A null result
		/// passes the cast and leaves the target null, so the first forwarding call then throws.
		/// </summary>
		public override void setSecureServiceImpl(string a_service_name)
		{
			service = (OrderFlowManagerProxy)ObjectRepository.getServerSecureService(a_service_name);
		}
		/// <summary>
		/// The forwarding methods below all follow the same rule. a_return_data is set only from
		/// the target's out argument. Nothing here catches exceptions, so any exception from the
		/// target reaches the caller unchanged.
		/// </summary>
		public virtual void a9835df9c0a657d251c26625096c5add2_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a9835df9c0a657d251c26625096c5add2_1(a_data, out a_return_data);
		}
		/// <summary>
		/// The readable name and the long-named method next to it are separate entry points with
		/// separate targets. Which one runs depends only on which method the caller invokes.
		/// </summary>
		public virtual void performOrderAction_1(byte[] a_data, out byte[] a_return_data)
		{
			service.performOrderAction_1(a_data, out a_return_data);
		}
		public virtual void a744615a7ed947edbe4910b243530c43c_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a744615a7ed947edbe4910b243530c43c_1(a_data, out a_return_data);
		}
		public virtual void performBatchOrderActionAndReturnResult_1(byte[] a_data, out byte[] a_return_data)
		{
			service.performBatchOrderActionAndReturnResult_1(a_data, out a_return_data);
		}
		public virtual void abc9ee639bb4c5ea4ed66f76cab5b1e8f_1(byte[] a_data, out byte[] a_return_data)
		{
			service.abc9ee639bb4c5ea4ed66f76cab5b1e8f_1(a_data, out a_return_data);
		}
		public virtual void performOrderActionAndReturnOrder_1(byte[] a_data, out byte[] a_return_data)
		{
			service.performOrderActionAndReturnOrder_1(a_data, out a_return_data);
		}
		public virtual void ae4c9347ab926a7d528b717bc576f1641_1(byte[] a_data, out byte[] a_return_data)
		{
			service.ae4c9347ab926a7d528b717bc576f1641_1(a_data, out a_return_data);
		}
		public virtual void performOrderActionAndReturnResult_1(byte[] a_data, out byte[] a_return_data)
		{
			service.performOrderActionAndReturnResult_1(a_data, out a_return_data);
		}
		public virtual void a8eeb8a5fdfc1bed32799cf09f116016f_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a8eeb8a5fdfc1bed32799cf09f116016f_1(a_data, out a_return_data);
		}
		public virtual void findOrderByExchangeNo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByExchangeNo_1(a_data, out a_return_data);
		}
		/// <summary>
		/// The _3 and _4 variants here and below are distinct entry points. The bytes are never
		/// inspected at this layer, so a payload sent to the wrong variant is passed on as is.
		/// </summary>
		public virtual void a59aeaab2664b61fd0175dc9fbf7a6ce7_3(byte[] a_data, out byte[] a_return_data)
		{
			service.a59aeaab2664b61fd0175dc9fbf7a6ce7_3(a_data, out a_return_data);
		}
		/// <summary>
		/// Readable counterpart for the _3 payload. It forwards to the target's
		/// findOrderByExchangeNoAndOtherFieldValue_3 and to no other method.
		/// </summary>
		public virtual void findOrderByExchangeNoAndOtherFieldValue_3(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByExchangeNoAndOtherFieldValue_3(a_data, out a_return_data);
		}
		public virtual void a59aeaab2664b61fd0175dc9fbf7a6ce7_4(byte[] a_data, out byte[] a_return_data)
		{
			service.a59aeaab2664b61fd0175dc9fbf7a6ce7_4(a_data, out a_return_data);
		}
		/// <summary>
		/// Readable counterpart for the _4 payload, kept apart from the _3 method above.
		/// </summary>
		public virtual void findOrderByExchangeNoAndOtherFieldValue_4(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByExchangeNoAndOtherFieldValue_4(a_data, out a_return_data);
		}
		public virtual void a0f30a0578e4afd98d2c144d73e8b3c09_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a0f30a0578e4afd98d2c144d73e8b3c09_1(a_data, out a_return_data);
		}
		public virtual void findOrderByNo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByNo_1(a_data, out a_return_data);
		}
		public virtual void ae4c8f9a0387184b2ca472115da37a3fa_1(byte[] a_data, out byte[] a_return_data)
		{
			service.ae4c8f9a0387184b2ca472115da37a3fa_1(a_data, out a_return_data);
		}
		public virtual void findOrderById_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderById_1(a_data, out a_return_data);
		}
		public virtual void a6045854e98414335f9f2e2124923074d_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a6045854e98414335f9f2e2124923074d_1(a_data, out a_return_data);
		}
		public virtual void findOrderByReference_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByReference_1(a_data, out a_return_data);
		}
		public virtual void a52bbe25820ae43c7d05cb434be3ab756_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a52bbe25820ae43c7d05cb434be3ab756_1(a_data, out a_return_data);
		}
		public virtual void findOrderByOrderAndAmendId_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByOrderAndAmendId_1(a_data, out a_return_data);
		}
		public virtual void a343fe93b034a880fb6a2ac960425e839_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a343fe93b034a880fb6a2ac960425e839_1(a_data, out a_return_data);
		}
		public virtual void findOrderByAmendId_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findOrderByAmendId_1(a_data, out a_return_data);
		}
		public virtual void abb5a643c1d4788cdc1900e80ebf80534_1(byte[] a_data, out byte[] a_return_data)
		{
			service.abb5a643c1d4788cdc1900e80ebf80534_1(a_data, out a_return_data);
		}
		/// <summary>
		/// The get and find families forward to different target methods. Any difference in how
		/// they behave when an order is missing is decided by the target, not here.
		/// </summary>
		public virtual void getOrderByExchangeNo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getOrderByExchangeNo_1(a_data, out a_return_data);
		}
		public virtual void a73b130e8207470b37cacf6105d808dc9_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a73b130e8207470b37cacf6105d808dc9_1(a_data, out a_return_data);
		}
		public virtual void getOrderByNo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getOrderByNo_1(a_data, out a_return_data);
		}
		public virtual void aaec3e15b06f6616c7b95dcd26b199f36_1(byte[] a_data, out byte[] a_return_data)
		{
			service.aaec3e15b06f6616c7b95dcd26b199f36_1(a_data, out a_return_data);
		}
		public virtual void getOrderById_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getOrderById_1(a_data, out a_return_data);
		}
		public virtual void a36e576f0f7c6c7341ffa3dfb2474fa5b_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a36e576f0f7c6c7341ffa3dfb2474fa5b_1(a_data, out a_return_data);
		}
		public virtual void getOrderByReference_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getOrderByReference_1(a_data, out a_return_data);
		}
		public virtual void a81d8ce6bc913caeae48e4ab5ccaa9d73_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a81d8ce6bc913caeae48e4ab5ccaa9d73_1(a_data, out a_return_data);
		}
		public virtual void getUserOrderByNo_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getUserOrderByNo_1(a_data, out a_return_data);
		}
		public virtual void a75927637305951da2bd63bfbe6d598ca_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a75927637305951da2bd63bfbe6d598ca_1(a_data, out a_return_data);
		}
		public virtual void getUserOrderById_1(byte[] a_data, out byte[] a_return_data)
		{
			service.getUserOrderById_1(a_data, out a_return_data);
		}
		public virtual void a4082a85a95997c56374915c5ae866c66_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a4082a85a95997c56374915c5ae866c66_1(a_data, out a_return_data);
		}
		/// <summary>
		/// Cache removal for one id and for several ids both travel as a single opaque byte array.
		/// Only the method the caller picks tells them apart.
		/// </summary>
		public virtual void removeOrderCacheByOrderId_1(byte[] a_data, out byte[] a_return_data)
		{
			service.removeOrderCacheByOrderId_1(a_data, out a_return_data);
		}
		public virtual void a0899bb4b41dbd16ddcc7b57709fb2428_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a0899bb4b41dbd16ddcc7b57709fb2428_1(a_data, out a_return_data);
		}
		public virtual void removeOrderCacheByOrderIds_1(byte[] a_data, out byte[] a_return_data)
		{
			service.removeOrderCacheByOrderIds_1(a_data, out a_return_data);
		}
		/// <summary>
		/// Even the _0 entry points take and return a byte array, so every method in this class has
		/// the same signature.
		/// </summary>
		public virtual void ace888729daf3a8e09c99dde5212b5c00_0(byte[] a_data, out byte[] a_return_data)
		{
			service.ace888729daf3a8e09c99dde5212b5c00_0(a_data, out a_return_data);
		}
		public virtual void removeTradingLineCache_0(byte[] a_data, out byte[] a_return_data)
		{
			service.removeTradingLineCache_0(a_data, out a_return_data);
		}
	}
}
