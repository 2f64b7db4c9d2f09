/*
 * Carries one entry of a short locate list: symbol, account, requested and located shares, price,
 * FIX status, locate type and free text. ItemType tells a credit from a locate by the sign of
 * LocateShares, ParseLocateError turns the code at the start of Text into LocateError, and
 * ToString lists every property for logs. Several members are marked Obsolete but are still kept
 * and printed.
 */
using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.Models.Accounts.Types
{
    public class LocatesShortList : IShortLocateEx
    {
        public DateTime CreatedDateDT { get; set; }
        public DateTime UpdatedDateDT { get; set; }
        public string Symbol { get; set; }
        [Obsolete]
        public uint RequestID { get; set; }
        [Obsolete]
        public long ShortListID { get; set; }
        [Obsolete]
        public long BranchID { get; set; }
        [Obsolete]
        public long AccountID { get; set; }
        public string Account { get; set; }
        public int Shares { get; set; }
        [Obsolete]
        public string ActionType { get; set; }
        public FixOrderStatus LocateStatus { get; set; }
        public double LocatePrice { get; set; }
        /// <summary>
        /// A negative value marks a credit, and ItemType depends on this sign.
        /// </summary>
        public int LocateShares { get; set; }
        public string QuoteReqID { get; set; }
        [Obsolete]
        public int FirmID { get; set; }
        public LocateType LocateType { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Only ParseLocateError sets it; until then it holds the enum's zero value.
        /// </summary>
        public LocateErrorType LocateError { get; set; }
        [Obsolete]
        public byte Instructions { get; set; }
        [Obsolete]
        public string ExtrasProp { get; set; }
        public bool PreBorrow { get; set; }

        /// <summary>
        /// Computed on each read: LocateShares of -100 gives Credit, while 0 or 250 gives Locate.
        /// </summary>
        public LocateCreditEnum ItemType
        { // 2014APR14  This is apparently how we find out.
            get { return (this.LocateShares < 0) ? LocateCreditEnum.Credit : LocateCreditEnum.Locate; }
        }

        /// <summary>
        /// Sets LocateError from the two-character code at the start of Text when that code parses
        /// as an integer. Null or empty Text, or a code that does not parse, leaves LocateError
        /// unchanged. Text shorter than the cut makes Substring throw.
        /// </summary>
        public void ParseLocateError()
        {
            string s = this.Text;
            if (!string.IsNullOrEmpty(s))
            {
                if (s.StartsWith("R"))
                { // 2012SEP05: Support 'Review' errors for short list
                    // R06 maps to 04. Other R codes take the two characters after the R, so R12
                    // gives 12, and text without an R takes its first two characters, so "07 Hard"
                    // gives 7.
                    if (s.StartsWith("R06"))
                        s = "04";
                    else
                        s = s.Substring(1, 2).Trim();
                }
                else
                    s = s.Substring(0, 2).Trim();

                int ordinalValue;
                // The parsed number is cast without any check that it names a defined
                // LocateErrorType member.
                if (int.TryParse(s, out ordinalValue))
                    this.LocateError = (LocateErrorType)ordinalValue;
            }
        }

        /// <summary>
        /// Prints every property as Name:Value pairs joined by commas, including the Obsolete ones
        /// and the computed ItemType.
        /// </summary>
        public override string ToString()
        {
            return ($"{nameof(this.CreatedDateDT)}:{this.CreatedDateDT}, "
                    + $"{nameof(this.UpdatedDateDT)}:{this.UpdatedDateDT}, "
                    + $"{nameof(this.Symbol)}:{this.Symbol}, "
                    + $"{nameof(this.RequestID)}:{this.RequestID}, "
                    + $"{nameof(this.ShortListID)}:{this.ShortListID}, "
                    + $"{nameof(this.QuoteReqID)}:{this.QuoteReqID}, "
                    + $"{nameof(this.BranchID)}:{this.BranchID}, "
                    + $"{nameof(this.AccountID)}:{this.AccountID}, "
                    + $"{nameof(this.Account)}:{this.Account}, "
                    + $"{nameof(this.Shares)}:{this.Shares}, "
                    + $"{nameof(this.ActionType)}:{this.ActionType}, "
                    + $"{nameof(this.LocateStatus)}:{this.LocateStatus}, "
                    + $"{nameof(this.LocatePrice)}:{this.LocatePrice}, "
                    + $"{nameof(this.LocateShares)}:{this.LocateShares}, "
                    + $"{nameof(this.FirmID)}:{this.FirmID}, "
                    + $"{nameof(this.LocateType)}:{this.LocateType}, "
                    + $"{nameof(this.Text)}:{this.Text}, "
                    + $"{nameof(this.LocateError)}:{this.LocateError}, "
                    + $"{nameof(this.Instructions)}:{this.Instructions}, "
                    + $"{nameof(this.ItemType)}:{this.ItemType}, "
                    + $"{nameof(this.ExtrasProp)}:{this.ExtrasProp}, "
                    + $"{nameof(this.PreBorrow)}:{this.PreBorrow}");
        }
    }
} // end namespace
