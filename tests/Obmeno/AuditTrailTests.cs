/*
 * Checks which actions the audit logger chooses to log and the rows it writes: one row per
 * parameter, with the user id cut to 20 characters and an exception message cut to 200 in the
 * status field.
 */
using lib.data;
using obmeno.data;

namespace DalmeTix.Tests.Obmeno;

public class AuditTrailTests
{
    [Fact]
    public void SiteLoggerPicksActionsAndWritesOneCappedRowEach()
    {
        var logger = new BRIBEVIKAuditTrailLogger();
        Assert.True(logger.isLoggingRequired(new AuditLogParameter { control_id = "CLIENT_ACC" }));
        // A position action is logged only when its key value is not blank; a CLIENT_ACC control
        // id is enough by itself.
        Assert.False(logger.isLoggingRequired(new AuditLogParameter { func_code = "OBMENO.CaccPosition", control_key_value = " " }));
        Assert.True(logger.isLoggingRequired(new AuditLogParameter { func_code = "OBMENO.CaccPosition", control_key_value = "C1" }));

        var cancel = new AuditLogParameter { action = "Cancel", sys_user = new string('u', 30), ip = "127.0.0.1", func_code = "OBMENO.Order" };
        var other = new AuditLogParameter { action = "Print" };
        var trn = logger.logAuditTrail(null, cancel, other);
        Assert.Equal(2, trn.parameterRows.Count);
        // A Cancel action maps to fn_type D, while an unlisted action such as Print leaves it
        // null.
        Assert.Equal("D", trn.parameterRows[0]["fn_type"]);
        Assert.Equal(20, ((string)trn.parameterRows[0]["user_id"]).Length);
        // Without an exception the status is Y; with one, the status holds the message, cut to 200
        // characters.
        Assert.Equal("Y", trn.parameterRows[0]["fn_stts"]);
        Assert.Null(trn.parameterRows[1]["fn_type"]);

        var failed = logger.logAuditTrail(new Exception(new string('x', 300)), cancel);
        Assert.Equal(200, ((string)failed.parameterRows[0]["fn_stts"]).Length);
    }
}
