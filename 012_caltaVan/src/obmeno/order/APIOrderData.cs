using System;
using lib.util;
using Newtonsoft.Json;

namespace obmeno.order
{
    /// <summary>The API order remark column of an order: JSON with the remark fields.</summary>
    [Serializable]
    public class APIOrderData
    {
        public APIOrderRemark api_order_remark;

        /// <summary>An empty column gives null.</summary>
        public static APIOrderData create(string a_json)
        {
            return Library.isEmpty(a_json) ? null : JsonConvert.DeserializeObject<APIOrderData>(a_json);
        }
    }

    [Serializable]
    public class APIOrderRemark
    {
        public decimal? last_order_price;
        public string extended_trading;
    }
}
