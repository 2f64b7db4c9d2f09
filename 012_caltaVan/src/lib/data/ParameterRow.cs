using System;
using System.Collections.Generic;
using System.Data;

namespace lib.data
{
    /// <summary>
    /// The named values of one SQL statement; the database engine binds them as parameters.
    /// </summary>
    [Serializable]
    public class ParameterRow
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>A repeated name replaces the earlier value; null is bound as DBNull.</summary>
        public void addParameter(string a_name, object a_value)
        {
            values[a_name] = a_value ?? DBNull.Value;
        }

        /// <summary>The value under the name; a missing name and a database null read as null.</summary>
        public object this[string a_name] => values.TryGetValue(a_name, out var value) && value != DBNull.Value ? value : null;

        /// <summary>A parameter row holding each column of the data row under its name.</summary>
        public static ParameterRow createParameterRow(DataRow a_row)
        {
            var row = new ParameterRow();
            foreach (DataColumn column in a_row.Table.Columns)
                row.addParameter(column.ColumnName, a_row[column]);
            return row;
        }
    }

    /// <summary>
    /// Named SQL statements with their parameters, run together in one database transaction.
    /// </summary>
    [Serializable]
    public class Transaction
    {
        private readonly List<KeyValuePair<string, ParameterRow>> statements = new List<KeyValuePair<string, ParameterRow>>();

        /// <summary>Statements run in the order they are added.</summary>
        public void addSqlStatement(string a_sql_name, ParameterRow a_param)
        {
            statements.Add(new KeyValuePair<string, ParameterRow>(a_sql_name, a_param));
        }

        public IReadOnlyList<KeyValuePair<string, ParameterRow>> sqlStatements => statements;
    }

    /// <summary>
    /// The database engine service: runs SQL statements named by key, with their parameters.
    /// </summary>
    public interface IDBEngine
    {
        DataTable retrieveTable(string a_sql_name, ParameterRow a_param);

        void executeTransaction(Transaction a_transaction);
    }
}
