// Namespaces the data client's files import while no type of theirs is in use yet.
namespace RalvoLio.DataClient.Messages { }
namespace RalvoLio.DataClient.Utilities { }
namespace RalvoLio.DataClient.Extensions.ExtensionMethods { }
namespace RalvoLio.DataClient.Subscriptions.Filter { }
