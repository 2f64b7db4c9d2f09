// Namespaces the news feed, hi/low ticker, live chat and top list files import that hold nothing
// those files use yet: declared so the imports resolve. Types that belong in them go in files of
// their own.
namespace Trader.Common.Core.Component { }
namespace caltaVan.Core.Threading { }
namespace caltaVan.Core.Input { }
namespace caltaVan.Core.Disposables { }
namespace caltaVan.Core.NumberRelated { }
namespace caltaVan.Models { }
namespace RalvoLio.Infragistics.Extensions { }
