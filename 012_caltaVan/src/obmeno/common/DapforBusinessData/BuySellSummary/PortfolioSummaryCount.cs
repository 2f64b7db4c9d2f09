/*
 * Count-based twin of PortfolioSummaryAmount. It uses the same inherited field ids, but each
 * property is an int that adds up per-stock order counts from stockSummaries on every read.
 * Because the field ids match the amount class, the two expose identically named fields, one
 * holding amounts and one holding counts. Nothing is cached and no change notification is raised.
 * An empty list yields zero everywhere, and a null list makes every property throw.
 */
using Dapfor.Net.Data;

namespace obmeno.common.DapforBusinessData.BuySellSummary
{
    /// <summary>
    /// base on PortfolioSummary to present the summary as order count.
    /// </summary>
    public class PortfolioSummaryCount : PortfolioSummary
    {
        [FieldAttribute(FieldTotalBuy)]
        public int totalBuy
        {
            get
            {
                // Adds totalBuyCount across all stocks in int arithmetic; in an unchecked context
                // a sum past int.MaxValue wraps to a negative number.
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.totalBuyCount;
                }
                return count;
            }
        }

        [FieldAttribute(FieldTotalSell)]
        public int totalSell
        {
            get
            {
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.totalSellCount;
                }
                return count;
            }
        }

        /// <summary>
        /// Reads both side counts, each walking the list: 3 buy orders and 2 sell orders give 5.
        /// </summary>
        [FieldAttribute(FieldTotal)]
        public int total
        {
            get
            {
                return totalBuy + totalSell;
            }
        }

        /// <summary>
        /// Executed counts read buyExecCount and sellExecCount, kept separate from the order counts
        /// above.
        /// </summary>
        [FieldAttribute(FieldExecBuy)]
        public int execBuy
        {
            get
            {
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.buyExecCount;
                }
                return count;
            }
        }

        [FieldAttribute(FieldExecSell)]
        public int execSell
        {
            get
            {
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.sellExecCount;
                }
                return count;
            }
        }

        [FieldAttribute(FieldTotalExec)]
        public int totalExec
        {
            get
            {
                return execBuy + execSell;
            }
        }

        /// <summary>
        /// Before-execution counts read beforeExecBuyCount and beforeExecSellCount; the combined
        /// property below adds the two.
        /// </summary>
        [FieldAttribute(FieldBeforeExecBuy)]
        public int beforeExecBuy
        {
            get
            {
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.beforeExecBuyCount;
                }
                return count;
            }
        }


        [FieldAttribute(FieldBeforeExecSell)]
        public int beforeExecSell
        {
            get
            {
                int count = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    count += stockSummary.beforeExecSellCount;
                }
                return count;
            }
        }

        [FieldAttribute(FieldTotalBeforeExec)]
        public int totalBeforeExec
        {
            get
            {
                return beforeExecBuy + beforeExecSell;
            }
        }
    }

}
