using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Context;

namespace caltaVan.Core;

/// <summary>
/// Base for WPF viewmodels that participate in ticker sync.
/// Holds the canonical Symbol state and the host-supplied <see cref="ContextHost"/>;
/// subclasses override <see cref="OnSymbolChanged"/> to react to a ticker change.
/// </summary>
public abstract class SymbolViewModel : ObservableObject, IContextReceiver<ISymbolContext>, IContextHostClient, IWpfHostAware
{
    public ContextHost? ContextHost { get; set; }

    public string Symbol
    {
        get => _symbol;
        set
        {
            // OnSymbolChanged runs only on an actual change; assigning the same string raises
            // nothing.
            if (SetProperty(ref _symbol, value))
            {
                OnSymbolChanged(value);
            }
        }
    }

    /// <summary>
    /// Override point for VMs that react to symbol changes.
    /// Default is a no-op so trivial viewmodels don't need to override.
    /// </summary>
    public virtual void OnSymbolChanged(string symbol)
    {
    }

    /// <summary>
    /// Context receiver entry. Sets Symbol, which cascades to OnSymbolChanged.
    /// </summary>
    public virtual Task ApplyContext(ISymbolContext context)
    {
        // A null context is ignored and leaves Symbol unchanged.
        if (context is null)
        {
            return Task.CompletedTask;
        }

        // Set only around this assignment so overrides can skip republishing; finally clears it
        // even if an override throws.
        _applyingContext = true;
        try
        {
            // A null context symbol becomes empty, so this path never sets Symbol to null.
            Symbol = context.Symbol ?? string.Empty;
        }
        finally
        {
            _applyingContext = false;
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// True while <see cref="ApplyContext"/> is updating <see cref="Symbol"/> so
    /// <see cref="OnSymbolChanged"/> overrides can skip group republish.
    /// </summary>
    protected bool ApplyingContext => _applyingContext;

    private string _symbol = string.Empty;

    private bool _isWpfHosted;
    private bool _hideSymbolFromCaption;
    private bool _isGroupedWithOtherSymbol;
    private bool _applyingContext;

    public bool IsWpfHosted
    {
        get => _isWpfHosted;
        set => SetProperty(ref _isWpfHosted, value);
    }

    public bool HideSymbolFromCaption
    {
        get => _hideSymbolFromCaption;
        set => SetProperty(ref _hideSymbolFromCaption, value);
    }

    public bool IsGroupedWithOtherSymbol
    {
        get => _isGroupedWithOtherSymbol;
        set => SetProperty(ref _isGroupedWithOtherSymbol, value);
    }
}
