using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtils;

namespace caltaVan.UI.HotKeysForm.Entities
{
    /// <summary>
    /// Holds the hot key package in force (HotKeysV3), reads and writes it to the user's hot keys
    /// file, and answers the keyboard hook: which hot key a typed sequence fires, and whether it
    /// may still grow into one.
    /// </summary>
    public static class HotKeysManager
    {
        private const string HotKeysFileName = "DalmeTixHotKeys.hot";
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(HotkeysV3));
        private static readonly object Sync = new object();

        /// <summary>
        /// Combinations Windows itself answers, with what they do there; a global hot key may not
        /// take them.
        /// </summary>
        private static readonly Dictionary<string, string> RestrictedKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["CTRL+C"] = "Copy",
            ["CTRL+X"] = "Cut",
            ["CTRL+V"] = "Paste",
            ["CTRL+Z"] = "Undo",
            ["CTRL+Y"] = "Redo",
            ["CTRL+A"] = "Select All",
            ["CTRL+ESC"] = "Start Menu",
            ["CTRL+F4"] = "Close Document",
            ["ALT+F4"] = "Close Window",
            ["ALT+Tab"] = "Switch Windows",
            ["ALT+ESC"] = "Cycle Windows",
            ["ALT+Space"] = "Window Menu",
        };

        /// <summary>
        /// The package in force; null until a file is loaded or a package saved.
        /// </summary>
        public static HotkeysV3 HotKeysV3 { get; private set; }

        /// <summary>
        /// The user's hot keys file; empty until EnsureDefaultFilePath is given a folder.
        /// </summary>
        public static string DefaultHotKeysFileName { get; private set; } = string.Empty;

        /// <summary>
        /// Raised (sender null) when the package in force changes: after a load, and by the setup
        /// window after it saves.
        /// </summary>
        public static EventHandler HotKeysUpdated;

        /// <summary>
        /// Sets the file name inside the user files folder; a null or empty folder leaves it as it
        /// is.
        /// </summary>
        public static void EnsureDefaultFilePath(string userFilesFolder)
        {
            if (string.IsNullOrEmpty(userFilesFolder)) return;
            DefaultHotKeysFileName = Path.Combine(userFilesFolder, HotKeysFileName);
        }

        /// <summary>
        /// Reads the package from the file and puts it in force. A missing file gives an empty
        /// package; an unreadable one is logged and leaves the package in force as it was.
        /// </summary>
        public static void LoadFromHotKeysFile(string fileName)
        {
            HotkeysV3 package;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                package = new HotkeysV3();
            }
            else
            {
                try
                {
                    using var stream = File.OpenRead(fileName);
                    package = (HotkeysV3)Serializer.Deserialize(stream) ?? new HotkeysV3();
                }
                catch (Exception ex)
                {
                    Logging.Log(nameof(HotKeysManager), "LoadFromHotKeysFile", ex.Message);
                    return;
                }
            }

            foreach (var hotkey in package.Hotkeys)
            {
                hotkey.InitValues();
                hotkey.MassageValues(package.Version);
                hotkey.Migrate608EnumStrings();
                hotkey.Validate();
            }

            lock (Sync) HotKeysV3 = package;
            HotKeysUpdated?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the package to the default file and puts it in force. The caller raises
        /// HotKeysUpdated once its own state is settled.
        /// </summary>
        public static void SaveToHotKeysFile(HotkeysV3 package)
        {
            foreach (var hotkey in package.Hotkeys) hotkey.PrepareForSaving();
            package.Version = HotkeysV3.CurrentHotKeyVersion;

            if (!string.IsNullOrEmpty(DefaultHotKeysFileName))
            {
                var folder = Path.GetDirectoryName(DefaultHotKeysFileName);
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                using var stream = File.Create(DefaultHotKeysFileName);
                Serializer.Serialize(stream, package);
            }

            lock (Sync) HotKeysV3 = package.Clone();
        }

        /// <summary>
        /// A copy of the package in force for editing (an empty package when none is), so edits
        /// change nothing until saved.
        /// </summary>
        public static HotkeysV3 ClonePersistedHotKeyPackage()
        {
            lock (Sync) return HotKeysV3?.Clone() ?? new HotkeysV3();
        }

        /// <summary>
        /// Puts the deck into the package in place of the deck with its Guid, or adds it.
        /// </summary>
        public static void UpdateHotKeyDeck(HotkeysV3 package, HotKeyDeckData deckData)
        {
            var index = package.HotKeyDecks.FindIndex(d => d.Guid == deckData.Guid);
            if (index >= 0) package.HotKeyDecks[index] = deckData;
            else package.HotKeyDecks.Add(deckData);
        }

        /// <summary>
        /// The valid hot key whose keyboard shortcut is exactly the typed sequence, or null.
        /// </summary>
        public static Hotkey FindHotKeyBySequence(string keySequence)
        {
            if (string.IsNullOrEmpty(keySequence)) return null;
            lock (Sync)
                return HotKeysV3?.Hotkeys.FirstOrDefault(h => h.IsValid && string.Equals(h.ActualHotkey, keySequence, StringComparison.Ordinal));
        }

        /// <summary>
        /// True when the typed sequence is the first combination of a valid two-combination hot
        /// key ("CTRL+A" of "CTRL+A, B").
        /// </summary>
        public static bool HasHotKeySequencePrefix(string keySequence)
        {
            if (string.IsNullOrEmpty(keySequence)) return false;
            var prefix = keySequence + ", ";
            lock (Sync)
                return HotKeysV3?.Hotkeys.Any(h => h.IsValid && h.ActualHotkey != null && h.ActualHotkey.StartsWith(prefix, StringComparison.Ordinal)) == true;
        }

        /// <summary>
        /// What Windows uses the shortcut for, or an empty string when Windows leaves it free.
        /// </summary>
        public static string IsRestrictedKey(string keyboardShortcut)
        {
            if (string.IsNullOrEmpty(keyboardShortcut)) return string.Empty;
            return RestrictedKeys.TryGetValue(keyboardShortcut.Trim(), out var use) ? use : string.Empty;
        }

        /// <summary>
        /// The line the setup window shows under the chosen action; empty when there is nothing to
        /// say.
        /// </summary>
        public static string GetHotKeyActionDescription(HotKeyAction action, bool hasHotKeys)
        {
            if (action == HotKeyAction.SelectOne)
                return hasHotKeys ? string.Empty : "Select an action to create your first hot key.";
            if (action < HotKeyAction.EndOfGlobal)
                return $"{action.GetDescription()}: a global hot key, it works from any window.";
            return $"{action.GetDescription()}: works on the symbol of the window that has the focus.";
        }
    }
}
