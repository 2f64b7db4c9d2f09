using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;

namespace caltaVan.DataManager
{
    public partial class DataManager
    {
        /// <summary>
        /// The market-data server client the data client registers (requests and the events of
        /// the older windows: symbol search, server admin, portfolio orders); null before the
        /// services are built.
        /// </summary>
        public static MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol QuotesProtocol =>
            ServicesProvider.Services?.GetService<MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol>();
    }
}
