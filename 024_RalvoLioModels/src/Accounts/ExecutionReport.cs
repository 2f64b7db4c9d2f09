using BaseUtils.Markets;
using Newtonsoft.Json;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Accounts;

/// <summary>
/// Adds per-account sequencing and compact JSON output to the report DTO. The extra fields here are
/// left out when the DTO constructor copies from a report.
/// </summary>
public class ExecutionReport : ExecutionReportDto
{
    #region Execution Report Attributes

    /// <summary>
    /// A process-wide map from account to the last sequence number handed out. It is shared by all
    /// threads and never cleared, so numbers only grow for the life of the process.
    /// </summary>
    private static Dictionary<string, int> AccountSequences { get; } = new();

    /// <summary>
    /// Each thread builds its own settings instance lazily, because thread-static fields are only
    /// initialised for the first thread that touches them.
    /// </summary>
    [ThreadStatic] private static JsonSerializerSettings JsonSerializerSettings;

    /// <summary>
    /// Internal route representation, which could be an alias of external route
    /// i.e. PLIMIT may switch to ARCAEDGDL50 route in the active version i.e. 8
    /// </summary>
    public string OrderRoute { get; set; }

    /// <summary>
    /// Order Number on Booking database table for CTCLD events
    /// </summary>
    [JsonProperty("on")]
    public string OrderNumber { get; set; }

    [JsonProperty("did")]
    public long DBOrderId { get; set; }

    [JsonProperty("clid")]
    public string ClientOrderId { get; set; }

    [JsonProperty("b")]
    public string BranchName { get; set; }

    [JsonProperty("tr")]
    public string Trader { get; set; }

    /// <summary>
    /// Set by the processor to determine how systems should process this report.
    /// </summary>
    [JsonIgnore]
    public bool IsClearing { get; set; }

    #endregion Execution Report Attributes

    /// <summary>
    /// Create the execution report for a specific execType
    /// </summary>
    /// <param name="execType">Exec type of report (OrderStatus, NewEvent, OrderReject, etc)</param>
    /// <param name="account"></param>
    /// <param name="orderId"></param>
    /// <param name="orderQty">Quantity of order</param>
    /// <param name="cumQty">Cumulative Quantity at the time of this execution event</param>
    /// <param name="lvsQty">Leave Quantity at the time of this execution event</param>
    /// <returns></returns>
    public static ExecutionReport Create(FixExecutionReport execType, string account, string orderId, decimal orderQty,
        decimal cumQty, decimal lvsQty)
    {
        // Blank or null accounts always get 1 and are never tracked, so they share the same
        // sequence value.
        var accountSetSequence = 1;

        if (!string.IsNullOrWhiteSpace(account))
        {
            // The lookup and the write must happen under one lock. Otherwise two threads could
            // read the same value and hand out a duplicate sequence number.
            lock (AccountSequences)
            {
                // A known account goes up by one; for example, a stored 5 becomes 6 and is
                // returned as 6. A new account starts at 1.
                if (AccountSequences.TryGetValue(account, out accountSetSequence))
                {
                    // increment to next
                    accountSetSequence++;
                    // An int counter; past int.MaxValue it wraps to a negative number in an
                    // unchecked context.
                    AccountSequences[account] = accountSetSequence;
                }
                else
                {
                    // add default first sequence number (the failed lookup above left it at 0)
                    AccountSequences[account] = accountSetSequence = 1;
                }
            }
        }

        // EventTime is stamped in UTC when the report is created. IsHistoric is false because this
        // path builds live reports.
        return new ExecutionReport
        {
            AccountSeqId = accountSetSequence,
            EventTime = DateTime.UtcNow,
            Account = account,
            ExecType = execType,
            UserOrderId = orderId,
            OrderQty = orderQty,
            CumQty = cumQty,
            LeavesQty = lvsQty,
            IsHistoric = false
        };
    }

    /// <summary>
    /// Compact output: fields equal to their declared DefaultValue (zeros, empty strings, false)
    /// are left out.
    /// </summary>
    public string ToJson()
    {
        // The null check is only needed the first time on each thread, since the field is
        // thread-static.
        JsonSerializerSettings ??= new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Ignore
        };
        return JsonConvert.SerializeObject(this, JsonSerializerSettings);
    }
}
