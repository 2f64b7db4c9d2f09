/*
 * Presents one Hotkey entity as a bindable list row, plus a deck button view model for the same
 * key. The row copies the entity's validity, action description, name, description, details and
 * shortcut into change-notifying properties. The setters are private, so the row changes only when
 * RefreshFromEntity runs. The constructor calls it once, and callers must call it again after
 * editing the Hotkey.
 */
using System;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.HotKeyControls.HotKeyDeck;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls
{
    public class HotKeyListItemViewModel : ObservableObject
    {
        private bool _isValid;
        private string _type = string.Empty;
        private string _caption = string.Empty;
        private string _description = string.Empty;
        private string _details = string.Empty;
        private string _keyboardShortcut = string.Empty;

        public HotKeyListItemViewModel(Hotkey hotkey)
        {
            Hotkey = hotkey ?? throw new ArgumentNullException(nameof(hotkey));
            Button = HotKeyDeckButtonViewModel.FromHotkey(hotkey);
            // This must follow the Button assignment, because RefreshFromEntity ends by calling
            // Button.ApplyFrom.
            RefreshFromEntity();
        }

        public Hotkey Hotkey { get; }

        public HotKeyDeckButtonViewModel Button { get; }

        public Guid Id => Hotkey.Id;

        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value);
        }

        public string Type
        {
            get => _type;
            private set => SetProperty(ref _type, value);
        }

        public string Caption
        {
            get => _caption;
            private set => SetProperty(ref _caption, value);
        }

        public string Description
        {
            get => _description;
            private set => SetProperty(ref _description, value);
        }

        public string Details
        {
            get => _details;
            private set => SetProperty(ref _details, value);
        }

        public string KeyboardShortcut
        {
            get => _keyboardShortcut;
            private set => SetProperty(ref _keyboardShortcut, value);
        }

        public void RefreshFromEntity()
        {
            // Validate runs first so that IsValid and ErrorMsg, read below, reflect the entity's
            // current values.
            Hotkey.Validate();
            IsValid = Hotkey.IsValid;
            Type = Hotkey.HotKeyAction.GetDescription();
            Caption = Hotkey.Name;
            Description = Hotkey.Description;
            // An empty or null ErrorMsg falls back to the verbose summary, so Details shows either
            // the error or the summary.
            Details = string.IsNullOrEmpty(Hotkey.ErrorMsg) ? Hotkey.Verbose() : Hotkey.ErrorMsg;
            KeyboardShortcut = Hotkey.DisplayAs;
            Button.ApplyFrom(Hotkey);
        }
    }
}
