/*
 * Holds the portfolio form's timing state, four stopwatches and a last-output time, all static so
 * every instance shares them, plus a callback delegate type.
 */
using caltaVan.Forms;
using System;
using System.Diagnostics;
using RalvoLio.Models.OldFixXml;

namespace caltaVan.Portfolio
{
    public partial class PortfolioForm : PreCreatedLayoutForm
    {
        private static readonly Stopwatch Timing = new Stopwatch();
        private static readonly Stopwatch QueueTiming = new Stopwatch();
        private static readonly Stopwatch PnlCalcTiming = new Stopwatch();
        private static readonly Stopwatch LabelTiming = new Stopwatch();
        /// <summary>
        /// Set in UTC when the class is first initialized.
        /// </summary>
        private static DateTime LastTimingOutput = DateTime.UtcNow;

        private delegate void PopulateAccountsListStatusCallBack(AccountList accountList);
    }
}
