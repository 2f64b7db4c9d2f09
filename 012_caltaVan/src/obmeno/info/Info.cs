/*
 * Holds serializable settings records: host addresses and ports, quote-service URLs and ports,
 * feature flags, and a preload cache that bundles the client settings with lookup and data
 * dictionaries. The server setting is kept inside the client setting as an XML string.
 * setServerSetting serializes it through lib.util.Library.toXml, and the ServerSetting getter
 * turns that string back into an object with readObjectFromXml.
 */
using System;
using System.Collections;

namespace obmeno.info
{
    [Serializable]
    public class HostInfo
    {
        public string name;
		public string serverName;
        public string lanIP;
        public string wanIP;
        public string urlWeb;
        public int servicePort;

        public string streamIP;
        public int streamPort;
    }

    [Serializable]
    public class OBMENOCommonClientSetting
    {
        public HostInfo HostInfo;

        private string serverSettingXml;        //Dont do any customization on this variable

        /// <summary>
        /// Excluded from serialization, so only serverSettingXml travels when the object is
        /// serialized.
        /// </summary>
        [NonSerialized()]
        private OBMENOCommonServerSetting _serverSetting = null;

        public void setServerSetting( OBMENOCommonServerSetting a_setting )
        {
            // Cleared before the XML is rewritten so the getter cannot hand back an object built
            // from earlier XML.
            _serverSetting = null;

            serverSettingXml = lib.util.Library.toXml( a_setting );
        }

        public OBMENOCommonServerSetting ServerSetting
        {
            get 
            {
                if( _serverSetting != null )
                    return _serverSetting;

                // When no object is held, the XML is parsed again on every read, with a new
                // OBMENOCommonServerSetting passed as the third argument to readObjectFromXml.
                return (OBMENOCommonServerSetting)lib.util.Library.readObjectFromXml( serverSettingXml, typeof(OBMENOCommonServerSetting) , new OBMENOCommonServerSetting() ); 
            }
        }
    }

	[Serializable]
	public class OBMENOCommonServerSetting
	{
		public string UrlRTQuotes;
		public string UrlRTQuotesAAStock;
		public string UrlRTQuotesAAStockSnapshot;
		public string UrlRTQuotesFinet;
		public string UrlRTQuotesFinet_800_600;
        public string UrlFinetNewsRegistration;
		public string UrlRTQuotesQuotePower;
		public string UrlRTQuotesETNet;
        public string UrlRTQuotesDBPower;

		public string PriceQuoteLoginTokenKey;

		public string TradingHourRealTimePQ;

		public bool WebEncryption;
		public bool WebDynamicEncryptionKey;

        public int PortQuoteDistribution;
        public int PortMarketDepthQuote;
        public string IPQuoteDistribution;
        public string IPMarketDepthQuote;
    }

    [Serializable]
    public class OBMENOClientSetting
    {
        public OBMENOSystemFeature OBMENOSystemFeature;
        public lib.info.SystemFeature SystemFeature;
    }   

    [Serializable]
    public class OBMENOStationPreloadCache
    {
        public OBMENOClientSetting clientSetting;
        public OBMENOCommonClientSetting commonClientSetting;
        public IDictionary lookupSql;
        public IDictionary lookupCache;
        public IDictionary dataCache;
    }
}
