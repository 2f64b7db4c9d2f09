/*
 * Optional switches for placing an order; only manual risk checking exists, defaulting to off.
 */
namespace RalvoLio.DataClient.Orders;

public struct OptionalOrderParameters
{
    public static readonly OptionalOrderParameters Default = new OptionalOrderParameters();

    public OptionalOrderParameters()
    {
    }

    public bool ManualRiskCheck { get; set; } = false;
}
