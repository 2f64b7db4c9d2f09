/*
 * Holds the set of product ids one consumer wants quotes for, and turns a connector's callbacks
 * into MessageReceived, Disconnected and Reconnected events. Setting quoteConnector detaches this
 * receiver from the previous connector and attaches it to the new one. Registering ids either
 * replays a cloned cached quote through the connector or asks the connector to subscribe.
 * Unregistering asks the connector to refresh its filter. The registered set is guarded by
 * lock(this) and is handed out only as a copy, and the three public WaitCallback fields are how
 * the connector calls back into the on* handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace obmeno.pricefeed
{
    public class PriceQuoteReceiver : Component
	{
		private System.ComponentModel.Container components = null;

        public event PriceQuoteReceiverEventHandler MessageReceived;
        public event PriceQuoteReceiverEventHandler Disconnected;
        public event PriceQuoteReceiverEventHandler Reconnected;
        private PriceQuoteConnector p_quoteConnector;
        public WaitCallback funcOnMsgReceived;
        public WaitCallback funcOnDisconnected;
        public WaitCallback funcOnReconnected;

        /// <summary>
        /// Used as a set: keys are product ids and every value is null.
        /// </summary>
        private IDictionary registeredProducts = new Hashtable();
        /// <summary>
        /// Passed to the connector's removePriceQuoteReceiver when this receiver is detached by the
        /// quoteConnector setter.
        /// </summary>
        private bool _autoRefreshFilterWhenRemove = true;

        public PriceQuoteReceiver(System.ComponentModel.IContainer container)
		{
            container.Add(this);
            this.InitializeComponent();
            init();
		}

        public PriceQuoteReceiver()
        {
            this.InitializeComponent();
            init();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( this.components != null )
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
            debugOut("dispose price quote receiver");
            // Assigning null goes through the setter, so disposal also removes this receiver from
            // its connector.
            quoteConnector = null;
        }

        private void init()
        {
            // The delegates are built once so the connector can invoke them through
            // invokeReceiverDelegate, passing the quote as the state object.
            funcOnMsgReceived = new WaitCallback(this.onMessageReceived);
            funcOnDisconnected = new WaitCallback(this.onDisconnected);
            funcOnReconnected = new WaitCallback(this.onReconnected);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            lib.util.Library.debugOut(this, a_msg, a_param);
        }

        public void onReconnected(object a_state)
        {
            if (this.Reconnected != null)
            {
                try
                {
                    this.Reconnected(this, new PriceQuoteReceiverEventArgs(null));
                }
                catch (Exception ex)
                {
                    lib.util.Library.errHandle(this, ex);
                }
            }
        }

        public void onDisconnected(object a_state)
        {
            if (this.Disconnected != null)
            {
                try
                {
                    this.Disconnected(this, new PriceQuoteReceiverEventArgs(null));
                }
                catch (Exception ex)
                {
                    lib.util.Library.errHandle(this, ex);
                }
            }
        }

        public void onMessageReceived(object a_state)
        {
            if (this.MessageReceived != null)
            {
                try
                {
                    // The state must be a PriceQuoteData or null; a wrong type throws inside the
                    // try and goes to errHandle like any handler exception.
                    this.MessageReceived(this, new PriceQuoteReceiverEventArgs((PriceQuoteData)a_state));
                }
                catch (Exception ex)
                {
                    lib.util.Library.errHandle(this, ex);
                }
            }
        }

        [DefaultValue(null)]
        public PriceQuoteConnector quoteConnector
        {
            set
            {
                // Reassigning the same connector does nothing, so a receiver is never added twice
                // to one connector.
                if (p_quoteConnector != value)
                {
                    if (p_quoteConnector != null)
                    {
                        p_quoteConnector.removePriceQuoteReceiver(this, autoRefreshFilterWhenRemove);
                    }
                    p_quoteConnector = value;
                    if (p_quoteConnector != null)
                    {
                        p_quoteConnector.addPriceQuoteReceiver(this);
                    }
                }
            }
            get
            {
                return p_quoteConnector;
            }
        }

        [DefaultValue(true)]
        public bool autoRefreshFilterWhenRemove
        {
            set
            {
                _autoRefreshFilterWhenRemove = value;
            }
            get
            {
                return _autoRefreshFilterWhenRemove;
            }
        }

        private string toProductId(string a_exchange, string a_product_code)
        {
            // The id is the exchange, a colon, then the code as formatted by OBMENOInfo for that
            // exchange.
            return a_exchange + ":" + info.OBMENOInfo.formatProductCode(a_exchange, a_product_code);
        }

        public void registerProductId(params string[] a_product_ids)
        {
            // Only the local set is updated under the lock; the calls to the connector below run
            // outside it.
            lock (this)
            {
                foreach (string product_id in a_product_ids)
                {
                    registeredProducts[product_id] = null;
                }
            }
            if (!lib.util.Library.isEmpty(quoteConnector))
            {
                List<string> product_id_list = new List<string>();
                foreach (string product_id in a_product_ids)
                {
                    // When the connector caches quotes and already has the product, the cached
                    // quote is cloned and delivered at once, so this receiver does not share the
                    // connector's cached instance. If that cache entry is null, nothing is
                    // delivered and the id is not sent for subscription either. All other ids are
                    // collected for registerProduct.
                    if (quoteConnector.maxPriceQuoteDataCacheSize > 0 && quoteConnector.isProductRegistered(product_id))
                    {
                        PriceQuoteData pqdata = quoteConnector.getPriceQuoteDataCache(product_id);
                        if (pqdata != null)
                        {
                            pqdata = (PriceQuoteData)lib.util.Library.cloneObject(pqdata);
                            quoteConnector.invokeReceiverDelegate(funcOnMsgReceived, pqdata);
                        }
                    }
                    else
                    {
                        product_id_list.Add(product_id);
                    }
                }
                // The array may be empty when every id was served from the cache.
                quoteConnector.registerProduct(product_id_list.ToArray());
            }
        }

        public void registerProductCode(string a_exchange, string a_product_code)
        {
            string product_id = toProductId(a_exchange, a_product_code);
            registerProductId(product_id);
        }

        public void unregisterProductId(params string[] a_product_ids)
        {
            lock (this)
            {
                foreach (string product_id in a_product_ids)
                {
                    registeredProducts.Remove(product_id);
                }
            }
            // When a connector is attached, the refresh drops subscriptions no other receiver
            // still needs.
            if (quoteConnector != null)
            {
                quoteConnector.refreshReceiverFilter();
            }
        }

        public void unregisterProductCode(string a_exchange, string a_product_code)
        {
            string product_id = toProductId(a_exchange, a_product_code);
            unregisterProductId(product_id);
        }

        public void unregisterAllProducts()
        {
            unregisterAllProducts(true);
        }

        public void unregisterAllProducts(bool a_refresh_filter)
        {
            lock (this)
            {
                registeredProducts.Clear();
            }
            // With a_refresh_filter false, the connector keeps its current subscriptions until
            // something else refreshes its filter.
            if (a_refresh_filter && quoteConnector != null)
            {
                quoteConnector.refreshReceiverFilter();
            }
        }

        public IDictionary getRegisteredProducts()
        {
            lock (this)
            {
                // Returns a copy so callers can enumerate it without holding the lock; changes to
                // the copy do not affect this receiver.
                return new Hashtable(registeredProducts);
            }
        }
    }

    public class PriceQuoteReceiverEventArgs : EventArgs
    {
        /// <summary>
        /// Null for connect and disconnect events; set only for received messages.
        /// </summary>
        public PriceQuoteData data = null;

        public PriceQuoteReceiverEventArgs(PriceQuoteData a_data)
        {
            data = a_data;
        }
    }
}
