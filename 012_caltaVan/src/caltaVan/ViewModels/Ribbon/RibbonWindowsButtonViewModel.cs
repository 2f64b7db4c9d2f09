/*
 * Backs a ribbon button that lists the shell's open workspaces in a popup. Show rebuilds the list
 * from the host and then opens the popup. Each entry carries commands bound to its workspace
 * token: activating closes the popup, and closing rebuilds the list so it stays current. With no
 * host set, the list is just emptied.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core.Component;

namespace caltaVan.ViewModels.Ribbon;

public sealed class OpenWorkspaceItemViewModel
{
    public required string Caption { get; init; }

    public required System.Windows.Input.ICommand ActivateCommand { get; init; }

    public required System.Windows.Input.ICommand CloseCommand { get; init; }
}

public sealed class RibbonWindowsButtonViewModel : RibbonItemViewModel
{
    private IWpfShellHost? _host;

    private bool _isPopupOpen;

    private bool _hasWorkspaces;

    public ObservableCollection<OpenWorkspaceItemViewModel> Workspaces { get; } = [];

    public RibbonWindowsButtonViewModel()
    {
        ShowCommand = new RelayCommand(Show);
    }

    public IRelayCommand ShowCommand { get; }

    public IWpfShellHost? Host
    {
        get => _host;
        // Setting Host raises no change notification; a new host shows up only at the next
        // Refresh.
        set => _host = value;
    }

    public bool HasWorkspaces
    {
        get => _hasWorkspaces;
        private set => SetProperty(ref _hasWorkspaces, value);
    }

    public bool IsPopupOpen
    {
        get => _isPopupOpen;
        set => SetProperty(ref _isPopupOpen, value);
    }

    public void Refresh()
    {
        Workspaces.Clear();

        if (_host != null)
        {
            foreach (var info in _host.GetOpenWorkspaces())
            {
                // The commands capture the token alone, so they address the workspace through the
                // host by that token.
                var token = info.Token;
                Workspaces.Add(new OpenWorkspaceItemViewModel
                {
                    Caption = info.Caption,
                    ActivateCommand = new RelayCommand(() => Activate(token)),
                    CloseCommand = new RelayCommand(() => Close(token)),
                });
            }
        }

        // Recomputed after every rebuild, including the one after Close, so the flag follows the
        // live entry count.
        HasWorkspaces = Workspaces.Count > 0;
    }

    private void Show()
    {
        Refresh();
        IsPopupOpen = true;
    }

    private void Activate(object token)
    {
        _host?.ActivateWorkspace(token);
        IsPopupOpen = false;
    }

    private void Close(object token)
    {
        _host?.CloseWorkspace(token);
        Refresh();
    }
}
