using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using BaseUtils;
using Infragistics.Win.UltraWinEditors;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Types;
using RalvoLio.Models;
using RalvoLio.Models.OldFixXml;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
// The order types by the names and texts this helper uses (the data client's enumOrdType has the
// same codes and texts under other names).
using Enums = RalvoLio.Models.OldFixXml.Enums;
using enumOrdType = RalvoLio.Models.OldFixXml.Enums.OrderTypeEnum;


namespace caltaVan
{
    public static class LevelIIHelper
    {
        /// <summary>
        /// The dropdown shows these descriptions, and ConvertOrderTextToOrderType compares the
        /// selected text against them, so both sides must use the same strings.
        /// </summary>
        private static readonly string LimitText = enumOrdType.Limit.GetDescription();
        private static readonly string MarketText = enumOrdType.Market.GetDescription();
        private static readonly string StopLimitText = enumOrdType.StopLimit.GetDescription();
        private static readonly string StopMarketText = enumOrdType.Stop.GetDescription();
        private static readonly string MarketOnCloseText = enumOrdType.MarketOnClose.GetDescription();
        private static readonly string LimitOnCloseText = enumOrdType.LimitOnClose.GetDescription();
        private static readonly string RangeText = enumOrdType.Range.GetDescription();
        private static readonly string PeggedText = enumOrdType.Pegged.GetDescription();

            
        /// <summary>
        /// This is initial data to populate the order type values.
        /// This type is just to maintain all client sessions regardless of server version.
        /// </summary>
        /// <returns></returns>
        public static DataTable InitialOrderTypeValues()
        {
            // Initial Data, Regardless of Server Version, this is valid since older version is just to maintain the session for all clients.
            DataTable orderTypeDT = new DataTable();
            // The column name "Type" must match what the order type dropdown binds to.
            orderTypeDT.Columns.Add("Type", typeof(string));
            orderTypeDT.Rows.Add(new Object[] { LimitText });
            orderTypeDT.Rows.Add(new Object[] { MarketText });
            orderTypeDT.Rows.Add(new Object[] { StopLimitText });
            orderTypeDT.Rows.Add(new Object[] { StopMarketText });
            orderTypeDT.Rows.Add(new Object[] { MarketOnCloseText });
            orderTypeDT.Rows.Add(new Object[] { LimitOnCloseText });
            orderTypeDT.Rows.Add(new Object[] { RangeText } );

            return orderTypeDT;
        }

        /// <summary>
        /// Rows keep the order of the input list; codes matching no handled order type add no row,
        /// and an empty list gives a table with only the "Type" column.
        /// </summary>
        public static DataTable RetrieveOrderTypeValues(List<string> availableOrderTypes)
        {
            DataTable orderTypeDT = new DataTable();
            orderTypeDT.Columns.Add("Type", typeof(string));                       

            // Version based
            for (int i = 0; i < availableOrderTypes.Count; i++)
            {
                // Only the first character of each entry is read, as its char code, so "2" gives
                // 50 and "10" is read as "1" and gives 49; an empty string throws
                // IndexOutOfRangeException.
                int orderTypeInt = availableOrderTypes[i][0];

                if (orderTypeInt == (int)enumOrdType.Limit)
                    orderTypeDT.Rows.Add(new Object[] { LimitText });
                if (orderTypeInt == (int)enumOrdType.Market)
                    orderTypeDT.Rows.Add(new Object[] { MarketText });
                if (orderTypeInt == (int)enumOrdType.StopLimit)
                    orderTypeDT.Rows.Add(new Object[] { StopLimitText });
                if (orderTypeInt == (int)enumOrdType.Stop)
                    orderTypeDT.Rows.Add(new Object[] { StopMarketText });
                if (orderTypeInt == (int)enumOrdType.MarketOnClose)
                    orderTypeDT.Rows.Add(new Object[] { MarketOnCloseText });
                if (orderTypeInt == (int)enumOrdType.LimitOnClose)
                    orderTypeDT.Rows.Add(new Object[] { LimitOnCloseText });
                if( orderTypeInt == (int)enumOrdType.Range)
                    orderTypeDT.Rows.Add(new Object[] { RangeText } );
            }

            return orderTypeDT;
        }

        /// <summary>
        /// With a null routes list this falls back to the fixed initial order types rather than an
        /// empty table.
        /// </summary>
        public static DataTable RetrieveOrderTypeValues(LevelIIRoutesList levelIIRoutesList)
        {
            // If it's not null...
            if (levelIIRoutesList != null)
            {
                List<string> uniqueOrderTypes = new List<string>();

                foreach (RouteFeaturesInformation route in levelIIRoutesList.routeFeaturesList)
                {
                    // OrdType is taken as a comma separated list; a null OrdType on any route
                    // throws NullReferenceException here.
                    List<string> toUnique = route.OrdType.Split(',').ToList();

                    for (int i = 0; i < toUnique.Count; i++)
                    {
                        // Entries equal to "9" are left out, and each code is kept once even when
                        // several routes list it, so the dropdown shows no duplicates.
                        if (!uniqueOrderTypes.Contains(toUnique[i]) && toUnique[i] != "9")
                            uniqueOrderTypes.Add(toUnique[i]); 
                    }  
                }

                // Pegged is never listed here or in the initial table, though
                // ConvertOrderTextToOrderType still maps its text.
                return RetrieveOrderTypeValues(uniqueOrderTypes);
            }
            else
                return InitialOrderTypeValues();
	    }

        /// <summary>
        /// The order types the first leg of a conditional order may take: those the trader's stock
        /// routes offer.
        /// </summary>
        public static List<FixOrderType> RetrieveOrderTypeValuesForConditional1stLeg() =>
            DataManager.DataManager.Subscriptions.RouteFeatureProvider.AllowedOrderTypesDisplay(SecurityType.Stock);

        /// <summary>
        /// The order types a later leg may take: the first leg's less the opening auction's, since
        /// a later leg is sent only once the leg before it has executed.
        /// </summary>
        public static List<FixOrderType> RetrieveOrderTypeValuesForConditional() =>
            RetrieveOrderTypeValuesForConditional1stLeg()
                .Where(orderType => orderType is not (FixOrderType.MarketOnOpen or FixOrderType.LimitOnOpen or FixOrderType.MarketPreOpen))
                .ToList();

        /// <summary>
        /// This is the initial set of routes. Column is named Route
        /// </summary>
        /// <returns></returns>
        public static DataTable InitialRouteValues()
        {
            // Initial Data, Regardless of Server Version, this is valid since older version is just to maintain the session for all clients.
            DataTable routeDT = new DataTable();
            routeDT.Columns.Add("Route", typeof(string));

            // A null AllRoutes gives an empty table with only the "Route" column.
            List<string> allRoutes = DataManager.DataManager.Subscriptions.AllRoutes;

            if (allRoutes != null)
            {
                foreach (string route in allRoutes)
                {
                    routeDT.Rows.Add(new Object[] { route });
                }
            }
            return routeDT;
        }

        public static DataTable InitialRouteValues(String SecurityType)
        {
            // Initial Data, Regardless of Server Version, this is valid since older version is just to maintain the session for all clients.
            DataTable routeDT = new DataTable();
            routeDT.Columns.Add("Route", typeof(string));

            List<RouteFeature> allRouteFeatures = DataManager.DataManager.Subscriptions.AllRouteFeatures;

            foreach (RouteFeature routeFeature in allRouteFeatures)
            {
                // The SecurityType match is case sensitive and exact; a null SecurityType on a
                // named route throws NullReferenceException.
                if (!String.IsNullOrEmpty(routeFeature.RouteName) && routeFeature.SecurityType.Equals(SecurityType))
                {
                    routeDT.Rows.Add(new Object[] { routeFeature.RouteName });
                }
            }
            return routeDT;
        }

        /// <summary>
        /// Here, we are retrieving a list whcih holds the values of both of the route lists.
        /// 
        /// the traderRoutesList holds all the routes available to the trader only.
        /// The routeFeaturesList holds the information the user's routes allowed.
        /// </summary>
        /// <returns></returns>
        public static LevelIIRoutesList RetrieveLevelIIRoutesList()
        {
            LevelIIRoutesList levelIIRoutesList = new LevelIIRoutesList();
            levelIIRoutesList.routeFeaturesList = new List<RouteFeaturesInformation>();
            levelIIRoutesList.traderRoutesList = new List<string>();

            List<RouteFeature> allRouteFeatures = DataManager.DataManager.Subscriptions.AllRouteFeatures;

            foreach (RouteFeature routeFeature in allRouteFeatures)
            {
                // Features without a route name are skipped in both lists, so the two lists always
                // stay the same length and in the same order.
                if (!String.IsNullOrEmpty(routeFeature.RouteName))
                {
                    levelIIRoutesList.traderRoutesList.Add(routeFeature.RouteName);
                    levelIIRoutesList.routeFeaturesList.Add(new RouteFeaturesInformation()
                    {
                        Route = routeFeature.RouteName,
                        SecType = routeFeature.SecurityType,
                        Tif = routeFeature.TimeInForce,
                        OrdType = routeFeature.OrderType

                    });
                }
            }

            return levelIIRoutesList;

        }

        public static void PrepareNewOrderSingleValues(double lastPrice, UltraCombo routeDropDown, UltraNumericEditor priceNumericEditor,
                                                UltraNumericEditor stopPriceNumericEditor, UltraNumericEditor volumeNumericEditor,
                                                UltraNumericEditor highPriceNumericEditor, UltraNumericEditor lowPriceNumericEditor,
                                                UltraCombo typeDropDown,
                                                out double price, out double stopPrice, out String route, out Int32 volume, out string type)
        {
            route = routeDropDown.Text;
            price = 0;
            stopPrice = 0;
            type = "";

            // This test calls ToString on the Value, like the stop price check.
            if (priceNumericEditor.Value != null && !String.IsNullOrEmpty(priceNumericEditor.Value.ToString()))
                price = (double)priceNumericEditor.Value;

            if (stopPriceNumericEditor.Value != null && !String.IsNullOrEmpty(stopPriceNumericEditor.Value.ToString()))
                stopPrice = (double)stopPriceNumericEditor.Value;

            // A blank or unparsable volume gives 0, and with volume 0 the type stays empty and
            // price and stop price keep the raw editor values.
            volume = ConvertUtils.ToInt(volumeNumericEditor.Value.ToString(), 0);

            if (volume > 0)
            {
                Enums.OrderTypeEnum orderType = ConvertOrderTextToOrderType(typeDropDown.Text);

                if (orderType != Enums.OrderTypeEnum.Empty)
                {
                    // The order type is sent as the single character its enum value stands for.
                    type = ((char)orderType).ToString();

                    switch (orderType)
                    {
                        case Enums.OrderTypeEnum.Limit:
                        case Enums.OrderTypeEnum.StopLimit:
                            break;
                        case Enums.OrderTypeEnum.Market:
                        case Enums.OrderTypeEnum.Stop:
                        case Enums.OrderTypeEnum.MarketOnClose:
                            // Orders with no limit of their own are given the last price,
                            // overwriting anything typed in the price editor.
                            price = lastPrice;
                            break;
                        // For a range order the high price goes into price and the low price into
                        // stopPrice, and an empty editor resets either one to 0.
                        case Enums.OrderTypeEnum.Range:
                            if (highPriceNumericEditor.Value != null && !String.IsNullOrEmpty(highPriceNumericEditor.Value.ToString()))
                                price = (double)highPriceNumericEditor.Value;
                            else
                                price = 0;

                            if (lowPriceNumericEditor.Value != null && !String.IsNullOrEmpty(lowPriceNumericEditor.Value.ToString()))
                                stopPrice = (double)lowPriceNumericEditor.Value;
                            else
                                stopPrice = 0;

                            break;
                    }
                }
            }

        }

        /// <summary>
        /// This function is used to convert old order types to new fixxml based order types
        /// 
        /// </summary>
        /// <param name="orderText"></param>
        /// <returns></returns>
        public static Enums.OrderTypeEnum ConvertOrderTextToOrderType(string orderText)
        {
            // The comparison is exact and case sensitive; any text that matches none of the
            // descriptions, including an empty dropdown, gives Empty.
            if (orderText == LimitText)
                return Enums.OrderTypeEnum.Limit;

            if (orderText == MarketText)
                return Enums.OrderTypeEnum.Market;

            if (orderText == StopLimitText)
                return Enums.OrderTypeEnum.StopLimit;

            if (orderText == StopMarketText)
                return Enums.OrderTypeEnum.Stop;

            if (orderText == MarketOnCloseText)
                return Enums.OrderTypeEnum.MarketOnClose;

            if (orderText == LimitOnCloseText)
                return Enums.OrderTypeEnum.LimitOnClose;

            if (orderText == PeggedText)
                return Enums.OrderTypeEnum.Pegged;

            if (orderText == RangeText)
                return Enums.OrderTypeEnum.Range;

            return Enums.OrderTypeEnum.Empty;
        }

    }
}
