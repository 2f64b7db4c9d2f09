/*
 * Holds one instrument's quote and trade snapshot for the complex options form. It covers
 * identity, bid/ask/last prices and sizes, volume, session open/close/high/low, VWAP figures,
 * change values and display colors, all as public mutable fields with no logic of their own.
 */
namespace caltaVan.UI.ComplexOptionsNew.Entities
{
    using System;
    using System.Drawing;
    public class ComplexOptionsFormDataManagerNew
    {
        public long Code = -1;
        public string Symbol = "";
        public string Description = "";
        public double BidPr = 0;
        public double AskPr = 0;
        public double LastPr = 0;
        public long BidSz = 0;
        public long AskSz = 0;
        public long LastSz = 0;
        public long Volume = 0;
        public double Open = 0;
        public double Close = 0;
        public double High = 0;
        public double Low = 0;
        public double VWAPDF = 0;
        public double VWAPDFSum = 0;
        /// <summary>
        /// Color fields are struct-typed, so they hold Color.Empty until something assigns them.
        /// </summary>
        public Color BidPrColor;

        public Color PercentageChangedColor;
        public double Changed;
        public double PercentageChanged;

        /// <summary>
        /// Starts at the Unix epoch, with DateTimeKind left unspecified.
        /// </summary>
        public DateTime BaseTime = new DateTime(1970, 1, 1, 0, 0, 0);

        public bool lastTradeChanged;
    }

}
