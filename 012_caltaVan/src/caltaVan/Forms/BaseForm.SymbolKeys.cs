using System.Windows.Forms;
using caltaVan.Context;
using caltaVan.UI.Enums;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        private static BaseForm _symbolKeyPressOwner;
        private string _titleBeforeSymbolKeys;

        /// <summary>
        /// The symbol typed so far into the window that takes typed symbols (empty when none is
        /// being typed); that window shows it as its title until Enter gives it the symbol.
        /// </summary>
        public static string SymbolKeyPressesProcessor { get; private set; } = string.Empty;

        /// <summary>When true, letters and digits typed into the window spell a symbol for it.</summary>
        protected bool UseSymbolKeyPressProcessor { get; set; }

        /// <summary>When true, the numeric keypad's keys stay with the window's own controls instead of spelling a symbol.</summary>
        protected bool SymbolProcessorSuppressNumPad { get; set; }

        /// <summary>False for a window that takes its symbol as a context (OnContext) instead of through OnSymbolChange.</summary>
        protected bool UsesLegacySymbolContext { get; set; } = true;

        /// <summary>When true, a typed symbol may be an option symbol (spaces pad its root).</summary>
        protected bool SupportsOptionsSymbols { get; set; }

        /// <summary>True while the symbol being typed is typed into this window.</summary>
        protected bool IsSymbolKeyPressOwner => ReferenceEquals(_symbolKeyPressOwner, this);

        /// <summary>
        /// Typing into a window that takes typed symbols: a letter, digit, '.', '/' (and a space
        /// for option symbols) is added, Backspace takes the last one back, Escape drops the
        /// typing and Enter gives the window the typed symbol (as a symbol context to a window that
        /// takes its symbol so).
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!UseSymbolKeyPressProcessor || e.Handled || e.Control || e.Alt) return;

            var typed = IsSymbolKeyPressOwner ? SymbolKeyPressesProcessor : string.Empty;
            var key = e.KeyCode;
            if (key is >= Keys.A and <= Keys.Z)
                typed += (char)('A' + (key - Keys.A));
            else if (key is >= Keys.D0 and <= Keys.D9 && !e.Shift)
                typed += (char)('0' + (key - Keys.D0));
            else if (key is >= Keys.NumPad0 and <= Keys.NumPad9 && !SymbolProcessorSuppressNumPad)
                typed += (char)('0' + (key - Keys.NumPad0));
            else if (key is Keys.OemPeriod or Keys.Decimal)
                typed += '.';
            else if (key is Keys.OemQuestion or Keys.Divide)
                typed += '/';
            else if (key == Keys.Space && SupportsOptionsSymbols && typed.Length > 0)
                typed += ' ';
            else if (key == Keys.Back && typed.Length > 0)
                typed = typed[..^1];
            else if (key == Keys.Escape && IsSymbolKeyPressOwner)
                typed = string.Empty;
            else if (key == Keys.Enter && typed.Trim().Length > 0)
            {
                EndSymbolKeyPresses();
                if (UsesLegacySymbolContext)
                    OnSymbolChange(typed.Trim());
                else
                    _ = OnContext(new SymbolContext(typed.Trim(), GroupSymbolChangeStatus.NoChartsRequested, true), false);
                e.Handled = true;
                return;
            }
            else
                return;

            if (typed.Length == 0)
            {
                EndSymbolKeyPresses();
            }
            else
            {
                // The title shows the typing; it comes back when the typing ends without a symbol.
                if (!IsSymbolKeyPressOwner) _titleBeforeSymbolKeys = Text;
                _symbolKeyPressOwner = this;
                SymbolKeyPressesProcessor = typed;
                Text = typed;
            }
            e.Handled = true;
        }

        private void EndSymbolKeyPresses()
        {
            if (!IsSymbolKeyPressOwner) return;
            _symbolKeyPressOwner = null;
            SymbolKeyPressesProcessor = string.Empty;
            Text = _titleBeforeSymbolKeys;
        }
    }
}
