/*
 * Subscribes to order allocation messages and accepts every message, with no check per order or
 * per account.
 */
namespace obmeno.streaming
{
    using lib.streaming;
    using lib.service;
    using obmeno.cache;
    using lib.util;
    using System;
    using obmeno.info;

    [Serializable]
    public class OrderAllocationMessageFilter : lib.streaming.StreamingFilter
    {
        public OrderAllocationMessageFilter()
        {
            base.addBroadcastType(typeof(OrderAllocationMessage));
        }

        public override bool filter(StreamingMessage a_obj)
        {

            return true;
        }
    }
}
