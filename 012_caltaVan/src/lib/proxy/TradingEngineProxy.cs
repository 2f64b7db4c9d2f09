/*
 * Forwards remote trading-engine calls to a second TradingEngineProxy object, which
 * setSecureServiceImpl fetches by name from lib.service.ObjectRepository and keeps in one field.
 * Each method other than setSecureServiceImpl takes a request byte array and an out reply byte
 * array, and passes both straight on to the method of the same name on that held object, so every
 * result comes from the target. That field is the only state, and all forwarding methods share it.
 * setSecureServiceImpl must run before any forwarding call, because until then the field is null
 * and each call throws NullReferenceException. The methods come in pairs: a hex-style name, then a
 * readable name with the same numeric suffix, and each one forwards without touching its partner.
 */
using lib.service;

namespace lib.proxy
{
    /// <summary>
    /// Derives from lib.remote.AbstractServiceImpl and overrides its setSecureServiceImpl. Every
    /// forwarding method is virtual, so a subclass can replace single calls while the rest keep
    /// forwarding through the held object.
    /// </summary>
    public class TradingEngineProxy : lib.remote.AbstractServiceImpl
    {
        /// <summary>
        /// Holds the target of every forwarding call. Its type is this same class, so the held
        /// object is a TradingEngineProxy or a subclass, and each call runs that object's own
        /// override if it has one. It is null until setSecureServiceImpl assigns it, and assigning
        /// it again sends all later calls to the new object.
        /// </summary>
        private TradingEngineProxy service;

        private void debugOut(object a_msg, params object[] a_param)
        {
            lib.util.Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Looks up a_service_name through ObjectRepository.getServerSecureService and casts the
        /// result with a direct cast. If the object found is of another type, InvalidCastException
        /// is thrown here, at setup, not on the first forwarded call. A null result passes the cast
        /// and leaves the field null, so the later calls throw instead.
        /// </summary>
        public override void setSecureServiceImpl(string a_service_name)
        {
            service = (TradingEngineProxy)lib.service.ObjectRepository.getServerSecureService(a_service_name);
        }

        /// <summary>
        /// Calls the held object's member of this exact name, not cancelExternalOrder_1 below.
        /// Overriding one member of a pair in a subclass therefore leaves the other unchanged.
        /// </summary>
        public virtual void ae8109a839bb39aa439b86abb14ce4028_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ae8109a839bb39aa439b86abb14ce4028_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Because the field has this class's type, service.cancelExternalOrder_1 resolves to this
        /// same declaration on the held object. If that object is a plain TradingEngineProxy, it
        /// forwards again through its own field, and the chain ends only at an override that does
        /// not forward.
        /// </summary>
        public virtual void cancelExternalOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.cancelExternalOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The request array is passed as the same reference, with no length or null check here. An
        /// empty or null a_data reaches the target as it is.
        /// </summary>
        public virtual void a4d71d02864ce6224f0419b00766206ac_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a4d71d02864ce6224f0419b00766206ac_1(a_data, out a_return_data);
        }
        /// <summary>
        /// a_return_data gets its value only from the target's out argument, which meets C#'s rule
        /// that an out parameter is assigned before a normal return. Nothing here reads or changes
        /// the reply.
        /// </summary>
        public virtual void validateCaccCashUpload_1(byte[] a_data, out byte[] a_return_data)
        {
            service.validateCaccCashUpload_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Nothing here catches exceptions. If the target throws, the exception reaches the caller
        /// unchanged, and the caller gets no reply array.
        /// </summary>
        public virtual void a06227f4edd9bcb29a248651f7bd05ad2_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a06227f4edd9bcb29a248651f7bd05ad2_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The call is synchronous: this method returns only when the held object's
        /// uploadCaccCash_2 returns. Its suffix matches the hex-named member above, but neither
        /// method calls the other.
        /// </summary>
        public virtual void uploadCaccCash_2(byte[] a_data, out byte[] a_return_data)
        {
            service.uploadCaccCash_2(a_data, out a_return_data);
        }
        /// <summary>
        /// If setSecureServiceImpl has not run, service is null and this line throws
        /// NullReferenceException before any target code sees a_data.
        /// </summary>
        public virtual void ae5274f7b466b4fd8664db6fef26d51ed_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ae5274f7b466b4fd8664db6fef26d51ed_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any checking that the name implies happens in the target. This method adds no work
        /// before or after the call.
        /// </summary>
        public virtual void validateCaccProductUpload_1(byte[] a_data, out byte[] a_return_data)
        {
            service.validateCaccProductUpload_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares suffix _2 with uploadCaccProduct_2 below. That shared suffix is the only link
        /// between them shown here, and each is forwarded on its own.
        /// </summary>
        public virtual void a79b53c9ef201d3c144ce5bc1187fad97_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a79b53c9ef201d3c144ce5bc1187fad97_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The method returns void, and its only output is a_return_data, which the target fills.
        /// </summary>
        public virtual void uploadCaccProduct_2(byte[] a_data, out byte[] a_return_data)
        {
            service.uploadCaccProduct_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Follows the same forwarding pattern as its neighbours. Renaming it here without renaming
        /// the matching target member breaks the build, because the call is bound by name to this
        /// class.
        /// </summary>
        public virtual void a77f9c01cfe84062e9303d9778ebe1d28_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a77f9c01cfe84062e9303d9778ebe1d28_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the whole request buffer to the target in one call. Any splitting of the batch
        /// the name suggests is left to the target.
        /// </summary>
        public virtual void uploadBatchOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.uploadBatchOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the hex-named member on the held object. A subclass override of
        /// sendPendingBatchOrders_1 does not reach this method.
        /// </summary>
        public virtual void abd40bbab085cc4e041533baa55a1289f_1(byte[] a_data, out byte[] a_return_data)
        {
            service.abd40bbab085cc4e041533baa55a1289f_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any pending state the name refers to lives in the target. This proxy keeps none besides
        /// the service field.
        /// </summary>
        public virtual void sendPendingBatchOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.sendPendingBatchOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Sends the request bytes to the held object's member of the same name and returns the
        /// reply that member writes.
        /// </summary>
        public virtual void a74021fb438d3cc9cab0165a160119648_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a74021fb438d3cc9cab0165a160119648_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy passes a_data on without reading it, so any mapping format is defined only by
        /// the target.
        /// </summary>
        public virtual void inputBatchOrdersMapping_1(byte[] a_data, out byte[] a_return_data)
        {
            service.inputBatchOrdersMapping_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The suffix _3 is carried over unchanged to the call. Forwarding never moves to another
        /// suffix of the same name.
        /// </summary>
        public virtual void a20baeae6bf6657eba83201c79e5de852_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a20baeae6bf6657eba83201c79e5de852_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The name is used exactly as spelled. Correcting the spelling here alone would fail to
        /// compile, because service.getTradeVolmue_3 must name an existing member of this class.
        /// </summary>
        public virtual void getTradeVolmue_3(byte[] a_data, out byte[] a_return_data)
        {
            service.getTradeVolmue_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Any exception from the target comes out of this method unchanged. No partial reply is
        /// produced by the proxy itself.
        /// </summary>
        public virtual void aa4936e9d79e70219d564bcc39fb771b0_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa4936e9d79e70219d564bcc39fb771b0_1(a_data, out a_return_data);
        }
        /// <summary>
        /// No order reference is inspected here. The target alone decides what changes.
        /// </summary>
        public virtual void updateOrderRef_1(byte[] a_data, out byte[] a_return_data)
        {
            service.updateOrderRef_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Its suffix _7 matches resetClientAccPassword_7 below. Apart from that suffix, the two
        /// share nothing besides the held service object.
        /// </summary>
        public virtual void a6fb065af5d90bd9c42e71149e607f440_7(byte[] a_data, out byte[] a_return_data)
        {
            service.a6fb065af5d90bd9c42e71149e607f440_7(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy does not look at the request bytes, so any credential data in a_data passes to
        /// the target unchanged and unlogged here.
        /// </summary>
        public virtual void resetClientAccPassword_7(byte[] a_data, out byte[] a_return_data)
        {
            service.resetClientAccPassword_7(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to its own hex-named counterpart on the held object, not to
        /// regenerateTradePos_2.
        /// </summary>
        public virtual void a1e3a84fb32c1d9a3c797f4b08acbbe78_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a1e3a84fb32c1d9a3c797f4b08acbbe78_2(a_data, out a_return_data);
        }
        /// <summary>
        /// A call that ends in an exception leaves a_return_data with no value for the caller,
        /// because the out assignment happens only when the target returns.
        /// </summary>
        public virtual void regenerateTradePos_2(byte[] a_data, out byte[] a_return_data)
        {
            service.regenerateTradePos_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _5 matches calcSPANMargin_5 below. As with every pair, the numbers are passed
        /// through as part of the member name and never read as data.
        /// </summary>
        public virtual void ac8461ee827c975780dc391bc7322d614_5(byte[] a_data, out byte[] a_return_data)
        {
            service.ac8461ee827c975780dc391bc7322d614_5(a_data, out a_return_data);
        }
        /// <summary>
        /// The reply bytes are whatever the target's calcSPANMargin_5 writes. Any margin
        /// calculation happens in the target.
        /// </summary>
        public virtual void calcSPANMargin_5(byte[] a_data, out byte[] a_return_data)
        {
            service.calcSPANMargin_5(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards with the same two arguments, in the same order, to the held object.
        /// </summary>
        public virtual void af47cffbb69308431f94eb5d8d2efc49a_2(byte[] a_data, out byte[] a_return_data)
        {
            service.af47cffbb69308431f94eb5d8d2efc49a_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The command bytes go straight to the target. The proxy neither filters nor blocks any
        /// command value.
        /// </summary>
        public virtual void processSystemCommand_2(byte[] a_data, out byte[] a_return_data)
        {
            service.processSystemCommand_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _0 appears here and on getFiniProfile_0 below. It is forwarded like any other
        /// suffix.
        /// </summary>
        public virtual void a66d03ac30457f22d0a99a7c6a9718c8a_0(byte[] a_data, out byte[] a_return_data)
        {
            service.a66d03ac30457f22d0a99a7c6a9718c8a_0(a_data, out a_return_data);
        }
        /// <summary>
        /// Returns the target's profile reply unchanged in a_return_data.
        /// </summary>
        public virtual void getFiniProfile_0(byte[] a_data, out byte[] a_return_data)
        {
            service.getFiniProfile_0(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy makes one call per invocation. It adds no retry or repeat, so the target sees
        /// each request once.
        /// </summary>
        public virtual void a847e7c40cffa07f6f0389cffd676bf1c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a847e7c40cffa07f6f0389cffd676bf1c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any external sending the name implies is done by the target. The proxy only relays.
        /// </summary>
        public virtual void sendIPOToFini_1(byte[] a_data, out byte[] a_return_data)
        {
            service.sendIPOToFini_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object's member of this name. Its readable partner is
        /// sendIPOAppToFini_1 below.
        /// </summary>
        public virtual void a15ab8eba179d42e41463922a6f713d8c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a15ab8eba179d42e41463922a6f713d8c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The whole request goes through as one byte array. The proxy never splits or joins
        /// buffers.
        /// </summary>
        public virtual void sendIPOAppToFini_1(byte[] a_data, out byte[] a_return_data)
        {
            service.sendIPOAppToFini_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of invalidateFiniIPO_1. Each member of the pair is separately
        /// overridable.
        /// </summary>
        public virtual void a958f17bbd3652fb3f60801bf4d4d0a72_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a958f17bbd3652fb3f60801bf4d4d0a72_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any change of state the name implies happens in the target. The proxy itself holds no
        /// such state.
        /// </summary>
        public virtual void invalidateFiniIPO_1(byte[] a_data, out byte[] a_return_data)
        {
            service.invalidateFiniIPO_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _1 member four methods below, differing only in suffix. Each
        /// targets its own member, with no fallback between versions.
        /// </summary>
        public virtual void a649f74b7cf5d286c6d10d60fbfd4cb5b_0(byte[] a_data, out byte[] a_return_data)
        {
            service.a649f74b7cf5d286c6d10d60fbfd4cb5b_0(a_data, out a_return_data);
        }
        /// <summary>
        /// updateFiniIPOMaster_0 and updateFiniIPOMaster_1 below are separate members. A caller
        /// picks the version by name, and the proxy never maps one onto the other.
        /// </summary>
        public virtual void updateFiniIPOMaster_0(byte[] a_data, out byte[] a_return_data)
        {
            service.updateFiniIPOMaster_0(a_data, out a_return_data);
        }
        /// <summary>
        /// The _1 counterpart of the _0 stem above. It forwards only to the _1 member on the held
        /// object.
        /// </summary>
        public virtual void a649f74b7cf5d286c6d10d60fbfd4cb5b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a649f74b7cf5d286c6d10d60fbfd4cb5b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The _1 version of updateFiniIPOMaster, forwarded unchanged. Removing either version
        /// breaks callers that bind to that exact name.
        /// </summary>
        public virtual void updateFiniIPOMaster_1(byte[] a_data, out byte[] a_return_data)
        {
            service.updateFiniIPOMaster_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to its matching member on the held object, with no extra processing.
        /// </summary>
        public virtual void a0b1d18ca1c1844665667edeaf3e369a2_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a0b1d18ca1c1844665667edeaf3e369a2_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The target writes the reply into a_return_data, and this method passes it back to its
        /// caller as it is.
        /// </summary>
        public virtual void updateFiniIPOResult_1(byte[] a_data, out byte[] a_return_data)
        {
            service.updateFiniIPOResult_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _4 matches updateInvestPlanProductClosingPrice_4 below.
        /// </summary>
        public virtual void ac38ae0bfcff8636362fad43369126e21_4(byte[] a_data, out byte[] a_return_data)
        {
            service.ac38ae0bfcff8636362fad43369126e21_4(a_data, out a_return_data);
        }
        /// <summary>
        /// Any price data in a_data reaches the target as the same array reference. The proxy does
        /// not copy or round anything.
        /// </summary>
        public virtual void updateInvestPlanProductClosingPrice_4(byte[] a_data, out byte[] a_return_data)
        {
            service.updateInvestPlanProductClosingPrice_4(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object. Any order of invest-plan steps is enforced only by the
        /// target.
        /// </summary>
        public virtual void a5f2b35f2343940f273ccf1d12e1df7ef_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a5f2b35f2343940f273ccf1d12e1df7ef_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Performs exactly one call to the target per invocation.
        /// </summary>
        public virtual void postInvestPlanActions_1(byte[] a_data, out byte[] a_return_data)
        {
            service.postInvestPlanActions_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of generateProductDoc_1. It forwards separately to the held
        /// object.
        /// </summary>
        public virtual void a66d927cd72d981353e88450822cde976_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a66d927cd72d981353e88450822cde976_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any document bytes come back from the target in a_return_data. Their size is not limited
        /// here.
        /// </summary>
        public virtual void generateProductDoc_1(byte[] a_data, out byte[] a_return_data)
        {
            service.generateProductDoc_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object's member of this name.
        /// </summary>
        public virtual void a37ef7707effd9e3cd61f607fad45db98_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a37ef7707effd9e3cd61f607fad45db98_1(a_data, out a_return_data);
        }
        /// <summary>
        /// An empty statement list is whatever empty reply the target writes. The proxy adds no
        /// default for empty results.
        /// </summary>
        public virtual void getClientStatementList_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getClientStatementList_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getClientDocList_1, forwarded the same way.
        /// </summary>
        public virtual void ae1b7e0021bb850e6f64b39bf9b120949_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ae1b7e0021bb850e6f64b39bf9b120949_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Relays the target's reply unchanged. No caching here, so every call reaches the target.
        /// </summary>
        public virtual void getClientDocList_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getClientDocList_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 carries over to the target call.
        /// </summary>
        public virtual void a05d65eb6709bad02ea8b4baa51b90183_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a05d65eb6709bad02ea8b4baa51b90183_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The reply is produced by the target's getCaccTradingEngineData_2, and the proxy keeps
        /// none of it.
        /// </summary>
        public virtual void getCaccTradingEngineData_2(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccTradingEngineData_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of placeOrder_1. Overriding one of the two in a subclass does not
        /// affect the other.
        /// </summary>
        public virtual void a4cd7e8cf6300300a1adbabeb402595e9_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a4cd7e8cf6300300a1adbabeb402595e9_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Order placement itself runs in the target. The proxy adds no checks, limits or duplicate
        /// detection, so resending the same request forwards it again.
        /// </summary>
        public virtual void placeOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.placeOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to its counterpart of the same name on the held object.
        /// </summary>
        public virtual void a5c52fb52b6830ac598aefc4e50052f91_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a5c52fb52b6830ac598aefc4e50052f91_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any returned order is encoded by the target in a_return_data. The proxy does not decode
        /// it.
        /// </summary>
        public virtual void placeOrderAndReturnOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.placeOrderAndReturnOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of updateOrder_1.
        /// </summary>
        public virtual void a4acdd67730f1cdb34d37f074e70b99d0_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a4acdd67730f1cdb34d37f074e70b99d0_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the update request through unchanged. Rejecting an invalid update is up to the
        /// target.
        /// </summary>
        public virtual void updateOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.updateOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object's member of this exact name.
        /// </summary>
        public virtual void adf80acfc68a84fa917446408d2b24a2b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.adf80acfc68a84fa917446408d2b24a2b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Nothing here checks whether the order exists. The target's cancelOrder_1 decides, and
        /// any exception it throws comes out of this method.
        /// </summary>
        public virtual void cancelOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.cancelOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _3 matches cancelOrderGroup_3 below.
        /// </summary>
        public virtual void a42f5be7eaa8c2bb18bac584b65473e29_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a42f5be7eaa8c2bb18bac584b65473e29_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The whole group request travels as one array in a single call, so the proxy cannot
        /// partly forward a group.
        /// </summary>
        public virtual void cancelOrderGroup_3(byte[] a_data, out byte[] a_return_data)
        {
            service.cancelOrderGroup_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of approveOrder_1.
        /// </summary>
        public virtual void a1e0cc37c6e242f78fcb3cfe8e27ccc5e_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a1e0cc37c6e242f78fcb3cfe8e27ccc5e_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy has no rule about which orders may be approved. It forwards every request.
        /// </summary>
        public virtual void approveOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.approveOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of rejectOrder_1.
        /// </summary>
        public virtual void aa45d7410a655f291e7e165f76438171d_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa45d7410a655f291e7e165f76438171d_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the rejection request to the target, which writes the reply.
        /// </summary>
        public virtual void rejectOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of acknowledgeOrder_1.
        /// </summary>
        public virtual void a7a6dbb7e94afa5602f53291556fb2ecd_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a7a6dbb7e94afa5602f53291556fb2ecd_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Together with unacknowledgeOrder_1 below, these form an opposite pair in name only. The
        /// proxy adds no ordering between them.
        /// </summary>
        public virtual void acknowledgeOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.acknowledgeOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of unacknowledgeOrder_1.
        /// </summary>
        public virtual void a4226e1399ae5eba37d8fc141c0455ba5_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a4226e1399ae5eba37d8fc141c0455ba5_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards unconditionally. Any check that the order was acknowledged first lives in the
        /// target.
        /// </summary>
        public virtual void unacknowledgeOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            service.unacknowledgeOrder_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _4 member below. Each suffix is a separate target member.
        /// </summary>
        public virtual void ac97824f73a7a9f09526c50dc4c2aa7bf_3(byte[] a_data, out byte[] a_return_data)
        {
            service.ac97824f73a7a9f09526c50dc4c2aa7bf_3(a_data, out a_return_data);
        }
        /// <summary>
        /// dayEndCancelOrders_3 and _4 below are separate entry points, and a caller on version 3
        /// never reaches version 4 through the proxy.
        /// </summary>
        public virtual void dayEndCancelOrders_3(byte[] a_data, out byte[] a_return_data)
        {
            service.dayEndCancelOrders_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 counterpart of the stem above, forwarded to its own member only.
        /// </summary>
        public virtual void ac97824f73a7a9f09526c50dc4c2aa7bf_4(byte[] a_data, out byte[] a_return_data)
        {
            service.ac97824f73a7a9f09526c50dc4c2aa7bf_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version of dayEndCancelOrders, passed straight through.
        /// </summary>
        public virtual void dayEndCancelOrders_4(byte[] a_data, out byte[] a_return_data)
        {
            service.dayEndCancelOrders_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of dayEndCancelOrdersByExchange_3.
        /// </summary>
        public virtual void a2ad995d80c0686adf29753b5092f9ec1_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a2ad995d80c0686adf29753b5092f9ec1_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Any exchange selection in a_data is read only by the target.
        /// </summary>
        public virtual void dayEndCancelOrdersByExchange_3(byte[] a_data, out byte[] a_return_data)
        {
            service.dayEndCancelOrdersByExchange_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _5 member below, and each is forwarded separately.
        /// </summary>
        public virtual void aa5d90799f5dc452478246dbbf1c34a3e_4(byte[] a_data, out byte[] a_return_data)
        {
            service.aa5d90799f5dc452478246dbbf1c34a3e_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version of tradingBreakCancelOrders. It does not fall back to _5.
        /// </summary>
        public virtual void tradingBreakCancelOrders_4(byte[] a_data, out byte[] a_return_data)
        {
            service.tradingBreakCancelOrders_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _5 counterpart of the stem above.
        /// </summary>
        public virtual void aa5d90799f5dc452478246dbbf1c34a3e_5(byte[] a_data, out byte[] a_return_data)
        {
            service.aa5d90799f5dc452478246dbbf1c34a3e_5(a_data, out a_return_data);
        }
        /// <summary>
        /// The _5 version of tradingBreakCancelOrders, forwarded unchanged to the held object.
        /// </summary>
        public virtual void tradingBreakCancelOrders_5(byte[] a_data, out byte[] a_return_data)
        {
            service.tradingBreakCancelOrders_5(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _3 matches getFXAmount_3 below.
        /// </summary>
        public virtual void a7a2ed839694824a1d897ca0e66f63c2c_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a7a2ed839694824a1d897ca0e66f63c2c_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Any currency amount is computed by the target and returned as bytes. The proxy does no
        /// arithmetic.
        /// </summary>
        public virtual void getFXAmount_3(byte[] a_data, out byte[] a_return_data)
        {
            service.getFXAmount_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of insertCaccCash_1.
        /// </summary>
        public virtual void ae6116e9ff9745c2a35517c3d32dec72b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ae6116e9ff9745c2a35517c3d32dec72b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// A single-record form, beside insertCaccCashByBatch_1 below. Both forward separately, and
        /// the proxy never turns one into the other.
        /// </summary>
        public virtual void insertCaccCash_1(byte[] a_data, out byte[] a_return_data)
        {
            service.insertCaccCash_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of insertCaccCashByBatch_1.
        /// </summary>
        public virtual void a59b43346d424b9b10ed3a70830e4b2b8_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a59b43346d424b9b10ed3a70830e4b2b8_1(a_data, out a_return_data);
        }
        /// <summary>
        /// A batch of any size is one array and one call. Any size limit is set by the target.
        /// </summary>
        public virtual void insertCaccCashByBatch_1(byte[] a_data, out byte[] a_return_data)
        {
            service.insertCaccCashByBatch_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to its counterpart on the held object.
        /// </summary>
        public virtual void a3225a417fe13541206978e27be971150_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a3225a417fe13541206978e27be971150_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy holds no rate data. Every recalculation happens in the target.
        /// </summary>
        public virtual void recalcFXRate_1(byte[] a_data, out byte[] a_return_data)
        {
            service.recalcFXRate_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _3 member below.
        /// </summary>
        public virtual void a545381b0e3967f75d50afe366c07a9c8_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a545381b0e3967f75d50afe366c07a9c8_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The _2 version of approveCaccCash, with its own target member.
        /// </summary>
        public virtual void approveCaccCash_2(byte[] a_data, out byte[] a_return_data)
        {
            service.approveCaccCash_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 counterpart of the stem above.
        /// </summary>
        public virtual void a545381b0e3967f75d50afe366c07a9c8_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a545381b0e3967f75d50afe366c07a9c8_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 version of approveCaccCash. Callers bound to _2 are not sent here.
        /// </summary>
        public virtual void approveCaccCash_3(byte[] a_data, out byte[] a_return_data)
        {
            service.approveCaccCash_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _4 member below.
        /// </summary>
        public virtual void a805310712e2dfe1acacea824b816c507_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a805310712e2dfe1acacea824b816c507_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 version of rejectCaccCash, forwarded unchanged.
        /// </summary>
        public virtual void rejectCaccCash_3(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectCaccCash_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 counterpart of the stem above.
        /// </summary>
        public virtual void a805310712e2dfe1acacea824b816c507_4(byte[] a_data, out byte[] a_return_data)
        {
            service.a805310712e2dfe1acacea824b816c507_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version of rejectCaccCash, with its own target member.
        /// </summary>
        public virtual void rejectCaccCash_4(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectCaccCash_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of rejectExternalCaccCashByFile_3.
        /// </summary>
        public virtual void aaaf1b554275bc2a37acd2a048177ab3f_3(byte[] a_data, out byte[] a_return_data)
        {
            service.aaaf1b554275bc2a37acd2a048177ab3f_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Any file content in a_data passes through unparsed. The target reads it.
        /// </summary>
        public virtual void rejectExternalCaccCashByFile_3(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectExternalCaccCashByFile_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of insertCaccProduct_1.
        /// </summary>
        public virtual void abd44d58de892d6160e4fafbb55a7488a_1(byte[] a_data, out byte[] a_return_data)
        {
            service.abd44d58de892d6160e4fafbb55a7488a_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The single-record form, beside insertCaccProductByBatch_1 below.
        /// </summary>
        public virtual void insertCaccProduct_1(byte[] a_data, out byte[] a_return_data)
        {
            service.insertCaccProduct_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of insertCaccProductByBatch_1.
        /// </summary>
        public virtual void a87f04732ab6b943c2546187bb9d2ee1d_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a87f04732ab6b943c2546187bb9d2ee1d_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The whole batch goes through in one call, as with insertCaccCashByBatch_1.
        /// </summary>
        public virtual void insertCaccProductByBatch_1(byte[] a_data, out byte[] a_return_data)
        {
            service.insertCaccProductByBatch_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _3 member below.
        /// </summary>
        public virtual void adf108df5347569c9889aa2e41470e199_2(byte[] a_data, out byte[] a_return_data)
        {
            service.adf108df5347569c9889aa2e41470e199_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The _2 version of approveCaccProduct.
        /// </summary>
        public virtual void approveCaccProduct_2(byte[] a_data, out byte[] a_return_data)
        {
            service.approveCaccProduct_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 counterpart of the stem above.
        /// </summary>
        public virtual void adf108df5347569c9889aa2e41470e199_3(byte[] a_data, out byte[] a_return_data)
        {
            service.adf108df5347569c9889aa2e41470e199_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 version of approveCaccProduct, forwarded on its own.
        /// </summary>
        public virtual void approveCaccProduct_3(byte[] a_data, out byte[] a_return_data)
        {
            service.approveCaccProduct_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _4 member below.
        /// </summary>
        public virtual void a97b74220890ac34bb056d9710142740d_3(byte[] a_data, out byte[] a_return_data)
        {
            service.a97b74220890ac34bb056d9710142740d_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 version of rejectCaccProduct.
        /// </summary>
        public virtual void rejectCaccProduct_3(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectCaccProduct_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 counterpart of the stem above.
        /// </summary>
        public virtual void a97b74220890ac34bb056d9710142740d_4(byte[] a_data, out byte[] a_return_data)
        {
            service.a97b74220890ac34bb056d9710142740d_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version of rejectCaccProduct, passed straight to the held object.
        /// </summary>
        public virtual void rejectCaccProduct_4(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectCaccProduct_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of insertTradeAllocation_1.
        /// </summary>
        public virtual void ad06cf3c06d8fb243320201f576afd6be_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ad06cf3c06d8fb243320201f576afd6be_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Allocation records are built by the target. The proxy only moves the bytes.
        /// </summary>
        public virtual void insertTradeAllocation_1(byte[] a_data, out byte[] a_return_data)
        {
            service.insertTradeAllocation_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of cancelTradeAllocation_1.
        /// </summary>
        public virtual void aa6d0cef20647ea4fcc3f33109598ba00_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa6d0cef20647ea4fcc3f33109598ba00_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards without checking the allocation's state.
        /// </summary>
        public virtual void cancelTradeAllocation_1(byte[] a_data, out byte[] a_return_data)
        {
            service.cancelTradeAllocation_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of updateTradeAllocation_1.
        /// </summary>
        public virtual void ac2a1acd1624dc5910211edc440f5cae6_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ac2a1acd1624dc5910211edc440f5cae6_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the update request through unchanged.
        /// </summary>
        public virtual void updateTradeAllocation_1(byte[] a_data, out byte[] a_return_data)
        {
            service.updateTradeAllocation_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches approveTradeAllocation_2 below.
        /// </summary>
        public virtual void a438641c1507f758abc3ec39f4a383612_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a438641c1507f758abc3ec39f4a383612_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards approval to the target, with no rule of its own.
        /// </summary>
        public virtual void approveTradeAllocation_2(byte[] a_data, out byte[] a_return_data)
        {
            service.approveTradeAllocation_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches rejectTradeAllocation_2 below.
        /// </summary>
        public virtual void a864b2ff4d4ba4e3288349a82c48429fd_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a864b2ff4d4ba4e3288349a82c48429fd_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards rejection to the target, which writes the reply.
        /// </summary>
        public virtual void rejectTradeAllocation_2(byte[] a_data, out byte[] a_return_data)
        {
            service.rejectTradeAllocation_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of acknowledgeTradeAllocation_1.
        /// </summary>
        public virtual void ab3d9f613ff7bbd34f78ed2ff0e3d8d27_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ab3d9f613ff7bbd34f78ed2ff0e3d8d27_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Acknowledgement and its reverse below are forwarded separately, with no ordering kept
        /// here.
        /// </summary>
        public virtual void acknowledgeTradeAllocation_1(byte[] a_data, out byte[] a_return_data)
        {
            service.acknowledgeTradeAllocation_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of unacknowledgeTradeAllocation_1.
        /// </summary>
        public virtual void a1f3a5e9b6c0cced965fb1c06086ef526_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a1f3a5e9b6c0cced965fb1c06086ef526_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards unconditionally to the held object.
        /// </summary>
        public virtual void unacknowledgeTradeAllocation_1(byte[] a_data, out byte[] a_return_data)
        {
            service.unacknowledgeTradeAllocation_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of sendMarginCall_1.
        /// </summary>
        public virtual void a70fcb0bf0b3dabb3345605420fcba5c9_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a70fcb0bf0b3dabb3345605420fcba5c9_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any sending the name implies is done by the target. The proxy adds no extra delivery.
        /// </summary>
        public virtual void sendMarginCall_1(byte[] a_data, out byte[] a_return_data)
        {
            service.sendMarginCall_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches releaseIPOHold_2 below.
        /// </summary>
        public virtual void a621c16eef2b5c90017ad0643f805c4be_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a621c16eef2b5c90017ad0643f805c4be_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Any hold state lives in the target. The proxy tracks none.
        /// </summary>
        public virtual void releaseIPOHold_2(byte[] a_data, out byte[] a_return_data)
        {
            service.releaseIPOHold_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of sendIPOApp_1.
        /// </summary>
        public virtual void acd336934c0c128ec1d198b4127d66e2d_1(byte[] a_data, out byte[] a_return_data)
        {
            service.acd336934c0c128ec1d198b4127d66e2d_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the application bytes unchanged.
        /// </summary>
        public virtual void sendIPOApp_1(byte[] a_data, out byte[] a_return_data)
        {
            service.sendIPOApp_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of acknowledgeIPOApp_1.
        /// </summary>
        public virtual void aa9c6a047f9fc7066f68a4add7ab889ab_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa9c6a047f9fc7066f68a4add7ab889ab_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the acknowledgement through to the held object.
        /// </summary>
        public virtual void acknowledgeIPOApp_1(byte[] a_data, out byte[] a_return_data)
        {
            service.acknowledgeIPOApp_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches isHoliday_2 below.
        /// </summary>
        public virtual void a844dab2944d37046f093fd1762779e15_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a844dab2944d37046f093fd1762779e15_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Although the name reads as a yes-or-no question, the answer comes back as bytes in
        /// a_return_data. The proxy does not turn it into a bool.
        /// </summary>
        public virtual void isHoliday_2(byte[] a_data, out byte[] a_return_data)
        {
            service.isHoliday_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches getMaxWithdrawAmounts_2 below.
        /// </summary>
        public virtual void a0ae9eaf61402c9e100ee8b7719c25da0_2(byte[] a_data, out byte[] a_return_data)
        {
            service.a0ae9eaf61402c9e100ee8b7719c25da0_2(a_data, out a_return_data);
        }
        /// <summary>
        /// Any limits are computed by the target. The proxy adds no bounds of its own.
        /// </summary>
        public virtual void getMaxWithdrawAmounts_2(byte[] a_data, out byte[] a_return_data)
        {
            service.getMaxWithdrawAmounts_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getMaxBuySell_1.
        /// </summary>
        public virtual void a6b52f0b02abcef07dadc0b759ee0a193_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a6b52f0b02abcef07dadc0b759ee0a193_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards one request and relays one reply.
        /// </summary>
        public virtual void getMaxBuySell_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getMaxBuySell_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _6 matches getMaxBuyQty_6 below.
        /// </summary>
        public virtual void a2491e524ebfa10721c0571deb0c10b10_6(byte[] a_data, out byte[] a_return_data)
        {
            service.a2491e524ebfa10721c0571deb0c10b10_6(a_data, out a_return_data);
        }
        /// <summary>
        /// The quantity is computed by the target, not here.
        /// </summary>
        public virtual void getMaxBuyQty_6(byte[] a_data, out byte[] a_return_data)
        {
            service.getMaxBuyQty_6(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _3 matches getMaxSellQty_3 below.
        /// </summary>
        public virtual void ad94a62b3f32fdfa79b098f00b3f08672_3(byte[] a_data, out byte[] a_return_data)
        {
            service.ad94a62b3f32fdfa79b098f00b3f08672_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object unchanged.
        /// </summary>
        public virtual void getMaxSellQty_3(byte[] a_data, out byte[] a_return_data)
        {
            service.getMaxSellQty_3(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _5 matches getPurchasePwr_5 below.
        /// </summary>
        public virtual void a97b2022c4b27335a4f60649ff0c105fb_5(byte[] a_data, out byte[] a_return_data)
        {
            service.a97b2022c4b27335a4f60649ff0c105fb_5(a_data, out a_return_data);
        }
        /// <summary>
        /// The proxy holds no balance data. The reply comes wholly from the target.
        /// </summary>
        public virtual void getPurchasePwr_5(byte[] a_data, out byte[] a_return_data)
        {
            service.getPurchasePwr_5(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _8 member below. The suffixes are not consecutive, and each
        /// still maps to its own member.
        /// </summary>
        public virtual void ab58a8a91609f7fcf84317b6a6858d86a_5(byte[] a_data, out byte[] a_return_data)
        {
            service.ab58a8a91609f7fcf84317b6a6858d86a_5(a_data, out a_return_data);
        }
        /// <summary>
        /// The _5 version of checkPriceSpread.
        /// </summary>
        public virtual void checkPriceSpread_5(byte[] a_data, out byte[] a_return_data)
        {
            service.checkPriceSpread_5(a_data, out a_return_data);
        }
        /// <summary>
        /// The _8 counterpart of the stem above.
        /// </summary>
        public virtual void ab58a8a91609f7fcf84317b6a6858d86a_8(byte[] a_data, out byte[] a_return_data)
        {
            service.ab58a8a91609f7fcf84317b6a6858d86a_8(a_data, out a_return_data);
        }
        /// <summary>
        /// The _8 version of checkPriceSpread. Callers using _5 never reach it through the proxy.
        /// </summary>
        public virtual void checkPriceSpread_8(byte[] a_data, out byte[] a_return_data)
        {
            service.checkPriceSpread_8(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _4 matches getPriceSpreadCount_4 below.
        /// </summary>
        public virtual void a7bbb33ad9fac58091fdb5a406242596a_4(byte[] a_data, out byte[] a_return_data)
        {
            service.a7bbb33ad9fac58091fdb5a406242596a_4(a_data, out a_return_data);
        }
        /// <summary>
        /// Any count is encoded in the reply bytes by the target.
        /// </summary>
        public virtual void getPriceSpreadCount_4(byte[] a_data, out byte[] a_return_data)
        {
            service.getPriceSpreadCount_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderById_1.
        /// </summary>
        public virtual void aaec3e15b06f6616c7b95dcd26b199f36_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aaec3e15b06f6616c7b95dcd26b199f36_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Lookup by id happens in the target. A missing id gives whatever reply or exception the
        /// target produces.
        /// </summary>
        public virtual void getOrderById_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderById_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderByNo_1.
        /// </summary>
        public virtual void a73b130e8207470b37cacf6105d808dc9_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a73b130e8207470b37cacf6105d808dc9_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Separate from getOrderById_1 above. The proxy does not fall back from one lookup to the
        /// other.
        /// </summary>
        public virtual void getOrderByNo_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderByNo_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderJournalOrders_1.
        /// </summary>
        public virtual void a17d8b09a322ef2ec49cfd68d6880fbd5_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a17d8b09a322ef2ec49cfd68d6880fbd5_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the query and relays the target's result bytes.
        /// </summary>
        public virtual void getOrderJournalOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderJournalOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Suffix _2 matches getOrderJournalOrdersHistory_2 below.
        /// </summary>
        public virtual void ac065eda4156d85847f41039fb36dbd3c_2(byte[] a_data, out byte[] a_return_data)
        {
            service.ac065eda4156d85847f41039fb36dbd3c_2(a_data, out a_return_data);
        }
        /// <summary>
        /// A separate member from getOrderJournalOrders_1. Each forwards only to its own name.
        /// </summary>
        public virtual void getOrderJournalOrdersHistory_2(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderJournalOrdersHistory_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getApprovalJournalOrders_1.
        /// </summary>
        public virtual void a51d3fff71adff61d266595e3c3d85491_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a51d3fff71adff61d266595e3c3d85491_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the query through unchanged.
        /// </summary>
        public virtual void getApprovalJournalOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getApprovalJournalOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getTradeJournalTrades_1.
        /// </summary>
        public virtual void a35827abb9d81aafddbf6dac7e935ce2a_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a35827abb9d81aafddbf6dac7e935ce2a_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The result set is built by the target.
        /// </summary>
        public virtual void getTradeJournalTrades_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getTradeJournalTrades_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderExecutions_1.
        /// </summary>
        public virtual void aebefde0ed67fb5a84aac77fe46eb1553_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aebefde0ed67fb5a84aac77fe46eb1553_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object's getOrderExecutions_1.
        /// </summary>
        public virtual void getOrderExecutions_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderExecutions_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderExecutionsDetail_1.
        /// </summary>
        public virtual void a58fff8dc9f2c0185aba58b9951ae900b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a58fff8dc9f2c0185aba58b9951ae900b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The detail form is a separate target member from getOrderExecutions_1 above.
        /// </summary>
        public virtual void getOrderExecutionsDetail_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderExecutionsDetail_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getOrderAmendments_1.
        /// </summary>
        public virtual void a389319493b43fa59956cc4ab75ec4c08_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a389319493b43fa59956cc4ab75ec4c08_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Relays the amendment query and its reply unchanged.
        /// </summary>
        public virtual void getOrderAmendments_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getOrderAmendments_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getUserManagedAE_1.
        /// </summary>
        public virtual void a218d13c2e9fdbef7c4c7118158542c2a_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a218d13c2e9fdbef7c4c7118158542c2a_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Any user scope is decided by the target from a_data.
        /// </summary>
        public virtual void getUserManagedAE_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getUserManagedAE_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getUserManagedCacc_1.
        /// </summary>
        public virtual void a48f11d2802d51e203db94a713494b21c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a48f11d2802d51e203db94a713494b21c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object. The proxy applies no user filter of its own.
        /// </summary>
        public virtual void getUserManagedCacc_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getUserManagedCacc_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getMarginCallCacc_1.
        /// </summary>
        public virtual void aeb5a05626afe44a4d7dc042bf85bf385_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aeb5a05626afe44a4d7dc042bf85bf385_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The base form, beside the _Ccy and NegBal variants below. Each variant is its own target
        /// member.
        /// </summary>
        public virtual void getMarginCallCacc_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getMarginCallCacc_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getMarginCallCacc_Ccy_1.
        /// </summary>
        public virtual void a007171f0e459510c1ced02ddece9cab3_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a007171f0e459510c1ced02ddece9cab3_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The underscore in the name is part of the member name and carries over to the target
        /// call unchanged.
        /// </summary>
        public virtual void getMarginCallCacc_Ccy_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getMarginCallCacc_Ccy_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getMarginCallCaccNegBal_1.
        /// </summary>
        public virtual void a46dfec7ba82f4080a300c723ced140df_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a46dfec7ba82f4080a300c723ced140df_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the query to the held object.
        /// </summary>
        public virtual void getMarginCallCaccNegBal_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getMarginCallCaccNegBal_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getShortsellMarginCallCacc_1.
        /// </summary>
        public virtual void a9b9441370ebff63f5b8e67a46fbe8636_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a9b9441370ebff63f5b8e67a46fbe8636_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the request through unchanged.
        /// </summary>
        public virtual void getShortsellMarginCallCacc_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getShortsellMarginCallCacc_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getAssManageJournal_1.
        /// </summary>
        public virtual void a27d1eb680e5cd85bbc8194f0537abb4b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a27d1eb680e5cd85bbc8194f0537abb4b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the target's member of the same name.
        /// </summary>
        public virtual void getAssManageJournal_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getAssManageJournal_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getPortfolioAll_1.
        /// </summary>
        public virtual void a6f645ffe42eb5e515201ef39377a999b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a6f645ffe42eb5e515201ef39377a999b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The broadest of the portfolio queries below by name. Each of them still goes to its own
        /// target member.
        /// </summary>
        public virtual void getPortfolioAll_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getPortfolioAll_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getPortfolioEquity_1.
        /// </summary>
        public virtual void aaaea2184c53734b9d050f59f12e8d4bc_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aaaea2184c53734b9d050f59f12e8d4bc_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Relays the reply unchanged.
        /// </summary>
        public virtual void getPortfolioEquity_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getPortfolioEquity_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getPortfolioFutureOption_1.
        /// </summary>
        public virtual void a07bcf27e5b62e0ef26470ce10e1df890_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a07bcf27e5b62e0ef26470ce10e1df890_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards to the held object.
        /// </summary>
        public virtual void getPortfolioFutureOption_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getPortfolioFutureOption_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCashPosition_1.
        /// </summary>
        public virtual void a252f9f80aa2239a25df31eb34df5efaf_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a252f9f80aa2239a25df31eb34df5efaf_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The position data comes wholly from the target.
        /// </summary>
        public virtual void getCashPosition_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCashPosition_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccTrades_1.
        /// </summary>
        public virtual void acb753222acb23aca82f7cdc725ccbd3b_1(byte[] a_data, out byte[] a_return_data)
        {
            service.acb753222acb23aca82f7cdc725ccbd3b_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the trade query.
        /// </summary>
        public virtual void getCaccTrades_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccTrades_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccExecutedTradesDetail_1.
        /// </summary>
        public virtual void ac4367316ed80de5d0dd28ea54143e0f1_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ac4367316ed80de5d0dd28ea54143e0f1_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the request through to its own target member.
        /// </summary>
        public virtual void getCaccExecutedTradesDetail_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccExecutedTradesDetail_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccTradesPosition_1.
        /// </summary>
        public virtual void a19e8ec9311e17a6336b54690f6c9955c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a19e8ec9311e17a6336b54690f6c9955c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards unchanged to the held object.
        /// </summary>
        public virtual void getCaccTradesPosition_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccTradesPosition_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccOtherInfo_1.
        /// </summary>
        public virtual void a2daa71311ccbd2fe53bfed2cc0dbfa7a_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a2daa71311ccbd2fe53bfed2cc0dbfa7a_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Relays whatever the target writes.
        /// </summary>
        public virtual void getCaccOtherInfo_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccOtherInfo_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccOrders_1.
        /// </summary>
        public virtual void ae422d44c49dd0ac8d1f10d322a6a4529_1(byte[] a_data, out byte[] a_return_data)
        {
            service.ae422d44c49dd0ac8d1f10d322a6a4529_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Forwards the query. Any filtering is done by the target.
        /// </summary>
        public virtual void getCaccOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getCaccOutstandOrders_1.
        /// </summary>
        public virtual void aa9847d872e788d69674e7835821a777c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa9847d872e788d69674e7835821a777c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Passes the request through unchanged.
        /// </summary>
        public virtual void getCaccOutstandOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccOutstandOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Shares its stem with the _4 member below.
        /// </summary>
        public virtual void aa6fbb9f0de19f735d3f4d6daa176c5da_1(byte[] a_data, out byte[] a_return_data)
        {
            service.aa6fbb9f0de19f735d3f4d6daa176c5da_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The _1 version of getCaccPortfolioOSOrders.
        /// </summary>
        public virtual void getCaccPortfolioOSOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccPortfolioOSOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 counterpart of the stem above.
        /// </summary>
        public virtual void aa6fbb9f0de19f735d3f4d6daa176c5da_4(byte[] a_data, out byte[] a_return_data)
        {
            service.aa6fbb9f0de19f735d3f4d6daa176c5da_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version, separate from _1, with no fallback between them.
        /// </summary>
        public virtual void getCaccPortfolioOSOrders_4(byte[] a_data, out byte[] a_return_data)
        {
            service.getCaccPortfolioOSOrders_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of cancelAllCaccOrders_1.
        /// </summary>
        public virtual void a30ef03044a386d0bc574d1a15113bf7c_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a30ef03044a386d0bc574d1a15113bf7c_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The "all" scope is applied by the target. The proxy makes one call whatever the count.
        /// </summary>
        public virtual void cancelAllCaccOrders_1(byte[] a_data, out byte[] a_return_data)
        {
            service.cancelAllCaccOrders_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The first of four members sharing this stem, with suffixes _1 to _4.
        /// </summary>
        public virtual void adc50fd2711ad38f2d19dbf88143a75b0_1(byte[] a_data, out byte[] a_return_data)
        {
            service.adc50fd2711ad38f2d19dbf88143a75b0_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The _1 version of closeAllCaccPos.
        /// </summary>
        public virtual void closeAllCaccPos_1(byte[] a_data, out byte[] a_return_data)
        {
            service.closeAllCaccPos_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The second member of the stem, suffix _2.
        /// </summary>
        public virtual void adc50fd2711ad38f2d19dbf88143a75b0_2(byte[] a_data, out byte[] a_return_data)
        {
            service.adc50fd2711ad38f2d19dbf88143a75b0_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The _2 version of closeAllCaccPos, with its own target member.
        /// </summary>
        public virtual void closeAllCaccPos_2(byte[] a_data, out byte[] a_return_data)
        {
            service.closeAllCaccPos_2(a_data, out a_return_data);
        }
        /// <summary>
        /// The third member of the stem, suffix _3.
        /// </summary>
        public virtual void adc50fd2711ad38f2d19dbf88143a75b0_3(byte[] a_data, out byte[] a_return_data)
        {
            service.adc50fd2711ad38f2d19dbf88143a75b0_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The _3 version of closeAllCaccPos.
        /// </summary>
        public virtual void closeAllCaccPos_3(byte[] a_data, out byte[] a_return_data)
        {
            service.closeAllCaccPos_3(a_data, out a_return_data);
        }
        /// <summary>
        /// The fourth member of the stem, suffix _4.
        /// </summary>
        public virtual void adc50fd2711ad38f2d19dbf88143a75b0_4(byte[] a_data, out byte[] a_return_data)
        {
            service.adc50fd2711ad38f2d19dbf88143a75b0_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The _4 version of closeAllCaccPos. Each of the four versions forwards only to its own
        /// name.
        /// </summary>
        public virtual void closeAllCaccPos_4(byte[] a_data, out byte[] a_return_data)
        {
            service.closeAllCaccPos_4(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getExternalOrderById_1.
        /// </summary>
        public virtual void a9bea3495a1e274d2cad3dee358994e08_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a9bea3495a1e274d2cad3dee358994e08_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Lookup by id is done by the target.
        /// </summary>
        public virtual void getExternalOrderById_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getExternalOrderById_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The hex-named partner of getExternalOrderByNo_1.
        /// </summary>
        public virtual void a0e19bffdbeac53bc26d6f42f23664a42_1(byte[] a_data, out byte[] a_return_data)
        {
            service.a0e19bffdbeac53bc26d6f42f23664a42_1(a_data, out a_return_data);
        }
        /// <summary>
        /// Lookup by number is done by the target. It does not fall back to getExternalOrderById_1
        /// above.
        /// </summary>
        public virtual void getExternalOrderByNo_1(byte[] a_data, out byte[] a_return_data)
        {
            service.getExternalOrderByNo_1(a_data, out a_return_data);
        }
    }
}
