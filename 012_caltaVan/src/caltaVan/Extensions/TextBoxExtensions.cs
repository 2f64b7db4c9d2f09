/*
 * Offers one shared command that clears whichever TextBox arrives as its parameter, doing nothing
 * for null.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;

namespace caltaVan.Extensions;

public static class TextBoxExtensions
{                         
    static void ClearTextBox(TextBox? target)
    {
        target?.Clear();
    }

    public static RelayCommand<TextBox?> ClearCommand { get; } = new(ClearTextBox);
}
