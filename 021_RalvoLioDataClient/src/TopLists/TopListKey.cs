/*
 * A value-equal pairing of exchange and top list type, usable as a dictionary key.
 */
using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.DataClient.TopLists;

public readonly record struct TopListKey(ExchangeEnum Exchange, TopListEnum TopList);
