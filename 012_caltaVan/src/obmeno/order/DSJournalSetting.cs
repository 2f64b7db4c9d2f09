using System;
using System.Data;

namespace obmeno.order
{
    /// <summary>
    /// A user's order journal view setting: one row in the setting table, a "Y"/"N" column per
    /// order status and the view lists, as loaded from the user's saved setting.
    /// </summary>
    [Serializable]
    public class DSOrderJournalSetting : DataSet
    {
        private readonly DataTable tablesetting = new DataTable("setting");

        public DSOrderJournalSetting()
        {
            DataSetName = "DSOrderJournalSetting";
            Tables.Add(tablesetting);
        }

        public DataTable setting => tablesetting;
    }

    /// <summary>A user's trade journal view setting: one row in the setting table.</summary>
    [Serializable]
    public class DSTradeJournalSetting : DataSet
    {
        private readonly DataTable tablesetting = new DataTable("setting");

        public DSTradeJournalSetting()
        {
            DataSetName = "DSTradeJournalSetting";
            Tables.Add(tablesetting);
        }

        public DataTable setting => tablesetting;
    }
}
