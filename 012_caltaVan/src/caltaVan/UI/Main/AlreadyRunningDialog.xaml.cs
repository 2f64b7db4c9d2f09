/*
 * Shows a choice dialog that closes on Escape or on any button click, and reports the choice
 * through Result: true for Continue, false for No, null otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.UI.Main;

public partial class AlreadyRunningDialog
{
    public AlreadyRunningDialog()
    {
        InitializeComponent();
        PreviewKeyDown += OnPreviewKeyDown;
    }

    public bool? Result { get; private set; }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Escape) return;

        e.Handled = true;
        Result = null;
        Close();
    }

    private void Button_OnClick(object sender, RoutedEventArgs e)
    {
        // The match is on the button's string Content, so renaming a caption makes that button
        // give null.
        switch (((Button)sender).Content as string)
        {
            case "Continue": Result = true; break;
            case "No": Result = false; break;
            default: Result = null; break;
        }

        Close();
    }
}
