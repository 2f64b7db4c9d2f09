using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.Scanner.Records;

namespace caltaVan.UI.NewsFeed.ViewModels;

public partial class NewsFeedViewModel
{
    /// <summary>
    /// The preset commands as the preset selector lists them: first what acts on the current
    /// preset (its header), then what adds a preset (its footer). Every command whose availability
    /// follows the current preset is re-queried by <see cref="UpdateCommands"/>.
    /// </summary>
    private (IReadOnlyList<ActionEntry> PresetActions, IReadOnlyList<ActionEntry> Actions) CreateActions()
    {
        IRelayCommand[] presetCommands =
        [
            SavePresetCommand,
            SavePresetAsNewCommand,
            RenamePresetCommand,
            UndoChangesInPresetCommand,
            ExportPresetCommand,
            DeletePresetCommand
        ];
        _notifyCanExecuteChangedActions = presetCommands.Select(command => (Action)command.NotifyCanExecuteChanged).ToList();

        IReadOnlyList<ActionEntry> presetActions =
        [
            new ActionEntry("Save", SavePresetCommand),
            new ActionEntry("Save as new", SavePresetAsNewCommand),
            new ActionEntry("Rename", RenamePresetCommand),
            new ActionEntry("Undo changes", UndoChangesInPresetCommand),
            new ActionEntry("Export", ExportPresetCommand),
            new ActionEntry("Delete", DeletePresetCommand)
        ];
        IReadOnlyList<ActionEntry> actions =
        [
            new ActionEntry("Add New Preset", CreateNewPresetCommand),
            new ActionEntry("Import", ImportPresetCommand)
        ];
        return (presetActions, actions);
    }
}
