// Namespaces the parts import that hold nothing those files use yet: declared so the imports
// resolve. Types that belong in them go in files of their own.
namespace BaseUtils.Collections { }
namespace BaseUtils.Contracts { }
namespace BaseUtils.MarketData { }
namespace BaseUtils.MultiLeg_Definition_Utils { }
namespace BaseUtils.MultiLeg_Strategy_Utils { }
namespace BaseUtils.Reactive { }
namespace BaseUtils.RiskTimeline { }
namespace BaseUtils.Services { }
namespace BaseUtils.Snapshot { }
namespace BaseUtils.Threads { }
namespace RalvoLio.FixAPI.SubscriptionTypes { }
