/*
 * Wraps an order's string identifier in a value-type record with value equality.
 */
namespace RalvoLio.DataClient.OrderService;

public readonly record struct OrderId(string Id);
