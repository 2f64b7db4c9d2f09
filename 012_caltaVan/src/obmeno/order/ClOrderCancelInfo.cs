/*
 * Serializable request to cancel a client order, named by cacc_order_id and its reference fields,
 * with the action code defaulting to Cancel.
 */
using System;

namespace obmeno.order
{
    [Serializable]
    public class ClOrderCancelInfo
    {
        public string cacc_order_id;
        public string cacc_ref1;
        public string cacc_ref2;
        public string cacc_ref3;
        public string cacc_ref4;
        public string fix_order_remark;
        public string order_action_code = OrderActionCode.Cancel;
    }
}
