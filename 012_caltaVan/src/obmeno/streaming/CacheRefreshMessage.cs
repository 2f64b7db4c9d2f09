/*
 * Carries a site, a cache type and a cache id that tell a receiver which cache to refresh. The
 * site is fixed at construction and can only be read afterwards.
 */
namespace obmeno.streaming
{
	using lib.streaming;

    /// <summary>
    /// used by server to inform the client to refresh its cache
    /// </summary>
    [System.Serializable]
	public class CacheRefreshMessage : lib.streaming.StreamingMessage
	{
		#region instance member
        public string cacheType;
        public string cacheId;
		private string _siteId;
		#endregion

		#region constructor/destructor
		public CacheRefreshMessage(string a_site, string a_cache_type, string a_cache_id)
		{
			// The site goes into a private field that has only a getter, while the type and the id
			// stay public and writable.
			_siteId = a_site;
            this.cacheType = a_cache_type;
            this.cacheId = a_cache_id;
		}
		#endregion

		#region public property
		public string siteId
		{
			get
			{
				return _siteId;
			}
		}
		#endregion
	}
}
