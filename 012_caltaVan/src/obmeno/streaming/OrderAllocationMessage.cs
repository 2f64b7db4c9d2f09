/*
 * Carries an order allocation data set. The order property reads and replaces the stored DSOrders,
 * which is kept as given, with no wrapping for fast serialization.
 */
using lib.streaming;
using obmeno.order;
using System;

namespace obmeno.streaming
{
    [Serializable]
    public class OrderAllocationMessage : lib.streaming.StreamingMessage
    {
        #region instance member
        /// <summary>
        /// Set by the constructor and replaceable through order.
        /// </summary>
        private DSOrders l_order;
        #endregion

        #region constructor/destructor
        public OrderAllocationMessage(DSOrders a_order)
        {
            l_order = a_order;
        }
        #endregion

        #region public property
        public DSOrders order
        {
            get
            {
                return l_order;
            }
            set
            {
                l_order = value;
            }
        }
        #endregion
    }
}
