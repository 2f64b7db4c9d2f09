/*
 * Builds single-column DataTables of display strings for order-type and route choices. Both
 * order-type builders name their column Type, so the fixed six-entry table and the filtered table
 * have the same shape. Routes come from the shared subscription list.
 */
namespace caltaVan.UI.ComplexOptionsNew.Helper
{
    using caltaVan.DataManager;
    using System;
    using System.Collections.Generic;
    using System.Data;

    using RalvoLio.DataClient.Types;
      
    public static class SingleLegExtenderNew
    {
        public static DataTable InitialOrderTypeValues()
        {
            var dt = new DataTable();
            dt.Columns.Add("Type", typeof(string));
            dt.Rows.Add("LMT");
            dt.Rows.Add("MKT");
            dt.Rows.Add("Stop-LMT");
            dt.Rows.Add("Stop-MKT");
            dt.Rows.Add("MKT on Close");
            dt.Rows.Add("LMT on Close");
            return dt;
        }
        public static DataTable RetrieveOrderTypeValues(List<string> availableOrderTypes)
        {
            var dt = new DataTable();
            dt.Columns.Add("Type", typeof(string));
            // Rows follow the input order. A code that matches no listed type adds nothing, and a
            // repeated code adds a repeated row.
            for (int i = 0; i < availableOrderTypes.Count; i++)
            {
                // Only the first character is read, and Convert.ToInt32 on a char returns its
                // UTF-16 code. So "2" yields 50, which is then compared with each enum value's
                // hash code; an empty string throws here.
                var orderTYPE = Convert.ToInt32(availableOrderTypes[i][0]);
                if (orderTYPE == enumOrdType.LMT.GetHashCode()) {
                    dt.Rows.Add("LMT");
                }
                if (orderTYPE == enumOrdType.MKT.GetHashCode()) {
                    dt.Rows.Add("MKT");
                }
                if (orderTYPE == enumOrdType.Stop_LMT.GetHashCode()) {
                    dt.Rows.Add("Stop-LMT");
                }

                if (orderTYPE == enumOrdType.Stop_MKT.GetHashCode()) {
                    dt.Rows.Add("Stop-MKT");
                }
                if (orderTYPE == enumOrdType.MKT_on_Close.GetHashCode()) {
                    dt.Rows.Add("MKT on Close");
                }
                if (orderTYPE == enumOrdType.LMT_on_Close.GetHashCode()) {
                    dt.Rows.Add("LMT on Close");
                }
            }
            return dt;
        }

        public static DataTable InitRouteValues()
        {
            var dt = new DataTable();
            dt.Columns.Add("Route", typeof(string));
            List<string> routeList = caltaVan.DataManager.DataManager.Subscriptions.AllRoutes;
            // A null route list leaves a table that has the Route column but no rows.
            if (routeList != null)
            {
                foreach (string route in routeList)
                {
                    dt.Rows.Add(route);
                }
            }
            return dt;
        }
    }
}
