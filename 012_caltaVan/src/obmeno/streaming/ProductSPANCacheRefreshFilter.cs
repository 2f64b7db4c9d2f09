/*
 * A streaming filter that registers for CacheRefreshMessage and passes only those whose cacheType
 * is exactly "SPAN" or "CodeTable".
 */
using System;

using lib.streaming;

namespace obmeno.streaming
{
	[Serializable]
	public class ProductSPANCacheRefreshFilter : StreamingFilter
	{
		public ProductSPANCacheRefreshFilter()
		{
			this.addBroadcastType(typeof(CacheRefreshMessage));
		}

		public override bool filter(StreamingMessage a_obj)
		{
			CacheRefreshMessage m = a_obj as CacheRefreshMessage;
			return m != null && (m.cacheType == "SPAN" || m.cacheType == "CodeTable");
		}
	}
}
