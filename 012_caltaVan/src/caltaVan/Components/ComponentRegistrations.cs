/*
 * Builds the toolbar component list lazily and in display order. Each entry is a ComponentInfo
 * that carries a key, a caption, icon names and placement flags. Because entries are yielded one
 * at a time, the feature flags, config switches and the data manager lookup are only evaluated
 * during enumeration, and again on each new enumeration. ComponentInfo.Separator markers split the
 * sequence into groups. Some entries position themselves against other keys through AfterTool or
 * BeforeMenuTool. Entries with WpfInfo also carry a form type and a window type.
 */
using caltaVan.Components.TopList;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.NewOrderTicket;
using caltaVan.UI.OptionChain;

namespace caltaVan.Components;

public static class ComponentRegistrations
{
	/// <summary>
	/// Callers see entries in the order of the yield statements, so moving a block moves its entry.
	/// This is an iterator, so nothing runs until the result is enumerated, and a caller that
	/// enumerates twice re-reads every config value and flag.
	/// </summary>
	public static IEnumerable<ComponentInfo> GetRegistrations()
	{
		// Portfolio is a drop-down whose Items are its sub-entries. The children set only a small
		// image, and they use the Dark set where the top-level entries use Light for small images.
		yield return new ComponentInfo("Portfolio", "Portfolio")
		{
			Type = ComponentType.DropDown,
			LargeImageName = "Dark.Portfolio",
			SmallImageName = "Light.Portfolio",
			UseLarge = true,
			AddToQuickBar = true,
			Items =
			[
				new ComponentInfo("OpenOrders", "Open Orders")
				{
					SmallImageName = "Dark.OpenOrders"
				},
				new ComponentInfo("OpenPositions", "Open Positions")
				{
					SmallImageName = "Dark.OpenPositions"
				},
				new ComponentInfo("OpenPairedPositions", "Open Paired Positions")
				{
					SmallImageName = "Dark.OpenPairedPositions"
				},
				new ComponentInfo("ClosedPositions", "Closed Positions")
				{
					SmallImageName = "Dark.ClosedPositions"
				},
				new ComponentInfo("OrderHistory", "Order History")
				{
					SmallImageName = "Dark.OrderHistory"
				},
				new ComponentInfo("TradeAggregator", "Trade Aggregator")
				{
					SmallImageName = "Dark.TradeAggregator"
				}
			]
		};
		yield return new ComponentInfo("SimpleOrder", "Simple\nOrder\u00A0Entry", "Simple Order Entry")
		{
			LargeImageName = "Dark.Trade",
			SmallImageName = "Light.Trade",
			UseLarge = true,
			AddToQuickBar = true
		};
		// SimpleTicket is added when its own flag is on or when the IsWpfHost config is true.
		// AfterTool points at the SimpleOrder key yielded just above.
		if (SimpleTicketWpfComponent.IsEnabled || BaseUtils.ConfigUtils.GetConfigBoolean("IsWpfHost"))
		{
			yield return new ComponentInfo("SimpleTicket", "Simple\nTicket", "Simple Ticket")
			{
				LargeImageName = "Dark.Trade",
				SmallImageName = "Light.Trade",
				UseLarge = true,
				AddToQuickBar = true,
				AfterTool = "SimpleOrder",
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.SimpleTicket,
					TypeWindows = TypeWindows.SimpleTicket
				}
			};
		}
		// First separator, closing the order-entry group.
		yield return ComponentInfo.Separator;
		// Squawk is the only entry here with ComponentType.PopupControl, and its icon names carry
		// an -off suffix.
		yield return new ComponentInfo("Squawk", "Squawk")
		{
			LargeImageName = "Dark.Squawk-off",
			SmallImageName = "Light.Squawk-off",
			UseLarge = true,
			AddToQuickBar = true,
			Type = ComponentType.PopupControl
		};
		yield return new ComponentInfo("Level II", "Market\nDepth", "Market Depth")
		{
			LargeImageName = "Dark.MarketDepth",
			SmallImageName = "Light.MarketDepth",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Charts", "CybeVio")
		{
			LargeImageName = "Dark.Charts",
			SmallImageName = "Light.Charts",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Watch List", "Watch\u00A0List")
		{
			LargeImageName = "Dark.Watchlist",
			SmallImageName = "Light.Watchlist",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("ShortList", "Short\nLocates", "Short Locates")
		{
			LargeImageName = "Dark.Locates",
			SmallImageName = "Light.Locates",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Options", "Options")
		{
			LargeImageName = "Dark.Options",
			SmallImageName = "Light.Options",
			UseLarge = true,
			AddToQuickBar = true
		};
		// Option Chain reuses the Options icons but has its own key, so it is listed next to the
		// Options entry rather than in place of it.
		if (OptionChainWpfComponent.IsEnabled)
		{
			yield return new ComponentInfo("OptionChain", "Option\nChain", "Option Chain")
			{
				LargeImageName = "Dark.Options",
				SmallImageName = "Light.Options",
				UseLarge = true,
				AddToQuickBar = true,
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.OptionChain,
					TypeWindows = TypeWindows.OptionChain
				}
			};
		}
		yield return new ComponentInfo("TopTen", "Top\nList", "Top List")
		{
			LargeImageName = "Dark.Movers",
			SmallImageName = "Light.Movers",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Hi / Low Ticker", "Hi/Low\nTicker", "Hi/Low Ticker")
		{
			LargeImageName = "Dark.HighLow",
			SmallImageName = "Light.HighLow",
			UseLarge = true,
			AddToQuickBar = true
		};
		// Microstructure is listed only when its config switch is true.
		if (BaseUtils.ConfigUtils.GetConfigBoolean("MicrostructureFeed.IsEnabled"))
		{
			yield return new ComponentInfo("MicrostructureFeed", "Microstructure")
			{
				LargeImageName = "Dark.Microstructure",
				SmallImageName = "Light.Microstructure",
				AddToQuickBar = true,
				UseLarge = true,
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.MicrostructureFeed,
					TypeWindows = TypeWindows.MicrostructureFeed
				}
			};
		}
		yield return new ComponentInfo("ProScanner", "ProScanner")
		{
			LargeImageName = "Dark.ProScanner",
			SmallImageName = "Light.ProScanner",
			UseLarge = true,
			AddToQuickBar = true,
			WpfInfo = new WpfComponentInfo
			{
				FormTypeEnum = FormTypeEnum.Scanner,
				TypeWindows = TypeWindows.ScannerComponent
			}
		};
		yield return new ComponentInfo("InstrumentFundamentals", "Instrument Fundamentals")
		{
			LargeImageName = "Dark.Fundamentals",
			SmallImageName = "Light.Fundamentals",
			UseLarge = true,
			AddToQuickBar = true,
			WpfInfo = new WpfComponentInfo
			{
				FormTypeEnum = FormTypeEnum.InstrumentFundamentals,
				TypeWindows = TypeWindows.InstrumentFundamentalsComponent
			}
		};
		yield return new ComponentInfo("News", "News")
		{
			LargeImageName = "Dark.News",
			SmallImageName = "Light.News",
			UseLarge = true,
			AddToQuickBar = true
		};
		// NewsFeed is the only entry with a Limit, which is built from the NewsFeed.MaxInstances
		// config key and the number 3.
		yield return new ComponentInfo("NewsFeed", "News\nScanner")
		{
			LargeImageName = "Dark.NewsfeedPlus",
			SmallImageName = "Light.NewsfeedPlus",
			UseLarge = true,
			AddToQuickBar = true,
			WpfInfo = new WpfComponentInfo
			{
				FormTypeEnum = FormTypeEnum.NewsFeed,
				TypeWindows = TypeWindows.NewsFeed,
				Limit = new WpfComponentLimit("NewsFeed.MaxInstances", 3)
			}
		};
		yield return new ComponentInfo("Time Sale", "Time/Sales")
		{
			LargeImageName = "Dark.Time_sales",
			SmallImageName = "Light.Time_sales",
			UseLarge = true,
			AddToQuickBar = true
		};
		// The data manager is fetched from the service provider only when enumeration reaches this
		// point, and it is reused further down. Trading Halts is yielded only for back office and
		// Live Chat only when not back office, so exactly one of the two appears.
		caltaVan.DataManager.DataManager dataManager = RalvoLio.DataClient.ServicesProvider.Services.Service<caltaVan.DataManager.DataManager>();
		if (dataManager.IsBackOffice)
		{
			yield return new ComponentInfo("Trading Halts", "Trading Halts")
			{
				LargeImageName = "Dark.Halts",
				SmallImageName = "Light.Halts",
				UseLarge = true,
				AddToQuickBar = true
			};
		}
		yield return new ComponentInfo("Conditional Orders", "Conditional\nOrders")
		{
			LargeImageName = "Dark.Conditional_orders",
			SmallImageName = "Light.Conditional_orders",
			UseLarge = true,
			AddToQuickBar = true
		};
		// Second separator, starting the algo, hot key and utility group.
		yield return ComponentInfo.Separator;
		yield return new ComponentInfo("Algo Order", "Algo\nOrders", "Algo Orders")
		{
			LargeImageName = "Dark.Algo",
			SmallImageName = "Light.Algo",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Hot Keys", "HotKeys")
		{
			LargeImageName = "Dark.Hot_keys",
			SmallImageName = "Light.Hot_keys",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("Clock", "Clock")
		{
			LargeImageName = "Dark.Clock",
			SmallImageName = "Light.Clock",
			UseLarge = true,
			AddToQuickBar = true,
			WpfInfo = new WpfComponentInfo
			{
				FormTypeEnum = FormTypeEnum.ClockForm,
				TypeWindows = TypeWindows.Clock
			}
		};
		// AppDiagnostics needs both the developer flag and IsWpfHost, and unlike its neighbours it
		// leaves AddToQuickBar unset.
		if (ApplicationUtils.IsDeveloper && BaseUtils.ConfigUtils.GetConfigBoolean("IsWpfHost"))
		{
			yield return new ComponentInfo("AppDiagnostics", "App\nDiagnostics", "App Diagnostics")
			{
				LargeImageName = "Dark.System",
				SmallImageName = "Light.System",
				UseLarge = true,
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.AppDiagnostics,
					TypeWindows = TypeWindows.AppDiagnostics
				}
			};
		}
		yield return new ComponentInfo("Alarm Settings", "Alarm\nManager", "Alarm Manager")
		{
			LargeImageName = "Dark.Alerts",
			SmallImageName = "Light.Alerts",
			UseLarge = true,
			AddToQuickBar = true
		};
		yield return new ComponentInfo("SymbolSearch", "Symbol\nSearch", "Symbol Search")
		{
			LargeImageName = "Dark.Search",
			SmallImageName = "Light.Search",
			UseLarge = true,
			AddToQuickBar = true
		};
		if (!dataManager.IsBackOffice)
		{
			yield return new ComponentInfo("LiveChat", "Live Chat")
			{
				LargeImageName = "Dark.Chat",
				SmallImageName = "Light.Chat",
				UseLarge = true,
				AddToQuickBar = true,
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.LiveChat,
					TypeWindows = TypeWindows.LiveChat
				}
			};
		}
		if (BaseUtils.ConfigUtils.GetConfigBoolean("Component.NewOrderTicket.IsEnabled"))
		{
			yield return new ComponentInfo("NewOrderTicket", "New Ticket")
			{
				LargeImageName = "Dark.Trade",
				SmallImageName = "Light.Trade",
				UseLarge = true,
				AddToQuickBar = true,
				WpfInfo = new WpfComponentInfo
				{
					FormTypeEnum = FormTypeEnum.NewOrderTicket,
					TypeWindows = TypeWindows.NewOrderTicket
				}
			};
		}
		// Market Watch reuses the Watch List icons under its own key.
		if (caltaVan.UI.MarketWatch.MarketWatchComponent.IsEnabled)
		{
			yield return new ComponentInfo("MarketWatch", "Market Watch")
			{
				LargeImageName = "Dark.Watchlist",
				SmallImageName = "Light.Watchlist",
				UseLarge = true,
				AddToQuickBar = true
			};
		}
		// OrderHistoryWpf shares the "Order History" caption with the Portfolio sub-entry, but its
		// key differs from OrderHistory, so the two stay distinct.
		if (BaseUtils.ConfigUtils.GetConfigBoolean("IsWpfHost"))
		{
			yield return new ComponentInfo("PortfolioWatch", "Portfolio Watch")
			{
				LargeImageName = "Dark.Portfolio",
				SmallImageName = "Light.Portfolio",
				UseLarge = true,
				AddToQuickBar = true
			};
			yield return new ComponentInfo("OrderHistoryWpf", "Order History")
			{
				LargeImageName = "Dark.OrderHistory",
				SmallImageName = "Light.OrderHistory",
				UseLarge = true,
				AddToQuickBar = true
			};
		}
		// TopList and HiLowTickerWPF use keys distinct from TopTen and "Hi / Low Ticker". With
		// their flags on, both the older and the newer entries are listed.
		if (TopListWpfComponent.IsEnabled)
		{
			yield return new ComponentInfo("TopList", "Top List")
			{
				LargeImageName = "Dark.Movers",
				SmallImageName = "Light.Movers",
				UseLarge = true,
				AddToQuickBar = true
			};
		}
		if (caltaVan.UI.HiLowTicker.HiLowTickerComponent.IsEnabled)
		{
			yield return new ComponentInfo("HiLowTickerWPF", "Hi/Low Ticker")
			{
				LargeImageName = "Dark.HighLow",
				SmallImageName = "Light.HighLow",
				UseLarge = true,
				AddToQuickBar = true
			};
		}
		// Final separator, before the connection, window and settings entries.
		yield return ComponentInfo.Separator;
		// Connection is the only entry with AddToMenu, and BeforeMenuTool names "System
		// Information" for its menu position. This entry and Windows go in the Application ribbon
		// group, and the next two go in General.
		yield return new ComponentInfo("Connection", "Connection...")
		{
			LargeImageName = "Dark.Connection",
			SmallImageName = "Light.Connection",
			UseLarge = true,
			AddToQuickBar = true,
			AddToMenu = true,
			BeforeMenuTool = "System Information",
			RibbonGroup = WpfShellRibbonGroup.Application
		};
		yield return new ComponentInfo("Windows", "Windows")
		{
			LargeImageName = "Dark.Windows",
			SmallImageName = "Light.Windows",
			UseLarge = true,
			AddToQuickBar = true,
			RibbonGroup = WpfShellRibbonGroup.Application
		};
		yield return new ComponentInfo("General Preferences", "General\nPreferences", "General Preferences")
		{
			LargeImageName = "Dark.Settings",
			SmallImageName = "Light.Settings",
			UseLarge = true,
			AddToQuickBar = true,
			RibbonGroup = WpfShellRibbonGroup.General
		};
		yield return new ComponentInfo("System Messages", "System", "System Messages")
		{
			LargeImageName = "Dark.System",
			SmallImageName = "Light.System",
			UseLarge = true,
			AddToQuickBar = true,
			RibbonGroup = WpfShellRibbonGroup.General
		};
		// Chat sets both bar flags to false, so it is registered but kept off the toolbar and the
		// quick bar. AfterTool ties its position to the ShortList key.
		yield return new ComponentInfo("Chat", "Chat")
		{
			AfterTool = "ShortList",
			AddToToolBar = false,
			AddToQuickBar = false
		};
		// Developer-only entries. Apart from the WPF entry, which passes its own text, each one is
		// built by ToComponentInfo with no icons or flags.
		if (ApplicationUtils.IsDeveloper)
		{
			yield return new ComponentInfo("WPF", "WPF", "WPF blocking test");
			yield return ToComponentInfo("UIEditor");
			yield return ToComponentInfo("TestSkin");
			yield return ToComponentInfo("ReplayTestData");
			yield return ToComponentInfo("DataServerAdmin");
			yield return ToComponentInfo("Level2New");
			yield return ToComponentInfo("ReplaySettings");
			yield return ToComponentInfo("WPF Samples");
			yield return ToComponentInfo("WPF Main");
		}
	}

	/// <summary>
	/// Passes the name twice, so the key and the caption match; for example, "UIEditor" gets key
	/// UIEditor and caption UIEditor.
	/// </summary>
	internal static ComponentInfo ToComponentInfo(string name)
	{
		return new ComponentInfo(name, name);
	}
}
