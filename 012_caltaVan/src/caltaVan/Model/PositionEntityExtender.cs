/*
 * Adds a ToEntity extension that copies a market-data protocol Position into a new PositionEntity
 * on each call. The account, both symbols and the dayOvr field are read through AsString. All
 * other fields are assigned as they are, with no checks or conversion.
 */
using System.Runtime.CompilerServices;
using MktDataProtocol;

namespace caltaVan.Model
{
    public static class PositionEntityExtender
    {
        public static PositionEntity ToEntity(this Position structure)
        {
            // Some names change on the way: dayOvr becomes DayOvernight, dbPositionID becomes
            // PositionID and dbAccountId becomes AccountID.
            return new PositionEntity()
            {
                AccountName = structure.Account.AsString,
                Symbol = structure.Symbol.AsString,
                TradedSymbol = structure.TradedSymbol.AsString,
                DayOvernight = structure.dayOvr.AsString,
                Side = structure.side,
                PutCall = structure.putCall,
                AccountType = structure.accountType,
                ActionType = structure.actionType,
                SecurityType = structure.securityType,
                Shares = structure.shares,
                SharesIn = structure.sharesIn,
                SharesOut = structure.sharesOut,
                PositionID = structure.dbPositionID,
                AccountID = structure.dbAccountId,
                PriceOpen = structure.priceOpen,
                PriceClose = structure.priceClose,
                PriceAvg = structure.priceAvg,
                PriceStrike = structure.priceStrike,
                Realized = structure.realized,
                DtOptExp = structure.dtOptExp
            };
        }
    }
}
