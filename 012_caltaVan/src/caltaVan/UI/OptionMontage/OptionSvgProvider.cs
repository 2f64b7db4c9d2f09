using System.Threading.Tasks;
using System.Windows.Media;

namespace caltaVan.UI.OptionMontage;

/// <summary>
/// The option windows' SVG icons by file name, in their checked or unchecked look. No icon images
/// ship, so every icon is blank (null) and a button keeps its own content.
/// </summary>
public class OptionSvgProvider
{
    public Task<ImageSource> GetImageAsync(string svgFileName, bool isChecked) => Task.FromResult<ImageSource>(null);
}
