/*
 * Represents one grid slot at a fixed row and column that may hold a deck button; IsEmpty is
 * derived from Button, so the generated change hook raises its notification too.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    public partial class HotKeyDeckCellViewModel : ObservableObject
    {
        public HotKeyDeckCellViewModel(int row, int column)
        {
            this.Row = row;
            this.Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        [ObservableProperty]
        private HotKeyDeckButtonViewModel? _button;

        public bool IsEmpty => this.Button is null;

        public void SetButton(HotKeyDeckButtonViewModel button)
        {
            this.Button = button;
        }

        public void ClearButton()
        {
            this.Button = null;
        }

        /// <summary>
        /// Called by the generated Button setter after a change, which keeps bindings on IsEmpty
        /// current.
        /// </summary>
        partial void OnButtonChanged(HotKeyDeckButtonViewModel? value)
        {
            this.OnPropertyChanged(nameof(IsEmpty));
        }
    }
}
