/*
 * Holds small sets of order entry codes as string constants: approval actions, charge methods,
 * rounding, credit limit actions, exchange order types and account API modes. The order type codes
 * match the literals OBMENOInfo compares against, so the two must keep the same text. TradingBreak
 * alone holds a static field, which is read at run time and can be assigned.
 */
using obmeno;
using lib.util;

namespace obmeno.info
{
    public class GroupType
    {
        public const string ClientOrderGroup = "ClientOrderGroup";
    }

    public class MapType
    {
        public const string ClientAcc = "ClientAcc";
    }    
    
    public class SplitOrderAction
    {
        public const string Approve = "APP";
        public const string Reject = "REJ";
    }

    public class ChargeCalcMethod
    {
        public const string ByAmount = "AMT";
        public const string ByQuantity = "QTY";
        public const string ByExecutions = "EXE";
        public const string ByExecutionGC = "EGC";
    }

    public class RoundingType
    {
        public const string RoundOff = "O";
        public const string RoundUp = "U";
        public const string RoundDown = "D";
    }
    
    public class CreditLimitAction
    {
        public const string Alert = "Alert";
        public const string Approve = "Approve";
        public const string Reject = "Reject";
    }

    public class HKEXOrderType
    {
        public const string AuctionMarket = "A";
        public const string EnhancedLimit = "E";
        public const string AuctionLimit = "I";
        public const string PriceLimit = "L";
        public const string MarketOrder = "M";
        public const string MarketLimit = "ML";
        public const string SpecialLimit = "S";
        public const string StopLimit = "SL";
    }

    public class TradingBreak
    {
        public static string HKF_T_Break = "HKF_T";
    }

    public class HKFOrderType
    {
        /// <summary>
        /// OBMENOInfo accepts AO as an at-auction market type on any exchange, not only HKF.
        /// </summary>
        public const string AuctionMarket = "AO";
        public const string PriceLimit = "PL";
    }

    public class PriceQuoteConnectorType
    {
        public const string PriceFeed = "PF";
    }

    public class PortfolioAvgCostCalcMethods
    {
        public const string NetAmountAndCharge = "NET_AMT_AND_CHARGE";
        public const string NetAmountOnly = "NET_AMT";
        public const string BuyAmountAndCharge = "BUY_AMT_AND_CHARGE";
        public const string BuyAmountOnly = "BUY_AMT";
    }

    public class ClientSearchKeys
    {
        public const string Mobile = "M";
        public const string Email = "E";
        public const string ClientId = "I";
        public const string ClientGroup = "G";
        public const string Address = "A";
    }

    public class CreateCaccApiMode
    {
        public const string BosOnly = "BOS_ONLY";
        public const string BosAndFos = "BOS_AND_FOS";
    }
    public class EddaRegisterMappingMode
    {
        public const string ByClientAccId = "CLIENT_ACC_ID";
        public const string ByClientId = "CLIENT_ID";
    }
}
