/*
 * A typed DataSet with one table, orders_amendment, holding the string columns action_code and
 * amend_status. The DataSet's constructor builds that table and registers it, and the table's
 * Count and indexer read its Rows directly.
 */
using System;
using System.Data;

namespace obmeno.order
{
    /// <summary>
    /// Side information of an order in process: its pending amendments (action code and status of
    /// each).
    /// </summary>
    [Serializable]
    public class DSOrdersInfo : DataSet
    {
        private readonly orders_amendmentDataTable tableorders_amendment;

        public DSOrdersInfo()
        {
            DataSetName = "DSOrdersInfo";
            tableorders_amendment = new orders_amendmentDataTable();
            Tables.Add(tableorders_amendment);
        }

        public orders_amendmentDataTable orders_amendment => tableorders_amendment;

        public class orders_amendmentDataTable : DataTable
        {
            public orders_amendmentDataTable()
            {
                TableName = "orders_amendment";
                Columns.Add("action_code", typeof(string));
                Columns.Add("amend_status", typeof(string));
            }

            public int Count => Rows.Count;

            public DataRow this[int index] => Rows[index];

            /// <summary>
            /// DataTable.Clone and Copy create the new table through CreateInstance, so overriding
            /// it keeps those copies typed as orders_amendmentDataTable rather than a plain
            /// DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new orders_amendmentDataTable();
            }
        }
    }
}
