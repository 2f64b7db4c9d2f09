/*
 * Small symbol-entry control made of an upper-casing text editor and an Add button. Symbol mirrors
 * the editor text, and SymbolChanged fires whenever that text changes. Pressing Enter or
 * left-clicking Add first re-reads the text into Symbol and raises SymbolChanged, then raises
 * AddMouseClicked, so handlers see the current text.
 */
namespace caltaVan.UI.ShortLocate.UserControls {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LocateControlSymbol : UserControl {

        public event MouseEventHandler AddMouseClicked;

        public event EventHandler SymbolChanged;

        private string _Symbol = string.Empty;

        public LocateControlSymbol() {
            InitializeComponent();
        }

        public string Symbol {
            get {
                return _Symbol;
            }
            set {
                _Symbol = value ?? string.Empty;
                this.textEditorSymbol.Text = _Symbol;
            }
        }

        public void OnAfterSetColorsOnControls() {
            // WinForms accepts a transparent BackColor only after this style is enabled.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (keyData == Keys.Enter) {
                // Enter is consumed here and goes no further; handlers see MouseButtons.None for
                // the key and Left for a click.
                OnAddMouseClicked(new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void HandleBtnAddMouseClicked(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                OnAddMouseClicked(e);
            }
        }

        protected virtual void OnAddMouseClicked(MouseEventArgs e) {
            TextEditorSymbolValueChanged();
            AddMouseClicked?.Invoke(this, e);
        }

        private void textEditorSymbol_Enter(object sender, EventArgs e) {
            // Posted so SelectAll runs after the focus change completes, leaving the whole text
            // selected.
            this.BeginInvoke(new MethodInvoker(this.textEditorSymbol.SelectAll));
        }

        private void textEditorSymbol_ValueChanged(object sender, EventArgs e) {
            TextEditorSymbolValueChanged();
        }

        private void TextEditorSymbolValueChanged() {
            _Symbol = this.textEditorSymbol.Text;
            SymbolChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
