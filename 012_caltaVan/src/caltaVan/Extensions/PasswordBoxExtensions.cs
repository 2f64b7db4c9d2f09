/*
 * Exposes one shared command that clears whichever PasswordBox arrives as its parameter, doing
 * nothing for null.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;

namespace caltaVan.Extensions;

public static class PasswordBoxExtensions
{
    static void ClearPasswordBox(PasswordBox? target)
    {
        target?.Clear();
    }

    public static RelayCommand<PasswordBox?> ClearCommand { get; } = new(ClearPasswordBox);

}
