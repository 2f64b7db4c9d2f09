/*
 * Builds and checks hotkey sequences of at most two key combinations, written as text such as
 * "CTRL+A, CTRL+B". AddKey takes live key events: when EnforceTime is on and more than
 * MaxCombinationTime ms have passed since the last key, it starts a new sequence. Each accepted
 * key makes ProcessKeySequence rebuild KeysBuilder from __PressedKeys, and ToString returns that
 * text. The static IsValid parses a text sequence into key events and replays them through a new
 * processor. The text is accepted only if the rebuilt text equals it exactly.
 */
using System;
using System.Collections.Generic;
using caltaVan.Extenders;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using BaseUtils;
using RalvoLio.Controls;

namespace caltaVan.UI.HotKeysForm
{
    public class KeysSequenceProcessor
    {
        #region Private elements


        private bool EnforceTime { get; }
        private int MaxCombinationTime { get; }

        /// <summary>
        /// Starts at MinValue, so with EnforceTime on, the first AddKey always sees an expired
        /// window and starts a fresh sequence.
        /// </summary>
        private System.DateTime HotKeyStart { get; set; } = DateTime.MinValue;
        private StringBuilder KeysBuilder { get; } = new StringBuilder();
        /// <summary>
        /// These are the accepted key events. ProcessKeySequence renders the text from this list
        /// alone.
        /// </summary>
        private List<KeyEventArgs> __PressedKeys { get; } = new List<KeyEventArgs>();
        // Returns a copy of the pressed keys.
        public List<KeyEventArgs> PressedKeys => __PressedKeys.ToList();

        #endregion

        #region C'tor

        /// <summary>
        /// By default the next key must follow the previous one within 300 ms to join the same
        /// sequence.
        /// </summary>
        public KeysSequenceProcessor(bool enforceTime = true, int maxCombinationTime = 300)
        {
            this.EnforceTime = enforceTime;
            this.MaxCombinationTime = maxCombinationTime;
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Returns true for null or when nothing parses, with newSequence left empty. Returns false
        /// for more than two combinations. Otherwise it returns whether the input matches its
        /// rebuilt canonical text. pressedKeys is filled only when the result is true.
        /// </summary>
        public static bool IsValid(string sequence, out string newSequence, out string errorMsg, List<KeyEventArgs> pressedKeys = null)
        {
            newSequence = string.Empty;
            errorMsg= string.Empty;
            if (sequence == null) return true;
            // Drops "None" tokens so that, for example, "CTRL+None" becomes "CTRL". The stripped
            // text is what gets compared to newSequence later.
            sequence = sequence.Replace("+None", string.Empty).Replace("None+", string.Empty).Replace("None", string.Empty);
            var keys = sequence.Split(CharArrayConst.Comma, StringSplitOptions.RemoveEmptyEntries);
            var keyEvents = new List<KeyEventArgs>();
            foreach (var key in keys)
            {
                var normalizedKey = key.TrimStart(' ');
                var isCtrl = false;
                var isAlt = false;
                var isShift = false;
                // Every token before the last is read as a modifier, and unknown modifier words
                // are ignored. The last token is the key itself.
                var parts = normalizedKey.Split(CharArrayConst.Plus, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0)
                {
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        switch (parts[i].ToUpper())
                        {
                            case "CTRL":
                            case "CONTROL":
                                isCtrl = true;
                                break;
                            case "ALT":
                            case "ALTERNATE":
                                isAlt = true;
                                break;
                            case "SHIFT":
                                isShift = true;
                                break;
                        }
                    }
                    var part = parts[parts.Length - 1];
                    if (part.StartsWith("Num ") ||
                        part.StartsWith("NUM "))
                    {
                        if (part.Length == 5)
                        {
                            // Subtracting 48 turns the digit character into its number. For
                            // example, "Num 7" gives NumPad0 + 7, which is NumPad7.
                            part = ((Keys)((int)Keys.NumPad0 + (part[4] - 48))).ToString();
                        }
                    }
                    else if (part.Length == 1 && part[0] >= '0' && part[0] <= '9')
                    {
                        // A bare digit such as "5" becomes "D5", the Keys name for the top-row
                        // digit.
                        part = $"D{part[0]}";
                    }
                    // Maps the aliases "Esc" and "PageDown" to the names that Enum.TryParse will
                    // accept.
                    switch (part.ToUpper())
                    {
                        case "ESC":
                            part = Keys.Escape.ToString();
                            break;
                        case "PAGEDOWN":
                            part = Keys.PageDown.ToString();
                            break;

                    }
                    // A key name that does not parse is dropped here, so the rebuilt text lacks it
                    // and the final equality test fails.
                    if (Enum.TryParse(part, true, out Keys keyValue))
                    {
                        // The modifier flags are ORed into the key code, giving the KeyData whose
                        // Control, Shift and Alt flags AddKey and ProcessKeySequence read.
                        var sumKeyValue = (int) keyValue;
                        if (isCtrl)
                            sumKeyValue |= (int)Keys.Control;
                        if (isShift)
                            sumKeyValue |= (int)Keys.Shift;
                        if (isAlt)
                            sumKeyValue |= (int)Keys.Alt;
                        keyEvents.Add(new KeyEventArgs((Keys)sumKeyValue));
                    }
                }
            }
            if (keyEvents.Count > 2)
                return false;

            if (keyEvents.Count == 0)
                return true;

            // Records whether the first combination is SHIFT-based. If the text is rejected, this
            // selects the SHIFT error message.
            var isOnlyShiftKey = keyEvents[0].Shift && sequence.StartsWith("SHIFT", StringComparison.OrdinalIgnoreCase);
            var isOnlyKey = keyEvents.Count == 1;

            // Replaying through AddKey applies the same acceptance rules as live typing. A
            // rejected key is missing from newSequence.
            var processor = new KeysSequenceProcessor();
            for (int i = 0; i < keyEvents.Count; i++)
            {
                processor.AddKey(keyEvents[i]);
            }
            newSequence = processor.ToString();
            // The comparison is exact, so modifier order matters. The rebuilt text always lists
            // CTRL, then ALT, then SHIFT, so "SHIFT+CTRL+A" rebuilds with CTRL first and is
            // rejected.
            var result = sequence.Equals(newSequence);
            // When the text is rejected for any other reason, errorMsg stays empty.
            if (!result && isOnlyShiftKey)
            {
                errorMsg = "SHIFT is invalid modifier with regular keys";
            }
            else if (!result && isOnlyKey && string.IsNullOrEmpty(newSequence))
            {
                errorMsg = "Single key needs a modifier (CTRL or ALT)";
            }

            // SHIFT+Tab is reserved: it moves input focus to the previous field
            if (newSequence == "SHIFT+Tab")
            {
                // This overrides both the result and any message set above.
                errorMsg =
                    "SHIFT+Tab is reserved to set input focus to the previous field within a window";
                result = false;
            }

            if (result && pressedKeys != null)
            {
                // These are the parsed events, not the processor's copies.
                pressedKeys.AddRange(keyEvents);
            }

            return result;
        }

        #endregion

        #region Private Methods

        private void AddPlusSign(string key)
        {
            // No '+' is added at the start or right after the ", " separator. For example,
            // "CTRL+A, " followed by "CTRL" gives "CTRL+A, CTRL".
            if (KeysBuilder.Length > 0 && KeysBuilder[KeysBuilder.Length - 1] != ' ')
            {
                KeysBuilder.Append('+');
            }
            KeysBuilder.Append(key);
        }

        private void AddCombination()
        {
            // Puts ", " before every combination except the first.
            if (KeysBuilder.Length > 0)
            {
                KeysBuilder.Append(", ");
            }
        }

        /// <summary>
        /// count is the number of keys already held for this sequence, or 0 when a new one starts.
        /// </summary>
        private bool IsValidKey(KeyEventArgs keyEvent, int count)
        {
            // 2 keys max
            if (count == 2)
            {
                return false;
            }
            // no special keys allowed
            if (KeysUtils.IsSpecialKey(keyEvent.KeyCode))
            {
                return false;
            }
            // a modifier key alone (as WPF names it too: left/right Ctrl, Shift, Alt) is no key
            if (keyEvent.KeyCode is Keys.ControlKey or Keys.ShiftKey or Keys.Menu or Keys.LControlKey or Keys.RControlKey
                or Keys.LShiftKey or Keys.RShiftKey or Keys.LMenu or Keys.RMenu)
            {
                return false;
            }
            // Only the first key needs a modifier or a pass from IsValidHotkeyStandalone. A second
            // key is accepted bare.
            return (count!= 0 || (keyEvent.Shift || keyEvent.Control || keyEvent.Alt || KeysUtils.IsValidHotkeyStandalone(keyEvent.KeyCode, keyEvent)));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// KeysBuilder is left as it was, so ToString returns the old text until ProcessKeySequence
        /// runs again.
        /// </summary>
        public void Clear()
        {
            HotKeyStart = DateTime.UtcNow;
            __PressedKeys.Clear();
        }

        public bool AddKey(KeyEventArgs keyEvent)
        {
            // The window is measured from the last accepted key. With the default 300 ms, keys at
            // 0 and 250 ms form one sequence, while a key 400 ms later starts over.
            var keyCount = (EnforceTime && (DateTime.UtcNow.Subtract(HotKeyStart).TotalMilliseconds > MaxCombinationTime)) ? 0 : __PressedKeys.Count;
            if (!IsValidKey(keyEvent, keyCount))
            {
                return false;
            }
            // Old keys are cleared only once the new key has passed validation, so a rejected key
            // never discards the sequence.
            if (keyCount == 0)
            {
                // needs to be called here, otherwise pressedKeys are cleared later...
                Clear();
            }
            // Resetting the start time here means the window runs between consecutive keys, not
            // from the first key.
            HotKeyStart = DateTime.UtcNow;
            __PressedKeys.Add(keyEvent);

            ProcessKeySequence();
            return true;
        }

        
        #endregion

        public override string ToString()
        {
            return KeysBuilder.ToString();
        }

        public void ProcessKeySequence()
        {
            // The text is rebuilt from scratch on every call, so it always matches __PressedKeys.
            KeysBuilder.Clear();
            foreach (var keyEvent in __PressedKeys)
            {
                AddCombination();

                if (keyEvent.Control)
                {
                    AddPlusSign("CTRL");
                }

                if (keyEvent.Alt)
                {
                    AddPlusSign("ALT");
                }

                if (keyEvent.Shift)
                {
                    AddPlusSign("SHIFT");
                }
                // A key code that is itself a modifier is not appended after its modifier word, so
                // the modifier is not written twice.
                if (keyEvent.KeyCode != Keys.Alt &&
                    keyEvent.KeyCode != Keys.Control &&
                    keyEvent.KeyCode != Keys.ControlKey &&
                    keyEvent.KeyCode != Keys.Shift &&
                    keyEvent.KeyCode != Keys.ShiftKey)
                {
                    AddPlusSign(keyEvent.KeyCode.ToDisplayString(true));
                }
            }
        }
    }
}
