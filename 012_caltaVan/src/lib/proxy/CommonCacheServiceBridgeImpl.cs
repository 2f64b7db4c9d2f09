/*
 * Exposes an ICommonCacheService object, handed in at construction, through a class that also
 * implements lib.service.IService. Every cache method is a one-line pass-through to that host.
 * This covers the product lookups by id, code or exchange code, the SPAN, price-spread and leg
 * queries, the client settings, and the matching remove calls. Arguments reach the host unchanged,
 * and results, including null or empty tables, come back exactly as the host returns them.
 */
using System.Collections;
using System.Data;

using obmeno.cache;
using lib.util;
using obmeno.info;

namespace lib.proxy {
	public class CommonCacheServiceBridgeImpl: ICommonCacheService, lib.service.IService {

		/****************************************************************
		 *  Definition of instance variables
		 ****************************************************************/

		private ICommonCacheService host = null;

		/// <summary>
		/// a_host is typed object and cast here. An object that does not implement
		/// ICommonCacheService throws InvalidCastException at construction. null is accepted here
		/// and fails only later, with NullReferenceException, on the first forwarded call. host is
		/// never reassigned after this, so every call on one bridge reaches the same host.
		/// </summary>
		public CommonCacheServiceBridgeImpl(object a_host) {
			this.host = (ICommonCacheService)a_host;
		} // end of constructor CommonCacheServiceBridgeImpl()

		/// <summary>
		/// Passes this instance as the first argument to Library.debugOut, ahead of the message and
		/// its parameters.
		/// </summary>
		private void debugOut(object a_msg, params object[] a_param) {
			Library.debugOut(this, a_msg, a_param);
		}

		/// <summary>
		/// Does nothing, because the host is already supplied through the constructor and there is
		/// nothing left to look up.
		/// </summary>
		public void connectServerService() {
		}

		/****************************************************************
		 *  Privide serive
		 ****************************************************************/
		public virtual DataTable findProductById(string a_id) {
			return this.host.findProductById(a_id);
		}

		/// <summary>
		/// Sends the whole id array to the host in one call instead of looping over
		/// findProductById. The keys and values of the returned IDictionary are whatever the host
		/// puts in.
		/// </summary>
		public virtual IDictionary findProductsByIds(string[] a_ids) {
			return this.host.findProductsByIds(a_ids);
		}

		public virtual DataTable findProductByCode(string a_exchange, string a_code) {
			return this.host.findProductByCode(a_exchange, a_code);
		}

		public virtual DataTable findFirstProductByCode(string a_code) {
			return this.host.findFirstProductByCode(a_code);
		}

		public virtual DataTable findProductByExchangeProductCode(string a_exchange, string a_exch_code) {
			return this.host.findProductByExchangeProductCode(a_exchange, a_exch_code);
		}

		public virtual DataTable findProductExchangeInfoByCode(string a_exchange, string a_code) {
			return this.host.findProductExchangeInfoByCode(a_exchange, a_code);
		}

		public virtual DataTable findProductSPANInfoByCode(string a_exchange, string a_code) {
			return this.host.findProductSPANInfoByCode(a_exchange, a_code);
		}

		public virtual void removeProductSPANInfoCache() {
			this.host.removeProductSPANInfoCache();
		}

		public virtual DataTable getProductById(string a_id) {
			return this.host.getProductById(a_id);
		}

		public virtual DataTable getProductByCode(string a_exchange, string a_code) {
			return this.host.getProductByCode(a_exchange, a_code);
		}

		public virtual DataTable getFirstProductByCode(string a_code) {
			return this.host.getFirstProductByCode(a_code);
		}

		public virtual void removeProductCache(string a_id) {
			this.host.removeProductCache(a_id);
		}

		public virtual void removeProductCaches(string[] a_ids) {
			this.host.removeProductCaches(a_ids);
		}

		public virtual DataTable getProductPriceSpread(string a_code) {
			return this.host.getProductPriceSpread(a_code);
		}

		public virtual void removeProductPriceSpread(string a_code) {
			this.host.removeProductPriceSpread(a_code);
		}

		public virtual DataTable getProductLegs(string a_product_id) {
			return this.host.getProductLegs(a_product_id);
		}

		public virtual void removeProductLegs(string a_product_id) {
			this.host.removeProductLegs(a_product_id);
		}

		/// <summary>
		/// Takes an array of ids where removeProductLegs takes a single id, and hands the array to
		/// the host as is.
		/// </summary>
		public virtual void removeProductLegsMulti(string[] a_ids) {
			this.host.removeProductLegsMulti(a_ids);
		}

		public virtual OBMENOCommonClientSetting getClientSetting() {
			return this.host.getClientSetting();
		}

		public virtual void removeSystemSiteCache() {
			this.host.removeSystemSiteCache();
		}
	} // end of class CommonCacheServiceBridgeImpl
} // end of namespace
