using System;
using System.Collections.Generic;

namespace lib.data
{
    /// <summary>
    /// One audited action: who did it, when, from where, on which function and control, with its
    /// key value and a remark.
    /// </summary>
    [Serializable]
    public class AuditLogParameter
    {
        public string action;
        public string sys_user;
        public DateTime sys_updtime;
        public string ip;
        public string func_code;
        public string control_id;
        public string control_key_value;
        public string remark;
    }

    /// <summary>
    /// A site's audit trail: which actions it logs, and the statement that writes them (with the
    /// exception the action ended in, or null for success).
    /// </summary>
    public interface AuditTrailLogger
    {
        bool isLoggingRequired(AuditLogParameter a_param);

        SqlStatementTransactionObject logAuditTrail(Exception a_exception, params AuditLogParameter[] a_audit_params);
    }

    /// <summary>
    /// One named SQL statement run once per parameter row, in the order the rows were added, in
    /// one transaction.
    /// </summary>
    [Serializable]
    public class SqlStatementTransactionObject
    {
        private readonly List<ParameterRow> rows = new List<ParameterRow>();

        public SqlStatementTransactionObject(string a_sql_name)
        {
            sqlName = a_sql_name;
        }

        public string sqlName { get; }

        public IReadOnlyList<ParameterRow> parameterRows => rows;

        public void addParameter(ParameterRow a_row)
        {
            rows.Add(a_row);
        }
    }
}
