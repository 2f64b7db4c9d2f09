using System.Collections.Generic;

namespace caltaVan.Core.Component;

/// <summary>
/// The WPF shell window as its view models see it: workspaces opened, activated and closed, and
/// the layout kept.
/// </summary>
public interface IWpfShellHost
{
    void AddDocument(NativeWpfView view);

    /// <summary>Brings an open copy of the view's workspace forward; false when none is open.</summary>
    bool TryActivateDocument(NativeWpfView view);

    IReadOnlyList<OpenWorkspaceInfo> GetOpenWorkspaces();

    void ActivateWorkspace(object token);

    void CloseWorkspace(object token);

    void SetDesktopFloating(bool enabled);

    void PersistShellLayout();

    void NewLayout();

    void OpenLayout();

    void SaveLayout();

    void SaveLayoutAs();
}
