/*
 * Groups exchange codes into named sets that match the exchange switches in the filter settings,
 * plus a combined All list. All holds the groups in declaration order with duplicates removed.
 */
using System.Linq;

namespace caltaVan.UI.HiLowTicker
{
    public static class HiLowTickerExchangeGroups
    {
        /// <summary>
        /// Each getter returns one shared array instance, so a change to an element made by any
        /// caller is seen by every other caller.
        /// </summary>
        public static string[] Nyse { get; } = { "NYSE", "NTRF" };
        public static string[] Amex { get; } = { "AMEX", "PACF", "CINC", "PHIL", "BOST", "CHIC", "MIAX" };
        public static string[] Nasdaq { get; } = { "NQNM", "NQSC", "NQEX", "NQBX", "NQAG", "NQNX" };
        public static string[] Otc { get; } = { "NQBB", "NQPK", "PINK" };
        public static string[] Bats { get; } = { "BATS", "BATY", "EDGX", "EDGA" };
        public static string[] Ise { get; } = { "ISEX" };

        /// <summary>
        /// Built once at static initialization. Static initializers run in textual order, so the
        /// six groups above are already filled in. Later changes to group elements are not
        /// reflected here.
        /// </summary>
        public static string[] All { get; } =
            Nyse.Concat(Amex)
                .Concat(Nasdaq)
                .Concat(Otc)
                .Concat(Bats)
                .Concat(Ise)
                .Distinct()
                .ToArray();
    }
}
