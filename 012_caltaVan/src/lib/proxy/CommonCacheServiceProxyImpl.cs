/*
 * Client-side proxy that forwards product and cache requests to a remote CommonCacheServiceProxy
 * and turns the replies back into DataTable, IDictionary or settings objects. Every public method
 * follows one path: pack the current security session and its own arguments into an object array,
 * turn that into bytes with Library.serializeToByteArray, call one of two named methods on the
 * wrapped service, decode the reply bytes, and cast them. The AppInfo compression and encryption
 * flags drive both encoding and decoding, so client and server must agree on them. In a finally
 * block each call logs how long it took and which flags were in force, whether it succeeded or
 * threw.
 */
using System;
using System.Collections;
using System.Data;
using lib.info;
using lib.service;
using lib.util;
using obmeno.cache;
using obmeno.info;

namespace lib.proxy
{
    /// <summary>
    /// Implements ICommonCacheService by delegation alone: it keeps no cache or result of its own,
    /// so every call goes to the remote side and the instance holds only the two values set in the
    /// constructor.
    /// </summary>
    public class CommonCacheServiceProxyImpl : ICommonCacheService, IService
    {
        private string serviceName;
        /// <summary>
        /// Target of every remote call; set once in the constructor and never replaced, so all
        /// methods share this single service object.
        /// </summary>
        private CommonCacheServiceProxy service;

        /// <summary>
        /// The cast throws InvalidCastException when a_service is a non-null object of another
        /// type; a null a_service passes the cast and only fails later, with a
        /// NullReferenceException on the first remote call.
        /// </summary>
        public CommonCacheServiceProxyImpl(string a_name, object a_service)
        {
            serviceName = a_name;
            this.service = (CommonCacheServiceProxy) a_service;
        }

        /// <summary>
        /// Routes log text through Library.debugOut with this instance as the source, so every
        /// timing line below is tagged with this proxy.
        /// </summary>
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public void connectServerService()
        {
        }

        /// <summary>
        /// Looks up one product by id and returns whatever DataTable the server sends back; a null
        /// reply comes back as null because casting null to DataTable is allowed.
        /// </summary>
        public DataTable findProductById(string a_id)
        {
            // Start time for the log line; taken before the try so the finally block can always
            // read it.
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                // The session always goes first and the id second; the server reads the arguments
                // by position, so this order must match it. p1 starts as null and is filled by the
                // out parameter of the remote call.
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                // The alternate method name is used only when compression is on and
                // isCallingPlainTextNameRemoteCall is off; in the other three flag combinations
                // the plain name findProductById_1 is called.
                if (AppInfo.isRemotingDataCompressed) {
                    // In every method of this class the numeric suffix on the remote name equals
                    // the number of arguments sent after the session, here one.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductById_1(p0_1, out p1); else this.service.aa486e65082e9e01aabae5ed1c4ca40f6_1(p0_1, out p1);
                }else { this.service.findProductById_1(p0_1, out p1); }
                // Decoding reads the same two AppInfo flags as encoding did, at the moment of this
                // line, so the reply is decoded with whatever settings hold then. A reply of
                // another type makes the cast throw InvalidCastException.
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                // Runs on success and on exceptions alike. t is the elapsed wall-clock
                // milliseconds, for example a start at 12.000 s and an end at 12.250 s logs t=250;
                // c/e prints the two flags as, say, True/False.
                this.debugOut("run findProductById t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Bulk form of findProductById: the whole id array travels as one serialized argument and
        /// the reply is cast to IDictionary rather than DataTable.
        /// </summary>
        public IDictionary findProductsByIds(string[] a_ids)
        {
            DateTime now = DateTime.Now;
            IDictionary pResult;
            try
            {
                // a_ids is placed in the object array as a single element, so the payload holds
                // two items however many ids there are, and a null array is sent as a null
                // element.
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_ids }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // Same branch rule as the other methods: the alternate name
                    // aa18a367b13f30a2d58690800b5ed61dc_1 is reached only with compression on and
                    // plain-text names off.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductsByIds_1(p0_1, out p1); else this.service.aa18a367b13f30a2d58690800b5ed61dc_1(p0_1, out p1);
                }else { this.service.findProductsByIds_1(p0_1, out p1); }
                // A null reply gives a null IDictionary; callers must check for it before
                // iterating.
                pResult = (IDictionary)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findProductsByIds t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Sends exchange and code as two separate arguments, which is why the remote names end in
        /// _2.
        /// </summary>
        public DataTable findProductByCode(string a_exchange, string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                // Exchange comes before code in the array; swapping them would hand the server the
                // values in the wrong positions without any error here.
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductByCode_2(p0_1, out p1); else this.service.a8ab28a1615f1c3d9557436acf4d13c76_2(p0_1, out p1);
                }else { this.service.findProductByCode_2(p0_1, out p1); }
                // The reply is cast to DataTable just as in findProductById, with the same null
                // and wrong-type behaviour.
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findProductByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Takes only a code, with no exchange, and returns the server's DataTable reply unchanged.
        /// </summary>
        public DataTable findFirstProductByCode(string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // With compression off, the inner flag is never read, so
                    // isCallingPlainTextNameRemoteCall matters only in compressed mode.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findFirstProductByCode_1(p0_1, out p1); else this.service.a2e796f92860e8851306b7f391da825ff_1(p0_1, out p1);
                }else { this.service.findFirstProductByCode_1(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findFirstProductByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Two-argument lookup: exchange, then the code in a_exch_code, sent in that order after
        /// the session.
        /// </summary>
        public DataTable findProductByExchangeProductCode(string a_exchange, string a_exch_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_exch_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // Both remote names take the same byte payload and return through the same out
                    // parameter, so only the name differs between the branches.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductByExchangeProductCode_2(p0_1, out p1); else this.service.abb13b798838044e76583483b39ecdd84_2(p0_1, out p1);
                }else { this.service.findProductByExchangeProductCode_2(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findProductByExchangeProductCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Same argument layout as findProductByCode, exchange then code after the session, but it
        /// calls the findProductExchangeInfoByCode remote pair.
        /// </summary>
        public DataTable findProductExchangeInfoByCode(string a_exchange, string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // The alternate name a42c17852d19f19f312efe688da815ebf_2 is tied to this one
                    // operation; each method here uses its own pair of names.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductExchangeInfoByCode_2(p0_1, out p1); else this.service.a42c17852d19f19f312efe688da815ebf_2(p0_1, out p1);
                }else { this.service.findProductExchangeInfoByCode_2(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findProductExchangeInfoByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Exchange-and-code lookup against the findProductSPANInfoByCode remote pair; the reply is
        /// returned as a DataTable.
        /// </summary>
        public DataTable findProductSPANInfoByCode(string a_exchange, string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.findProductSPANInfoByCode_2(p0_1, out p1); else this.service.a4f9655b2faf0d93cc2e1e43037d69fd6_2(p0_1, out p1);
                }else { this.service.findProductSPANInfoByCode_2(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run findProductSPANInfoByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Sends nothing but the session and returns nothing; the _0 suffix matches the empty
        /// argument list after the session.
        /// </summary>
        public void removeProductSPANInfoCache()
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductSPANInfoCache_0(p0_1, out p1); else this.service.aff67887d1685e22b4f54323cacf851ff_0(p0_1, out p1);
                }else { this.service.removeProductSPANInfoCache_0(p0_1, out p1); }
                // The reply is still decoded, but its value is dropped, since the method returns
                // void.
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                // Void methods log in the same format as lookups, so the timing lines can be
                // compared across both kinds.
                this.debugOut("run removeProductSPANInfoCache t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Same single-id payload as findProductById, but it goes to the getProductById remote
        /// pair, so the two can return different results.
        /// </summary>
        public DataTable getProductById(string a_id)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // As elsewhere, the plain name getProductById_1 is also the fallback whenever
                    // compression is off.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getProductById_1(p0_1, out p1); else this.service.ac78f04fb1c60e35d2b3afd33766d349d_1(p0_1, out p1);
                }else { this.service.getProductById_1(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run getProductById t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Exchange and code are sent in that order after the session to the getProductByCode pair.
        /// </summary>
        public DataTable getProductByCode(string a_exchange, string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // The _2 suffix on both branch targets reflects the two arguments after the
                    // session.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getProductByCode_2(p0_1, out p1); else this.service.ad707b6aeb19a322a4d7ac6e9b23e67b1_2(p0_1, out p1);
                }else { this.service.getProductByCode_2(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run getProductByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Code-only lookup through the getFirstProductByCode remote pair; the result is cast to
        /// DataTable.
        /// </summary>
        public DataTable getFirstProductByCode(string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getFirstProductByCode_1(p0_1, out p1); else this.service.a7f1e4a151a5ac6e2079fc35be2bcc664_1(p0_1, out p1);
                }else { this.service.getFirstProductByCode_1(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run getFirstProductByCode t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Sends one id with the session; any reply is decoded and then thrown away.
        /// </summary>
        public void removeProductCache(string a_id)
        {
            DateTime now = DateTime.Now;
            try
            {
                // Only the single id travels after the session; use removeProductCaches for
                // several ids in one call.
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductCache_1(p0_1, out p1); else this.service.a05f97da64c549b83fd7dad8210158097_1(p0_1, out p1);
                }else { this.service.removeProductCache_1(p0_1, out p1); }
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                this.debugOut("run removeProductCache t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Bulk form of removeProductCache: the id array is one element of the payload, so the
        /// whole set goes in one round trip.
        /// </summary>
        public void removeProductCaches(string[] a_ids)
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_ids }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductCaches_1(p0_1, out p1); else this.service.a7d94974f14c7dc730390c2cd015b280a_1(p0_1, out p1);
                }else { this.service.removeProductCaches_1(p0_1, out p1); }
                // Decoding the reply is the last step; no value is handed back to the caller.
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                this.debugOut("run removeProductCaches t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Sends a single code after the session and returns the DataTable reply.
        /// </summary>
        public DataTable getProductPriceSpread(string a_code)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getProductPriceSpread_1(p0_1, out p1); else this.service.a8371784f1bda53b246848d46bfe46f99_1(p0_1, out p1);
                }else { this.service.getProductPriceSpread_1(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run getProductPriceSpread t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Counterpart call that sends the same single code and returns nothing.
        /// </summary>
        public void removeProductPriceSpread(string a_code)
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_code }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductPriceSpread_1(p0_1, out p1); else this.service.a5a7edb8322affe2b01e050a80a4f07bf_1(p0_1, out p1);
                }else { this.service.removeProductPriceSpread_1(p0_1, out p1); }
                // The decoded reply is ignored; only exceptions from the call or from decoding
                // reach the caller.
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                this.debugOut("run removeProductPriceSpread t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// The argument here is a product id, not a code, sent alone after the session.
        /// </summary>
        public DataTable getProductLegs(string a_product_id)
        {
            DateTime now = DateTime.Now;
            DataTable pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_product_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // Plain name getProductLegs_1 or alternate name
                    // adbf9ad2920ef8c5406cff5a7109806e5_1, chosen by the usual two flags.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getProductLegs_1(p0_1, out p1); else this.service.adbf9ad2920ef8c5406cff5a7109806e5_1(p0_1, out p1);
                }else { this.service.getProductLegs_1(p0_1, out p1); }
                pResult = (DataTable)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                this.debugOut("run getProductLegs t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Single product id in, nothing out; the reply bytes are decoded and discarded.
        /// </summary>
        public void removeProductLegs(string a_product_id)
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_product_id }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductLegs_1(p0_1, out p1); else this.service.ad70d2d5010313a80dd012ac86ae9f6be_1(p0_1, out p1);
                }else { this.service.removeProductLegs_1(p0_1, out p1); }
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                this.debugOut("run removeProductLegs t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Multi-id form of removeProductLegs: the array is packed as one argument, which is why
        /// the remote names end in _1, not in the number of ids.
        /// </summary>
        public void removeProductLegsMulti(string[] a_ids)
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_ids }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeProductLegsMulti_1(p0_1, out p1); else this.service.a997f1d31917813e067689e93b6f9d7fc_1(p0_1, out p1);
                }else { this.service.removeProductLegsMulti_1(p0_1, out p1); }
                // As in the other void methods, decoding still runs on the reply before the
                // finally block logs.
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                this.debugOut("run removeProductLegsMulti t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Sends only the session. The server picks which settings to return, presumably based on
        /// that session. The reply is cast to OBMENOCommonClientSetting, and a null reply is returned
        /// as null.
        /// </summary>
        public OBMENOCommonClientSetting getClientSetting()
        {
            DateTime now = DateTime.Now;
            OBMENOCommonClientSetting pResult;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // With no arguments after the session, both remote names carry the _0 suffix.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.getClientSetting_0(p0_1, out p1); else this.service.a6182cbdefe31737db26613d851c06687_0(p0_1, out p1);
                }else { this.service.getClientSetting_0(p0_1, out p1); }
                pResult = (OBMENOCommonClientSetting)Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
                return pResult;
            }
            finally
            {
                // The log line is written even when the cast to OBMENOCommonClientSetting fails.
                this.debugOut("run getClientSetting t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }

        /// <summary>
        /// Session-only call that returns nothing, the same layout as removeProductSPANInfoCache.
        /// </summary>
        public void removeSystemSiteCache()
        {
            DateTime now = DateTime.Now;
            try
            {
                byte[] p0_1 = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted); byte[] p1 = null;
                if (AppInfo.isRemotingDataCompressed) {
                    // Alternate name a584e7a55367abe0d046ec39129649e79_0 is used only with
                    // compression on and plain-text names off.
                    if (AppInfo.isCallingPlainTextNameRemoteCall) this.service.removeSystemSiteCache_0(p0_1, out p1); else this.service.a584e7a55367abe0d046ec39129649e79_0(p0_1, out p1);
                }else { this.service.removeSystemSiteCache_0(p0_1, out p1); }
                Library.deserializeFromByteArray(p1, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
            }
            finally
            {
                // Last of the timed calls; like the others it logs after the reply is decoded or
                // after an exception.
                this.debugOut("run removeSystemSiteCache t=" + (DateTime.Now - now).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
            }
        }
    }
}
