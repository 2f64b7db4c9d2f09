using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls;

/// <summary>
/// The content of the action editor: the setup view model whose editor state the templates bind to,
/// and the action that picks the template (<see cref="HotKeyActionTemplateSelector"/>).
/// </summary>
public class HotKeyActionEditorContext
{
    public HotKeySetupViewModel ViewModel { get; init; }
    public HotKeyAction Action { get; init; }
}
