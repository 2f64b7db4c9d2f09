// Namespaces of the models the parts import that hold nothing those files use yet (or nothing
// written yet): declared so the imports resolve. Types that belong in them go in files of their own.
namespace RalvoLio.Models.ApiGateway { }
namespace RalvoLio.Models.DataClient.Extensions { }
namespace RalvoLio.Models.Extensions { }
namespace RalvoLio.Models.Logging { }
namespace RalvoLio.Models.BusinessEntities.StockQuotes { }
namespace RalvoLio.Models.DataClient.FixProtocol.Extensions { }
namespace RalvoLio.Models.DataClient.Messages.Quotes { }
namespace RalvoLio.Models.DataClient.WatchLists { }
namespace RalvoLio.Models.Enums { }
namespace RalvoLio.Models.FixAPI { }
namespace RalvoLio.Models.HelpSymbol { }
namespace RalvoLio.Models.Options { }
namespace RalvoLio.Models.OrderManagement { }
namespace RalvoLio.Models.SubscriptionTokens.Data { }
namespace RalvoLio.Models.Trader { }
namespace RalvoLio.Models.Types { }
