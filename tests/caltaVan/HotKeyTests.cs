using System.Reflection;
using System.Windows.Forms;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeyControls;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Ticket;
using caltaVan.UI.Util;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.caltaVan;

// The user's hot keys file, loaded as the start loads it, and key presses turned into its hot keys
// by the service the windows' key listeners ask; global ones are told apart for the main form. The
// Hot Keys window edits a copy of the package in force (its view model and deck manager hold WPF
// types, so the steps it takes are run here as it runs them) and saves it to the file.
[Collection(nameof(ConnectTestSettings))]
public class HotKeyTests
{
    private sealed class KeyUpConfiguration : IHotKeyConfiguration
    {
        public bool HotKeyOnKeyUp => true;
        public bool IsFloatingWindows => false;
    }

    private const string File = """
        <HotkeysV3>
          <Version>2.2</Version>
          <Hotkeys>
            <Hotkey><DisplayAs>CTRL+B</DisplayAs><Description>Buy 100</Description><KeyValuePair>Quantity#@#100</KeyValuePair><KeyValuePair>PriceSource#@#EntryPrice</KeyValuePair><HotKeyAction>SetupOrSendOrder</HotKeyAction></Hotkey>
            <Hotkey><DisplayAs>CTRL+K, L</DisplayAs><Description>Charts</Description><HotKeyAction>ToggleCharts</HotKeyAction></Hotkey>
            <Hotkey><DisplayAs>ctrl+q</DisplayAs><Description>Badly written</Description><HotKeyAction>LiquidateAll</HotKeyAction></Hotkey>
          </Hotkeys>
        </HotkeysV3>
        """;

    [Fact]
    public void KeyPressesFireTheFilesHotKeysOncePerPressAndChordsWaitForTheirSecondKey()
    {
        LoadUserFile(File);
        var service = new HotKeyService(new KeyUpConfiguration(), ConnectTestSettings.DataClientServices().GetRequiredService<IApplicationInfoProvider>());

        var buy = service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.B), "MSFT");
        Assert.Equal(("Buy 100", "MSFT", "100"), (buy.Description, buy.CurrentSymbol, buy.GetString(HotkeyValueName.Quantity)));
        Assert.False(service.IsGlobalHotKey(buy));
        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.B), "MSFT"));
        service.NotifyKeyReleased();

        service.SetPendingHotKey(buy);
        Assert.True(service.IsWaitingForKeyUp);
        Assert.Same(buy, service.GetAndClearPendingHotKey());
        Assert.Null(service.GetAndClearPendingHotKey());

        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.K), "MSFT"));
        Assert.True(service.IsChordInProgress);
        service.NotifyKeyReleased();
        var charts = service.ProcessKeyEvent(new KeyEventArgs(Keys.L), "MSFT");
        Assert.Equal("Charts", charts.Description);
        Assert.True(service.IsGlobalHotKey(charts));
        service.NotifyKeyReleased();

        Assert.Null(service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.Q), "MSFT"));
        Assert.False(service.IsChordInProgress);
        Assert.False(HotKeysManager.HotKeysV3.Hotkeys[2].IsValid);
    }

    private static TempUserFiles LoadUserFile(string text)
    {
        var userFiles = new TempUserFiles();
        System.IO.File.WriteAllText(Path.Combine(userFiles.AppUserFilesLocation.FullName, "DalmeTixHotKeys.hot"), text);
        new HotKeyPackageService(userFiles).LoadPersistedPackage();
        return userFiles;
    }

    private static void Validate(Hotkey hotkey) =>
        typeof(Hotkey).GetMethod("Validate", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(hotkey, null);

    // The window's copy of a file without decks gets its default deck (NormalizeHotKeyPackage),
    // which is saved with the new hot key.
    [Fact]
    public void AHotKeyAddedInTheEditorIsWrittenToTheUsersFileAndHeardAtOnce()
    {
        var userFiles = LoadUserFile(File);
        var package = HotKeysManager.ClonePersistedHotKeyPackage();
        typeof(HotKeySetupViewModel).GetMethod("NormalizeHotKeyPackage", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, [package]);
        var editor = new HotKeyEditorState { Side = SidesType.Sell, QuantityType = QuantityType.Shares, Quantity = 200, OrderType = FixOrderType.Limit, PriceSource = PriceType.Bid };

        Assert.True(HotKeySetupValidator.TryValidate(HotKeyAction.SetupOrSendOrder, "CTRL+S", "Sell 200", editor, package, null, out _));
        // A hot key that leaves the quantity at "<No Change>" (the editor's default, its quantity
        // box hidden) is saved as well.
        Assert.True(HotKeySetupValidator.TryValidate(HotKeyAction.SetupOrSendOrder, "CTRL+A", "At the bid", new HotKeyEditorState { OrderType = FixOrderType.Limit, PriceSource = PriceType.Bid }, package, null, out var error), error);
        // A negative share quantity is refused, as the message says (it was saved with no quantity).
        Assert.False(HotKeySetupValidator.TryValidate(HotKeyAction.SetupOrSendOrder, "CTRL+N", "Sell", new HotKeyEditorState { QuantityType = QuantityType.Shares, Quantity = -200 }, package, null, out error));
        Assert.Equal("Quantity must be greater than zero.", error);
        var sell = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+S", Description = "Sell 200", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
        editor.ApplyTo(sell, HotKeyAction.SetupOrSendOrder);
        Validate(sell);
        package.Hotkeys.Add(sell);
        HotKeysManager.SaveToHotKeysFile(package);

        var service = new HotKeyService(new KeyUpConfiguration(), ConnectTestSettings.DataClientServices().GetRequiredService<IApplicationInfoProvider>());
        var heard = service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.S), "MSFT");
        Assert.Equal(("Sell 200", "Sell", "200", "Limit", "Bid"),
            (heard.Description, heard.GetString(HotkeyValueName.Side), heard.GetString(HotkeyValueName.Quantity), heard.GetString(HotkeyValueName.OrderType), heard.GetString(HotkeyValueName.PriceSource)));

        new HotKeyPackageService(userFiles).LoadPersistedPackage();
        Assert.Equal(4, HotKeysManager.HotKeysV3.Hotkeys.Count);
        var read = Assert.Single(HotKeysManager.HotKeysV3.Hotkeys, h => h.Id == sell.Id);
        Assert.Equal(("CTRL+S", "200", true), (read.DisplayAs, read.GetString(HotkeyValueName.Quantity), read.IsValid));
        Assert.Equal((Guid.Empty, HotkeysV3.DefaultHotKeyDeckName), (HotKeysManager.HotKeysV3.HotKeyDecks.Single().Guid, HotKeysManager.HotKeysV3.HotKeyDecks.Single().Name));
    }

    // The file's CTRL+B hot key has its order type left at "No change" (none stored). Selected in the
    // Hot Keys window, it is loaded into the editor (LoadEditorFromHotkey) and saved back unchanged
    // (SaveCurrentHotKey); pressed, it still hands the ticket the order type Undefined (the result
    // HotKeyAdapter.Execute gives), which the ticket reads as "keep the ticket's type", not as an
    // unknown order type; its price source, saved by an older version as "EntryPrice", stays AvgPx.
    // The ticket's hot key path takes an IHotKey, whose font members are WPF types, so no hot key
    // reaches it here.
    [Fact]
    public void AHotKeyLeftAtNoOrderTypeStillReachesTheTicketAsUndefinedAfterItIsEditedAgain()
    {
        LoadUserFile(File);
        var package = HotKeysManager.ClonePersistedHotKeyPackage();
        var buy = package.Hotkeys[0];
        var editor = new HotKeyEditorState();
        editor.LoadFrom(buy);
        editor.ApplyTo(buy, buy.HotKeyAction);
        Validate(buy);
        HotKeysManager.SaveToHotKeysFile(package);

        var service = new HotKeyService(new KeyUpConfiguration(), ConnectTestSettings.DataClientServices().GetRequiredService<IApplicationInfoProvider>());
        var pressed = service.ProcessKeyEvent(new KeyEventArgs(Keys.Control | Keys.B), "MSFT");
        var result = (IHotKeyExecutionResult)Activator.CreateInstance(typeof(HotKeyEditorState).Assembly.GetType("caltaVan.Services.HotKeys.HotkeyExecutionResult")!, pressed)!;
        Assert.Equal((FixOrderType.Undefined, 100, PriceType.AvgPx), (result.OrderType, result.Quantity, result.PriceSource));
    }

    // A hot key saved in the Hot Keys window keeps its time in force under the name the window
    // offers ("GTC", TimeInForceHelper's display); pressed on a ticket whose route allows it, the
    // ticket takes it. The pressed hot key's button (an IHotKey) has WPF-typed font members and is
    // not made here, so the hot key carries an order type the route refuses: the ticket stops
    // right after the TIF step (OnHotKeyExecuted's order), before it reads the button.
    [Fact]
    public void AHotKeysTimeInForceAsTheEditorOffersItReachesTheTicket()
    {
        var ticket = caltaVanUI.TicketOrderTests.Ticket(ConnectTestSettings.DataClientServices(), 100, confirm: false);
        var gtc = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+G", Description = "GTC", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
        new HotKeyEditorState { Side = SidesType.Buy, QuantityType = QuantityType.Shares, Quantity = 100, OrderType = FixOrderType.StopLimit, TimeInForce = "GTC" }
            .ApplyTo(gtc, HotKeyAction.SetupOrSendOrder);

        var result = (IHotKeyExecutionResult)Activator.CreateInstance(typeof(HotKeyEditorState).Assembly.GetType("caltaVan.Services.HotKeys.HotkeyExecutionResult")!, gtc)!;
        typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, result)]);

        Assert.Equal(FixTimeInForce.GoodTillCancel, ticket.TIF);
    }

    private static IHotKeyExecutionResult Pressed(Hotkey hotkey) =>
        (IHotKeyExecutionResult)Activator.CreateInstance(typeof(HotKeyEditorState).Assembly.GetType("caltaVan.Services.HotKeys.HotkeyExecutionResult")!, hotkey)!;

    // A Limit hot key whose price source is left at "<No Change>" (the editor's default, listed as
    // "at UserLoaded Price") keeps the ticket's price, as a user loaded one does; a hot key saved by
    // an older version under the price source's old name "EntryPrice" prices from the average price.
    // A Position % hot key saved at 12.5 takes 12 % of the position the ticket's bar shows and is
    // listed at 12 %.
    // The ticket stops at the applied message, which reads the WPF-typed button not made here.
    [Fact]
    public void AHotKeysPriceSourceLeftUnchangedKeepsTheTicketsPriceAndTheOldNameReadsAsAvgPxAndADecimalPercentKeepsItsWholePart()
    {
        var ticket = caltaVanUI.TicketOrderTests.Ticket(ConnectTestSettings.DataClientServices(), 100, confirm: false, [FixOrderType.Market, FixOrderType.Limit, FixOrderType.Range]);
        var limit = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+L", Description = "Limit 200", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
        new HotKeyEditorState { Side = SidesType.Buy, QuantityType = QuantityType.Shares, Quantity = 200, OrderType = FixOrderType.Limit }.ApplyTo(limit, HotKeyAction.SetupOrSendOrder);

        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, Pressed(limit))]));
        Assert.Equal((10.5m, 200L), (ticket.TargetPrice, ticket.Quantity));

        limit.SetString(HotkeyValueName.PriceSource, "EntryPrice");
        limit.SetString(HotkeyValueName.StopPriceSource, "EntryPrice");
        Assert.Equal((PriceType.AvgPx, PriceType.AvgPx), (Pressed(limit).PriceSource, Pressed(limit).StopPriceSource));

        var bar = LinkGroupTests.Uninitialized<global::caltaVan.UI.PositionDisplay.PositionDisplayViewModel>();
        bar.Quantity = 300;
        typeof(TicketViewModel).GetField("<PositionDisplayVM>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(ticket, bar);
        var percent = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+P", Description = "12.5%", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
        new HotKeyEditorState { QuantityType = QuantityType.Position, Quantity = 12.5 }.ApplyTo(percent, HotKeyAction.SetupOrSendOrder);
        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, Pressed(percent))]));
        Assert.Equal(36L, ticket.Quantity);
        Validate(percent);
        Assert.StartsWith("\"CTRL+P\" Setup 12% of Position", percent.Verbose());

        // A Limit hot key of $1,100, or of 10 % of 11,000 buying power, at the ticket's 1.10 takes
        // 1,000 shares (not 999).
        ticket.TargetPrice = 1.1m;
        new HotKeyEditorState { QuantityType = QuantityType.Dollar, Quantity = 1100, OrderType = FixOrderType.Limit }.ApplyTo(percent, HotKeyAction.SetupOrSendOrder);
        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, Pressed(percent))]));
        Assert.Equal(1000L, ticket.Quantity);
        var portfolio = (global::RalvoLio.DataClient.Portfolio.PortfolioManager)typeof(TicketViewModel).GetField("_portfolioManager", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(ticket)!;
        portfolio.ProcessBuyingPower(new global::RalvoLio.Models.Accounts.Account { AccountNumber = "ACC1", Bp = 11_000m, Leverage = 4 });
        portfolio.ChangeCurrentAccount("ACC1");
        ticket.Quantity = 100;
        new HotKeyEditorState { QuantityType = QuantityType.BuyPower, Quantity = 10, OrderType = FixOrderType.Limit }.ApplyTo(percent, HotKeyAction.SetupOrSendOrder);
        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, Pressed(percent))]));
        Assert.Equal(1000L, ticket.Quantity);

        // A Range hot key of Last+0.25 high and Last-0.25 low, at a last of 10.50, prices the
        // ticket's high at 10.75 and its low at 10.25.
        ((global::RalvoLio.DataClient.Subscriptions.Level1Data)ticket.L1DataEx).ProcessTrade(new global::DalmeTix.Tests.DataClient.Level1DataTests.Trade(new TimeSpan(11, 0, 0), 10.5, 100, 1, 105, 1000));
        new HotKeyEditorState { OrderType = FixOrderType.Range, PriceSource = PriceType.Last, PriceOffset = 0.25m, StopPriceSource = PriceType.Last, StopPriceOffset = -0.25m }.ApplyTo(percent, HotKeyAction.SetupOrSendOrder);
        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnHotKeyExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ValueTuple.Create<IHotKey, IHotKeyExecutionResult>(null!, Pressed(percent))]));
        Assert.Equal((FixOrderType.Range, 10.75m, 10.25m), (ticket.OrderType, ticket.HighPrice, ticket.LowPrice));
    }

    // A hot key saved in the Hot Keys window with its side left at "<No Change>" is listed without
    // a side, and its price offset, saved under a culture that writes a decimal comma, reaches the
    // ticket as entered; so does a short sale's max exposure typed as 1500.25 (not 150025), and its
    // max position of 200 under a culture whose minus sign is U+2212 (not 0).
    [Fact]
    public void AHotKeySavedWithNoSideAndADecimalCommaOffsetIsListedAndPressedAsEntered()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sv-SE");
        try
        {
            var hotkey = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+G", Description = "Bid", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
            new HotKeyEditorState { QuantityType = QuantityType.Shares, Quantity = 30, OrderType = FixOrderType.Limit, PriceSource = PriceType.Bid, PriceOffset = -0.05m }
                .ApplyTo(hotkey, HotKeyAction.SetupOrSendOrder);
            Validate(hotkey);

            Assert.Equal("\"CTRL+G\" Setup 30 Shares Limit at (Bid-0,05)", hotkey.Verbose());
            Assert.Equal((-0.05m, ""), (Pressed(hotkey).PriceSourceOffset, Pressed(hotkey).Side));

            var limits = new HotKeyEditorState { Side = SidesType.Buy, QuantityType = QuantityType.Shares, Quantity = 30, OrderType = FixOrderType.Market, SetupOrderMaxExposure = 1500.25m, SetupOrderMaxPosition = 200 };
            limits.Side = SidesType.SellShort;
            limits.ApplyTo(hotkey, HotKeyAction.SetupOrSendOrder);
            Assert.Equal((1500.25m, -1500.25m), (limits.SetupOrderMaxExposure, Pressed(hotkey).MaxExposure));
            Assert.Equal((200, -200), (limits.SetupOrderMaxPosition, Pressed(hotkey).MaxPosition));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    // A deck picked in a ticket's settings (the deck selector) becomes the deck the ticket's hot keys
    // come from: the ticket, made as TicketOrderTests makes it (its constructor takes WPF's
    // Dispatcher), hears its settings' HotKeyDeckId in its own OnTicketSettingsPropertyChanged and
    // hands it to its hot keys provider (a deck's hot keys carry WPF fonts, so the provider here only
    // notes the deck). The deck panel's redraw after it goes through WPF's Dispatcher and is not
    // reached here.
    [Fact]
    public void ADeckPickedInATicketsSettingsBecomesTheTicketsDeck()
    {
        new HotKeyPackageService(new TempUserFiles()).LoadPersistedPackage();
        var package = HotKeysManager.ClonePersistedHotKeyPackage();
        HotKeysUtility.AddDeckToPackage(package, Guid.Empty, HotkeysV3.DefaultHotKeyDeckName, HotkeysV3.DefaultHotKeyDeckDescription);
        var scalp = HotKeysUtility.AddDeckToPackage(package, Guid.NewGuid(), "Scalp", "");
        HotKeysManager.SaveToHotKeysFile(package);
        var decks = new List<Guid>();
        var provider = OrderRecapTests.Fake<IHotKeysProvider>.Of((m, args) => { if (m.Name == nameof(IHotKeysProvider.SetDeck)) decks.Add((Guid)args![0]!); return null; });
        var ticket = caltaVanUI.TicketOrderTests.Ticket(ConnectTestSettings.DataClientServices(s => s.AddSingleton(provider)), 100, confirm: false);

        ticket.TicketSettingsVM.SelectedHotKeyDeck = ticket.TicketSettingsVM.HotKeyDecks.Single(d => d.Name == "Scalp");
        Record.Exception(() => typeof(TicketViewModel).GetMethod("OnTicketSettingsPropertyChanged", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(ticket, [ticket.TicketSettingsVM, new System.ComponentModel.PropertyChangedEventArgs(nameof(TicketSettingsViewModel.HotKeyDeckId))]));

        Assert.Equal([scalp.Guid], decks);
    }

    // A Liquidate All hot key whose route the data client no longer offers is shown in the Hot Keys
    // window flagged by its NormalizeLiquidateRoute (the window, not made here, offering SMART only);
    // saved again with another percentage, it keeps its route (the one Liquidate All sends), not the
    // flagged text.
    [Fact]
    public void ALiquidateHotKeysRouteNoLongerOfferedIsSavedBackUnflagged()
    {
        var liquidate = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+L", Description = "Liquidate", HotKeyAction = HotKeyAction.LiquidateAll, HotKeyButtonPrimitive = new HotKeyButtonPrimitive() };
        liquidate.SetString(HotkeyValueName.Route, "ARCA");
        var editor = new HotKeyEditorState();
        editor.LoadFrom(liquidate);
        var window = LinkGroupTests.Uninitialized<HotKeySetupViewModel>();
        typeof(HotKeySetupViewModel).GetField("<AvailableRoutes>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window, new System.Collections.ObjectModel.ObservableCollection<string> { "SMART" });
        typeof(HotKeySetupViewModel).GetMethod("NormalizeLiquidateRoute", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, [editor]);
        Assert.Equal("??? ARCA", editor.LiquidateRoute);
        // Below 1 % is refused, as the message says: -5 was saved with no route and no
        // confirmation, 0.4 was pressed as 0 %, which Liquidate All reads as 100 %.
        foreach (var refused in new[] { -5m, 0.4m })
        {
            editor.LiquidateQtyPct = refused;
            Assert.False(HotKeySetupValidator.TryValidate(HotKeyAction.LiquidateAll, "CTRL+L", "Liquidate", editor, new HotkeysV3(), null, out var error));
            Assert.Equal("Liquidate quantity percent must be between 1 and 100.", error);
        }
        editor.LiquidateQtyPct = 50;

        Assert.True(HotKeySetupValidator.TryValidate(HotKeyAction.LiquidateAll, "CTRL+L", "Liquidate", editor, new HotkeysV3(), null, out _));
        editor.ApplyTo(liquidate, HotKeyAction.LiquidateAll);

        Assert.Equal(("ARCA", 50d), (liquidate.GetString(HotkeyValueName.Route), liquidate.GetDouble(HotkeyValueName.LiquidateQtyPct)));
    }

    // The Hot Keys window's order types (its InitializeSetupOrderLists, run on the window not made
    // here) are listed once each, though the enum gives some of them a second name.
    [Fact]
    public void TheHotKeysWindowListsEachOrderTypeOnce()
    {
        var window = LinkGroupTests.Uninitialized<HotKeySetupViewModel>();
        foreach (var list in new[] { "AvailableRoutes", "AvailableTimeInForces", "AvailablePeggedInstructions", "AvailableSetupOrderSides", "AvailableSetupOrderTypes", "EditorState" })
        {
            var field = typeof(HotKeySetupViewModel).GetField($"<{list}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!;
            field.SetValue(window, Activator.CreateInstance(field.FieldType));
        }
        typeof(HotKeySetupViewModel).GetMethod("InitializeSetupOrderLists", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, null);

        Assert.Equal(window.AvailableSetupOrderTypes.Distinct(), window.AvailableSetupOrderTypes);
        Assert.Contains(FixOrderType.Market, window.AvailableSetupOrderTypes);
    }

    // The Hot Keys window as it stands open (its list rows and button look take GDI+ fonts, so they
    // are made bare and the look holds the caption the window would give it).
    private static HotKeySetupViewModel BareWindow(string caption = "")
    {
        var window = LinkGroupTests.Uninitialized<HotKeySetupViewModel>();
        foreach (var member in new[] { "AvailableRoutes", "AvailableTimeInForces", "AvailablePeggedInstructions", "AvailableSetupOrderSides", "CreateNewCommand", "RemoveCommand", "CloneCommand", "UndoAllChangesCommand", "ApplyCommand", "OkCommand", "ButtonAppearance" })
        {
            var field = typeof(HotKeySetupViewModel).GetField($"<{member}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!;
            field.SetValue(window, member.EndsWith("Command") ? new CommunityToolkit.Mvvm.Input.RelayCommand(() => { })
                : member == "ButtonAppearance" ? LinkGroupTests.Uninitialized<HotKeyButtonAppearanceViewModel>() : Activator.CreateInstance(field.FieldType));
        }
        foreach (var (look, value) in new[] { ("_backColor", "#3498DB"), ("_foreColor", "#FFFFFF"), ("_font", "Segoe UI"), ("_caption", caption) })
            typeof(HotKeyButtonAppearanceViewModel).GetField(look, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window.ButtonAppearance, value);
        return window;
    }

    // An edit the Hot Keys window holds but has not written (a deck edit, or a hot key's edit taken
    // into the window's copy as the user moves on) still offers Apply/OK and the Cancel prompt once
    // another hot key is picked in the list (SelectedHotkey, which loads it into the editor).
    [Fact]
    public void AnUnwrittenEditIsStillOfferedForSavingAfterAnotherHotKeyIsPicked()
    {
        var window = BareWindow();
        var row = LinkGroupTests.Uninitialized<HotKeyListItemViewModel>();
        typeof(HotKeyListItemViewModel).GetField("<Hotkey>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(row,
            new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+B", Description = "Buy", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive { FontString = "Segoe UI" } });

        typeof(HotKeySetupViewModel).GetMethod("OnDeckChanged", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, [null, EventArgs.Empty]);
        window.SelectedHotkey = row;

        Assert.Equal(("CTRL+B", true, "Cancel"), (window.KeyboardShortcut, window.CanPersist, window.CancelButtonText));
    }

    // A new hot key: in the window's blank editor (New) the user picks an action, which makes it an
    // unsaved new entry (NewEdit), and types its keys; Apply/OK save it before writing the file
    // (PersistHotKeys asks ShouldSaveCurrentHotKeyBeforePersist; the save itself makes a list row,
    // whose GDI+ font is not made here).
    [Fact]
    public void ANewHotKeyWithItsActionPickedIsSavedByApply()
    {
        var window = BareWindow(BaseUtils.EnumUtils.GetDescription(HotKeyAction.SymbolLiquidate));
        typeof(HotKeySetupViewModel).GetField("_dataEntryMode", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window, HotkeyDataEntryMode.New);

        window.SelectedAction = HotKeyAction.SymbolLiquidate;
        window.KeyboardShortcut = "ALT+L";

        Assert.True(window.CanPersist);
        Assert.True((bool)typeof(HotKeySetupViewModel).GetMethod("ShouldSaveCurrentHotKeyBeforePersist", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(window, null)!);
    }

    [Fact]
    public void AShortcutTakenByAnotherHotKeyIsRefused()
    {
        LoadUserFile(File);
        var package = HotKeysManager.ClonePersistedHotKeyPackage();

        Assert.False(HotKeySetupValidator.TryValidate(HotKeyAction.ToggleMarketDepths, "ctrl+k, l", "Depths", new HotKeyEditorState(), package, null, out var error));
        Assert.Equal("The keyboard shortcut [ctrl+k, l] is already used by \"Charts\".", error);
        Assert.True(HotKeySetupValidator.TryValidate(HotKeyAction.ToggleCharts, "CTRL+K, L", "Charts", new HotKeyEditorState(), package, package.Hotkeys[1], out _));

        // Ctrl+Esc as the window's capture box spells it (its KeysSequenceProcessor) is Windows' Start menu.
        var typed = new global::caltaVan.UI.HotKeysForm.KeysSequenceProcessor();
        typed.AddKey(new KeyEventArgs(Keys.Control | Keys.Escape));
        Assert.False(HotKeySetupValidator.TryValidate(HotKeyAction.LiquidateAll, typed.ToString(), "Liquidate", new HotKeyEditorState { LiquidateGlobal = true, LiquidateRoute = "SMART" }, package, null, out error));
        Assert.Contains("Start Menu", error);

        // The box records each key as it is released: B with Ctrl held, then Ctrl itself (WPF's
        // left Ctrl) is still Ctrl+B, so it is Buy 100's shortcut.
        var released = new global::caltaVan.UI.HotKeysForm.KeysSequenceProcessor();
        released.AddKey(new KeyEventArgs(Keys.Control | Keys.B));
        released.AddKey(new KeyEventArgs(Keys.LControlKey));
        Assert.False(HotKeySetupValidator.TryValidate(HotKeyAction.SetupOrSendOrder, released.ToString(), "Buy", new HotKeyEditorState(), package, null, out error));
        Assert.Contains("Buy 100", error);
    }

    [Fact]
    public void DeckAndButtonEditsStayOutOfForceUntilSavedAndAMovedCellKeepsItsHotKey()
    {
        var userFiles = new TempUserFiles();
        new HotKeyPackageService(userFiles).LoadPersistedPackage();
        var package = HotKeysManager.ClonePersistedHotKeyPackage();
        var buy = new Hotkey { Id = Guid.NewGuid(), DisplayAs = "CTRL+B", Description = "Buy 100", HotKeyAction = HotKeyAction.SetupOrSendOrder, HotKeyButtonPrimitive = new HotKeyButtonPrimitive { Caption = "Buy" } };
        package.Hotkeys.Add(buy);
        HotKeysUtility.AddDeckToPackage(package, Guid.Empty, HotkeysV3.DefaultHotKeyDeckName, HotkeysV3.DefaultHotKeyDeckDescription)
            .HotKeys.Add(new HotKeyDeckData.HotKey { HotKeyGuid = buy.Id, PanelCoordinates = new TableLayoutPanelCellPosition(0, 0) });
        HotKeysManager.SaveToHotKeysFile(package);

        // The window's copy: the button moved to column 3, row 2 as the deck manager commits its
        // cells, and its caption changed.
        var editing = HotKeysManager.ClonePersistedHotKeyPackage();
        var deck = HotKeysUtility.GetHotKeyDeckData(editing, Guid.Empty);
        deck.HotKeys.Clear();
        deck.HotKeys.Add(new HotKeyDeckData.HotKey { HotKeyGuid = buy.Id, PanelCoordinates = new TableLayoutPanelCellPosition(3, 2) });
        HotKeysManager.UpdateHotKeyDeck(editing, deck);
        editing.Hotkeys[0].HotKeyButtonPrimitive.Caption = "Buy!";

        var inForce = HotKeysManager.HotKeysV3;
        Assert.Equal(new TableLayoutPanelCellPosition(0, 0), Assert.Single(HotKeysUtility.GetHotKeyDeckData(inForce, Guid.Empty).HotKeys).PanelCoordinates);
        Assert.Equal("Buy", inForce.Hotkeys[0].HotKeyButtonPrimitive.Caption);

        HotKeysManager.SaveToHotKeysFile(editing);
        new HotKeyPackageService(userFiles).LoadPersistedPackage();
        var cell = Assert.Single(HotKeysUtility.GetHotKeyDeckData(HotKeysManager.HotKeysV3, Guid.Empty).HotKeys);
        Assert.Equal((buy.Id, new TableLayoutPanelCellPosition(3, 2), "Buy!"),
            (cell.HotKeyGuid, cell.PanelCoordinates, HotKeysManager.HotKeysV3.Hotkeys[0].HotKeyButtonPrimitive.Caption));
    }
}
