/*
 * Handles a click on a hotkey grid row by changing which hotkey the setup form is editing. The
 * Hotkey object is read from the row's IdxSysObject column. Clicking the row already selected does
 * nothing. Otherwise TrySaveChanges runs first, and a Cancel answer leaves the selection
 * unchanged. If the switch goes ahead, _selectedHotkey and SelectedDataRow are updated together
 * and ResetSelected refreshes the form for the new hotkey.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

using caltaVan.Forms;
using caltaVan.UI.HotKeysForm.Entities;

using RalvoLio.BaseClasses;
using RalvoLio.Controls;
using RalvoLio.DataClient.pb.Common;
using BaseUtils;
using caltaVan.Extenders;

namespace caltaVan.UI.HotKeysForm
{
    public partial class HotKeySetup : PreCreatedLayoutForm
    {
        #region UI enums

        #region SymbolLocateAction

        public enum SymbolLocateActionEnum
        {
            AddSymbolOnly,
            AddSymbolAndLocate
        }

        #endregion SymbolLocateAction

        #endregion UI enums

        private void GridHotkeys_ClickCell(object sender, ClickCellEventArgs e)
        {
            

            UltraDataRow row = e.Cell.Row.ListObject as UltraDataRow;
            if (row != null)
            {
                // The Hotkey entity is kept in the row's IdxSysObject column; rows whose value
                // there is not a Hotkey are ignored.
                object obj = row[IdxSysObject];
                Hotkey hotKeyEntity = obj as Hotkey;
                if (hotKeyEntity != null)
                {


                    // This guard stops a click on the current row from running a save prompt for
                    // nothing.
                    if (hotKeyEntity == _selectedHotkey)
                    {
                        return;
                    }

                    // This runs while _selectedHotkey still refers to the old hotkey, so the save
                    // step sees the previous selection before it is replaced.
                    if (TrySaveChanges() == DialogResult.Cancel)
                    {
                        // Do nothing because we are cancelling the "SAVE" & the "action" of trying to click on something else
                        return;
                    }


                    // _selectedHotkey and SelectedDataRow are set together so they name the same
                    // row before ResetSelected runs.
                    _selectedHotkey = hotKeyEntity;
                    SelectedDataRow = row;

                    ResetSelected();


                }
            }

        }

    }
}
