/*
 * Keeps a registry of WinForms control trees and repaints them from the global color options.
 * UpdateColors fills a set of named Infragistics Appearance objects from GlobalOptions.
 * ApplyColoring then copies those colors onto every control of a registered tree, choosing
 * settings by control type and recursing into child controls. ElementHost controls also get
 * implicit WPF styles and ListView item templates built in code. Registering a ColoringInfo colors
 * its tree at once, and each GlobalOptionsUpdated event runs UpdateColors before ApplyColoring, so
 * the new values reach the appearances before they are copied out. Dispose detaches the event and
 * forgets the registrations.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using caltaVan.Core.Utils;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using caltaVan.UI.HotKeysForm;
using caltaVan.UserControls;
using CybeVio.WinControl;
using RalvoLio.Controls;
using Appearance = Infragistics.Win.Appearance;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Drawing.Color;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Controls.Control;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using ListBox = System.Windows.Forms.ListBox;
using ListView = System.Windows.Controls.ListView;
using ListViewItem = System.Windows.Controls.ListViewItem;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Controls.RadioButton;
using Selector = System.Windows.Controls.Primitives.Selector;
using TextBox = System.Windows.Forms.TextBox;
using UIElement = System.Windows.UIElement;
using UserControl = System.Windows.Forms.UserControl;

#endregion

namespace caltaVan.UI
{
    /// <summary>
    /// Owns one registration per top-level control and the shared palette of appearances; it holds
    /// a handler on a static event from construction until Dispose.
    /// </summary>
    public class WinFormsColoringManager : IDisposable
    {
        /// <summary>
        /// Resource key written into a themed WPF root's Resources with the value true once the
        /// palette and ListView theme have been applied to it.
        /// </summary>
        private const string WpfThemeAppliedKey = "TZ_WpfThemeApplied";
        /// <summary>
        /// A WPF ListView whose Tag equals this string is passed over by ApplyWpfListViewTheme and
        /// keeps its own look; the comparison uses Equals, so the Tag must be this exact string
        /// value.
        /// </summary>
        internal const string SkipWpfListViewThemeTag = "SkipWpfListViewTheme";
        /// <summary>
        /// Registered trees, at most one entry per root control, because Register refuses a second
        /// info for a control already present.
        /// </summary>
        private readonly List<ColoringInfo> _items = new List<ColoringInfo>();

        /// <summary>
        /// Palette appearances: UpdateColors rewrites their colors in place, and ApplyColoring
        /// copies the values onto control appearances. Controls therefore see new colors only after
        /// ApplyColoring runs again, not merely because these objects changed.
        /// </summary>
        public Appearance AppearancePanels { get; } = new Appearance("Panels");
        public Appearance AppearanceHotTrack { get; } = new Appearance("HotTrack");
        public Appearance AppearanceActiveRow { get; } = new Appearance("ActiveRow");
        public Appearance AppearanceRow { get; } = new Appearance("Row");
        public Appearance AppearanceAlternateRow { get; } = new Appearance("AlternateRow");
        public Appearance AppearanceLabelPassive { get; } = new Appearance("LabelPassive");
        public Appearance AppearanceLabelData { get; } = new Appearance("LabelData");
        public Appearance AppearanceLabelRed { get; } = new Appearance("LabelRed");
        public Appearance AppearanceLabelGreen { get; } = new Appearance("LabelGreen");
        public Appearance AppearanceLabelNeutral { get; } = new Appearance("LabelNeutral");
        public Appearance AppearanceEditors { get; } = new Appearance("Editors");
        public Appearance AppearanceEditorBtns { get; } = new Appearance("EditorBtns");
        public Appearance AppearanceTabSelected { get; } = new Appearance("TabSelected");
        public Appearance AppearanceTabHotTrack { get; } = new Appearance("TabHotTrack");
        public Appearance AppearanceLabelNegativeInverted { get; } = new Appearance("LabelNegativeInverted");
        /// <summary>
        /// Row background appearances for blank and active rows; UpdateColors sets only their
        /// BackColor, and nothing in this class copies them onto a control.
        /// </summary>
        public Appearance DefaultBlankAppearance { get; } = new Appearance("RowBlank");
        public Appearance DefaultActiveAppearance { get; } = new Appearance("RowActive");

        /// <summary>
        /// Subscribes before filling the palette so an options change after construction is not
        /// missed; ApplyColoring here finds the list still empty, so the call only matters once
        /// items exist.
        /// </summary>
        public WinFormsColoringManager()
        {
            // The event is reached through the type name, so the static event keeps this instance
            // alive until Dispose removes the handler.
            ApplicationUtils.GlobalOptionsUpdated += ApplicationUtilsOnGlobalOptionsUpdated;

            // Must come first: every ApplyColoring overload reads the appearances and would copy
            // empty colors if they had not been filled.
            UpdateColors();
            ApplyColoring();
        }

        /// <summary>
        /// Unsubscribes so the static event no longer references this manager, then drops all
        /// registrations; the controls keep whatever colors were last applied to them.
        /// </summary>
        public void Dispose()
        {
            ApplicationUtils.GlobalOptionsUpdated -= ApplicationUtilsOnGlobalOptionsUpdated;
            _items.Clear();
        }

        /// <summary>
        /// Reacts to a global options change by refreshing the palette and then repainting every
        /// registered tree, in that order so the repaint uses the new colors.
        /// </summary>
        private void ApplicationUtilsOnGlobalOptionsUpdated(object sender, EventArgs e)
        {
            UpdateColors();
            ApplyColoring();
        }

        /// <summary>
        /// Adds a tree and colors it immediately. A duplicate, meaning the same info object or
        /// another info for the same root control, is ignored silently and not recolored. A null
        /// info throws ArgumentNullException.
        /// </summary>
        public void Register(ColoringInfo info)
        {
            ArgumentNullException.ThrowIfNull(info);
            if (_items.Contains(info)) return;
            // Compares by reference, so two infos wrapping the same root control count as
            // duplicates and the first one stays registered.
            if (_items.Any(x => x.Control == info.Control)) return;

            _items.Add(info);

            // Only the new tree is painted here; the others already carry the current palette.
            ApplyColoring(info);
        }

        /// <summary>
        /// Removes this exact info object; if it is not registered the call does nothing. Colors
        /// already painted on its controls are left in place.
        /// </summary>
        public void Unregister(ColoringInfo info)
        {
            ArgumentNullException.ThrowIfNull(info);
            _items.Remove(info);
        }

        /// <summary>
        /// Looks up the info by root control and removes it; a control that was never registered is
        /// ignored, while a null control throws.
        /// </summary>
        public void Unregister(System.Windows.Forms.Control control)
        {
            ArgumentNullException.ThrowIfNull(control);
            var info = Find(control);
            if (info == null) return;
            Unregister(info);
        }

        /// <summary>
        /// Returns the first registration whose root is this exact control instance, or null when
        /// none matches; child controls of a registered root do not match.
        /// </summary>
        public ColoringInfo Find(System.Windows.Forms.Control control)
        {
            ArgumentNullException.ThrowIfNull(control);
            return _items.FirstOrDefault(x => x.Control == control);
        }

        /// <summary>
        /// Semantic colors read live from the options on every access, so UpdateColors picks up
        /// their current values each time it runs.
        /// </summary>
        public Color NeutralColor => RalvoLio.Controls.GlobalOptions.NeutralColor;
        public Color PositiveColor => RalvoLio.Controls.GlobalOptions.PositiveColor;
        public Color NegativeColor => RalvoLio.Controls.GlobalOptions.NegativeColor;

        /// <summary>
        /// Copies the current options into every palette appearance. Most appearances use one color
        /// for back, disabled back and border, so a disabled control keeps the same background; the
        /// foreground and disabled foreground are set separately.
        /// </summary>
        private void UpdateColors()
        {
            DefaultBlankAppearance.BackColor = GlobalOptions.GridBlankColor;
            DefaultActiveAppearance.BackColor = GlobalOptions.GridActiveBackColor;

            // Chained assignments evaluate right to left, so PanelsColor lands in BorderColor,
            // BackColorDisabled and BackColor alike.
            AppearancePanels.BackColor = AppearancePanels.BackColorDisabled = AppearancePanels.BorderColor =
                GlobalOptions.PanelsColor;
            AppearancePanels.ForeColor = AppearancePanels.ForeColorDisabled = GlobalOptions.PassiveLabelColor;

            AppearanceHotTrack.BackColor = AppearanceHotTrack.BackColorDisabled = AppearanceHotTrack.BorderColor =
                GlobalOptions.HotTrackBackColor;
            AppearanceHotTrack.ForeColor = AppearanceHotTrack.ForeColorDisabled = GlobalOptions.HotTrackForeColor;

            // Only back and fore colors are set for the active row; its disabled and border colors
            // keep whatever they already held.
            AppearanceActiveRow.BackColor = GlobalOptions.ActiveRowBackColor;
            AppearanceActiveRow.ForeColor = GlobalOptions.ActiveRowForeColor;

            AppearanceRow.BackColor = AppearanceRow.BackColorDisabled = AppearanceRow.BorderColor =
                GlobalOptions.GridRowColor;
            // Rows use the control text color, with a distinct color for disabled text, unlike the
            // panel appearances above.
            AppearanceRow.ForeColor = GlobalOptions.ControlForeColor;
            AppearanceRow.ForeColorDisabled = GlobalOptions.ControlForeDisabledColor;

            AppearanceAlternateRow.BackColor = AppearanceAlternateRow.BackColorDisabled =
                AppearanceAlternateRow.BorderColor = GlobalOptions.GridAlternateRowColor;
            AppearanceAlternateRow.ForeColor = GlobalOptions.ControlForeColor;
            AppearanceAlternateRow.ForeColorDisabled = GlobalOptions.ControlForeDisabledColor;


            // The label appearances share the panel background and differ only in text color:
            // passive, data, negative, positive or neutral.
            AppearanceLabelPassive.BackColor = AppearanceLabelPassive.BackColorDisabled =
                AppearanceLabelPassive.BorderColor = GlobalOptions.PanelsColor;
            AppearanceLabelPassive.ForeColor = AppearanceLabelPassive.ForeColorDisabled =
                GlobalOptions.PassiveLabelColor;

            AppearanceLabelData.BackColor = AppearanceLabelData.BackColorDisabled =
                AppearanceLabelData.BorderColor = GlobalOptions.PanelsColor;
            AppearanceLabelData.ForeColor = AppearanceLabelData.ForeColorDisabled = GlobalOptions.ControlForeColor;

            AppearanceLabelRed.BackColor = AppearanceLabelRed.BackColorDisabled = AppearanceLabelRed.BorderColor =
                GlobalOptions.PanelsColor;
            AppearanceLabelRed.ForeColor = AppearanceLabelRed.ForeColorDisabled = NegativeColor;

            // Inverted variant: the negative color becomes the background, with white text (gray
            // when disabled) and a panel-colored border.
            AppearanceLabelNegativeInverted.BackColor = AppearanceLabelNegativeInverted.BackColorDisabled =
                NegativeColor;
            AppearanceLabelNegativeInverted.BorderColor = GlobalOptions.PanelsColor;
            AppearanceLabelNegativeInverted.ForeColor = System.Drawing.Color.White;
            AppearanceLabelNegativeInverted.ForeColorDisabled = System.Drawing.Color.Gray;

            AppearanceLabelGreen.BackColor = AppearanceLabelGreen.BackColorDisabled =
                AppearanceLabelGreen.BorderColor = GlobalOptions.PanelsColor;
            AppearanceLabelGreen.ForeColor = AppearanceLabelGreen.ForeColorDisabled = PositiveColor;

            AppearanceLabelNeutral.BackColor = AppearanceLabelNeutral.BackColorDisabled =
                AppearanceLabelNeutral.BorderColor = GlobalOptions.PanelsColor;
            AppearanceLabelNeutral.ForeColor = AppearanceLabelNeutral.ForeColorDisabled = NeutralColor;


            // Editors and editor buttons are the only appearances whose disabled background
            // differs from the normal one; both use the shared BorderColor option.
            AppearanceEditors.BackColor = GlobalOptions.ControlBackColor;
            AppearanceEditors.BackColorDisabled = GlobalOptions.ControlBackDisabledColor;
            AppearanceEditors.BorderColor = GlobalOptions.BorderColor;
            AppearanceEditors.ForeColor = GlobalOptions.ControlForeColor;
            AppearanceEditors.ForeColorDisabled = GlobalOptions.ControlForeDisabledColor;

            AppearanceEditorBtns.BackColor = GlobalOptions.ControlButtonColor;
            AppearanceEditorBtns.BackColorDisabled = GlobalOptions.ControlButtonDisabledColor;
            AppearanceEditorBtns.BorderColor = GlobalOptions.BorderColor;
            AppearanceEditorBtns.ForeColor = GlobalOptions.ControlForeColor;
            AppearanceEditorBtns.ForeColorDisabled = GlobalOptions.ControlForeDisabledColor;


            AppearanceTabSelected.BackColor = AppearanceTabSelected.BackColorDisabled =
                AppearanceTabSelected.BorderColor = GlobalOptions.TabSelectedBackColor;
            AppearanceTabSelected.ForeColor = GlobalOptions.ControlForeColor;
            AppearanceTabSelected.ForeColorDisabled = GlobalOptions.ControlForeDisabledColor;


            // Tab hot tracking is drawn without a border color, Color.Empty, and takes its text
            // color from the active-row option.
            AppearanceTabHotTrack.BackColor = AppearanceTabHotTrack.BackColorDisabled =
                GlobalOptions.TabHotTrackBackColor;
            AppearanceTabHotTrack.BorderColor = System.Drawing.Color.Empty;
            AppearanceTabHotTrack.ForeColor = GlobalOptions.ActiveRowForeColor;
            AppearanceTabHotTrack.ForeColorDisabled = GlobalOptions.TabHotTrackForeDisabledColor;
        }

        /// <summary>
        /// Repaints every registered tree with the current palette, in registration order.
        /// </summary>
        public void ApplyColoring()
        {
            foreach (var info in _items) ApplyColoring(info);
        }

        /// <summary>
        /// Repaints one registered form; a form without a registration is left untouched, and a
        /// null form throws.
        /// </summary>
        public void ApplyColoring(Form form)
        {
            ArgumentNullException.ThrowIfNull(form);
            var info = Find(form);
            if (info == null) return;
            ApplyColoring(info);
        }

        /// <summary>
        /// Styles a toolbars manager's tools and chrome. Every tool gets the passive label colors
        /// in its small appearance, and text box tools also get editor colors in their edit area.
        /// </summary>
        public void ApplyColoring(UltraToolbarsManager toolbar)
        {
            foreach (var tool in toolbar.Tools)
            {
                tool.SharedProps.AppearancesSmall.Appearance.BackColor = AppearanceLabelPassive.BackColor;
                tool.SharedProps.AppearancesSmall.Appearance.ForeColor = AppearanceLabelPassive.ForeColor;

                // The pressed appearance becomes the same object as the normal one, so a pressed
                // tool looks exactly like an unpressed one.
                tool.SharedProps.AppearancesSmall.PressedAppearance = tool.SharedProps.AppearancesSmall.Appearance;

                if (tool is TextBoxTool tbt)
                {
                    tbt.EditAppearance.BackColor = AppearanceEditors.BackColor;
                    tbt.EditAppearance.ForeColor = AppearanceEditors.ForeColor;
                }
            }
            // Glass is switched off so the ribbon and dock area show the configured colors instead
            // of the system glass rendering.
            toolbar.Ribbon.CaptionAreaActiveAppearance.ForeColor = GlobalOptions.ActiveWindowTitleColor;
            toolbar.IsGlassSupported = false;
            toolbar.DockAreaAppearance.BackColor = GlobalOptions.PanelsColor;
            toolbar.Appearance.ForeColor = AppearanceLabelPassive.ForeColor;
            toolbar.Appearance.BackColor = GlobalOptions.NeutralColor;
        }

        /// <summary>
        /// Toolbars first, then the control tree starting at the root control; both use the palette
        /// as it stands now.
        /// </summary>
        public void ApplyColoring(ColoringInfo info)
        {
            ApplyColoring(info.ToolbarsManager);
            ApplyColoring(info, info.Control);
        }

        /// <summary>
        /// Property grids are left entirely with their own styling, including everything inside
        /// them.
        /// </summary>
        private bool ShouldIgnore(System.Windows.Forms.Control control)
        {
            if (control is PropertyGrid)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Paints one control and then, recursively, all of its child controls. Branches are tested
        /// in order and only the first matching type is styled, so a control that fits several
        /// cases, such as UltraPanel against Panel, gets only the earlier branch. After the branch,
        /// the children are visited; once they are done, an IWithColoring control is notified so it
        /// can adjust what the recursion set.
        /// </summary>
        public void ApplyColoring(ColoringInfo info, System.Windows.Forms.Control control)
        {
            // This check runs before the ControlsToIgnore test and before recursion, so property grids
            // never have their children visited.
            if (control == null || ShouldIgnore(control)) return; // Toss if control is null or if it is a type we shouldn't format




            // Ignored controls return before recursion, so their whole subtree keeps its colors
            // and gets no IWithColoring callback.
            if (info.ControlsToIgnore.Contains(control)) return;

            // Not part of the else-if chain: an ElementHost gets its WPF content themed and then
            // still falls through to the WinForms branches below, usually the generic one.
            if (control is ElementHost elementHost)
            {
                ApplyWpf(info, elementHost);
            }

            // Panels take the panel colors; SetColorsOnUltraControl then overwrites the control's
            // own BackColor with the editor background, while the appearance keeps the panel
            // colors.
            if (control is UltraPanel ultraPanel)
            {
                CopyAppearanceColors(AppearancePanels, ultraPanel.Appearance);
                SetColorsOnUltraControl(ultraPanel);
                // The themed scroll panel also gets scroll bar arrow, thumb and track colors
                // straight from the options.
                if (control is ThemedScrollPanel thScrollP)
                {
                    thScrollP.ScrollBarLook.Appearance.BackColor = GlobalOptions.ScrollBarArrowBackColor;
                    thScrollP.ScrollBarLook.Appearance.ForeColor = GlobalOptions.ScrollBarArrowForeColor;
                    thScrollP.ScrollBarLook.ThumbAppearance.BackColor = GlobalOptions.ScrollBarThumbColor;
                    thScrollP.ScrollBarLook.TrackAppearance.BackColor = GlobalOptions.ScrollBarTrackColor;
                }
            }
            else if (control is UltraTabPageControl ultraTabPageControl)
            {
                ultraTabPageControl.BackColor = AppearancePanels.BackColor;
                ultraTabPageControl.ForeColor = AppearancePanels.ForeColor;
            }
            else if (control is UltraButton ultraButton)
            {
                CopyAppearanceColors(AppearanceEditorBtns, ultraButton.Appearance);
                ultraButton.UseFlatMode = DefaultableBoolean.True;
                ultraButton.ButtonStyle = UIElementButtonStyle.Flat;

                SetColorsOnUltraControl(ultraButton);

                // A null ignore list means no button gets the explicit button border color;
                // otherwise every button not in the list gets it, and listed buttons keep the
                // editor-button border.
                if (info.UltraButtonsToIgnore != null
                    && !info.UltraButtonsToIgnore.Contains(ultraButton))
                {
                    ultraButton.Appearance.BorderColor = GlobalOptions.ButtonBorderColor;
                }
                // Every button's font is replaced by the registration's font, including buttons on
                // the ignore list.
                ultraButton.Font = info.UltraButtonFont;
            }
            else if (control is UltraScrollBar ultraScrollBar)
            {
                // Scroll bars are taken out of the tab order, and app styling and OS themes are
                // turned off so the copied colors are drawn instead of a themed look.
                ultraScrollBar.TabStop = false;

                ultraScrollBar.UseAppStyling = false;
                ultraScrollBar.UseOsThemes = DefaultableBoolean.False;
                ultraScrollBar.UseFlatMode = DefaultableBoolean.True;
                CopyAppearanceColors(AppearanceEditors, ultraScrollBar.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraScrollBar.ButtonAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraScrollBar.ThumbAppearance);
            }
            else if (control is UltraTabControlBase ultraTabControlBase)
            {
                // OS themes are turned off so the tab appearances below take effect; the selected
                // tab then gets WhiteSmoke text in place of the panel foreground copied one line
                // earlier.
                ultraTabControlBase.UseOsThemes = DefaultableBoolean.False;
                ultraTabControlBase.UseHotTracking = DefaultableBoolean.True;
                CopyAppearanceColors(AppearanceTabSelected, ultraTabControlBase.TabHeaderAreaAppearance);
                CopyAppearanceColors(AppearanceLabelPassive, ultraTabControlBase.Appearance);
                CopyAppearanceColors(AppearancePanels, ultraTabControlBase.SelectedTabAppearance);
                CopyAppearanceColors(AppearanceTabHotTrack, ultraTabControlBase.HotTrackAppearance);
                CopyAppearanceColors(AppearanceEditors, ultraTabControlBase.TabHeaderAreaAppearance);
                ultraTabControlBase.TabButtonStyle = UIElementButtonStyle.FlatBorderless;
                ultraTabControlBase.SelectedTabAppearance.ForeColor = System.Drawing.Color.WhiteSmoke;
                SetColorsOnUltraControl(ultraTabControlBase);
            }
            else if (control is UltraGridBagLayoutPanel ultraGridBagLayoutPanel)
            {
                // Only the background is set; the layout panel's foreground and appearance keep
                // their existing values.
                ultraGridBagLayoutPanel.BackColor = GlobalOptions.PanelsColor;
            }
            else if (control is Panel panel)
            {
                // Any panel whose runtime type name contains "Ultra" keeps its own background; a
                // type name of null counts as a mismatch, so the panel is painted. For example, a
                // plain Panel is painted, while a type named SomeUltraPanel is skipped.
                if (panel.GetType().FullName?.Contains("Ultra") != true)
                {
                    panel.BackColor = GlobalOptions.PanelsColor;
                }

            }
            else if (control is UltraComboEditor combo)
            {
                // The combo editor's drop-down items use the alternate-row colors, so the list
                // reads as one alternate band behind an editor-colored text area.
                CopyAppearanceColors(AppearanceEditors, combo.Appearance);
                CopyAppearanceColors(AppearanceAlternateRow, combo.ItemAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, combo.ButtonAppearance);
                SetColorsOnUltraControl(combo);
            }
            else if (control is UltraCombo ultraCombo)
            {
                // Styles the grid-based combo much like UltraGrid but with raised borders and
                // editor-colored scroll bars.
                ultraCombo.DropDownWidth = -1;
                CopyAppearanceColors(AppearanceEditors, ultraCombo.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraCombo.ButtonAppearance);
                // The active row appearance is copied again further down from the same source, so
                // both copies leave the same colors.
                CopyAppearanceColors(AppearanceActiveRow, ultraCombo.DisplayLayout.Override.ActiveRowAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraCombo.DisplayLayout.Override.ActiveCellAppearance);

                ultraCombo.DisplayLayout.BorderStyle = UIElementBorderStyle.Raised;
                ultraCombo.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Raised;
                ultraCombo.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Raised;

                CopyAppearanceColors(AppearanceEditors, ultraCombo.DisplayLayout.Appearance);
                CopyAppearanceColors(AppearanceLabelPassive, ultraCombo.DisplayLayout.Override.HeaderAppearance);
                CopyAppearanceColors(AppearanceLabelData, ultraCombo.DisplayLayout.CaptionAppearance);
                CopyAppearanceColors(AppearanceRow, ultraCombo.DisplayLayout.Override.RowAppearance);
                CopyAppearanceColors(AppearanceAlternateRow, ultraCombo.DisplayLayout.Override.RowAlternateAppearance);
                CopyAppearanceColors(AppearanceActiveRow, ultraCombo.DisplayLayout.Override.ActiveRowAppearance);
                CopyAppearanceColors(AppearanceEditors, ultraCombo.DisplayLayout.ScrollBarLook.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraCombo.DisplayLayout.ScrollBarLook.ButtonAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraCombo.DisplayLayout.ScrollBarLook.ThumbAppearance);
                ultraCombo.DisplayLayout.ScrollbarIntersectionAppearance.BackColor =
                    GlobalOptions.ScrollBarIntersectionColor;

                SetColorsOnUltraControl(ultraCombo);
            }
            else if (control is UltraCheckEditor ultraCheckEditor)
            {
                // The Ultra defaults are applied first so the appearance colors set next are the
                // ones the check editor shows.
                SetColorsOnUltraControl(ultraCheckEditor);
                ultraCheckEditor.Appearance.BackColor = GlobalOptions.PanelsColor;
                ultraCheckEditor.Appearance.ForeColor = AppearanceLabelPassive.ForeColor;
                // Disabled text uses a separate default color, not the palette's disabled
                // foreground.
                ultraCheckEditor.Appearance.ForeColorDisabled = GlobalOptions.ColorDefaults.TextVeryDisabled;
            }
            else if (control is UltraGrid ultraGrid)
            {
                // Grids drop all borders and take palette colors for the layout, header, rows,
                // alternate rows and active row.
                ultraGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
                ultraGrid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
                ultraGrid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;

                CopyAppearanceColors(AppearanceActiveRow, ultraGrid.DisplayLayout.Appearance);
                CopyAppearanceColors(AppearanceLabelPassive, ultraGrid.DisplayLayout.Override.HeaderAppearance);
                CopyAppearanceColors(AppearanceRow, ultraGrid.DisplayLayout.Override.RowAppearance);
                CopyAppearanceColors(AppearanceAlternateRow, ultraGrid.DisplayLayout.Override.RowAlternateAppearance);
                CopyAppearanceColors(AppearanceActiveRow, ultraGrid.DisplayLayout.Override.ActiveRowAppearance);
                // Header borders use the header background option, so they blend into the header
                // instead of taking the passive label border.
                ultraGrid.DisplayLayout.Override.HeaderAppearance.BorderColor = GlobalOptions.GridHeaderBackColor;

                // Filter row options
                ultraGrid.DisplayLayout.Override.FilterRowAppearance.BackColor = GlobalOptions.GridFilterRowBackColor;
                ultraGrid.DisplayLayout.Override.FilterRowAppearanceActive.BackColor =
                    GlobalOptions.GridFilterRowBackColor;
                // Filter rows use one background whether active or not, and their clear button
                // sits on the row.
                ultraGrid.DisplayLayout.Override.FilterClearButtonLocation = FilterClearButtonLocation.Row;
                ultraGrid.DisplayLayout.Override.SummaryFooterCaptionVisible = DefaultableBoolean.False;
                ultraGrid.DisplayLayout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.Transparent;
                ultraGrid.DisplayLayout.Override.SummaryValueAppearance.FontData.Bold = DefaultableBoolean.True;
                ultraGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;

                CopyAppearanceColors(AppearanceEditors, ultraGrid.DisplayLayout.ScrollBarLook.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraGrid.DisplayLayout.ScrollBarLook.ButtonAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraGrid.DisplayLayout.ScrollBarLook.ThumbAppearance);
                ultraGrid.DisplayLayout.ScrollbarIntersectionAppearance.BackColor =
                    GlobalOptions.ScrollBarIntersectionColor;

                // Unlike the other Ultra controls, the grid's own BackColor becomes the active-row
                // background instead of the editor background.
                SetColorsOnUltraControl(ultraGrid, AppearanceActiveRow.BackColor);
            }
            else if (control is UltraNumericEditorBase ultraNumericEditorBase)
            {
                CopyAppearanceColors(AppearanceEditors, ultraNumericEditorBase.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraNumericEditorBase.ButtonAppearance);
                SetColorsOnUltraControl(ultraNumericEditorBase);
            }
            else if (control is TextEditorControlBase ultraTextEditorControlBase)
            {
                CopyAppearanceColors(AppearanceEditors, ultraTextEditorControlBase.Appearance);
                SetColorsOnUltraControl(ultraTextEditorControlBase);
            }
            else if (control is UltraLabel ultraLabel)
            {
                ultraLabel.UseAppStyling = false;
                // A label without a Tag gets the passive colors. With a Tag, its text picks the
                // style: "1" data, "R" negative, "G" positive, "N" neutral. Any other Tag leaves
                // the appearance as it was.
                if (ultraLabel.Tag == null)
                {
                    CopyAppearanceColors(AppearanceLabelPassive, ultraLabel.Appearance);
                }
                else
                {
                    switch (ultraLabel.Tag.ToString())
                    {
                        case "1": CopyAppearanceColors(AppearanceLabelData, ultraLabel.Appearance); break;
                        case "R": CopyAppearanceColors(AppearanceLabelRed, ultraLabel.Appearance); break;
                        case "G": CopyAppearanceColors(AppearanceLabelGreen, ultraLabel.Appearance); break;
                        case "N": CopyAppearanceColors(AppearanceLabelNeutral, ultraLabel.Appearance); break;
                    }
                }
            }
            else if (control is DataGridView dataGridView)
            {
                // The grid lines use the row background, so cell borders disappear against the
                // rows.
                dataGridView.BackColor = AppearanceRow.BackColor;
                dataGridView.BorderStyle = BorderStyle.None;
                dataGridView.GridColor = AppearanceRow.BackColor;

                // Default colors: same as normal row.
                dataGridView.DefaultCellStyle.BackColor = AppearanceRow.BackColor;
                dataGridView.DefaultCellStyle.ForeColor = AppearanceRow.ForeColor;

                // Header colors
                dataGridView.ColumnHeadersDefaultCellStyle.BackColor = AppearanceLabelPassive.BackColor;
                dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = AppearanceLabelPassive.ForeColor;

                // Alternate rows
                dataGridView.AlternatingRowsDefaultCellStyle.BackColor = AppearanceAlternateRow.BackColor;
                dataGridView.AlternatingRowsDefaultCellStyle.ForeColor = AppearanceAlternateRow.ForeColor;

                // Normal rows (optional explicit set)
                dataGridView.RowsDefaultCellStyle.BackColor = AppearanceRow.BackColor;
                dataGridView.RowsDefaultCellStyle.ForeColor = AppearanceRow.ForeColor;
            }
            else if (control is UltraFormattedLinkLabel ultraFormattedLinkLabel)
            {
                // Every link state (normal, hot tracked, active and visited) uses the positive
                // color, so links do not change color when clicked or visited.
                ultraFormattedLinkLabel.UseAppStyling = false;
                CopyAppearanceColors(AppearanceLabelPassive, ultraFormattedLinkLabel.Appearance);
                ultraFormattedLinkLabel.LinkAppearance.ForeColor = PositiveColor;
                ultraFormattedLinkLabel.HotTrackLinkAppearance.ForeColor = PositiveColor;
                ultraFormattedLinkLabel.ActiveLinkAppearance.ForeColor = PositiveColor;
                ultraFormattedLinkLabel.VisitedLinkAppearance.ForeColor = PositiveColor;
                SetColorsOnUltraControl(ultraFormattedLinkLabel);
            }
            else if (control is UltraFormattedTextEditorBase ultraFormattedTextEditorBase)
            {
                CopyAppearanceColors(AppearanceEditors, ultraFormattedTextEditorBase.Appearance);
                SetColorsOnUltraControl(ultraFormattedTextEditorBase);
            }
            else if (control is UltraGroupBox ultraGorupBase)
            {
                CopyAppearanceColors(AppearanceLabelPassive, ultraGorupBase.Appearance);
                ultraGorupBase.HeaderAppearance.ForeColor = AppearanceLabelPassive.ForeColor;
                ultraGorupBase.ContentAreaAppearance.BorderColor = AppearanceEditorBtns.BorderColor;
            }
            else if (control is UltraSplitter ultraSplitter)
            {
                CopyAppearanceColors(AppearancePanels, ultraSplitter.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraSplitter.ButtonAppearance);
            }
            else if (control is Label lbl)
            {
                // Standard WinForms labels, buttons, combo boxes and text boxes get plain
                // BackColor and ForeColor, plus a flat, popup or single-line border style.
                lbl.BackColor = AppearanceLabelPassive.BackColor;
                lbl.ForeColor = AppearanceLabelPassive.ForeColor;
            }
            else if (control is System.Windows.Forms.Button btn)
            {
                btn.BackColor = GlobalOptions.ControlBackColor;
                btn.ForeColor = GlobalOptions.ControlForeColor;
                btn.FlatStyle = FlatStyle.Flat;
            }
            else if (control is ComboBox combobox)
            {
                combobox.BackColor = GlobalOptions.ControlBackColor;
                combobox.ForeColor = GlobalOptions.ControlForeColor;
                combobox.FlatStyle = FlatStyle.Popup;
            }
            else if (control is TextBox txt)
            {
                txt.BackColor = AppearanceEditors.BackColor;
                txt.ForeColor = AppearanceEditors.ForeColor;
                txt.BorderStyle = BorderStyle.FixedSingle;
            }
            else if (control is UltraTree uTree)
            {
                // Tree views lose their border and get editor, header, row and active-cell colors,
                // including on their scroll bars.
                uTree.BorderStyle = UIElementBorderStyle.None;
                CopyAppearanceColors(AppearanceEditors, uTree.Appearance);
                CopyAppearanceColors(AppearanceLabelPassive, uTree.ColumnSettings.ColumnHeaderAppearance);
                CopyAppearanceColors(AppearanceRow, uTree.ColumnSettings.CellAppearance);
                CopyAppearanceColors(AppearanceActiveRow, uTree.ColumnSettings.ActiveCellAppearance);
                CopyAppearanceColors(AppearanceEditors, uTree.ScrollBarLook.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, uTree.ScrollBarLook.ButtonAppearance);
                CopyAppearanceColors(AppearanceEditorBtns, uTree.ScrollBarLook.ThumbAppearance);
                SetColorsOnUltraControl(uTree);
            }
            else if (control is UltraListView ultraList)
            {
                // List views get only a borderless flat look with editor colors on the list and
                // its scroll bars; SetColorsOnUltraControl is not called for them.
                ultraList.BorderStyle = UIElementBorderStyle.None;

                ultraList.UseFlatMode = DefaultableBoolean.True;
                CopyAppearanceColors(AppearanceEditors, ultraList.ScrollBarLook.Appearance);
                CopyAppearanceColors(AppearanceEditorBtns, ultraList.ScrollBarLook.ButtonAppearance);
                CopyAppearanceColors(AppearanceEditors, ultraList.Appearance);
            }
            else if (control is UserControl uc)
            {
                // A Tag of "panel" takes priority over the control's type, so even an
                // L1DataUserControl tagged that way gets the panel colors.
                if (uc.Tag != null && uc.Tag.ToString() == "panel")
                {
                    uc.BackColor = AppearancePanels.BackColor;
                    uc.ForeColor = AppearancePanels.ForeColor;
                }
                else if (uc is L1DataUserControl)
                {
                    uc.BackColor = GlobalOptions.ColorDefaults.Panel;
                    uc.ForeColor = GlobalOptions.ControlForeColor;
                }
                else
                {
                    uc.BackColor = GlobalOptions.ControlBackColor;
                    uc.ForeColor = GlobalOptions.ControlForeColor;
                }
            }
            else if (control is UltraTrackBar ultraTrackBar)
            {
                CopyAppearanceColors(AppearancePanels, ultraTrackBar.Appearance);
            }
            else if (control is GroupBox grp)
            {
                grp.BackColor = GlobalOptions.PanelsColor;
                grp.ForeColor = GlobalOptions.ControlForeColor;
            }

            else if (control is ListBox lb)
            {
                lb.BorderStyle = BorderStyle.FixedSingle;
                // The panel color is passed through StripAlpha before being set on the list box
                // and option set; the other branches set it directly.
                lb.BackColor = GlobalOptions.PanelsColor.StripAlpha();
                lb.ForeColor = GlobalOptions.ControlForeColor;
            }
            else if (control is UltraOptionSet uos)
            {
                uos.BackColor = GlobalOptions.PanelsColor.StripAlpha();
                uos.ForeColor = GlobalOptions.ControlForeColor;
            }
            else
            {
                // Fallback for any other control. An exception from either setter is discarded, so
                // a control that rejects the color does not stop the walk, and its children are
                // still visited below.
                try
                {
                    control.BackColor = GlobalOptions.ControlBackColor;
                    control.ForeColor = GlobalOptions.ControlForeColor;
                }
                catch (Exception)
                {
                }


            }

            // Recursion runs for every control not ignored above, including the styled ones, so
            // nested children of grids, panels and user controls are all painted.
            foreach (System.Windows.Forms.Control ctl in control.Controls) ApplyColoring(info, ctl);

            // The callback comes after the children are painted, so a control can override colors
            // the recursion just set on its children.
            if (control is IWithColoring withColoring) withColoring.OnAfterSetColorsOnControls();
        }


        /// <summary>
        /// Copies the five colors from a palette appearance onto a control appearance. Values are
        /// copied, not the source object, so later palette changes need another ApplyColoring. The
        /// disabled background is taken from the source's BackColor.
        /// </summary>
        private static void CopyAppearanceColors(AppearanceBase source, AppearanceBase dest)
        {
            dest.BackColor = source.BackColor;
            dest.BackColorDisabled = source.BackColor;
            dest.BorderColor = source.BorderColor;
            dest.ForeColor = source.ForeColor;
            dest.ForeColorDisabled = source.ForeColorDisabled;
        }

        /// <summary>
        /// Sets the control's BackColor and switches it to flat mode with OS themes and app styling
        /// off, so its appearances are drawn as set instead of being replaced by a theme or app
        /// style.
        /// </summary>
        private static void SetColorsOnUltraControl(UltraControlBase ultraControl, System.Drawing.Color backColor)
        {
            ultraControl.BackColor = backColor;
            ultraControl.UseFlatMode = DefaultableBoolean.True;
            ultraControl.UseOsThemes = DefaultableBoolean.False;
            ultraControl.UseAppStyling = false;
        }

        /// <summary>
        /// The default overload uses the editor background; UltraGrid is the only caller above that
        /// passes another color.
        /// </summary>
        protected internal void SetColorsOnUltraControl(UltraControlBase ultraControl)
        {
            SetColorsOnUltraControl(ultraControl, AppearanceEditors.BackColor);
        }

        /// <summary>
        /// The registration is passed along but is not used by the theming steps.
        /// </summary>
        private void ApplyWpf(ColoringInfo info, ElementHost elementHost)
        {
            ApplyWpfThemeToHostedControl(elementHost, info);
        }

        /// <summary>
        /// Themes the WPF root hosted by an ElementHost; a null host, or a root that is not a
        /// FrameworkElement, is skipped. The same steps run directly when the wrapper grants access
        /// on the current thread, or are queued through BeginInvoke otherwise, so on that path the
        /// theme appears later and this method returns first.
        /// </summary>
        private static void ApplyWpfThemeToHostedControl(ElementHost elementHost, ColoringInfo info)
        {
            var root = elementHost?.Child;
            if (root is not FrameworkElement fe) return;

            // One font size serves buttons, radio buttons, check boxes, text blocks, text boxes
            // and combo boxes alike.
            float buttonFontSize = 11f;

            if (DispatcherWrapper.Instance.CheckAccess())
            {
                fe.UseLayoutRounding = true;
                // The palette goes in before the ListView pass; the flag is written last, so it is
                // set only after both steps finished without throwing.
                ApplyWpfBasePalette(fe, buttonFontSize);
                ApplyWpfListViewTheme(fe);
                fe.Resources[WpfThemeAppliedKey] = true;
            }
            else
            {
                DispatcherWrapper.Instance.BeginInvoke(() =>
                {
                    fe.UseLayoutRounding = true;
                    ApplyWpfBasePalette(fe, buttonFontSize);
                    ApplyWpfListViewTheme(fe);
                    fe.Resources[WpfThemeAppliedKey] = true;
                });
            }
        }

        /// <summary>
        /// Depth-first search for the first descendant of type T: each child is tested before its
        /// own children are searched, and the first hit ends the search. A null parent or no match
        /// returns null.
        /// </summary>
        private static T FindChildWinFormsControl<T>(System.Windows.Forms.Control parent) where T : System.Windows.Forms.Control
        {
            if (parent == null) return null;
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                if (c is T typed) return typed;
                var nested = FindChildWinFormsControl<T>(c);
                if (nested != null) return nested;
            }
            return null;
        }

        /// <summary>
        /// Puts implicit styles keyed by element type into the root's resources, so every matching
        /// descendant without an explicit style picks them up. It also paints the root background
        /// when the root is a Control, Border or Panel; other root types keep their background.
        /// </summary>
        private static void ApplyWpfBasePalette(FrameworkElement root, float buttonFontSize)
        {
            var resources = root.Resources;

            var panelsBrush = ToWpfBrush(GlobalOptions.PanelsColor);
            var editorBackBrush = ToWpfBrush(GlobalOptions.ControlBackColor);
            var editorForeBrush = ToWpfBrush(GlobalOptions.ControlForeColor);
            var borderBrush = ToWpfBrush(GlobalOptions.BorderColor);

            var tzButtonPanelBrush = ToWpfBrush(GlobalOptions.ControlBackColor);
            var tzButtonForeBrush = ToWpfBrush(GlobalOptions.ControlForeColor);
            var tzButtonBorderBrush = ToWpfBrush(GlobalOptions.ButtonBorderColor);
            var tzButtonDisabledBrush = ToWpfBrush(GlobalOptions.ControlButtonDisabledColor);
            var tzButtonDisabledForeBrush = ToWpfBrush(GlobalOptions.ControlForeDisabledColor);

            if (root is Control rootControl)
            {
                rootControl.Background = panelsBrush;
            }
            else if (root is Border rootBorder)
            {
                rootBorder.Background = panelsBrush;
            }
            else if (root is System.Windows.Controls.Panel rootPanel)
            {
                rootPanel.Background = panelsBrush;
            }

            // A replacement button template: a one-pixel bordered box around a centered content
            // presenter. It replaces the default button template, so that template's own pressed
            // and hover visuals are not used.
            var buttonTemplate = new ControlTemplate(typeof(Button));
            var buttonBorderFactory = new FrameworkElementFactory(typeof(Border));
            buttonBorderFactory.Name = "ButtonBorder";
            buttonBorderFactory.SetValue(Border.BackgroundProperty, tzButtonPanelBrush);
            buttonBorderFactory.SetValue(Border.BorderBrushProperty, tzButtonBorderBrush);
            buttonBorderFactory.SetValue(Border.BorderThicknessProperty, new System.Windows.Thickness(1));
            // The triggers below target the border and presenter by these names, so renaming
            // either factory breaks the triggers.
            buttonBorderFactory.SetValue(UIElement.SnapsToDevicePixelsProperty, true);

            var buttonContentFactory = new FrameworkElementFactory(typeof(ContentPresenter));
            buttonContentFactory.Name = "ContentPresenter";
            buttonContentFactory.SetValue(FrameworkElement.MarginProperty, new System.Windows.Thickness(2));
            buttonContentFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center);
            buttonContentFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center);
            // Content and content template are template-bound so the button's own content and
            // template still appear inside the custom border.
            buttonContentFactory.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentControl.ContentProperty));
            buttonContentFactory.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(ContentControl.ContentTemplateProperty));
            buttonContentFactory.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true);

            buttonBorderFactory.AppendChild(buttonContentFactory);
            buttonTemplate.VisualTree = buttonBorderFactory;

            var pressedTrigger = new Trigger
            {
                Property = ButtonBase.IsPressedProperty,
                Value = true
            };
            // The pressed color darkens each channel of the control background by 20, clamped at
            // 0. For example, R 50, G 10, B 200 becomes 30, 0, 180. Color.FromArgb with three
            // channels makes the result fully opaque whatever the source alpha.
            var baseColor = GlobalOptions.ControlBackColor;
            var darkenedColor = Color.FromArgb(Math.Max(0, baseColor.R - 20), Math.Max(0, baseColor.G - 20), Math.Max(0, baseColor.B - 20));
            var tzButtonPressedBrush = ToWpfBrush(darkenedColor);
            pressedTrigger.Setters.Add(new Setter(Border.BackgroundProperty, tzButtonPressedBrush, "ButtonBorder"));
            buttonTemplate.Triggers.Add(pressedTrigger);

            var disabledTrigger = new Trigger
            {
                Property = UIElement.IsEnabledProperty,
                Value = false
            };
            disabledTrigger.Setters.Add(new Setter(Border.BackgroundProperty, tzButtonDisabledBrush, "ButtonBorder"));
            // Disabled text color is set through TextBlock.Foreground on the presenter; it is
            // inherited by text the presenter shows, so plain string content turns to the disabled
            // color.
            disabledTrigger.Setters.Add(new Setter(TextBlock.ForegroundProperty, tzButtonDisabledForeBrush, "ContentPresenter"));
            buttonTemplate.Triggers.Add(disabledTrigger);

            // Registering by type replaces any implicit Button style already in these resources;
            // running this again builds new styles and brushes from the current options.
            resources[typeof(Button)] = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter(Control.TemplateProperty, buttonTemplate),
                    new Setter(Control.ForegroundProperty, tzButtonForeBrush),
                    new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(Control.FontSizeProperty, (double)buttonFontSize),
                    new Setter(Control.MinHeightProperty, 23d),
                    new Setter(Control.PaddingProperty, new System.Windows.Thickness(8, 2, 8, 2))
                }
            };

            // Radio buttons, check boxes and text blocks take only text color and font; they keep
            // their default templates.
            resources[typeof(RadioButton)] = new Style(typeof(RadioButton))
            {
                Setters =
                {
                    new Setter(Control.ForegroundProperty, ToWpfBrush(GlobalOptions.ControlForeColor)),
                    new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(Control.FontSizeProperty, (double)buttonFontSize)
                }
            };

            resources[typeof(CheckBox)] = new Style(typeof(CheckBox))
            {
                Setters =
                {
                    new Setter(Control.ForegroundProperty, ToWpfBrush(GlobalOptions.ControlForeColor)),
                    new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(Control.FontSizeProperty, (double)buttonFontSize)
                }
            };

            resources[typeof(TextBlock)] = new Style(typeof(TextBlock))
            {
                Setters =
                {
                    new Setter(TextBlock.ForegroundProperty, ToWpfBrush(GlobalOptions.ControlForeColor)),
                    new Setter(TextBlock.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(TextBlock.FontSizeProperty, (double)buttonFontSize)
                }
            };

            // Text boxes and combo boxes get editor background and text colors with a one-pixel
            // border in the shared border color.
            resources[typeof(System.Windows.Controls.TextBox)] = new Style(typeof(System.Windows.Controls.TextBox))
            {
                Setters =
                {
                    new Setter(Control.BackgroundProperty, editorBackBrush),
                    new Setter(Control.ForegroundProperty, editorForeBrush),
                    new Setter(Control.BorderBrushProperty, borderBrush),
                    new Setter(Control.BorderThicknessProperty, new System.Windows.Thickness(1)),
                    new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(Control.FontSizeProperty, (double)buttonFontSize)
                }
            };

            resources[typeof(System.Windows.Controls.ComboBox)] = new Style(typeof(System.Windows.Controls.ComboBox))
            {
                Setters =
                {
                    new Setter(Control.BackgroundProperty, editorBackBrush),
                    new Setter(Control.ForegroundProperty, editorForeBrush),
                    new Setter(Control.BorderBrushProperty, borderBrush),
                    new Setter(Control.BorderThicknessProperty, new System.Windows.Thickness(1)),
                    new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Segoe UI")),
                    new Setter(Control.FontSizeProperty, (double)buttonFontSize)
                }
            };

        }

        /// <summary>
        /// Adds an implicit column header style, then walks the visual tree below the root and
        /// gives each ListView new colors and a custom item container style. Only ListViews already
        /// in the visual tree when this runs are reached; ones created later get the header style
        /// but not the item styling.
        /// </summary>
        private static void ApplyWpfListViewTheme(FrameworkElement root)
        {
            var listBackBrush = ToWpfBrush(GlobalOptions.GridBlankColor);
            var rowBackBrush = ToWpfBrush(GlobalOptions.GridRowColor);
            var rowForeBrush = ToWpfBrush(GlobalOptions.ControlForeColor);
            var headerBackBrush = ToWpfBrush(GlobalOptions.GridHeaderBackColor);
            var headerForeBrush = ToWpfBrush(GlobalOptions.ControlForeColor);
            var headerBorderBrush = ToWpfBrush(GlobalOptions.BorderColor);

            var headerStyle = new Style(typeof(GridViewColumnHeader));
            headerStyle.Setters.Add(new Setter(Control.BackgroundProperty, headerBackBrush));
            headerStyle.Setters.Add(new Setter(Control.ForegroundProperty, headerForeBrush));
            headerStyle.Setters.Add(new Setter(Control.BorderBrushProperty, headerBorderBrush));
            // Headers get only a one-pixel bottom border, which separates them from the rows.
            headerStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new System.Windows.Thickness(0, 0, 0, 1)));
            headerStyle.Setters.Add(new Setter(UIElement.SnapsToDevicePixelsProperty, true));
            headerStyle.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            headerStyle.Setters.Add(new Setter(Control.PaddingProperty, new System.Windows.Thickness(6, 0, 6, 0)));
            root.Resources[typeof(GridViewColumnHeader)] = headerStyle;

            var visuals = EnumerateVisual(root);

            foreach (var child in visuals)
            {
                if (child is ListView lv)
                {
                    // Tagged ListViews are skipped in full, but the header style above still
                    // reaches their column headers through resource lookup.
                    if (Equals(lv.Tag, SkipWpfListViewThemeTag)) continue;

                    lv.Background = listBackBrush;
                    lv.Foreground = rowForeBrush;
                    lv.SetValue(UIElement.SnapsToDevicePixelsProperty, true);
                    // An alternation count of 0 turns off alternating rows, so every item uses the
                    // single row background.
                    lv.AlternationCount = 0;
                    lv.BorderThickness = new System.Windows.Thickness(0);
                    lv.BorderBrush = System.Windows.Media.Brushes.Transparent;

                    // Item container: a border template-bound to the item's background and border,
                    // named "Bd" so the selection trigger can target it.
                    var containerBorder = new FrameworkElementFactory(typeof(Border));
                    containerBorder.Name = "Bd";
                    containerBorder.SetValue(UIElement.SnapsToDevicePixelsProperty, true);
                    containerBorder.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
                    containerBorder.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(Border.BorderBrushProperty));
                    containerBorder.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(Border.BorderThicknessProperty));

                    FrameworkElementFactory contentPresenterFactory;

                    // A GridView needs a row presenter tied to the view's columns, or the items
                    // would not lay out into the columns; any other view uses a stretched content
                    // presenter.
                    if (lv.View is GridView)
                    {
                        var rowPresenterFactory = new FrameworkElementFactory(typeof(GridViewRowPresenter));
                        rowPresenterFactory.SetValue(GridViewRowPresenter.ContentProperty, new TemplateBindingExtension(ContentControl.ContentProperty));

                        // Finds the nearest ListView ancestor of the item and binds to its
                        // View.Columns, so the cells follow the columns defined on that ListView.
                        var columnsBinding = new System.Windows.Data.Binding("View.Columns")
                        {
                            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListView), 1)
                        };
                        rowPresenterFactory.SetBinding(GridViewRowPresenter.ColumnsProperty, columnsBinding);

                        contentPresenterFactory = rowPresenterFactory;
                    }
                    else
                    {
                        var cpFactory = new FrameworkElementFactory(typeof(ContentPresenter));
                        cpFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Stretch);
                        cpFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                        cpFactory.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentControl.ContentProperty));
                        cpFactory.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(ContentControl.ContentTemplateProperty));
                        contentPresenterFactory = cpFactory;
                    }

                    containerBorder.AppendChild(contentPresenterFactory);

                    // The template replaces the default item template, so that template's
                    // selection and hover visuals are not used; the only selection cue left is the
                    // trigger below.
                    var itemTemplate = new ControlTemplate(typeof(ListViewItem))
                    {
                        VisualTree = containerBorder
                    };

                    var selectedTrigger = new Trigger
                    {
                        Property = Selector.IsSelectedProperty,
                        Value = true
                    };
                    // Selected items show a black background on the "Bd" border, overriding the
                    // row background bound from the item.
                    selectedTrigger.Setters.Add(new Setter(Border.BackgroundProperty, System.Windows.Media.Brushes.Black, "Bd"));
                    itemTemplate.Triggers.Add(selectedTrigger);

                    // Assigned directly to each ListView, so it replaces any item container style
                    // that ListView had before.
                    var itemStyle = new Style(typeof(ListViewItem))
                    {
                        Setters =
                        {
                            new Setter(Control.TemplateProperty, itemTemplate),
                            new Setter(Control.BackgroundProperty, rowBackBrush),
                            new Setter(Control.ForegroundProperty, rowForeBrush),
                            new Setter(Control.BorderThicknessProperty, new System.Windows.Thickness(0)),
                            new Setter(UIElement.SnapsToDevicePixelsProperty, true)
                        }
                    };

                    lv.ItemContainerStyle = itemStyle;
                }
            }
        }

        /// <summary>
        /// Lazily yields every visual descendant in depth-first pre-order, each parent before its
        /// children; a null root yields nothing, and null children are skipped along with their
        /// subtrees.
        /// </summary>
        private static IEnumerable<DependencyObject> EnumerateVisual(DependencyObject root)
        {
            if (root == null) yield break;
            var count = VisualTreeHelper.GetChildrenCount(root);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                if (child == null) continue;
                yield return child;

                // Each level of nesting adds another enumerator, so deep trees cost time
                // proportional to depth for every element yielded.
                foreach (var child1 in EnumerateVisual(child))
                {
                    yield return child1;
                }
            }
        }

        /// <summary>
        /// Builds a new WPF brush with the same alpha, red, green and blue as the System.Drawing
        /// color; each call returns a separate brush instance.
        /// </summary>
        private static SolidColorBrush ToWpfBrush(System.Drawing.Color c)
        {
            return new SolidColorBrush(
                System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
        }

    }
}
