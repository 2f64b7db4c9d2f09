/*
 * Adds the manual risk check instruction to a place-order model when requested, then returns the
 * model.
 */
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Orders;

internal static class OptionalOrderParametersExtensions
{
    public static PlaceOrderModel Apply(this PlaceOrderModel model, in OptionalOrderParameters parameters)
    {
        if (parameters.ManualRiskCheck)
            model.ApplyInstruction(InternalExecutionInstructions.PerformManualRiskChecks);

        return model;
    }
}
