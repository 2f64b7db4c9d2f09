/*
 * Hands the two market news calls straight to a host object given at construction and returns its
 * DataTable or string unchanged; connectServerService does nothing because no connection is made
 * here.
 */
using System.Data;

using INSTANT.Library.Security;
using lib.remote;
using lib.service;
using lib.util;

namespace lib.proxy
{
    public class MarketNewsServiceBridgeImpl : obmeno.pricefeed.IMarketNewsService, IService
    {
        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }
        private obmeno.pricefeed.IMarketNewsService host;
        public MarketNewsServiceBridgeImpl(object a_host)
        {
            // A host that does not implement IMarketNewsService throws InvalidCastException here
            // rather than at first use.
            this.host = (obmeno.pricefeed.IMarketNewsService)a_host;
        }
        #region IService members
        public void connectServerService() { }
        #endregion
        #region IMarketNewsService members
        public virtual DataTable getTodayNews() { return this.host.getTodayNews(); }
        public virtual string getNewsDetail( string a_news_id ) { return this.host.getNewsDetail( a_news_id ); }
        #endregion
    }
}
