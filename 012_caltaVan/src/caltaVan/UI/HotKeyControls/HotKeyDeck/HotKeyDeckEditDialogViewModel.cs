/*
 * Backs the dialog that creates, edits or copies a deck. The constructor stores the mode,
 * pre-fills Name and Description for Edit and Copy, then ApplyModeText sets the title, the
 * instructions and whether the name can be edited. Setters go through SetProperty so the bound
 * view is notified of each change. TryAccept trims and checks the entered values against the
 * package's existing decks, reporting only the first problem found, and it only reads the package.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    /// <summary>
    /// View model of the create/rename/copy HotKey Deck dialog. Accepting the dialog never
    /// mutates <c>hotKeyPackage</c> itself; the caller reads <see cref="Name"/>/<see cref="Description"/>
    /// and performs the actual package mutation.
    /// </summary>
    public class HotKeyDeckEditDialogViewModel : ObservableObject
    {
        private readonly HotkeysV3 _hotKeyPackage;
        private readonly HotKeyDeckEditMode _mode;
        /// <summary>
        /// Never null; used in the duplicate check and in the instruction text.
        /// </summary>
        private readonly string _originalName;

        private string _title = string.Empty;
        private string _instructions = string.Empty;
        private bool _isNameReadOnly;
        private string _name = string.Empty;
        private string _description = string.Empty;

        public HotKeyDeckEditDialogViewModel(HotkeysV3 hotKeyPackage, HotKeyDeckEditMode mode, string originalName = null, string originalDescription = null)
        {
            _hotKeyPackage = hotKeyPackage;
            _mode = mode;
            _originalName = originalName ?? string.Empty;
            // Copy is pre-filled here too, but ApplyModeText runs afterwards and clears both
            // fields for that mode.
            if (mode == HotKeyDeckEditMode.Edit || mode == HotKeyDeckEditMode.Copy)
            {
                Name = originalName ?? string.Empty;
                Description = originalDescription ?? string.Empty;
            }
            ApplyModeText();
        }

        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value);
        }

        public string Instructions
        {
            get => _instructions;
            private set => SetProperty(ref _instructions, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public bool IsNameReadOnly
        {
            get => _isNameReadOnly;
            private set => SetProperty(ref _isNameReadOnly, value);
        }

        /// <summary>Validates the current Name/Description. Does not touch <c>hotKeyPackage</c>.</summary>
        public bool TryAccept(out string errorMessage)
        {
            errorMessage = string.Empty;

            // Trimmed values are written back through the setters, so the dialog shows what was
            // validated and the caller reads the trimmed text.
            Name = Name.Trim();
            Description = Description.Trim();
            if (Name.Length == 0)
            {
                errorMessage = "Please specify a HotKey Deck Name.";
                return false;
            }
            if (Description.Length == 0)
            {
                errorMessage = "Please specify a HotKey Deck Description.";
                return false;
            }
            // Keeping the original name in Edit is allowed, but not in Copy, where the source deck
            // still holds it; the match is case-sensitive, so names differing only in case count as
            // distinct. In New mode the original is empty, and an empty name has already been
            // rejected.
            if ((_mode == HotKeyDeckEditMode.Copy || !Name.Equals(_originalName, StringComparison.Ordinal)) &&
                _hotKeyPackage.HotKeyDecks.Any(d => d.Name == Name))
            {
                errorMessage = "The HotKey Deck Name you entered is already in use.";
                return false;
            }
            return true;
        }

        private void ApplyModeText()
        {
            // A mode other than these three leaves the title and instructions empty and the name
            // editable.
            switch (_mode)
            {
                case HotKeyDeckEditMode.New:
                    Title = "New HotKey Deck";
                    Instructions = "Specify the Name and Description for the new HotKey Deck:";
                    IsNameReadOnly = false;
                    break;
                case HotKeyDeckEditMode.Edit:
                    Title = "Edit HotKey Deck";
                    // string.Equals(string) is an ordinal match, so only this exact spelling locks
                    // the name; the description can still be edited.
                    if (_originalName.Equals("{Default}"))
                    {
                        IsNameReadOnly = true;
                        Instructions = "Edit the Description for the default HotKey Deck (its Name cannot be changed):";
                    }
                    else
                    {
                        IsNameReadOnly = false;
                        Instructions = "Edit the Name and/or Description for the HotKey Deck named \"" + _originalName + "\":";
                    }
                    break;
                case HotKeyDeckEditMode.Copy:
                    Title = "Copy HotKey Deck";
                    Instructions = "Copy the existing HotKey Deck named \"" + _originalName + "\" to a new HotKey Deck:";
                    IsNameReadOnly = false;
                    // Clearing here means a copy starts empty and needs a new name and
                    // description, and the Copy rule in TryAccept still rejects any name already
                    // in use.
                    Name = string.Empty;
                    Description = string.Empty;
                    break;
            }
        }
    }
}
