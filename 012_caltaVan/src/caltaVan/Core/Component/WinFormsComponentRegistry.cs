/*
 * Builds the WinForms window catalogue, turning each form type into a component definition with an
 * identity, window type, title, instance limit, overflow behavior and aliases. On-demand entries
 * create a new form through a delegate. Bound entries are singletons whose form instance or
 * resolver is supplied later through Bind. Some entries also carry an activation callback that
 * applies the request, such as a position size or symbol, to the form. Configuration and the
 * DataManager service decide at construction whether some windows are registered at all.
 */
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.AlgoOrders;
using caltaVan.UI.Alarms;
using caltaVan.UI.ConditionalOrders;
using caltaVan.UI.LevelII;
using caltaVan.UI.CybeVio;
using caltaVan.UI.ShortLocate;
using caltaVan.UI.TimeSales;
using caltaVan.UI.WatchList;
using caltaVan.UI.LiveChat;
using caltaVan.UI.SimpleOrder;
using caltaVan.UI.TopTen;
using BaseUtils;
using caltaVan.Option;
using System;
using System.Collections.Generic;
using RalvoLio.DataClient;

namespace caltaVan.Core.Component;

public sealed class WinFormsComponentRegistry : AbstractComponentRegistry
{
    /// <summary>
    /// Filled only by Bound during construction. Bind looks up these factories, so form types
    /// registered as on-demand can never be bound.
    /// </summary>
    private readonly Dictionary<FormTypeEnum, BoundInstanceFactory> _bound = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="WinFormsComponentRegistry"/> class.
    /// </summary>
    public WinFormsComponentRegistry()
    {
        // Level II and simple order entry share the MaxLevelIIForms limit. It is clamped to at
        // least 1 before the uint cast, so a zero or negative setting still allows one window, and
        // beyond the limit the last instance is reused.
        var components = new List<IComponentDefinition>
        {
            this.OnDemand(FormTypeEnum.LevelIIForm, TypeWindows.LevelII, () => new LevelIIForm(), (form, request) =>
            {
                // The activation callback receives the request; for Level II it pushes
                // PositionSize into the form's order volume.
                var lastForm = form as LevelIIForm;
                if (lastForm is not null)
                {
                    lastForm.SetOrderVolume(request.PositionSize);
                }
            }, maxInstances: (uint)Math.Max(1, ApplicationUtils.MaxLevelIIForms), overflow: ComponentOverflowBehavior.ReuseLast, aliases: ["Level II", "Symbol Level II"]),
            this.OnDemand(FormTypeEnum.SimpleOrderEntry, TypeWindows.OrderEntry, () => new SimpleOrderForm(), (form, request) =>
            {
                if (form is SimpleOrderForm lastForm)
                {
                    lastForm.SetOrderVolume(request.PositionSize);
                }
            }, maxInstances: (uint)Math.Max(1, ApplicationUtils.MaxLevelIIForms), overflow: ComponentOverflowBehavior.ReuseLast, aliases: ["SimpleOrder"]),
            this.OnDemand(FormTypeEnum.CybeVio, TypeWindows.Charts, () => new CybeVioForm(), (form, request) =>
            {
                if (form is CybeVioForm lastForm)
                {
                    // The flag is only ever set, never cleared, so once a request asks to ignore
                    // the range end difference it stays on for that form.
                    if (request.OptionInfo?.IgnoreRangeEndDifference ?? false)
                    {
                        lastForm.Model.IgnoreRangeEndDifference = true;
                    }
                }
            }, overflow: ComponentOverflowBehavior.Block,
            aliases: ["Charts", "Symbol Chart", "AdvancedChart", "ChartsForm"]),
            this.OnDemand(FormTypeEnum.WatchList, TypeWindows.WatchList, () => new WatchListForm(), (form, request) =>
            {
                // Uses an ordinal match against the open-positions marker; any other symbol leaves
                // the watch list untouched.
                if (form is WatchListForm watchList && string.Equals(request.Symbol, caltaVan.UI.Main.BaseMain.OpenPositions, StringComparison.Ordinal))
                {
                    watchList.InsertOpenPositions(0);
                }
            }, overflow: ComponentOverflowBehavior.Block,
            aliases: ["Watch List"]),
            this.OnDemand(FormTypeEnum.ConditionalOrdersForm, TypeWindows.ConditionalOrdersForm, () => new ConditionalOrdersForm(), overflow: ComponentOverflowBehavior.Block),
            this.OnDemand(FormTypeEnum.TopTenForm, TypeWindows.TopTen, () => new TopTenForm(), overflow: ComponentOverflowBehavior.Block,
            skipCreateIfHiddenInLayout: true, aliases: ["TopTen"]),
            this.OnDemand(FormTypeEnum.AlgoOrdersForm, TypeWindows.AlgoOrdersForm, () => new AlgoOrdersForm(), overflow: ComponentOverflowBehavior.Block,
            aliases: ["Algo Order"]),
        };

        // IsWpfHost defaults to false, so Time and Sales is registered unless the setting turns
        // WPF hosting on.
        if (!ConfigUtils.GetConfigBoolean("IsWpfHost", false))
        {
            components.Add(this.OnDemand(FormTypeEnum.TimeSalesForm, TypeWindows.TimeSales, () => new TimeSalesForm(), overflow: ComponentOverflowBehavior.Block,
            aliases: ["Time Sale", "Symbol Time/Sale"]));
        }

        // Bound windows are single instances whose forms are supplied through Bind rather than
        // created here.
        components.Add(this.Bound(FormTypeEnum.HaltsForm, TypeWindows.Halts, aliases: ["Halts", "Trading Halts"]));
        components.Add(this.Bound(FormTypeEnum.HiLowTickerForm, TypeWindows.HiLowTicker, aliases: ["Hi / Low Ticker"]));
        components.Add(this.Bound(FormTypeEnum.SymbolSearchForm, TypeWindows.SymbolSearch, aliases: ["SymbolSearch"]));
        components.Add(this.Bound(FormTypeEnum.AlarmManagerForm, TypeWindows.AlarmManager, (form, request) =>
        {
            // A null or empty symbol skips synchronization.
            if (form is AlarmManagerForm alarmManagerForm && !string.IsNullOrEmpty(request.Symbol))
            {
                alarmManagerForm.SyncWithSymbol(request.Symbol);
            }
        }, aliases: ["Alarm Settings"]));


        // Resolves DataManager from the service provider during construction, so that service must
        // already be registered. Live chat is left out for back office users and for WPF hosts.
        if (!ServicesProvider.Services.Service<DataManager.DataManager>().IsBackOffice && !ConfigUtils.GetConfigBoolean("IsWpfHost", false))
        {
            components.Add(this.Bound(FormTypeEnum.LiveChat, TypeWindows.LiveChat, (form, _) =>
            {
                if (form is LiveChatComponent liveChatForm)
                {
                    liveChatForm.InitializeChat();
                }
            }, aliases: ["LiveChat"]));
        }

        components.Add(this.Bound(FormTypeEnum.SystemMessagesForm, TypeWindows.SystemMessages, aliases: ["System Messages"]));

        // Hot keys and short locate are registered for WinForms hosts only; short locate is capped
        // at one instance with Block overflow.
        if (!ConfigUtils.GetConfigBoolean("IsWpfHost", false))
        {
            components.Add(this.Bound(FormTypeEnum.HotKeysForm, TypeWindows.HotKeysConfiguration, aliases: ["Hot Keys"]));
            components.Add(this.OnDemand(FormTypeEnum.ShortListForm, TypeWindows.ShortLocate, () => new ShortLocateForm(), maxInstances: 1, overflow: ComponentOverflowBehavior.Block,
            aliases: ["Short List", "ShortList", "Short Locate"]));
        }

        // Assigned once, after all conditional entries have been added.
        this.Components = components;
    }

    /// <summary>
    /// Binds a form instance to a form type. 
    /// </summary>
    /// <param name="formType">The form type to bind.</param>
    /// <param name="form">The form instance to bind.</param>
    public void Bind(FormTypeEnum formType, BaseForm form)
    {
        // An unregistered or on-demand form type is ignored silently rather than throwing.
        if (_bound.TryGetValue(formType, out var factory))
        {
            factory.Bind(form);
        }
    }

    /// <summary>
    /// Binds a form resolver function to a form type.
    /// </summary>
    /// <param name="formType">The form type to bind.</param>
    /// <param name="resolver">The resolver function that returns a form instance.</param>
    public void Bind(FormTypeEnum formType, Func<BaseForm> resolver)
    {
        // Uses the same lookup as the instance overload; an unregistered form type is ignored.
        if (_bound.TryGetValue(formType, out var factory))
        {
            factory.Bind(resolver);
        }
    }

    private IComponentDefinition OnDemand(FormTypeEnum formType, TypeWindows typeWindows, Func<BaseForm> create, Action<BaseForm, ComponentActivationRequest>? activate = null, uint maxInstances = uint.MaxValue, ComponentOverflowBehavior overflow = ComponentOverflowBehavior.Block, bool skipCreateIfHiddenInLayout = false, params string[] aliases)
    {
        // Singleton is derived from the limit: only a maxInstances of exactly 1 marks the
        // component as a singleton. The default uint.MaxValue leaves the count practically
        // unbounded, and the title is the enum name.
        return new ComponentDefinition(ComponentId.FromFormType(formType), new DelegateComponentFactory(create, activate), new ComponentOptions
        {
            FormType = formType,
            TypeWindows = typeWindows,
            Title = formType.ToString(),
            MaxInstances = maxInstances,
            Singleton = maxInstances == 1,
            OverflowBehavior = overflow,
            SkipCreateIfHiddenInLayout = skipCreateIfHiddenInLayout,
            Aliases = aliases,
        });
    }

    private IComponentDefinition Bound(FormTypeEnum formType, TypeWindows typeWindows, Action<BaseForm, ComponentActivationRequest>? activate = null, params string[] aliases)
    {
        // The factory is stored in _bound before the definition exists, so later Bind calls reach
        // the same instance the definition uses. Registering a form type twice replaces the
        // earlier factory.
        var factory = new BoundInstanceFactory();
        _bound[formType] = factory;

        // With an activation callback, the bound factory is wrapped so the callback runs on the
        // form it returns. Without one, the factory serves the definition directly.
        var executionFactory = activate is null
            ? (IComponentFactory)factory
            : new DelegateComponentFactory(() => factory.Create(), activate);

        return new ComponentDefinition(ComponentId.FromFormType(formType), executionFactory, new ComponentOptions
        {
            FormType = formType,
            TypeWindows = typeWindows,
            Title = formType.ToString(),
            MaxInstances = 1,
            Singleton = true,
            Aliases = aliases,
        });
    }

    private IComponentDefinition Bound(FormTypeEnum formType, TypeWindows typeWindows, params string[] aliases)
    {
        // Naming activate selects the four-parameter overload; passing only aliases would resolve
        // back to this method and recurse.
        return this.Bound(formType, typeWindows, activate: null, aliases: aliases);
    }
}
