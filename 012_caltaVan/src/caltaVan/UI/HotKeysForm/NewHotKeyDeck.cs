/*
 * Modal dialog that asks for a new deck's name and description and checks them against the given
 * package before closing with OK. On success, the entered text is left in DeckName and
 * DeckDescription for the caller to read. The package itself is not changed.
 */
using Infragistics.Win.Misc;
using caltaVan.Forms;
using caltaVan.UI.HotKeysForm.Entities;
using System;
using System.Linq;
using System.Windows.Forms;

namespace caltaVan.UI.HotKeysForm
{
    public partial class NewHotKeyDeck : BaseForm
    {
        public string DeckName;
        public string DeckDescription;
        private readonly HotkeysV3 _hotKeyPackage;

        public NewHotKeyDeck(HotkeysV3 hotKeyPackage)
        {
            _hotKeyPackage = hotKeyPackage;
            InitializeComponent();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The designer sets cmdOK's DialogResult to OK, so it is reset to None first; this
            // keeps the dialog open when either check fails.
            DialogResult = DialogResult.None;
            if (!IsNameValid())
            {
                txtHotKeyName.SelectAll();
                txtHotKeyName.Focus();
                return;
            }
            if (!IsDescriptionValid())
            {
                txtHotKeyDescription.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            DeckName = txtHotKeyName.Text;
            DeckDescription = txtHotKeyDescription.Text;
        }

        private bool IsNameValid()
        {
            if (nameExists(txtHotKeyName.Text))
            {
                MessageBox.Show("The Name you entered is already in use.", @"Save Error");
                return false;
            }
            return true;
        }

        private bool IsDescriptionValid()
        {
            if (string.IsNullOrWhiteSpace(txtHotKeyDescription.Text))
            {
                MessageBox.Show("Please enter a description.", @"Save Error");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "Deck" and "deck" can both exist.
        /// </summary>
        private bool nameExists(string name)
        {
            return _hotKeyPackage.HotKeyDecks.FirstOrDefault(d => d.Name == name) != null;
        }
    }
}
