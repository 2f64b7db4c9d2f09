/*
 * Exchange codes held in one byte, with values zero to six; UE and US carry no Description.
 */
using System.ComponentModel;

namespace RalvoLio.Models.DataClient.Enums
{
    public enum ExchangeEnum : byte
    {
        [Description("NYSE")]
        NYSE = 0,
        [Description("NASDAQ")]
        NASDAQ = 1,
        [Description("AMEX")]
        AMEX = 2,
        UE = 3,
        [Description("Pink Sheets")]
        PinkSheets = 4,
        [Description("")]
        ALL = 5,
        US = 6
    }
}
