/*
 * Forwards trading-engine calls to a second ClTradingEngineProxy instance that is looked up by
 * service name. Each call takes a byte array in and gives a byte array out. setSecureServiceImpl
 * must run first: it fetches that instance from lib.service.ObjectRepository and stores it in the
 * service field, which every forwarding method reads. The forwarding methods add no checks,
 * decoding or logging of their own: a_data passes through untouched and a_return_data is whatever
 * the target assigns. Because the methods are virtual, a subclass can intercept a single call
 * while the rest still pass straight through.
 */
using lib.util;
using lib.remote;

namespace lib.proxy {
    public class ClTradingEngineProxy: AbstractServiceImpl
    {
        /// <summary>
        /// Target of every forwarding call. It stays null until setSecureServiceImpl runs, so a
        /// call made before then throws NullReferenceException.
        /// </summary>
        private ClTradingEngineProxy service;

        /// <summary>
        /// Passes this instance as the first argument to Library.debugOut, ahead of the message and
        /// its parameters.
        /// </summary>
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Calling this again replaces the target, so later calls go to the newly looked-up
        /// instance.
        /// </summary>
        public override void setSecureServiceImpl(string a_service_name)
        {
            // The cast throws InvalidCastException if the repository returns an object that is
            // neither a ClTradingEngineProxy nor a subclass of it. A null result passes the cast
            // and leaves service null.
            this.service = (ClTradingEngineProxy)(lib.service.ObjectRepository.getServerSecureService(a_service_name));
        }

        /// <summary>
        /// Each method below follows this pattern: the method of the same name on the target gets
        /// a_data as is, and its out value comes back as a_return_data. An exception thrown by the
        /// target reaches the caller unchanged.
        /// </summary>
        public virtual void ade7e03003725f2f09b6aa1d4503b27c9_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.ade7e03003725f2f09b6aa1d4503b27c9_1(a_data, out a_return_data);
        }
        public virtual void placeClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.placeClOrder_1(a_data, out a_return_data);
        }
        public virtual void a50d7f21a7e4c62fefca7840567340ed3_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a50d7f21a7e4c62fefca7840567340ed3_1(a_data, out a_return_data);
        }
        public virtual void updateClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.updateClOrder_1(a_data, out a_return_data);
        }
        public virtual void afccd1be8e4ba80f819a1db39de52e362_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.afccd1be8e4ba80f819a1db39de52e362_1(a_data, out a_return_data);
        }
        public virtual void cancelClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.cancelClOrder_1(a_data, out a_return_data);
        }
        public virtual void a22feee63bf0dd9e303ef8eb1a249fa9d_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a22feee63bf0dd9e303ef8eb1a249fa9d_1(a_data, out a_return_data);
        }
        public virtual void cancelSentClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.cancelSentClOrder_1(a_data, out a_return_data);
        }
        public virtual void a312e6704d63a5d6928a8a5c185362bd8_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a312e6704d63a5d6928a8a5c185362bd8_1(a_data, out a_return_data);
        }
        public virtual void getClOrderById_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.getClOrderById_1(a_data, out a_return_data);
        }
        public virtual void a9383fdb4e7c571656c965910573bee49_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a9383fdb4e7c571656c965910573bee49_1(a_data, out a_return_data);
        }
        public virtual void acknowledgeClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.acknowledgeClOrder_1(a_data, out a_return_data);
        }
        public virtual void aa428bd9a3abd71fe6d8cc6c9f92b8954_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.aa428bd9a3abd71fe6d8cc6c9f92b8954_1(a_data, out a_return_data);
        }
        public virtual void acceptClOrderCR_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.acceptClOrderCR_1(a_data, out a_return_data);
        }
        public virtual void ac9e3fcde99ac369dc047772fb315ddc6_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.ac9e3fcde99ac369dc047772fb315ddc6_1(a_data, out a_return_data);
        }
        public virtual void acceptClOrder_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.acceptClOrder_1(a_data, out a_return_data);
        }
        public virtual void a31ed073e11e7bdd1bf744daa421d84b3_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a31ed073e11e7bdd1bf744daa421d84b3_1(a_data, out a_return_data);
        }
        public virtual void rejectClOrderCR_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.rejectClOrderCR_1(a_data, out a_return_data);
        }
        public virtual void a0f5f39cac8d5c657d9b5abe6fe50f472_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a0f5f39cac8d5c657d9b5abe6fe50f472_1(a_data, out a_return_data);
        }
        public virtual void requestBroadcast_1(byte[] a_data, out byte[] a_return_data)
        {
            this.service.requestBroadcast_1(a_data, out a_return_data);
        }
        /// <summary>
        /// The methods from here on carry the suffix _2 instead of _1, but they forward in the same
        /// way.
        /// </summary>
        public virtual void a5b3b33f01407d53473d5d25feedb95cd_2(byte[] a_data, out byte[] a_return_data)
        {
            this.service.a5b3b33f01407d53473d5d25feedb95cd_2(a_data, out a_return_data);
        }
        public virtual void setAlgoTrading_2(byte[] a_data, out byte[] a_return_data)
        {
            this.service.setAlgoTrading_2(a_data, out a_return_data);
        }
    }
}
