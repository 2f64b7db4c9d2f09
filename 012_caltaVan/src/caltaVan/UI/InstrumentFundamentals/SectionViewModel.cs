using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.InstrumentFundamentals;

/// <summary>
/// One section of the fundamentals panel: its labelled rows and whether it is shown expanded.
/// </summary>
public class SectionViewModel : ObservableObject
{
    private bool _isExpanded = true;

    public FundamentalsSection Section { get; init; }

    /// <summary>The section's heading, its [Description].</summary>
    public string Title => BaseUtils.EnumUtils.GetDescription(Section);

    public IReadOnlyList<InstrumentElementViewModel> Elements { get; init; } = Array.Empty<InstrumentElementViewModel>();

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetProperty(ref _isExpanded, value);
    }
}

/// <summary>
/// One labelled value of a fundamentals section.
/// </summary>
public class InstrumentElementViewModel
{
    public string Label { get; init; } = string.Empty;

    public string Content { get; init; } = string.Empty;
}
