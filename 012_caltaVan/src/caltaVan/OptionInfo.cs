using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils;
using System.Text.RegularExpressions;
using System.Globalization;

namespace caltaVan.Option
{
    public class OptionInfo
    {
        public String s_OptionLeadingChar = "";
        /// <summary>
        /// Nothing in getInfoOnSymbol sets this property.
        /// </summary>
        public uint SymbolCode { get; set; }
        public String s_OptionSymbol = "";
        public String s_RootSymbol = "";
        public String s_PutCall = "";
        public DateTime t_Expiration;
        public double d_StrikePrice;

        /// <summary>
        /// For a chart window opened with this: its chart keeps the range asked for even where it
        /// ends before the last bar.
        /// </summary>
        public bool IgnoreRangeEndDifference { get; set; }
        
        /// <summary>
        /// The dictionaries store the month ratio and its month code
        /// </summary>
        public Dictionary<String,String> Call_ExpirationMonthCodes = new Dictionary<string,string>();
        /// <summary>
        /// Call and put months use separate letter ranges, A to L and M to X, so the month letter
        /// also shows whether the option is a call or a put.
        /// </summary>
        public Dictionary<String, String> Put_ExpirationMonthCodes = new Dictionary<string, string>();
        
        /// <summary>
        /// Initialize the Option month codes for the call and put options
        /// 
        /// Ex: If the date form is September 2007 and if its a call option then the code for September is I 
        ///     If the date form is September 2007 and if its a put option then the code for September is U 
        /// </summary>
        private void initCallPutExpMonthCodes()
        {
            Call_ExpirationMonthCodes.Add("A","01");
            Call_ExpirationMonthCodes.Add("B","02");
            Call_ExpirationMonthCodes.Add("C","03");
            Call_ExpirationMonthCodes.Add("D","04");
            Call_ExpirationMonthCodes.Add("E","05");
            Call_ExpirationMonthCodes.Add("F","06");
            Call_ExpirationMonthCodes.Add("G", "07");
            Call_ExpirationMonthCodes.Add("H","08");
            Call_ExpirationMonthCodes.Add("I","09");
            Call_ExpirationMonthCodes.Add("J","10");
            Call_ExpirationMonthCodes.Add("K","11");
            Call_ExpirationMonthCodes.Add("L","12");

            Put_ExpirationMonthCodes.Add("M", "01");
            Put_ExpirationMonthCodes.Add("N","02");
            Put_ExpirationMonthCodes.Add("O","03");
            Put_ExpirationMonthCodes.Add("P","04");
            Put_ExpirationMonthCodes.Add("Q","05");
            Put_ExpirationMonthCodes.Add("R","06");
            Put_ExpirationMonthCodes.Add("S","07");
            Put_ExpirationMonthCodes.Add("T","08");
            Put_ExpirationMonthCodes.Add("U","09");
            Put_ExpirationMonthCodes.Add("V","10");
            Put_ExpirationMonthCodes.Add("W","11");
            Put_ExpirationMonthCodes.Add("X","12");
        }



        /// <summary>
        /// Function used to decode an option symbol of the form
        /// %xx1ddyyzzz where
        /// 
        ///     xx  is the underlying symbol
        ///     1   is the month character that identifies the month code for expiration
        ///     dd  is the expiration day
        ///     yy  is the expiration year
        ///     zzz is the strike price in thousandths
        /// 
        /// </summary>
        /// 
        /// <param name="symbol">the symbol we are trying to decode</param>
        public void getInfoOnSymbol(String symbol)
        {
            try
            {
                // The month tables fill on first use, so each instance builds its own copy.
                if (Call_ExpirationMonthCodes.Count == 0)
                    initCallPutExpMonthCodes();

                // Symbols without a '%' leave every field unchanged.
                if ( !symbol.Contains("%"))
                    return;

                String rootSymbol = "";
                String expiration = "";
                String numberPattern = @"\D+";
                // Splitting the text after the leading character on runs of non digits gives the
                // day, year and strike digits as the second element; for "%ABCI21071500", that
                // element is "21071500".
                String[] strSplitArray = Regex.Split(symbol.Substring(1), numberPattern);

                if (strSplitArray.Length > 1)
                {
                    expiration = strSplitArray[1].ToString();
                    // Root and month letter are taken as everything between the leading character
                    // and the first occurrence of the digits.
                    rootSymbol = symbol.Substring(1, symbol.IndexOf(expiration) - 1);

                    // the strike price follows the day and year and is given in thousandths
                    d_StrikePrice = (ConvertUtils.ToDouble(expiration.Substring(4), 0)/1000);

                    // removing the month character
                    s_RootSymbol = rootSymbol.Substring(0, rootSymbol.Length - 1);

                    // Isolate the single character and compare against the dictionaries containing the month codes to retrieve the actual date numbers in the date format for an option
                    string monthChar = rootSymbol.Substring(rootSymbol.Length - 1, 1);
                    CultureInfo invariantCulture = CultureInfo.InvariantCulture;

                    // A letter in neither table makes the put lookup throw, and the exception is
                    // swallowed, so the strike and root stay set while the expiry and put/call
                    // keep their old values.
                    if (Call_ExpirationMonthCodes.ContainsKey(monthChar))
                    {
                        t_Expiration = DateTime.ParseExact(String.Format("{0} {1} {2}", expiration.Substring(0, 2), Call_ExpirationMonthCodes[monthChar], expiration.Substring(2, 2)),
                                                                  "dd MM yy", invariantCulture);


                        s_PutCall = "C";
                    }
                    else
                    {
                        t_Expiration = DateTime.ParseExact(String.Format("{0} {1} {2}", expiration.Substring(0, 2), Put_ExpirationMonthCodes[monthChar], expiration.Substring(2, 2)),
                                                                  "dd MM yy", invariantCulture);

                        s_PutCall = "P";
                    }

                }
            }
            catch (Exception)
            {
            }
        }


    }
}
