/*
 * Serializable order id, number and status for a client order.
 */
using System;

namespace obmeno.order
{
    [Serializable]
    public class ClOrderReturnInfo
    {
        public string cacc_order_id;
        public string cacc_order_no;
        public string order_status;
    }
}
