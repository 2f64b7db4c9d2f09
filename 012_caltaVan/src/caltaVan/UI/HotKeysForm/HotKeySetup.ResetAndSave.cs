/*
 * Brings the hot key setup dialog's controls into line with the chosen action and order settings,
 * captures keyboard shortcuts, and saves or clears the hot key data. ResetVisuals reads the
 * current combo and checkbox values and sets tabs, labels, visibility, positions and spinner
 * ranges from them, so it must run after any of those inputs change. GetAction supplies the
 * selected action to ResetVisuals and to shortcut capture. OK and Apply both go through
 * PersistHotKeysAndHotKeyDeck, which saves the open hot key (in New or Edit mode) before the deck
 * and the package. Remove All empties the deck, the catalog, the grid data and HotKeyPackage
 * together, then marks the dialog dirty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using BaseUtils;
using CommunityToolkit.Mvvm.Messaging;
using DevExpress.Xpf.Grid;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.Core.Messaging;
using caltaVan.Forms;
using caltaVan.Model.FixAPI;
using caltaVan.Services.HotKeys;
using caltaVan.Services.Quotes;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Ladders.Entities;
using caltaVan.UI.Util;
using caltaVan.UserControls;
using cybeTo;
using Trader;
using RalvoLio.BaseClasses;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.FixAPI;

namespace caltaVan.UI.HotKeysForm;

public partial class HotKeySetup : PreCreatedLayoutForm
{
	/// <summary>
	/// Ends with the controls of the selected action's tab shown, hidden and placed to match the
	/// current selections; the other tabs are left as they are.
	/// </summary>
	private void ResetVisuals()
	{
		SetDialogButtons();
		HotKeyAction action = GetAction();
		// GetAction also returns SelectOne when the action combo has no usable value, so the
		// instructions and info icon appear in that case too.
		if (action == HotKeyAction.SelectOne)
		{
			instructionsLabel.Visible = true;
			InfoIcon.Visible = true;
			lblHotKeyActionDescription.Visible = false;
		}
		else
		{
			((UltraFormattedTextEditorBase)lblHotKeyActionDescription).Value = HotKeysManager.GetHotKeyActionDescription(action, ((UltraGridBase)(object)gridHotKeys).Rows.Count > 0);
			// The description label is shown only when the manager returns text; the second
			// argument tells it whether the grid already holds any rows.
			if (((Control)lblHotKeyActionDescription).Text.Length > 0)
			{
				lblHotKeyActionDescription.Visible = true;
				((Control)lblHotKeyActionDescription).BringToFront();
			}
			instructionsLabel.Visible = false;
			InfoIcon.Visible = false;
		}
		// Global hot keys get no suffix because shortcut capture keeps only the last key for them
		// (see hotkeyInput_KeyUp).
		string text = (_hotKeyService.IsGlobalHotKey(action) ? string.Empty : " (Max combo of 2)");
		((Control)lblHotKeyInput).Text = "Keyboard Shortcut" + text;
		((Control)ubtnHotKeyRemove).BackColor = Color.FromArgb(73, 195, 132);
		// Each action selects the tab that holds its settings.
		switch (action)
		{
		case HotKeyAction.SelectOne:
		case HotKeyAction.ToggleMarketDepths:
		case HotKeyAction.ToggleCharts:
			((UltraTabControlBase)tabControlGlobalHotkey).SelectedTab = tabPageGlobal.Tab;
			break;
		// The global and confirmation checkboxes apply only to AllOrdersAction. The confirmation
		// checkbox sits 25 below the global checkbox when that is visible, or 29 below the
		// selection combo when it is hidden.
		case HotKeyAction.AllOrdersAction:
		case HotKeyAction.SymbolOrdersAction:
			((UltraTabControlBase)tabControlGlobalHotkey).SelectedTab = tabPageOrderActions.Tab;
			((Control)labelOrderActionSelection).Text = ((action == HotKeyAction.AllOrdersAction) ? "Selection" : "Selection (Active Symbol)");
			((Control)checkOrderActionGlobal).Visible = action == HotKeyAction.AllOrdersAction;
			((Control)checkOrderActionConfirmation).Visible = action == HotKeyAction.AllOrdersAction;
			((Control)checkOrderActionConfirmation).Top = ((!((Control)checkOrderActionGlobal).Visible) ? (((Control)comboOrderSelection).Top + 29) : (((Control)checkOrderActionGlobal).Top + 25));
			((Control)lblOrderActionConfirmation).Visible = action == HotKeyAction.AllOrdersAction && ((UltraToggleEditorBase)checkOrderActionGlobal).Checked;
			break;
		case HotKeyAction.SetupOrSendOrder:
		{
			// Set only for TrailingStopPeg. It relabels the two price rows as High and Low and
			// changes the offset ranges at the end of this case.
			bool flag = false;
			((UltraTabControlBase)tabControlGlobalHotkey).SelectedTab = tabPageOrder.Tab;
			// Makes sure a quantity type is selected, so the index test below always sees a real
			// selection.
			if (comboQuantityType.SelectedIndex == -1)
			{
				comboQuantityType.SelectFirstItem();
			}
			if (comboQuantityType.SelectedIndex == 0)
			{
				// The side list is rebuilt from every SidesType value whenever it does not hold
				// exactly 5 items.
				if (comboSide.Items.Count != 5)
				{
					comboSide.DataSource = EnumUtils.GetDataSource<SidesType>();
				}
				((Control)quantityPercentageLabel).Text = "";
				((Control)lblQuantity).Visible = false;
				((Control)txtQuantity).Visible = false;
			}
			else
			{
				((Control)lblQuantity).Visible = true;
				((Control)txtQuantity).Visible = true;
				// The side is saved before the Set*Sides calls can replace the side list, so it
				// can be restored afterwards.
				SidesType? sidesType = (SidesType?)((TextEditorControlBase)comboSide).Value;
				switch ((QuantityType)((TextEditorControlBase)comboQuantityType).Value)
				{
				case QuantityType.Position:
					SetPositionSides();
					((Control)quantityPercentageLabel).Text = "%";
					break;
				case QuantityType.BuyPower:
					SetBuyingPowerSides();
					((Control)quantityPercentageLabel).Text = "%";
					break;
				case QuantityType.LocateAvailable:
					SetLocateAvailableSides();
					((Control)quantityPercentageLabel).Text = "%";
					break;
				case QuantityType.Shares:
					SetAllSides();
					((Control)quantityPercentageLabel).Text = "";
					break;
				case QuantityType.Dollar:
					SetAllSides();
					((Control)quantityPercentageLabel).Text = "$";
					break;
				}
				// If the list change altered the side, the old side is selected again when the new
				// list still offers it; otherwise the first side is selected.
				if (sidesType.HasValue && sidesType != (SidesType?)((TextEditorControlBase)comboSide).Value)
				{
					if (((List<BaseUtils.EnumData>)(object)comboSide.DataSource).Select((BaseUtils.EnumData o) => o.Value).Contains((System.Enum)(object)sidesType.Value))
					{
						((TextEditorControlBase)comboSide).Value = sidesType.Value;
					}
					else
					{
						comboSide.SelectFirstItem();
					}
				}
				switch ((SidesType)((TextEditorControlBase)comboSide).Value)
				{
				// Buy keeps both limits non-negative. For example, max position "-50" is not above
				// 0 and not 0, so it becomes "50" and the caret moves to the end. "0" becomes
				// empty, and empty text stays empty.
				case SidesType.Buy:
					((Control)txtMaxExposure).Visible = true;
					((Control)lblMaxExposure).Visible = true;
					((Control)txtMaxPosition).Visible = true;
					((Control)lblMaxPosition).Visible = true;
					if (((Control)txtMaxPosition).Text == string.Empty)
					{
						((Control)txtMaxPosition).Text = string.Empty;
					}
					else if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) > 0)
					{
						((Control)txtMaxPosition).Text = BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0).ToString();
					}
					else if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) == 0)
					{
						((Control)txtMaxPosition).Text = string.Empty;
					}
					else
					{
						((Control)txtMaxPosition).Text = (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) * -1).ToString();
						((TextBoxBase)txtMaxPosition).SelectionStart = ((TextBoxBase)txtMaxPosition).TextLength;
					}
					if (((Control)txtMaxExposure).Text == string.Empty)
					{
						((Control)txtMaxExposure).Text = string.Empty;
					}
					else
					{
						// A positive exposure is rewritten through ToInt. Each break here leaves
						// the side switch early, so the sign flip below runs only for negative
						// values.
						if (BaseUtils.ConvertUtils.ToDouble(((Control)txtMaxExposure).Text, 0.0) > 0.0)
						{
							((Control)txtMaxExposure).Text = BaseUtils.ConvertUtils.ToInt(((Control)txtMaxExposure).Text, 0).ToString();
							break;
						}
						if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxExposure).Text, 0) == 0)
						{
							((Control)txtMaxExposure).Text = string.Empty;
							break;
						}
						((Control)txtMaxExposure).Text = (BaseUtils.ConvertUtils.ToDouble(((Control)txtMaxExposure).Text, 0.0) * -1.0).ToString();
						((TextBoxBase)txtMaxExposure).SelectionStart = ((TextBoxBase)txtMaxExposure).TextLength;
					}
					break;
				// SellShort mirrors Buy but keeps the limits non-positive. For example, "30"
				// becomes "-30", "0" becomes empty, and "-30" is left as "-30".
				case SidesType.SellShort:
					((Control)txtMaxExposure).Visible = true;
					((Control)lblMaxExposure).Visible = true;
					((Control)txtMaxPosition).Visible = true;
					((Control)lblMaxPosition).Visible = true;
					if (((Control)txtMaxPosition).Text == string.Empty)
					{
						((Control)txtMaxPosition).Text = string.Empty;
					}
					else if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) < 0)
					{
						((Control)txtMaxPosition).Text = BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0).ToString();
					}
					else if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) == 0)
					{
						((Control)txtMaxPosition).Text = string.Empty;
					}
					else
					{
						((Control)txtMaxPosition).Text = (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxPosition).Text, 0) * -1).ToString();
						((TextBoxBase)txtMaxPosition).SelectionStart = ((TextBoxBase)txtMaxPosition).TextLength;
					}
					if (((Control)txtMaxExposure).Text == string.Empty)
					{
						((Control)txtMaxExposure).Text = string.Empty;
					}
					else
					{
						if (BaseUtils.ConvertUtils.ToDouble(((Control)txtMaxExposure).Text, 0.0) < 0.0)
						{
							((Control)txtMaxExposure).Text = BaseUtils.ConvertUtils.ToInt(((Control)txtMaxExposure).Text, 0).ToString();
							break;
						}
						if (BaseUtils.ConvertUtils.ToInt(((Control)txtMaxExposure).Text, 0) == 0)
						{
							((Control)txtMaxExposure).Text = string.Empty;
							break;
						}
						((Control)txtMaxExposure).Text = (BaseUtils.ConvertUtils.ToDouble(((Control)txtMaxExposure).Text, 0.0) * -1.0).ToString();
						((TextBoxBase)txtMaxExposure).SelectionStart = ((TextBoxBase)txtMaxExposure).TextLength;
					}
					break;
				// Position and exposure limits are hidden for Sell and Cover.
				case SidesType.Sell:
				case SidesType.Cover:
					((Control)txtMaxExposure).Visible = false;
					((Control)lblMaxExposure).Visible = false;
					((Control)txtMaxPosition).Visible = false;
					((Control)lblMaxPosition).Visible = false;
					break;
				}
			}
			// When the order type combo holds no FixOrderType, the offset and pegged controls are
			// hidden, but the source combos keep their last visibility.
			if (((TextEditorControlBase)comboOrderType).Value is FixOrderType fixOrderType)
			{
				((Control)comboPeggedInstructions).Visible = fixOrderType == FixOrderType.Pegged;
				((Control)lblPeggedIntructions).Visible = ((Control)comboPeggedInstructions).Visible;
				((Control)lblTrailAmount).Visible = fixOrderType == FixOrderType.TrailingStop;
				((Control)tzUltraNumericEditorTrailAmount).Visible = fixOrderType == FixOrderType.TrailingStop;
				// Trailing stop fixes the price source to Last with a zero offset, and both
				// controls are disabled below so they stay that way.
				if (fixOrderType == FixOrderType.TrailingStop)
				{
					comboPriceSource.SelectItemByEnum<PriceType>(PriceType.Last);
					spinPriceOffset.Value = decimal.Zero;
				}
				((Control)comboPriceSource).Enabled = fixOrderType != FixOrderType.TrailingStop;
				((Control)spinPriceOffset).Enabled = fixOrderType != FixOrderType.TrailingStop;
				((Control)comboPriceSource).Visible = fixOrderType != FixOrderType.Market && fixOrderType != FixOrderType.MarketOnClose && fixOrderType != FixOrderType.LimitOnClose && fixOrderType != FixOrderType.Stop;
				((Control)lblPriceSource).Visible = ((Control)comboPriceSource).Visible;
				((Control)lblPriceOffset).Visible = ((Control)comboPriceSource).Visible;
				((Control)spinPriceOffset).Visible = ((Control)comboPriceSource).Visible;
				((Control)comboStopPriceSource).Visible = fixOrderType == FixOrderType.Stop || fixOrderType == FixOrderType.StopLimit || fixOrderType == FixOrderType.TrailingStopPeg;
				((Control)lblStopPriceSource).Visible = ((Control)comboStopPriceSource).Visible;
				((Control)lblStopPriceOffset).Visible = ((Control)comboStopPriceSource).Visible;
				((Control)spinStopPriceOffset).Visible = ((Control)comboStopPriceSource).Visible;
				// Two rows are used (labels at 66 or 114, editors at 82 or 130). Stop and
				// TrailingStopPeg put the stop fields on the upper row, TrailingStopPeg puts the
				// price fields below them, and every other type puts the price fields on top.
				switch (fixOrderType)
				{
				case FixOrderType.Stop:
					((Control)lblStopPriceSource).Top = 66;
					((Control)comboStopPriceSource).Top = 82;
					((Control)lblStopPriceOffset).Top = 66;
					((Control)spinStopPriceOffset).Top = 82;
					break;
				case FixOrderType.TrailingStopPeg:
					flag = true;
					((Control)lblStopPriceSource).Top = 66;
					((Control)comboStopPriceSource).Top = 82;
					((Control)lblStopPriceOffset).Top = 66;
					((Control)spinStopPriceOffset).Top = 82;
					((Control)lblPriceSource).Top = 114;
					((Control)comboPriceSource).Top = 130;
					((Control)lblPriceOffset).Top = 114;
					((Control)spinPriceOffset).Top = 130;
					break;
				default:
					((Control)lblPriceSource).Top = 66;
					((Control)comboPriceSource).Top = 82;
					((Control)lblPriceOffset).Top = 66;
					((Control)spinPriceOffset).Top = 82;
					((Control)lblStopPriceSource).Top = 114;
					((Control)comboStopPriceSource).Top = 130;
					((Control)lblStopPriceOffset).Top = 114;
					((Control)spinStopPriceOffset).Top = 130;
					break;
				}
			}
			else
			{
				((Control)lblPriceOffset).Visible = false;
				((Control)lblStopPriceOffset).Visible = false;
				((Control)spinPriceOffset).Visible = false;
				((Control)spinStopPriceOffset).Visible = false;
				((Control)lblPeggedIntructions).Visible = false;
				((Control)comboPeggedInstructions).Visible = false;
			}
			((Control)checkSetupOrderAutoSend).Visible = comboSide.SelectedIndex > 0;
			((Control)checkSetupOrderConfirmation).Visible = ((UltraToggleEditorBase)checkSetupOrderAutoSend).Checked;
			((Control)lblPriceSource).Text = (flag ? "High Price Source" : "Price Source");
			((Control)lblStopPriceSource).Text = (flag ? "Low Price Source" : "Stop Price Source");
			((Control)lblPriceOffset).Text = (flag ? "High Price Offset" : "Price Offset");
			((Control)lblStopPriceOffset).Text = (flag ? "Low Price Offset" : "Stop Offset");
			// With TrailingStopPeg, the high offset cannot go below 0 and the low offset cannot go
			// above 0. Otherwise the price offset may drop to -1000 and the stop offset rise to
			// 1000.
			spinPriceOffset.Minimum = (flag ? 0 : (-1000));
			spinStopPriceOffset.Maximum = (flag ? 0 : 1000);
			break;
		}
		// The global checkbox and security type apply only to LiquidateAll. The confirmation
		// checkbox is placed like the order-action one, and its label always sits 24 below it.
		case HotKeyAction.LiquidateAll:
		case HotKeyAction.SymbolLiquidate:
			((UltraTabControlBase)tabControlGlobalHotkey).SelectedTab = tabPageLiquidate.Tab;
			((Control)checkLiquidateGlobal).Visible = action == HotKeyAction.LiquidateAll;
			((Control)comboSecurityType).Visible = action == HotKeyAction.LiquidateAll;
			((Control)lblSecurityType).Visible = ((Control)comboSecurityType).Visible;
			((Control)checkLiquidateConfirmation).Top = ((!((Control)checkLiquidateGlobal).Visible) ? (((Control)txtLiquidateQtyPct).Top + 29) : (((Control)checkLiquidateGlobal).Top + 25));
			((Control)lblLiquidateActionConfirmation).Visible = action == HotKeyAction.LiquidateAll && ((UltraToggleEditorBase)checkLiquidateGlobal).Checked;
			((Control)lblLiquidateActionConfirmation).Top = ((Control)checkLiquidateConfirmation).Top + 24;
			break;
		case HotKeyAction.SymbolLocate:
			((UltraTabControlBase)tabControlGlobalHotkey).SelectedTab = tabPageSymbolLocate.Tab;
			// Locate quantity controls are updated by UpdateQuantityTypeContols rather than here.
			UpdateQuantityTypeContols();
			break;
		}
	}

	/// <summary>
	/// _suppressSaveQuery holds the caller's value only while the active row and selection are
	/// cleared, so handlers raised by that clearing can read it. It is reset to false afterwards.
	/// </summary>
	private void DeselectHotKeysGridRow(bool suppressSaveQuery)
	{
		_suppressSaveQuery = suppressSaveQuery;
		((UltraGridBase)(object)gridHotKeys).ActiveRow = null;
		gridHotKeys.Selected.Rows.Clear();
		_suppressSaveQuery = false;
	}

	private void hotkeyInput_KeyUp(object sender, KeyEventArgs e)
	{
		// Backspace or Delete pressed alone clears both the shown shortcut and the key processor.
		if (!e.Control && !e.Shift && !e.Alt && (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete))
		{
			((Control)txtKeyboardShortcut).Text = string.Empty;
			KeyProcessor.Clear();
		}
		else
		{
			// For global hot keys the processor is cleared before every key, so only the latest
			// key is kept. For other actions keys build up into a combo.
			if (_hotKeyService.IsGlobalHotKey(GetAction()))
			{
				KeyProcessor.Clear();
			}
			// The text box is refreshed only when AddKey accepts the key.
			if (KeyProcessor.AddKey(e))
			{
				((Control)txtKeyboardShortcut).Text = KeyProcessor.ToString();
			}
		}
	}

	private void ubtnHotKeyRemoveAll_Click(object sender, EventArgs e)
	{
		// Does nothing while the shortcut text box is the active control, so it cannot clear while
		// a shortcut is being entered.
		if (!object.ReferenceEquals(base.ActiveControl, txtKeyboardShortcut))
		{
			DialogResult dialogResult = MessageBox.Show(this, "Are you sure you want to remove all HotKeys?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				// The deck is cleared and its button spacing reset before the catalog, then the
				// empty catalog view is shown.
				hotKeyDeckManagerUserControl.DoClearHotKeyDeck();
				HotKeysUtility.SetButtonSpacing(hotKeyDeckManagerUserControl.HotKeyDeckControlDesigner, hotKeyDeckManagerUserControl.ButtonSpacing, 96, 22);
				hotKeyDeckManagerUserControl.DoClearHotKeyCatalog();
				hotKeyDeckManagerUserControl.DisplayEmptyCatalogState();
				// The grid data and the package list are both cleared, so they stay in step with
				// each other.
				DataHotkeys.Rows.Clear();
				HotKeyPackage.Hotkeys.Clear();
				// Marks unsaved changes and switches the editor into new-hot-key mode.
				IsDirty = true;
				SetNewMode();
			}
		}
	}

	private void ubtnOK_Click(object sender, EventArgs e)
	{
		// The form is hidden rather than closed, and only when saving returns true.
		if (!object.ReferenceEquals(base.ActiveControl, txtKeyboardShortcut) && PersistHotKeysAndHotKeyDeck())
		{
			base.Visible = false;
		}
	}

	private void ubtnApply_Click(object sender, EventArgs e)
	{
		if (!object.ReferenceEquals(base.ActiveControl, txtKeyboardShortcut))
		{
			// Unlike OK, a failed save leaves the dialog open, and the result is ignored.
			PersistHotKeysAndHotKeyDeck();
		}
	}

	/// <summary>
	/// Update repaints the status message right away, before the save work blocks the UI thread.
	/// </summary>
	private bool PersistHotKeysAndHotKeyDeck()
	{
		((Control)lblStatusMessage).Text = "Refreshing rendered HotKey Decks...";
		((Control)lblStatusMessage).ForeColor = Color.White;
		((Control)this).Update();
		// Starts as true, so a save run outside New or Edit mode counts as a success. An exception
		// is logged and not rethrown, and the method then returns the flag as last set.
		bool flag = true;
		try
		{
			if (_dataEntryMode == DataEntryMode.New || _dataEntryMode == DataEntryMode.Edit)
			{
				// If the open hot key fails to save, the deck and the package are not saved
				// either.
				flag = SaveHotKey();
			}
			if (flag)
			{
				// The deck is copied into HotKeyPackage before Persist, so the deck changes are
				// included when the package is persisted.
				SaveHotKeyDeck();
				Persist();
			}
		}
		catch (Exception instance)
		{
			Logging.LogException(instance);
		}
		finally
		{
			((Control)lblStatusMessage).Text = "";
		}
		return flag;
	}

	private void SaveHotKeyDeck()
	{
		// Replaces the package's decks with the control's current decks, then passes the package
		// and the selected deck's guid back to the control.
		HotKeyPackage.HotKeyDecks = hotKeyDeckManagerUserControl.GetHotKeyDecks();
		hotKeyDeckManagerUserControl.UpdateHotKeyDeckPackageState(HotKeyPackage, hotKeyDeckManagerUserControl.SelectedHotKeyDeckGuid);
	}

	private HotKeyAction GetAction()
	{
		// A null combo or a value that is not a HotKeyAction both fall back to SelectOne.
		if ((object)comboHotKeyAction?.Value is HotKeyAction result)
		{
			return result;
		}
		return HotKeyAction.SelectOne;
	}
}
