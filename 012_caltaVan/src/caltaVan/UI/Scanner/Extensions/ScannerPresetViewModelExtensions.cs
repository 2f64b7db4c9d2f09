using caltaVan.UI.Scanner.ViewModels;
using RalvoLio.Models.Scanner.Requests;

namespace caltaVan.UI.Scanner.Extensions;

public static class ScannerPresetViewModelExtensions
{
    /// <summary>
    /// The first preset whose name equals name under comparison; null when none does or the list is
    /// null. The fallback of renamed built-in names finds nothing more here: no renamed scanner
    /// preset is known.
    /// </summary>
    public static ScannerPresetViewModel? ByName(
        this IEnumerable<ScannerPresetViewModel> presets,
        string name,
        StringComparison comparison = StringComparison.CurrentCulture,
        bool useFallbackMapping = false)
        => presets?.FirstOrDefault(preset => string.Equals(preset.Name, name, comparison));

    /// <summary>
    /// Fills the preset's Filters and OrderBy from its stored Request; a null request gives no
    /// filters and no sort.
    /// </summary>
    public static void LoadRequest(this ScannerPresetViewModel preset)
    {
        var request = preset.Request;
        preset.Filters = request?.Filters?.ToList() ?? new List<ScannerSearchFilter>();
        preset.OrderBy = request?.OrderBy ?? new ScannerSearchOrderBy();
    }

    /// <summary>
    /// A copy whose request, filters and columns are new objects, so edits to the clone do not
    /// reach the original. IsReadOnly and IsDirty are kept.
    /// </summary>
    public static ScannerPresetViewModel Clone(this ScannerPresetViewModel preset)
    {
        var request = preset.Request;
        return new ScannerPresetViewModel(preset.Name)
        {
            Group = preset.Group,
            IsReadOnly = preset.IsReadOnly,
            Columns = preset.Columns?.ToList(),
            Request = request is null
                ? null
                : new ScannerSearch
                {
                    Filters = request.Filters?.Select(f => new ScannerSearchFilter { FieldName = f.FieldName, Operator = f.Operator, Value = f.Value }).ToList(),
                    OrderBy = request.OrderBy is null ? null : new ScannerSearchOrderBy { FieldName = request.OrderBy.FieldName, Direction = request.OrderBy.Direction },
                    Page = request.Page,
                    Limit = request.Limit,
                    IncludedFields = request.IncludedFields?.ToList(),
                    UseCompact = request.UseCompact,
                },
            IsDirty = preset.IsDirty,
        };
    }
}
