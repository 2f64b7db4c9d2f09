/*
 * Zoom controls bound to a ZoomViewerViewModel. The control hides itself while the zoom is 1.0
 * unless AlwaysVisible is set. Ctrl+wheel or Ctrl with plus, minus or 0 on the control, and a
 * plain wheel over the ZoomEditor text box, run the view model's ZoomIn and ZoomOut commands or
 * reset the zoom. The editor commits its text on Enter or when it loses focus, and reverts on
 * Escape. The control subscribes to the view model's PropertyChanged when the DataContext changes,
 * re-subscribes on Loaded and unsubscribes on Unloaded.
 */
using caltaVan.Controls;
using caltaVan.ViewModels;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.Views;

public partial class ZoomViewerControlsView : UserControl {
    /// <summary>
    /// Defaults to false. The change callback recomputes visibility immediately.
    /// </summary>
    public static readonly DependencyProperty AlwaysVisibleProperty = DependencyProperty.Register(
        nameof(AlwaysVisible),
        typeof(bool),
        typeof(ZoomViewerControlsView),
        new PropertyMetadata(false, OnAlwaysVisibleChanged));

    public bool AlwaysVisible {
        get => (bool)GetValue(AlwaysVisibleProperty);
        set => SetValue(AlwaysVisibleProperty, value);
    }

    /// <summary>
    /// Set only in OnDataContextChanged. It is null whenever the DataContext is not a
    /// ZoomViewerViewModel.
    /// </summary>
    public ZoomViewerViewModel? ViewModel { get; private set; }

    /// <summary>
    /// Both are read through ViewModel on every access, so they always follow the current view
    /// model.
    /// </summary>
    private ICommand? ZoomInCommand => ViewModel?.ZoomInCommand;
    private ICommand? ZoomOutCommand => ViewModel?.ZoomOutCommand;

    public ZoomViewerControlsView() {
        InitializeComponent();
        PreviewMouseWheel += OnPreviewMouseWheel;
        KeyDown += OnKeyDown;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        DataContextChanged += OnDataContextChanged;
        ZoomEditor.PreviewMouseWheel += OnTextBoxPreviewMouseWheel;
        ZoomEditor.KeyDown += OnEditorKeyDown;
        ZoomEditor.LostFocus += OnEditorLostFocus;
        ZoomEditor.GotFocus += OnEditorGotFocus;
        // At this point ViewModel is still null, so zoom counts as 1.0 and the control starts
        // Collapsed unless AlwaysVisible is set.
        UpdateVisibility();
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args) {
        // Detaches from the previous view model so it can no longer change this control's
        // visibility.
        if (ViewModel != null) {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        ViewModel = args.NewValue as ZoomViewerViewModel;

        if (ViewModel != null) {
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        UpdateVisibility();
    }

    private void OnLoaded(object? sender, RoutedEventArgs e) {
        if (ViewModel != null) {
            // Removing before adding keeps the handler attached only once. It also restores the
            // subscription that OnUnloaded removed when the control is loaded again.
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }
    }
    
    private void OnUnloaded(object sender, RoutedEventArgs e) {
        if (ViewModel != null) {
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e) {
        // A null property name means every property may have changed, so it is treated like a Zoom
        // change.
        if (e.PropertyName is null or nameof(ZoomViewerViewModel.Zoom)) {
            UpdateVisibility();
        }
    }

    private static void OnAlwaysVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        if (d is ZoomViewerControlsView control) {
            control.UpdateVisibility();
        }
    }

    private void UpdateVisibility() {
        if (AlwaysVisible) {
            // ClearValue drops the local value instead of forcing Visible, so visibility falls
            // back to whatever styles or defaults give.
            ClearValue(VisibilityProperty);
            return;
        }

        // With no view model, zoom counts as 1.0. Zoom 1.0 gives Collapsed and 1.25 gives Visible.
        // The 0.00001 tolerance absorbs floating-point rounding.
        var zoom = ViewModel?.Zoom ?? 1.0;
        Visibility = Math.Abs(zoom - 1.0) < 0.00001 ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Lets the compiler treat ViewModel and both commands as non-null after a true result, so the
    /// handlers below call them without null checks.
    /// </summary>
    [MemberNotNullWhen(true, nameof(ViewModel), nameof(ZoomInCommand), nameof(ZoomOutCommand))]
    private bool IsViewModelValid() {
        if (ViewModel == null) return false;
        if (ZoomInCommand == null) return false;
        if (ZoomOutCommand == null) return false;

        return true;
    }

    private void OnEditorGotFocus(object sender, RoutedEventArgs e) {
        if (sender is TextBox box) {
            // Selecting all text on focus means typing replaces the current zoom value.
            box.SelectAll();
        }
    }

    private void OnEditorLostFocus(object sender, RoutedEventArgs e) {
        CommitEditor();
    }

    private void OnEditorKeyDown(object sender, KeyEventArgs e) {
        if (e.Handled) return;
        if (sender is not TextBox) return;

        // Enter - commit edit, clear focus
        if (e.Key == Key.Enter) {
            CommitEditor();
            Keyboard.ClearFocus();
            e.Handled = true;
            return;
        }

        // Escape - revert and clear focus
        if (e.Key == Key.Escape) {
            // UpdateTarget reloads the text from the view model, which discards what was typed.
            var bindingExpression = ZoomEditor.GetBindingExpression(TextBox.TextProperty);
            bindingExpression?.UpdateTarget();
            
            Keyboard.ClearFocus();
            e.Handled = true;
        }
    }

    private void CommitEditor() {
        var bindingExpression = ZoomEditor.GetBindingExpression(TextBox.TextProperty);
        if (bindingExpression == null) return;

        // Ensure UI value is pushed to the ViewModel before clamping
        bindingExpression.UpdateSource();

        // If conversion failed, revert to last valid value
        if (bindingExpression.HasError) {
            bindingExpression.UpdateTarget();
            return;
        }

        // Successfully committed; apply clamp as final step
        if (ViewModel != null) {
            // ClampZoom runs only after a successful source update, and its result is written back
            // to Zoom.
            ViewModel.Zoom = ZoomViewer.ClampZoom(ViewModel.Zoom);
        }
    }

    private void OnPreviewMouseWheel(object? sender, MouseWheelEventArgs e) {
        // If handled by the TextBox (or anywhere else), don't double-process or if fine, just ignore logic if we want TextBox to scroll text
        if (e.Handled) return;
        
        // On the control, the wheel only zooms with Ctrl held. Because preview events tunnel from
        // this control down to ZoomEditor, this handler runs first. Once it marks the event
        // handled, the editor's handler skips it.
        if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control)) {
            return;
        }

        HandleMouseWheel(e);
    }

    /// <summary>
    /// Over the editor, the wheel zooms without Ctrl.
    /// </summary>
    private void OnTextBoxPreviewMouseWheel(object sender, MouseWheelEventArgs e) {
        if (e.Handled) return;
        HandleMouseWheel(e);
    }

    private void HandleMouseWheel(MouseWheelEventArgs e) {
        if (!IsViewModelValid()) {
            return;
        }

        // Zero delta, or a command that cannot execute, leaves e.Handled false so the wheel event
        // keeps its normal effect.
        if (e.Delta > 0 && ZoomInCommand.CanExecute(null)) {
            ZoomInCommand.Execute(null);
            e.Handled = true;
        } else if (e.Delta < 0 && ZoomOutCommand.CanExecute(null)) {
            ZoomOutCommand.Execute(null);
            e.Handled = true;
        }
    }

    /// <summary>
    /// KeyDown bubbles, so the editor's Enter and Escape handling runs before this handler. Other
    /// Ctrl keys pressed in the editor still reach here.
    /// </summary>
    private void OnKeyDown(object sender, KeyEventArgs e) {
        if (e.Handled) {
            return;
        }

        if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control)) {
            return;
        }

        HandleKeyDown(e);
    }

    private void HandleKeyDown(KeyEventArgs e, bool ignoreKeyZero = false) {
        if (!IsViewModelValid()) {
            return;
        }

        // Add and Subtract cover the numeric keypad, and OemPlus and OemMinus cover the main
        // keyboard.
        switch (e.Key) {
            case Key.Add:
            case Key.OemPlus:
                if (ZoomInCommand.CanExecute(null)) {
                    ZoomInCommand.Execute(null);
                    e.Handled = true;
                }

                break;

            case Key.Subtract:
            case Key.OemMinus:
                if (ZoomOutCommand.CanExecute(null)) {
                    ZoomOutCommand.Execute(null);
                    e.Handled = true;
                }

                break;

            case Key.D0:
                // Resets to 1.0 only when the zoom differs from it. At 1.0 the key is left
                // unhandled.
                if (!ignoreKeyZero && Math.Abs(ViewModel.Zoom - 1.0) > 0.00001) {
                    ViewModel.Zoom = 1.0;
                    e.Handled = true;
                }
                break;

            case Key.NumPad0:
                if (!ignoreKeyZero && Math.Abs(ViewModel.Zoom - 1.0) > 0.00001) {
                    ViewModel.Zoom = 1.0;
                    e.Handled = true;
                }
                break;
        }
    }
}
