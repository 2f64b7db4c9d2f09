/*
 * Keeps a list of per-stock summaries, and PortfolioSummaryAmount adds up buy, sell, executed and
 * before-execution amounts across that list. Each total is tagged with a field-name constant
 * through FieldAttribute. No total is stored: every read walks stockSummaries again. That means
 * adding, removing or replacing list entries shows in the next read, but no change notification is
 * raised. The three combined totals each read their buy and sell sums, so one combined read walks
 * the list twice. The field-name constants live in the base class so that the amount and count
 * subclasses expose the same field ids.
 */
using System.Collections.Generic;
using Dapfor.Net.Data;
using obmeno.common.DapforBusinessData.Warrant;

namespace obmeno.common.DapforBusinessData.BuySellSummary
{
    /// <summary>
    /// presents a portfiolio size summary.
    /// </summary>
    public class PortfolioSummary
    {
        public const string FieldDesc = "desc";

        /// <summary>
        /// Field ids come in groups of three (buy, sell, combined) for all orders, executed orders
        /// and orders before execution; the subclasses attach them to their summing properties.
        /// </summary>
        public const string FieldTotalBuy = "total_buy";
        public const string FieldTotalSell = "total_sell";
        public const string FieldTotal = "total";

        public const string FieldExecBuy = "exec_buy";
        public const string FieldExecSell = "exec_sell";
        public const string FieldTotalExec = "total_exec";

        public const string FieldBeforeExecBuy = "before_exec_buy";
        public const string FieldBeforeExecSell = "before_exec_sell";
        public const string FieldTotalBeforeExec = "total_before_exec";

        public string ccy {get; set;}

        private string _desc;
        public string desc
        {
            get
            {
                return _desc;
            }
            set
            {
                // The equality check only skips a redundant assignment; no notification is raised
                // either way.
                if (_desc != value)
                {
                    _desc = value;
                }
            }
        }

        private List<StockSummary> _stockSummaries;
        public List<StockSummary> stockSummaries
        {
            get
            {
                return _stockSummaries;
            }
            set
            {
                if (_stockSummaries != value)
                {
                    _stockSummaries = value;
                }
            }
        }

        /// <summary>
        /// Starting with an empty list makes every total read as zero rather than throwing.
        /// Assigning null through the setter makes every total throw when read, because each total
        /// enumerates the list.
        /// </summary>
        public PortfolioSummary()
        {
            stockSummaries = new List<StockSummary>();
        }
    }

    /// <summary>
    /// base on PortfolioSummary to present the summary as order amount.
    /// </summary>
    public class PortfolioSummaryAmount : PortfolioSummary
    {
        /// <summary>
        /// Sums totalBuyAmount over all stock summaries, for example 1000 + 2500 = 3500, and
        /// returns 0 for an empty list.
        /// </summary>
        [FieldAttribute(FieldTotalBuy)]
        public decimal totalBuy
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.totalBuyAmount;
                }
                return amount;
            }
        }

        [FieldAttribute(FieldTotalSell)]
        public decimal totalSell
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.totalSellAmount;
                }
                return amount;
            }
        }

        /// <summary>
        /// Combines the two side sums, walking the list once for each: buy 3500 and sell 1200 give
        /// 4700.
        /// </summary>
        [FieldAttribute(FieldTotal)]
        public decimal total
        {
            get
            {
                return totalBuy + totalSell;
            }
        }

        /// <summary>
        /// Executed amounts come from each summary's buyExecAmount and sellExecAmount, not from the
        /// order totals above.
        /// </summary>
        [FieldAttribute(FieldExecBuy)]
        public decimal execBuy
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.buyExecAmount;
                }
                return amount;
            }
        }

        [FieldAttribute(FieldExecSell)]
        public decimal execSell
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.sellExecAmount;
                }
                return amount;
            }
        }

        [FieldAttribute(FieldTotalExec)]
        public decimal totalExec
        {
            get
            {
                return execBuy + execSell;
            }
        }

        /// <summary>
        /// Before-execution sums read beforeExecBuy and beforeExecSell from each StockSummary; the
        /// combined value at the end is their plain sum.
        /// </summary>
        [FieldAttribute(FieldBeforeExecBuy)]
        public decimal beforeExecBuy
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.beforeExecBuy;
                }
                return amount;
            }
        }


        [FieldAttribute(FieldBeforeExecSell)]
        public decimal beforeExecSell
        {
            get
            {
                decimal amount = 0;
                foreach (var stockSummary in stockSummaries)
                {
                    amount += stockSummary.beforeExecSell;
                }
                return amount;
            }
        }

        [FieldAttribute(FieldTotalBeforeExec)]
        public decimal totalBeforeExec
        {
            get
            {
                return beforeExecBuy + beforeExecSell;
            }
        }
    }
}
