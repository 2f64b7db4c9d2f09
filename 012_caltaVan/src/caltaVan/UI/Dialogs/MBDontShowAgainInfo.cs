/*
 * Carries the don't-show-again mode that MessageBoxForm reads on load to pick a time panel.
 */
using System;

namespace caltaVan.UI.Dialogs {
    public class MBDontShowAgainInfo {

        #region Constructors

        public MBDontShowAgainInfo() {
            
        }

        #endregion


        #region Properties

        public MBDontShowAgainType Type { get; set; }

        #endregion

    }
}
