/*
 * Wraps an order data set so it can be streamed, and hands it back typed as DSOrders on the
 * receiving side. The constructor stores the set either wrapped for fast serialization or as it
 * is, and dsOrder unwraps it the same way on first read. The typed result is cached in a
 * non-serialized field, so each deserialized instance rebuilds it once. Both sides must share the
 * same fast serialization setting, because the getter casts according to it.
 */
namespace obmeno.streaming
{
    using lib.data;
    using lib.streaming;
    using lib.util;
    using lib.info;
    using obmeno.order;
    using System.Data;
    using lib.fastSerialization;

    /// <summary>
    /// A streaming message represents change of order
    /// </summary>
    [System.Serializable]
    public class ExternalOrderJournalMessage : lib.streaming.StreamingMessage
    {
        #region instance members
        /// <summary>
        /// Typed as object because it holds either a WrappedDataSet or the DSOrders itself.
        /// </summary>
        private object _dsOrder;
        /// <summary>
        /// Not serialized, so it is null after deserialization until dsOrder is read.
        /// </summary>
        [System.NonSerialized()]
        private obmeno.order.DSOrders tempDsOrder = null;
        #endregion

        #region properties
        public obmeno.order.DSOrders dsOrder
        {
            get
            {
                if (this.tempDsOrder == null)
                {
                    DataSet dataSet = null;

                    if (AppInfo.isFastSerialization)
                    {
                        dataSet = ((WrappedDataSet)_dsOrder).DataSet;
                    }
                    else
                    {
                        dataSet = (DataSet)_dsOrder;
                    }
                    // If the unwrapped set is not the typed class, its contents are merged into a
                    // new DSOrders, and AcceptChanges leaves the merged rows Unchanged.
                    if (dataSet is obmeno.order.DSOrders)
                    {
                        this.tempDsOrder = (obmeno.order.DSOrders)dataSet;
                    }
                    else
                    {
                        obmeno.order.DSOrders order = new obmeno.order.DSOrders();
                        order.Merge(dataSet);
                        order.AcceptChanges();
                        this.tempDsOrder = order;
                    }
                }
                return this.tempDsOrder;
            }
        }
        #endregion

        #region constructor/destructor
        public ExternalOrderJournalMessage(obmeno.order.DSOrders a_order)
        {
            if (AppInfo.isFastSerialization)
            {
                _dsOrder = new WrappedDataSet(a_order);
            }
            else
            {
                _dsOrder = a_order;
            }
        }
        #endregion
    }
}
