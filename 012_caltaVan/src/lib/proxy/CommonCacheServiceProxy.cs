/*
 * Forwards cache-service calls for products, product legs, price spreads, SPAN info, client
 * settings and system-site caches to a server-side object looked up by name, without touching the
 * payload. Every method takes an already serialized request in a_data and hands back whatever byte
 * array the target writes into a_return_data. Serializing the request and choosing which entry
 * point to call are left to the caller, as MarketNewsServiceProxyImpl shows for news.
 * setSecureServiceImpl must run first: until it does, service is null and every forwarding call
 * throws NullReferenceException. Exceptions raised by the target are not caught here and reach the
 * caller.
 */
using INSTANT.Library.Security;
using lib.remote;
using lib.service;
using lib.util;
using lib.info;

namespace lib.proxy {
	/// <summary>
	/// Most entry points come in pairs: a hex-named method and a plain-named one with the same
	/// numeric suffix. In the news proxy, the caller uses the hex name only when data is compressed
	/// and plain-text names are switched off. There the suffix also matches the number of arguments
	/// sent after the security session.
	/// </summary>
	public class CommonCacheServiceProxy : AbstractServiceImpl {
		private void	debugOut( object a_msg, params object[] a_param )
		{
			Library.debugOut( this, a_msg, a_param );
		}
		/// <summary>
		/// Holds the target under this same class type, so the object the repository returns must
		/// be a CommonCacheServiceProxy or a subclass, or the cast in setSecureServiceImpl throws
		/// InvalidCastException.
		/// </summary>
		private lib.proxy.CommonCacheServiceProxy		service;
		/// <summary>
		/// Takes a registered service name; this override is the only place service is assigned.
		/// </summary>
		public override void		setSecureServiceImpl( string a_service_name )
		{
			// Replaces any earlier target, so calling this again with another name redirects every
			// later call; a null result from the repository passes the cast and fails only on the
			// first forwarded call.
			this.service = ( lib.proxy.CommonCacheServiceProxy )ObjectRepository.getServerSecureService( a_service_name );
		}
		#region secureRemoteServiceCall
		/// <summary>
		/// Each line below passes both arguments straight through; a_return_data is assigned only
		/// by the target, so if the target throws, the caller gets the exception instead of a
		/// reply.
		/// </summary>
		public virtual void 		aa486e65082e9e01aabae5ed1c4ca40f6_1( byte[] a_data, out byte[] a_return_data ) { this.service.aa486e65082e9e01aabae5ed1c4ca40f6_1( a_data, out a_return_data ); }
		public virtual void 		findProductById_1( byte[] a_data, out byte[] a_return_data ) { this.service.findProductById_1( a_data, out a_return_data ); }
		public virtual void 		aa18a367b13f30a2d58690800b5ed61dc_1( byte[] a_data, out byte[] a_return_data ) { this.service.aa18a367b13f30a2d58690800b5ed61dc_1( a_data, out a_return_data ); }
		public virtual void 		findProductsByIds_1( byte[] a_data, out byte[] a_return_data ) { this.service.findProductsByIds_1( a_data, out a_return_data ); }
		public virtual void 		a8ab28a1615f1c3d9557436acf4d13c76_2( byte[] a_data, out byte[] a_return_data ) { this.service.a8ab28a1615f1c3d9557436acf4d13c76_2( a_data, out a_return_data ); }
		public virtual void 		findProductByCode_2( byte[] a_data, out byte[] a_return_data ) { this.service.findProductByCode_2( a_data, out a_return_data ); }
		public virtual void 		a2e796f92860e8851306b7f391da825ff_1( byte[] a_data, out byte[] a_return_data ) { this.service.a2e796f92860e8851306b7f391da825ff_1( a_data, out a_return_data ); }
		public virtual void 		findFirstProductByCode_1( byte[] a_data, out byte[] a_return_data ) { this.service.findFirstProductByCode_1( a_data, out a_return_data ); }
		public virtual void 		abb13b798838044e76583483b39ecdd84_2( byte[] a_data, out byte[] a_return_data ) { this.service.abb13b798838044e76583483b39ecdd84_2( a_data, out a_return_data ); }
		public virtual void 		findProductByExchangeProductCode_2( byte[] a_data, out byte[] a_return_data ) { this.service.findProductByExchangeProductCode_2( a_data, out a_return_data ); }
		public virtual void 		a42c17852d19f19f312efe688da815ebf_2( byte[] a_data, out byte[] a_return_data ) { this.service.a42c17852d19f19f312efe688da815ebf_2( a_data, out a_return_data ); }
		public virtual void 		findProductExchangeInfoByCode_2( byte[] a_data, out byte[] a_return_data ) { this.service.findProductExchangeInfoByCode_2( a_data, out a_return_data ); }
		public virtual void 		a4f9655b2faf0d93cc2e1e43037d69fd6_2( byte[] a_data, out byte[] a_return_data ) { this.service.a4f9655b2faf0d93cc2e1e43037d69fd6_2( a_data, out a_return_data ); }
		public virtual void 		findProductSPANInfoByCode_2( byte[] a_data, out byte[] a_return_data ) { this.service.findProductSPANInfoByCode_2( a_data, out a_return_data ); }
		public virtual void 		aff67887d1685e22b4f54323cacf851ff_0( byte[] a_data, out byte[] a_return_data ) { this.service.aff67887d1685e22b4f54323cacf851ff_0( a_data, out a_return_data ); }
		public virtual void 		findProductDisplayCodeByExchangeProductCode_0( byte[] a_data, out byte[] a_return_data ) { this.service.findProductDisplayCodeByExchangeProductCode_0( a_data, out a_return_data ); }
		/// <summary>
		/// This entry point has no hex-named twin in this class; only the plain name exists for it.
		/// </summary>
		public virtual void 		removeProductSPANInfoCache_0( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductSPANInfoCache_0( a_data, out a_return_data ); }
		public virtual void 		ac78f04fb1c60e35d2b3afd33766d349d_1( byte[] a_data, out byte[] a_return_data ) { this.service.ac78f04fb1c60e35d2b3afd33766d349d_1( a_data, out a_return_data ); }
		/// <summary>
		/// The get and find entry points are separate targets; this class treats them alike, and
		/// any difference in behaviour lies in the target.
		/// </summary>
		public virtual void 		getProductById_1( byte[] a_data, out byte[] a_return_data ) { this.service.getProductById_1( a_data, out a_return_data ); }
		public virtual void 		ad707b6aeb19a322a4d7ac6e9b23e67b1_2( byte[] a_data, out byte[] a_return_data ) { this.service.ad707b6aeb19a322a4d7ac6e9b23e67b1_2( a_data, out a_return_data ); }
		public virtual void 		getProductByCode_2( byte[] a_data, out byte[] a_return_data ) { this.service.getProductByCode_2( a_data, out a_return_data ); }
		public virtual void 		a7f1e4a151a5ac6e2079fc35be2bcc664_1( byte[] a_data, out byte[] a_return_data ) { this.service.a7f1e4a151a5ac6e2079fc35be2bcc664_1( a_data, out a_return_data ); }
		public virtual void 		getFirstProductByCode_1( byte[] a_data, out byte[] a_return_data ) { this.service.getFirstProductByCode_1( a_data, out a_return_data ); }
		public virtual void 		a05f97da64c549b83fd7dad8210158097_1( byte[] a_data, out byte[] a_return_data ) { this.service.a05f97da64c549b83fd7dad8210158097_1( a_data, out a_return_data ); }
		public virtual void 		removeProductCache_1( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductCache_1( a_data, out a_return_data ); }
		public virtual void 		a7d94974f14c7dc730390c2cd015b280a_1( byte[] a_data, out byte[] a_return_data ) { this.service.a7d94974f14c7dc730390c2cd015b280a_1( a_data, out a_return_data ); }
		public virtual void 		removeProductCaches_1( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductCaches_1( a_data, out a_return_data ); }
		public virtual void 		a8371784f1bda53b246848d46bfe46f99_1( byte[] a_data, out byte[] a_return_data ) { this.service.a8371784f1bda53b246848d46bfe46f99_1( a_data, out a_return_data ); }
		public virtual void 		getProductPriceSpread_1( byte[] a_data, out byte[] a_return_data ) { this.service.getProductPriceSpread_1( a_data, out a_return_data ); }
		public virtual void 		a5a7edb8322affe2b01e050a80a4f07bf_1( byte[] a_data, out byte[] a_return_data ) { this.service.a5a7edb8322affe2b01e050a80a4f07bf_1( a_data, out a_return_data ); }
		public virtual void 		removeProductPriceSpread_1( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductPriceSpread_1( a_data, out a_return_data ); }
		public virtual void 		adbf9ad2920ef8c5406cff5a7109806e5_1( byte[] a_data, out byte[] a_return_data ) { this.service.adbf9ad2920ef8c5406cff5a7109806e5_1( a_data, out a_return_data ); }
		public virtual void 		getProductLegs_1( byte[] a_data, out byte[] a_return_data ) { this.service.getProductLegs_1( a_data, out a_return_data ); }
		public virtual void 		ad70d2d5010313a80dd012ac86ae9f6be_1( byte[] a_data, out byte[] a_return_data ) { this.service.ad70d2d5010313a80dd012ac86ae9f6be_1( a_data, out a_return_data ); }
		public virtual void 		removeProductLegs_1( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductLegs_1( a_data, out a_return_data ); }
		public virtual void 		a997f1d31917813e067689e93b6f9d7fc_1( byte[] a_data, out byte[] a_return_data ) { this.service.a997f1d31917813e067689e93b6f9d7fc_1( a_data, out a_return_data ); }
		public virtual void 		removeProductLegsMulti_1( byte[] a_data, out byte[] a_return_data ) { this.service.removeProductLegsMulti_1( a_data, out a_return_data ); }
		public virtual void 		a6182cbdefe31737db26613d851c06687_0( byte[] a_data, out byte[] a_return_data ) { this.service.a6182cbdefe31737db26613d851c06687_0( a_data, out a_return_data ); }
		public virtual void 		getClientSetting_0( byte[] a_data, out byte[] a_return_data ) { this.service.getClientSetting_0( a_data, out a_return_data ); }
		public virtual void 		a584e7a55367abe0d046ec39129649e79_0( byte[] a_data, out byte[] a_return_data ) { this.service.a584e7a55367abe0d046ec39129649e79_0( a_data, out a_return_data ); }
		/// <summary>
		/// Callers invoke these methods by exact name, so a new remote method needs its plain and
		/// hex forwarding lines added here with the same suffix the caller uses.
		/// </summary>
		public virtual void 		removeSystemSiteCache_0( byte[] a_data, out byte[] a_return_data ) { this.service.removeSystemSiteCache_0( a_data, out a_return_data ); }
		#endregion
	}
}
