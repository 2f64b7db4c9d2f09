using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.Scanner.ViewModels;

/// <summary>
/// The naming dialog's state: the name being typed and the names it may not take.
/// </summary>
public class NamingDialogViewModel : ObservableObject
{
    private string _name = string.Empty;
    private string _title = "Rename";
    private string _okButtonText = "OK";

    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    public string OkButtonText
    {
        get => _okButtonText;
        set => SetProperty(ref _okButtonText, value);
    }

    public HashSet<string> ForbiddenNames { get; set; }

    public bool ForbiddenNamesIgnoresCasing { get; set; } = true;

    public string Name
    {
        get => _name;
        set
        {
            if (SetProperty(ref _name, value))
            {
                OnPropertyChanged(nameof(IsNameAccepted));
            }
        }
    }

    /// <summary>
    /// A blank name, or one of the forbidden names (in any case when casing is ignored), cannot be
    /// confirmed.
    /// </summary>
    public bool IsNameAccepted
    {
        get
        {
            var name = Name?.Trim();
            if (string.IsNullOrEmpty(name)) return false;
            if (ForbiddenNames is null) return true;

            var comparer = ForbiddenNamesIgnoresCasing ? StringComparer.InvariantCultureIgnoreCase : StringComparer.CurrentCulture;
            return !ForbiddenNames.Contains(name, comparer);
        }
    }
}
