using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using RalvoLio.DataClient.Fundamentals;

namespace caltaVan.UI.InstrumentFundamentals;

/// <summary>
/// The Instrument Fundamentals window: for the window's (link group's) symbol it asks the
/// fundamentals service for the model and shows each section with its rows; each section's
/// expanded state is kept with the window's settings.
/// </summary>
[ComponentDeclaration("InstrumentFundamentals", typeof(InstrumentFundamentalsView),
    FormType = FormTypeEnum.InstrumentFundamentals,
    TypeWindows = TypeWindows.InstrumentFundamentalsComponent,
    ToolbarKey = "InstrumentFundamentals",
    Title = "Instrument Fundamentals",
    HostType = typeof(InstrumentFundamentalsComponent),
    DefaultWidth = 360,
    DefaultHeight = 600,
    RibbonGroup = WpfShellRibbonGroup.Symbol)]
public class InstrumentFundamentalsViewModel : SymbolViewModel
{
    private static readonly FundamentalsSection[] ShownSections = Enum.GetValues<FundamentalsSection>().Where(section => section != FundamentalsSection.None).ToArray();

    private readonly IInstrumentFundamentsService _fundamentals;
    private IReadOnlyList<SectionViewModel> _sections = [];

    public InstrumentFundamentalsViewModel(IInstrumentFundamentsService fundamentals)
    {
        _fundamentals = fundamentals;
        // Blank rows until a symbol's fundamentals arrive.
        Sections = SectionsOf(null);
    }

    public IReadOnlyList<SectionViewModel> Sections
    {
        get => _sections;
        private set => SetProperty(ref _sections, value);
    }

    public override void OnSymbolChanged(string symbol) => _ = Load(symbol);

    /// <summary>Applies each section's saved expanded state (expanded when none is saved).</summary>
    public void ApplyExpandSettings(Settings settings)
    {
        foreach (var (section, isExpanded) in settings.ToExpandSettings())
        {
            foreach (var viewModel in Sections.Where(s => s.Section == section))
            {
                viewModel.IsExpanded = isExpanded;
            }
        }
    }

    public void SaveExpandSettings(Settings settings) => Sections.SerializeExpandSettings(settings);

    private async Task Load(string symbol)
    {
        var model = string.IsNullOrEmpty(symbol) ? null : await _fundamentals.FundamentalsFor(symbol);
        // A symbol given meanwhile wins over this one.
        if (string.Equals(symbol, Symbol, StringComparison.Ordinal))
        {
            Sections = SectionsOf(model);
        }
    }

    /// <summary>The sections' rows of the model, each keeping the expanded state its section has now.</summary>
    private List<SectionViewModel> SectionsOf(InstrumentFundamentalsModel model) =>
        ShownSections.Select(section =>
        {
            var viewModel = model.ToSectionMetrics(section);
            viewModel.IsExpanded = _sections.FirstOrDefault(s => s.Section == section)?.IsExpanded ?? true;
            return viewModel;
        }).ToList();
}
