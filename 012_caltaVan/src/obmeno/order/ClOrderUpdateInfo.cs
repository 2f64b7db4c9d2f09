/*
 * Serializable set of changes to an existing client order, found by cacc_order_id. It covers type,
 * price, quantity, assigned user, reference and remark fields.
 */
using System;

namespace obmeno.order
{
    [Serializable]
    public class ClOrderUpdateInfo
    {
        public string cacc_order_id;
        public string cacc_ref1;
        public string cacc_ref2;
        public string cacc_ref3;
        public string cacc_ref4;
        public string order_type;
        public string remark;
        public string remark1;
        public string remark2;
        public string remark3;
        public string remark4;
        public string fix_order_remark;
        public string assigned_user;
        public decimal price;
        public decimal qty;
        /// <summary>
        /// Starts true unless the caller clears it.
        /// </summary>
        public bool boardcast = true;
    }
}
