// The open-order namespaces the data client's files import; their types have not been needed yet.
namespace RalvoLio.DataClient.OpenOrders.Common { }
