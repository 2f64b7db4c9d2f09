/*
 * Checks that an Order built from an execution report takes its status from the exec type and, on
 * a cancel, moves the leaves quantity into cancelled.
 */
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace DalmeTix.Tests.Models;

public class OrderFromReportTests
{
    [Fact]
    public void AReportSetsTheStatusAndACancelLeavesNothingOpen()
    {
        var report = new ExecutionReportDto { Account = "A1", UserOrderId = "d1", ExecType = FixExecutionReport.PartialFill, OrderQty = 100, CumQty = 30, LeavesQty = 70 };

        var partial = new Order(report);
        Assert.Equal((FixOrderStatus.PartiallyFilled, 0m, 70m, 30m), (partial.Status, partial.Cancelled, partial.LvsQty, partial.Executed));

        report.ExecType = FixExecutionReport.Canceled;
        var cancelled = new Order(report);
        // Same quantities as the partial fill: the 70 left open become cancelled, leaves drop to
        // 0, and the 30 executed stay.
        Assert.Equal((FixOrderStatus.Canceled, 70m, 0m, 30m), (cancelled.Status, cancelled.Cancelled, cancelled.LvsQty, cancelled.Executed));

        // A restatement carries over to the order status unchanged.
        report.ExecType = FixExecutionReport.Restated;
        Assert.Equal(FixOrderStatus.Restated, new Order(report).Status);
    }
}
