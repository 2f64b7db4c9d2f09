using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using caltaVan;
using caltaVan.Components;
using caltaVan.Core.Component;
using caltaVan.UI.Enums;
using caltaVan.UI.GeneralPreferences;
using caltaVan.UI.LiveChat;
using caltaVan.UI.Ticket;
using caltaVan.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using RalvoLio.Controls;
using RalvoLio.DataClient.RESTApis.Symbology;

namespace DalmeTix.Tests.Shell;

// The windows the WPF shell and the main form's toolbar open, and the pages behind their entries.
// The settings are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class ShellWindowsTests
{
    // Type names as a custom attribute names them (the views are WPF types, which cannot load here).
    private sealed class TypeNames(MetadataReader md) : ICustomAttributeTypeProvider<string>
    {
        public string GetPrimitiveType(PrimitiveTypeCode typeCode) => typeCode.ToString();
        public string GetSystemType() => "System.Type";
        public string GetSZArrayType(string elementType) => elementType + "[]";
        public string GetTypeFromDefinition(MetadataReader reader, TypeDefinitionHandle handle, byte rawTypeKind) => Name(md, handle);
        public string GetTypeFromReference(MetadataReader reader, TypeReferenceHandle handle, byte rawTypeKind) => Name(md, handle);
        public string GetTypeFromSerializedName(string name) => name.Split(',')[0];
        public PrimitiveTypeCode GetUnderlyingEnumType(string type) => PrimitiveTypeCode.Int32;
        public bool IsSystemType(string type) => type == "System.Type";
    }

    private static string Name(MetadataReader md, EntityHandle handle) => handle.Kind switch
    {
        HandleKind.TypeDefinition => md.GetString(md.GetTypeDefinition((TypeDefinitionHandle)handle).Namespace) + "." + md.GetString(md.GetTypeDefinition((TypeDefinitionHandle)handle).Name),
        HandleKind.TypeReference => md.GetString(md.GetTypeReference((TypeReferenceHandle)handle).Namespace) + "." + md.GetString(md.GetTypeReference((TypeReferenceHandle)handle).Name),
        _ => "",
    };

    // The shell's view factory and the WinForms hosts resolve a declared window's view model, view
    // and settings view from the services: each must be registered (AddTransient/AddSingleton/
    // AddScoped<T>). Both the declarations and the registrations are read from the library's metadata.
    [Fact]
    public void EveryDeclaredWindowsViewModelViewAndSettingsViewAreRegistered()
    {
        using var pe = new PEReader(File.OpenRead(typeof(ComponentDeclarationAttribute).Assembly.Location));
        var md = pe.GetMetadataReader();

        var registered = new HashSet<string>();
        for (var row = 1; row <= md.GetTableRowCount(TableIndex.MethodSpec); row++)
        {
            var spec = md.GetMethodSpecification(MetadataTokens.MethodSpecificationHandle(row));
            if (spec.Method.Kind != HandleKind.MemberReference
                || md.GetString(md.GetMemberReference((MemberReferenceHandle)spec.Method).Name) is not ("AddTransient" or "AddSingleton" or "AddScoped" or "TryAddTransient" or "TryAddSingleton" or "TryAddScoped"))
                continue;
            var blob = md.GetBlobReader(spec.Signature);
            blob.ReadSignatureHeader();
            for (var count = blob.ReadCompressedInteger(); count > 0 && blob.ReadSignatureTypeCode() == SignatureTypeCode.TypeHandle; count--)
                registered.Add(Name(md, blob.ReadTypeHandle()));
        }

        var declared = new List<string>();
        var settingsViews = new Dictionary<string, string?>();
        foreach (var type in md.TypeDefinitions.Select(md.GetTypeDefinition))
        {
            foreach (var attribute in type.GetCustomAttributes().Select(md.GetCustomAttribute))
            {
                if (attribute.Constructor.Kind != HandleKind.MethodDefinition
                    || Name(md, md.GetMethodDefinition((MethodDefinitionHandle)attribute.Constructor).GetDeclaringType()) != typeof(ComponentDeclarationAttribute).FullName)
                    continue;
                var value = attribute.DecodeValue(new TypeNames(md));
                declared.Add(md.GetString(type.Namespace) + "." + md.GetString(type.Name));
                declared.Add((string)value.FixedArguments[^1].Value!);
                var settingsView = value.NamedArguments.Where(a => a.Name == nameof(ComponentDeclarationAttribute.SettingsViewType)).Select(a => (string)a.Value!).ToList();
                declared.AddRange(settingsView);
                settingsViews[md.GetString(type.Name)] = settingsView.SingleOrDefault();
            }
        }

        // Both tickets offer the ticket's settings from their chrome.
        Assert.Equal(("caltaVan.UI.Ticket.TicketSettingsView", "caltaVan.UI.Ticket.TicketSettingsView"), (settingsViews["NewOrderTicketViewModel"], settingsViews["SimpleTicketViewModel"]));

        Assert.Contains("caltaVan.UI.LiveChat.LiveChatView", declared);
        Assert.Empty(declared.Where(type => !registered.Contains(type)));
    }

    // Each toolbar tool of a declared window opens it: BaseMain.OnToolbarToolClick opens
    // WpfShellRibbonKeys.Resolve(key) through the registry ConfigureTraderCommon scans the
    // declarations with (read here from the metadata, an object standing in for the WPF view). The
    // others are the main form's own or ConfigureTraderCommon's other registries' (WPF: cannot run).
    [Fact]
    public void EachToolbarToolOpensTheDeclaredWindowItsKeyResolvesTo()
    {
        using var pe = new PEReader(File.OpenRead(typeof(ComponentDeclarationAttribute).Assembly.Location));
        var md = pe.GetMetadataReader();
        var declared = md.CustomAttributes.Select(md.GetCustomAttribute).Where(a => a.Constructor.Kind == HandleKind.MethodDefinition
            && Name(md, md.GetMethodDefinition((MethodDefinitionHandle)a.Constructor).GetDeclaringType()) == typeof(ComponentDeclarationAttribute).FullName)
            .Select(a => a.DecodeValue(new TypeNames(md))).Select(value =>
            {
                var declaration = value.FixedArguments.Length == 2 ? new ComponentDeclarationAttribute((string)value.FixedArguments[0].Value!, typeof(object)) : new ComponentDeclarationAttribute(typeof(object));
                foreach (var property in value.NamedArguments.Select(a => (Info: typeof(ComponentDeclarationAttribute).GetProperty(a.Name!)!, a.Value)).Where(p => p.Info.PropertyType != typeof(Type)))
                    property.Info.SetValue(declaration, property.Info.PropertyType.IsEnum ? Enum.ToObject(property.Info.PropertyType, property.Value!) : property.Value);
                return (typeof(object), declaration);
            }).ToList();
        var windows = new ComponentDefinitionProvider([new ScanningComponentRegistry(declared)]);
        ConnectTestSettings.DataClientServices(services => services.AddSingleton<global::caltaVan.DataManager.DataManager>());
        ConnectTestSettings.Set("IsWpfHost", "true");
        ConnectTestSettings.Set("MicrostructureFeed.IsEnabled", "true");
        try
        {
            var keys = ComponentRegistrations.GetRegistrations().Where(e => e.Key != null && e.AddToToolBar).Select(e => e.Key).ToList();
            Assert.Equal(["Portfolio", "Squawk", "News", "Algo Order", "SymbolSearch", "Connection", "Windows", "General Preferences", "System Messages"],
                keys.Where(key => windows.GetComponent(WpfShellRibbonKeys.Resolve(key)) == null));
            Assert.Equal(20, keys.Select(key => windows.GetComponent(WpfShellRibbonKeys.Resolve(key))).OfType<IComponentDefinition>().Distinct().Count());
        }
        finally
        {
            ConnectTestSettings.Set("IsWpfHost", null);
            ConnectTestSettings.Set("MicrostructureFeed.IsEnabled", null);
        }
    }

    // Live Chat opens its address (LiveChatView's SignedInChatUrl) only once the session's token
    // is there (a window restored before the logon signs in at the logon), with that token.
    [Fact]
    public void LiveChatOpensItsAddressOnceTheSessionHasItsToken()
    {
        var tokens = ConnectTestSettings.DataClientServices().GetRequiredService<ISecurityTokenProvider>();
        var opened = new List<string>();
        using var chat = new LiveChatViewModel(tokens).SignedInChatUrl.Subscribe(opened.Add);
        Assert.Empty(opened);

        var jwt = AuthenticationTests.Jwt("trader.one");
        tokens.SecurityToken = new DalmeTixToken(jwt, "enc", null);
        Assert.Equal(["https://portal.example/support?jwt=" + jwt], opened);
    }

    // The symbol search window's query goes to the symbology service the settings name, and the
    // matches it lists come back with their company and exchange.
    [Fact]
    public async Task SymbolSearchAsksTheSymbologyServiceAndReadsTheMatches()
    {
        using var server = new LocalHttpServer((_, _) => (200, """[{"Ticker":"AAPL","Name":"Apple Inc.","Exchange":"NASDAQ"},{"Ticker":"AAPU","Name":"Direxion Daily AAPL Bull 2X","Exchange":"NASDAQ"}]"""));
        ConnectTestSettings.Set("SymbologyUrl", server.Url);
        ConnectTestSettings.DataClientServices();

        var matches = await new SearchHttpClient().Search("AAP", 1, 20);

        var call = server.Requests.Take();
        Assert.StartsWith("/api/search/", call.PathAndQuery);
        Assert.Contains("Query=AAP", call.PathAndQuery);
        Assert.Equal([("AAPL", "Apple Inc.", "NASDAQ"), ("AAPU", "Direxion Daily AAPL Bull 2X", "NASDAQ")], matches.Select(m => (m.Ticker, m.Name, m.Exchange)));
    }

    // The General Preferences page's settings go into the user's configuration file; turning the
    // layout prompt off saves layouts without asking, but keeps a "do not save" chosen elsewhere.
    [Fact]
    public void PreferencesChangedOnTheGeneralPreferencesPageAreSavedInTheUsersConfiguration()
    {
        ApplicationUtils.UserFilesFolder = Directory.CreateTempSubdirectory("general-preferences").FullName;
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration { UserName = "trader1" };

        GeneralPreferencesControl.SaveSettings(promptSaveLayoutOnClose: false, VWAPType.VWAPAll, "Momentum", NoColors);
        var saved = ApplicationUtils.LoadGlobalConfiguration();
        Assert.Equal(("trader1", SaveLayoutStrategy.AutoSave, VWAPType.VWAPAll, "Momentum"), (saved.UserName, saved.SaveLayoutStrategy, saved.DefaultVWAPType, saved.DefaultIndicatorSet));

        ApplicationUtils.GlobalConfiguration.SaveLayoutStrategy = SaveLayoutStrategy.DoNotSave;
        GeneralPreferencesControl.SaveSettings(promptSaveLayoutOnClose: false, VWAPType.VWAPNone, null, NoColors);
        Assert.Equal(SaveLayoutStrategy.DoNotSave, ApplicationUtils.LoadGlobalConfiguration().SaveLayoutStrategy);
    }

    private static readonly Dictionary<string, System.Drawing.Color> NoColors = [];

    // A colour picked on a colour page (by its global option's name, as Apply passes the pickers)
    // lands in the global options, the open windows are told to repaint, and the next start takes
    // it again from the user's configuration.
    [Fact]
    public void AColourPickedInGeneralPreferencesRepaintsTheWindowsAndIsTakenAtTheNextStart()
    {
        ApplicationUtils.UserFilesFolder = Directory.CreateTempSubdirectory("general-preferences").FullName;
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration();
        var original = GlobalOptions.ButtonBuyBackColor;
        var picked = System.Drawing.Color.FromArgb(255, 10, 120, 30);
        var told = 0;
        EventHandler handler = (_, _) => told++;
        ApplicationUtils.GlobalOptionsUpdated += handler;
        try
        {
            GeneralPreferencesControl.SaveSettings(true, VWAPType.VWAPNone, null, new Dictionary<string, System.Drawing.Color> { [nameof(GlobalOptions.ButtonBuyBackColor)] = picked });
            Assert.Equal((picked, 1), (GlobalOptions.ButtonBuyBackColor, told));

            GlobalOptions.ButtonBuyBackColor = original;
            ApplicationUtils.LoadUserSettings();
            Assert.Equal(picked, GlobalOptions.ButtonBuyBackColor);
        }
        finally
        {
            ApplicationUtils.GlobalOptionsUpdated -= handler;
            GlobalOptions.ButtonBuyBackColor = original;
        }
    }

    // "Confirm Order Placement" unticked (Apply sets DataManager.IsConfirmOrderPlacement) is kept
    // over the next start, and a new ticket takes it.
    [Fact]
    public void TheOrderConfirmationChoiceIsKeptAndANewTicketTakesIt()
    {
        ApplicationUtils.UserFilesFolder = Directory.CreateTempSubdirectory("general-preferences").FullName;
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration();

        global::caltaVan.DataManager.DataManager.IsConfirmOrderPlacement = false;
        GeneralPreferencesControl.SaveSettings(true, VWAPType.VWAPNone, null, NoColors);
        ApplicationUtils.LoadUserSettings();

        Assert.False(new TicketSettingsViewModel().ConfirmOrderPlacement);
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration();
    }
}
