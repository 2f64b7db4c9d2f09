/*
 * Hosts the options montage preferences page. The constructor sets two check boxes from shared
 * services and the given preferences. Apply builds a new ComplexOptionsPreferences from the boxes
 * and passes it to the caller's callback.
 */
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using System;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.OptionsMontage {
    public partial class OptionMontagePreferencesForm : PreferencesHostedControl {
        /// <summary>
        /// Callback supplied by the owner. It stays null when the constructor returns early in the
        /// designer, so Apply invokes it conditionally.
        /// </summary>
        private readonly Action<ComplexOptionsPreferences> _applyPreferences;

        private readonly DataManager.DataManager _dataManager = ServicesUtils.ServiceForView<DataManager.DataManager>();
        private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();
        private readonly RolesAndPseudoManager _rolesAndPseudoManager = ServicesUtils.ServiceForView<RolesAndPseudoManager>();

        public OptionMontagePreferencesForm(ComplexOptionsPreferences preferences, Action<ComplexOptionsPreferences> applyPreferences) {
            InitializeComponent();

            // In the designer, the rest of the setup is skipped and the boxes keep their designer
            // defaults.
            if (this.IsRunningInDesigner()) {
                return;
            }

            // Hide Account appears for back office, or when there are at least two linked
            // accounts.
            uchedHideAccount.Visible = _dataManager.IsBackOffice || _portfolioManager.AllLinkedAccountsCount > 1;
            // A role-imposed confirmation forces the box on and locks it, overriding the saved
            // preference.
            if (_rolesAndPseudoManager.MustConfirmOrderPlacement) {
                cbConfirmOrderPlacement.Checked = true;
                cbConfirmOrderPlacement.Enabled = false;
            }
            else {
                cbConfirmOrderPlacement.Checked = preferences.ConfirmOrderPlacement;
            }
            _applyPreferences = applyPreferences;
        }
        private void uBtnCancel_Click(object sender, EventArgs e) {
        }
        /// <summary>
        /// Only ConfirmOrderPlacement is copied; the Hide Account box is not read here.
        /// </summary>
        public ComplexOptionsPreferences GetPreferences() {
            return new ComplexOptionsPreferences {
                ConfirmOrderPlacement = cbConfirmOrderPlacement.Checked,
            };
        }
        public override void Apply() {
            _applyPreferences?.Invoke(GetPreferences());
        }
    }
}
