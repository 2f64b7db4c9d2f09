/*
 * Builds the DevExpress WPF toolbars, submenus and chart context menu for one chart view, and
 * turns item clicks into chart model changes or host reloads. BuildToolbars creates every item
 * through CreateButton, CreateCheckItem or CreateSubItem, which store it in _barItems under a
 * string key; buttons and check items are wired to OnBarItemClick, which maps the key back to an
 * action. The drawing toolbar's style, weight and color editors move values between the model's
 * persisted pen settings and the active drawing object, driven by model events hooked in
 * HookDrawingToolbarModelEvents. A chrome level chosen from the view's width and dock state
 * decides which bars and links are shown, and it is recomputed on resize, load and docking. Most
 * internal methods read items made by BuildToolbars and return early while those are still null.
 */
using caltaVan.UI.CybeVio.Component;
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using BaseClasses;
using BaseUtils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using caltaVan.Forms;
using caltaVan.Model;
using caltaVan.Properties;
using caltaVan.ViewModels;
using CybeVio;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Extensions;
using CybeVio.Data;
using CybeVio.Interfaces;
using CybeVio.WinControl.Extensions;
using CybeVio.WpfControl;
using SkiaSharp;
using caltaVan.UI.Enums;
using caltaVan.UI.CybeVio;
using caltaVan.UI.CybeVioUI;
using caltaVan.UI.Main;
using caltaVan.UI.MainWindow;
using caltaVan.DataManager;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using Microsoft.Xaml.Behaviors;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using WinFormsTimer = System.Windows.Forms.Timer;
using WpfForm = System.Windows.Window;


#pragma warning disable CS0169
#pragma warning disable CS0649

namespace caltaVan.UI.CybeVio.Component
{
    /// <summary>
    /// Owns the WPF BarManager toolbars. Created and hosted in <see cref="CybeVioView"/>
    /// so the chart UI lives in the WPF tree.
    /// </summary>
    internal sealed class CybeVioBars
    {
        #region Constants

        // Drawing toolbar
        private const string DrawingToolbarCaption = "DrawingToolbar";
        /// <summary>
        /// Item keys for the drawing toolbar's own buttons and editors; SanitizeName turns each key
        /// into the item's Name, and OnBarItemClick switches on the key.
        /// </summary>
        private const string DRAWING_TOOLBAR_PROPERTIES = "6DC571CF-8C53-4C29-9DA7-5ED8D21B3118";
        private const string DRAWING_TOOLBAR_CLEAR = "441197D2-095E-4694-A05F-E594ADA9140D";
        private const string DRAWING_TOOLBAR_CLOSE = "7565A8C7-4C5C-400D-A745-9F16CB47243E";
        private const string DRAWING_TOOLBAR_STYLE_PEN = "65969065-5E3C-4615-985C-4C4115716B8B";
        private const string DRAWING_TOOLBAR_STYLE_WEIGHT = "EAA84A7E-9E8A-4DB4-A39A-C76DF697988C";
        private const string DRAWING_TOOLBAR_STYLE_COLOR = "CDAD5745-7165-4819-97C5-E68A6A986A79";
        /// <summary>
        /// Set while a style-combo sync is queued on the dispatcher, so repeated requests before it
        /// runs collapse into one.
        /// </summary>
        private bool _pendingDrawingStyleComboSync;
        /// <summary>
        /// True only while SyncDrawingStyleCombosFromSelection writes the combos, so the
        /// value-changed handlers do not push those values back onto the model and the drawing.
        /// </summary>
        private bool _suppressDrawingStyleComboEvents;

        // ── Hosted WPF UI ────────────────────────────────────────────────────
        private DevExpress.Xpf.Bars.Bar _drawingBar;
        /// <summary>
        /// Style, weight and color editors of the drawing toolbar, created in
        /// BuildDrawingToolbarButtons; they stay null until then, which is why the handlers and
        /// RestoreDrawingProperties check them.
        /// </summary>
        private DevExpress.Xpf.Bars.BarEditItem _penStyleEdit;
        private DevExpress.Xpf.Bars.BarEditItem _penWeightEdit;
        private DevExpress.Xpf.Bars.BarEditItem _penColorEdit;

        // Popup menu item keys (shared between indicators, draw, profiles)
        private const string MenuKeyIndicatorPrefix = "Indicator_";
        /// <summary>
        /// OnBarItemClick matches these prefixes before its fixed-key switch, because the item keys
        /// are built at run time from an indicator or drawing object id.
        /// </summary>
        private const string MenuKeyDrawPrefix = "Draw_";
        private const string PopUpKeyVWAP = "335ce83a-7ad9-4b27-be67-aff9ec9364af";
        private const string PopUpKeyManageDrawingObjects = "b730bf5f-481f-442d-9cad-eec0fb2f61f3";
        private const string OptionSetKeyVWAP = "cd3d9126-14c9-4288-b85f-28bbd8f71fbe";

        // Indicator keys
        private const string ALL_SESSIONS_TOOL_KEY = "2812b493-1e52-4932-907d-ef81a9f49cd2";
        /// <summary>
        /// _barItems compares keys ignoring case, so every key in this region must stay distinct
        /// without regard to case.
        /// </summary>
        private const string INDICATORS_TOOL_KEY = "50d36b64-742b-444b-907f-42916c93cd5b";
        private const string DRAW_TOOL_KEY = "2dc86378-3e28-494c-9813-acf7f0374817";
        private const string INDICATOR_SETS = "49636a97-670f-473a-b096-fd0a34d00546";
        private const string INDICATOR_HIDE_ALL = "73E9C43D-B1C4-4877-84E3-F210BD84662C";
        private const string INDICATOR_SHOW_ALL = "73E9C43D-B1C4-4877-84E3-F210BD84662D";
        private const string INDICATOR_SET_APPLY = "73cd495c-d5e8-4a26-a251-63055f0abc09";
        /// <summary>
        /// Used both as the key of the Apply submenu and as the Tag of each generated set entry
        /// inside it; OnBarItemClick recognises those entries by that Tag, not by their keys.
        /// </summary>
        private const string INDICATOR_SET_APPLY_SELECT = "72155c1f-48e3-45fc-aafb-97fbb21f61b8";
        private const string INDICATOR_SET_SAVE_CURRENT = "5a6b572d-8c5b-406e-b67f-fb152a71ed28";
        private const string INDICATOR_SET_COPY = "fea1c878-0ae2-4d26-bc28-42e79bacb3d4";
        private const string INDICATOR_SET_PASTE = "dc6a242d-f2ac-48f4-98c1-1f344cda5de8";

        // VWAP indicator object id
        private const string VWAP_INDICATOR_ID = "EB61E6D6-1905-44a9-B2FE-64742B79D6D1";

        // Interval keys
        private const string ONE_MIN = "503860e9-2ecb-43d5-940c-f6a7092a2fef";
        private const string THREE_MIN = "6536decd-ab78-4a1b-b0a2-83ef6a8d362f";
        private const string FIVE_MIN = "ff5ee121-48cc-44b7-813e-c11d7a18d1e2";
        private const string FIFTEEN_MIN = "f0d05b78-90ba-4893-b8b8-0716b8ecfe96";
        private const string THIRTY_MIN = "4f246488-312b-4d41-b892-d3df7d376922";
        private const string SIXTY_MIN = "3b704475-6903-4b1b-9988-367cc8e6f0fa";
        private const string DAILY = "397276a3-797c-4951-a387-4169d7410ae0";
        /// <summary>
        /// Key of the Intervals submenu, which only holds links to the interval buttons and has no
        /// case of its own in OnBarItemClick.
        /// </summary>
        private const string INTERVALS = "21b7cb5f-382e-4035-9015-908ae23f4ded";

        // Zoom / interaction keys
        private const string ZOOM_OUT = "ad88e4b4-a98a-4e0e-8ba3-8398b0d8a9a2";
        private const string ZOOM_IN = "1ff3effe-e210-4279-a032-ee7cbe72eadf";
        /// <summary>
        /// Reset and lock work on the chart model's zoom; the lock button's background shows the
        /// lock state.
        /// </summary>
        private const string ZOOM_RESET = "913EC5D4-B3B9-4DA0-9429-BC94738F0DE0";
        private const string ZOOM_LOCK = "9AD6215B-9DE1-4EE2-B311-D1D6666DFB54";
        /// <summary>
        /// Both crosshair keys belong to check items in the context menu whose checks are refreshed
        /// from the profile each time the menu opens.
        /// </summary>
        private const string CROSSHAIR = "24a8a53c-5fc2-4f69-ad02-9967c6a56dc2";
        private const string CROSSHAIR_BAR_VALUES = "a4c8e1b2-6d3f-4a91-9c27-1b5e8f0a6d44";
        /// <summary>
        /// Add Alarm appears only in the context menu and uses the price captured at the cursor
        /// when that menu opened.
        /// </summary>
        private const string ADD_ALARM = "17FCB1A7-919E-4497-B36B-5E504B3C2934";

        // Profiles (only reset kept)
        private const string PopUpKeyChartProfile = "7d2b5087-a080-458a-b074-faf1dc75fd4e";
        private const string OptionSetKeyProfileColor = "0a87e206-1cd2-4731-a53a-b2c236190e37";
        /// <summary>
        /// Each profile item's key is this prefix followed by the profile's index, for example
        /// prefix plus "0" for the first one.
        /// </summary>
        private const string MenuKeyColorProfilePrefix = "a37f6e88-c532-41b6-9c61-806a15e844d1_";

        // Clear drawing
        private const string CLEAR_DRAWING = "377e8b82-5ade-4ad0-8972-8faae6a684bc";
        /// <summary>
        /// CLEAR_DRAWING clears the current chart, CLEAR_DRAWING_ALL clears every chart and symbol
        /// through a static model call.
        /// </summary>
        private const string CLEAR_DRAWING_ALL = "410b611c-8c9d-4dd3-87a3-1f8ca7f5a7aa";

        // VWAP
        private const string VWAP_NONE_KEY = "fe650a19-9897-4c8a-9a77-4f8ae82bbfa3";
        /// <summary>
        /// The three VWAP keys belong to check items in one group; SetSelectedVWAPPopUp checks
        /// exactly one of them from the host's VwapType.
        /// </summary>
        private const string VWAP_KEY = "693a5f3a-ca48-4bfe-bd59-001e30691c71";
        private const string VWAP_ALL_KEY = "045c9050-3789-445f-aae5-1625cb8c02ae";

        private const string MainToolbarCaption = "Main";

        /// <summary>
        /// GroupIndex values for the VWAP and profile check items; DevExpress treats check items
        /// sharing a group index as mutually exclusive.
        /// </summary>
        private const int VwapGroupIndex = 100;
        private const int ProfileGroupIndex = 200;

        /// <summary>Drawing toolbar hides when the chart surface is narrower than this width.</summary>
        private const double HideDrawingRowWidth = 960d;

        /// <summary>Main toolbar drops its secondary items when the chart surface is narrower than this width.</summary>
        private const double MinimalMainBarWidth = 720d;

        /// <summary>All toolbars hide when the chart surface is narrower than this width.</summary>
        private const double HideAllToolbarsWidth = 480d;

        #endregion
        #region Icons
        // Intervals
        private DevExpress.Xpf.Bars.BarButtonItem _btn1MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btn3MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btn5MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btn15MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btn30MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btn60MinTool;
        private DevExpress.Xpf.Bars.BarButtonItem _btnDailyTool;
        /// <summary>
        /// HandleButtonHighlight uses this submenu only as a sign that the toolbars have been
        /// built.
        /// </summary>
        private DevExpress.Xpf.Bars.BarSubItem _popupIntervals;
        /// <summary>
        /// Period submenu of favorite intervals, filled from the chart intervals in
        /// GenerateIntervalPopup.
        /// </summary>
        private DevExpress.Xpf.Bars.BarSubItem _popupIntervalFavorites;

        /// <summary>
        /// Its background is kept in line with the profile's vertical zoom lock by
        /// UpdateChartRelatedToolItems.
        /// </summary>
        private DevExpress.Xpf.Bars.BarButtonItem _btnZoomLock;
        /// <summary>
        /// Hidden for some symbols by ApplyAllSessionsItemForSymbol; its check is restored from the
        /// host in SyncRestoredToolbarState.
        /// </summary>
        private DevExpress.Xpf.Bars.BarCheckItem _allSessionsItem;
        /// <summary>
        /// Checked state is copied from the chart profile in BeforeContextDropDown rather than kept
        /// in step on every change.
        /// </summary>
        private DevExpress.Xpf.Bars.BarCheckItem _crosshairItem;
        private DevExpress.Xpf.Bars.BarCheckItem _crosshairBarValuesItem;
        private DevExpress.Xpf.Bars.BarSubItem _popupVwap;
        private DevExpress.Xpf.Bars.BarSubItem _popupProfiles;
        private DevExpress.Xpf.Bars.BarSubItem _popupIndicators;

        // Drawing Tools
        private DevExpress.Xpf.Bars.BarSubItem _popupDrawing;

        // Zoom
        private DevExpress.Xpf.Bars.BarButtonItem _btnZoomOut;
        /// <summary>
        /// Zoom buttons are kept so CacheCompactHiddenLinks can find their links on the main bar.
        /// </summary>
        private DevExpress.Xpf.Bars.BarButtonItem _btnZoomIn;

        // Popup context menu
        private DevExpress.Xpf.Bars.PopupMenu _popupContext;
        /// <summary>
        /// Top toolbar on the default row; hidden entirely when the chrome level is Hidden.
        /// </summary>
        private DevExpress.Xpf.Bars.Bar _mainBar;
        /// <summary>
        /// Dock manager whose DockItemEndDocking event is currently subscribed; HookDockChrome
        /// moves the subscription when the view lands in another manager.
        /// </summary>
        private DevExpress.Xpf.Docking.DockLayoutManager _dockManager;
        /// <summary>
        /// Price under the cursor at the last context-menu request; it keeps its previous value
        /// when the cursor is not over a band with an axis.
        /// </summary>
        private double _alarmPrice;
        /// <summary>
        /// Drawing object id to toolbar button, filled only for drawing types that have an image
        /// resource; used to highlight the tool in multi-draw.
        /// </summary>
        private readonly ConcurrentDictionary<string, DevExpress.Xpf.Bars.BarItem> _drawingButtonMap = new ConcurrentDictionary<string, DevExpress.Xpf.Bars.BarItem>();
        /// <summary>
        /// Key of the previous click; clicking the same drawing tool again before a drawing has
        /// started toggles multi-draw in TryResolveAsDrawingButtonRequest.
        /// </summary>
        private string _lastDrawingToolKeyPressedId = string.Empty;
        /// <summary>
        /// The drawing in progress wins over the selection; a selected object that is not a
        /// ChartDrawingObject gives null because the cast binds before the null-coalescing.
        /// </summary>
        private ChartDrawingObject ActiveDrawingObject => _chart?.Model?.DrawingObj ?? _chart?.Model?.SelectedObj as ChartDrawingObject;
        /// <summary>
        /// Returns the drawing toolbar items in display order: one button per registered drawing
        /// type that has a bitmap named after its type, then the style, weight and color editors,
        /// then Properties, Clear and Close. Every item is registered under its key before it is
        /// returned.
        /// </summary>
        private List<DevExpress.Xpf.Bars.BarItem> BuildDrawingToolbarButtons()
        {
            var drawingButtons = new List<DevExpress.Xpf.Bars.BarItem>();
            foreach (var drawingObj in ChartModel.RegisteredDrawingObjectAttributes)
            {
                // prefer resource image named after the type, otherwise skip the button
                if (Properties.Resources.ResourceManager.GetObject(drawingObj.TypeOf.Name) is System.Drawing.Bitmap bm)
                {
                    // The button's key is the drawing object id, so its click reaches the default
                    // branch of OnBarItemClick and then TryResolveAsDrawingButtonRequest.
                    var drawingButton = CreateButton(drawingObj.ObjectID, drawingObj.Name, ToImageSource(bm), $"Select to draw '{drawingObj.Name}'");
                    drawingButtons.Add(drawingButton);
                    // Indexer assignment so a rebuild replaces the earlier button for the same id
                    // instead of throwing.
                    _drawingButtonMap[drawingObj.ObjectID] = drawingButton;
                }
            }

            // Starts from the static default style; RestoreDrawingProperties later replaces it
            // with the chart model's persisted pen style.
            _penStyleEdit = new DevExpress.Xpf.Bars.BarEditItem
            {
                Content = "Style",
                Hint = "Select line style for drawing object",
                EditWidth = 120,
                Name = SanitizeName(DRAWING_TOOLBAR_STYLE_PEN),
                EditSettings = CreateEnumComboBoxEditSettings<PenStyle>(),
                EditValue = DrawingPersistenceProperties.DefaultStyle.PenStyle
            };
            // Attached after the initializer, so setting the initial EditValue above does not run
            // the handler.
            _penStyleEdit.EditValueChanged += OnLineStyleComboboxValueChanged;
            // Registered for key lookup like the buttons, but it has no ItemClick handler; its
            // changes arrive only through EditValueChanged.
            RegisterItem(DRAWING_TOOLBAR_STYLE_PEN, _penStyleEdit);
            drawingButtons.Add(_penStyleEdit);

            _penWeightEdit = new DevExpress.Xpf.Bars.BarEditItem
            {
                Content = "Weight",
                Hint = "Select line weight for drawing object",
                EditWidth = 90,
                Name = SanitizeName(DRAWING_TOOLBAR_STYLE_WEIGHT),
                EditSettings = CreateEnumComboBoxEditSettings<IndicatorPenWeight>(),
                EditValue = DrawingPersistenceProperties.DefaultStyle.PenWeight
            };
            _penWeightEdit.EditValueChanged += OnLineWeightComboboxValueChanged;
            RegisterItem(DRAWING_TOOLBAR_STYLE_WEIGHT, _penWeightEdit);
            drawingButtons.Add(_penWeightEdit);

            // Converted with no model passed, unlike RestoreDrawingProperties, which passes the
            // chart model to ToColor.
            var initialPenColor = DrawingPersistenceProperties.DefaultStyle.PenColor.ToColor(null);
            _penColorEdit = new DevExpress.Xpf.Bars.BarEditItem
            {
                Content = "Color",
                Hint = "Pick a color for drawing object",
                EditWidth = 80,
                Name = SanitizeName(DRAWING_TOOLBAR_STYLE_COLOR),
                EditSettings = new PopupColorEditSettings(),
                EditValue = System.Windows.Media.Color.FromArgb(initialPenColor.A, initialPenColor.R, initialPenColor.G, initialPenColor.B)
            };
            // The color handler has no suppression flag check, so any write to this EditValue,
            // including those made in ModelOnDrawingObjectStatusChanged, runs it.
            _penColorEdit.EditValueChanged += ColorPickerToolOnToolValueChanged;
            RegisterItem(DRAWING_TOOLBAR_STYLE_COLOR, _penColorEdit);
            drawingButtons.Add(_penColorEdit);

            var btnProps = CreateButton(DRAWING_TOOLBAR_PROPERTIES, "Properties", ToImageSource(Resources.Settings), "Open properties for selected item");
            drawingButtons.Add(btnProps);
            var btnClear = CreateButton(DRAWING_TOOLBAR_CLEAR, "Clear Drawing", ToImageSource(Resources.Eraser), "Clear all drawings for current symbol");
            drawingButtons.Add(btnClear);
            // Close has no glyph and hides the drawing toolbar through
            // DrawingToolbarDialogRequest.
            var btnClose = CreateButton(DRAWING_TOOLBAR_CLOSE, "Close", null, "Close drawing toolbar");
            drawingButtons.Add(btnClose);
            return drawingButtons;
        }

        /// <summary>
        /// Adds the drawing toolbar as a whole-row bar docked on top, with hiding, removing and
        /// customization turned off; does nothing until the view has a BarManager.
        /// </summary>
        private void CreateDrawingToolbar(List<DevExpress.Xpf.Bars.BarItem> toolbarButtons)
        {
            if (Manager == null) return;
            _drawingBar = new DevExpress.Xpf.Bars.Bar
            {
                Caption = DrawingToolbarCaption,
                AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False,
                AllowHide = DevExpress.Utils.DefaultBoolean.False,
                UseWholeRow = DevExpress.Utils.DefaultBoolean.True,
                Visible = true,
                AllowCustomizationMenu = false,
                AllowRemove = false
            };
            _drawingBar.DockInfo.ContainerType = DevExpress.Xpf.Bars.BarContainerType.Top;
            // Row 1 gives it a row of its own, separate from the main bar, whose row is left at
            // its default.
            _drawingBar.DockInfo.Row = 1;
            foreach (var item in toolbarButtons)
                _drawingBar.ItemLinks.Add(item.CreateLink());
            // Added to Manager.Bars before BuildToolbars adds the main bar.
            Manager.Bars.Add(_drawingBar);
        }

        /// <summary>
        /// Subscribes two handlers to DrawingToolbarDialogRequest, one that updates the chrome and
        /// one that stores the choice in settings. Calling it twice subscribes twice, so each call
        /// needs a matching UnhookDrawingToolbarModelEvents.
        /// </summary>
        internal void HookDrawingToolbarModelEvents()
        {
            if (_chart?.Model == null) return;
            _chart.Model.DrawingToolbarDialogRequest += DrawingToolbarDialogRequest;
            _chart.Model.DrawingToolbarDialogRequest += PersistDrawingToolbarVisibility;
            _chart.Model.DrawingObjectStatusChanged += ModelOnDrawingObjectStatusChanged;
            _chart.Model.PropertyChanged += ModelOnDrawingPropertyChanged;
            _chart.Model.PropertiesDialogRequest += ModelOnPropertiesDialogRequest;
        }

        internal void UnhookDrawingToolbarModelEvents()
        {
            // Runs before the model check, so the view's size, load and dock subscriptions are
            // dropped even when the chart has no model.
            UnhookCompactChrome();
            if (_chart?.Model == null) return;
            _chart.Model.DrawingToolbarDialogRequest -= DrawingToolbarDialogRequest;
            _chart.Model.DrawingToolbarDialogRequest -= PersistDrawingToolbarVisibility;
            _chart.Model.DrawingObjectStatusChanged -= ModelOnDrawingObjectStatusChanged;
            _chart.Model.PropertyChanged -= ModelOnDrawingPropertyChanged;
            _chart.Model.PropertiesDialogRequest -= ModelOnPropertiesDialogRequest;
        }

        /// <summary>
        /// Stores the requested visibility so UserWantsDrawingToolbar can fall back to it while the
        /// chart has no model.
        /// </summary>
        private void PersistDrawingToolbarVisibility(object sender, bool show)
        {
            if (_host.CurrentSettings != null) _host.CurrentSettings.ShowDrawingToolbar = show;
        }

        /// <summary>
        /// Hiding turns off multi-draw and the model's toolbar flag; showing sets nothing here, so
        /// the bar then appears only if the model's IsDrawingToolbarOn is already true and the
        /// chrome level is Full. The Close button calls this directly with false.
        /// </summary>
        private void DrawingToolbarDialogRequest(object sender, bool show)
        {
            if (_drawingBar == null) return;
            if (!show && _chart?.Model != null)
            {
                _chart.Model.MultiDrawingOn = false;
                _chart.Model.IsDrawingToolbarOn = false;
            }
            ApplyCompactChrome();
        }

        private void ModelOnDrawingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change of MultiDrawingOn, on or off, clears every drawing button highlight;
            // StartMultiDraw sets its highlight after changing the flag so the new highlight
            // survives.
            if (e.PropertyName == nameof(ChartModel.MultiDrawingOn)) StopMultiDraw();
        }

        /// <summary>
        /// Copies the model's persisted pen style, weight and color into the toolbar editors. These
        /// writes are not suppressed, so a changed value runs the editors' handlers, which also
        /// apply it to the active drawing and save.
        /// </summary>
        internal void RestoreDrawingProperties()
        {
            if (_chart?.Model == null || _penStyleEdit == null || _penWeightEdit == null || _penColorEdit == null) return;
            var persisted = _chart.Model.DrawingPersistenceProperties;
            _penStyleEdit.EditValue = persisted.PenStyle;
            _penWeightEdit.EditValue = persisted.PenWeight;
            var penColor = persisted.PenColor.ToColor(_chart.Model);
            _penColorEdit.EditValue = System.Windows.Media.Color.FromArgb(penColor.A, penColor.R, penColor.G, penColor.B);
        }

        private void OnLineStyleComboboxValueChanged(object sender, RoutedEventArgs e)
        {
            // A null or non-PenStyle value fails the pattern and is ignored, as is any change made
            // while SyncDrawingStyleCombosFromSelection is writing.
            if (_suppressDrawingStyleComboEvents || _penStyleEdit?.EditValue is not PenStyle visiblePenStyle || _chart?.Model is null)
                return;
            // Styles the active drawing if there is one, and always makes the value the default
            // for new drawings before saving and repainting.
            ActiveDrawingObject?.SetStyle(visiblePenStyle);
            _chart.Model.DrawingPersistenceProperties.PenStyle = visiblePenStyle;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        private void OnLineWeightComboboxValueChanged(object sender, RoutedEventArgs e)
        {
            // Same flow as the style handler, for the pen weight enum.
            if (_suppressDrawingStyleComboEvents || _penWeightEdit?.EditValue is not IndicatorPenWeight visiblePenWeight || _chart?.Model is null)
                return;
            ActiveDrawingObject?.SetStyle(visiblePenWeight);
            _chart.Model.DrawingPersistenceProperties.PenWeight = visiblePenWeight;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        private void ColorPickerToolOnToolValueChanged(object sender, RoutedEventArgs e)
        {
            // Returns when the picker holds no WPF Color or the chart has no model.
            if (_penColorEdit?.EditValue is not System.Windows.Media.Color wpfColor || _chart?.Model is null)
                return;

            // Goes through a System.Drawing color because ToChartColor is called on that type.
            // Selecting a drawing writes its color into the picker, which runs this handler, so
            // the selection's color also becomes the default for new drawings and drawing objects
            // are saved.
            var color = System.Drawing.Color.FromArgb(wpfColor.A, wpfColor.R, wpfColor.G, wpfColor.B).ToChartColor();
            ActiveDrawingObject?.SetColor(color);
            _chart.Model.DrawingPersistenceProperties.PenColor = color;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        /// <summary>
        /// Reacts to each drawing status change: New and NoObject enable all editors and may
        /// restart multi-draw; Drawing pushes toolbar values onto the new drawing; the selection
        /// statuses pull the drawing's values into the toolbar. Other statuses change nothing.
        /// </summary>
        private void ModelOnDrawingObjectStatusChanged(object sender, (DrawingObjectStatus OldStatus, DrawingObjectStatus NewStatus) status)
        {
            if (_chart?.Model == null || _penStyleEdit == null || _penWeightEdit == null || _penColorEdit == null) return;
            var active = ActiveDrawingObject;
            // With no active drawing both flags are false, so the Drawing and selection cases
            // disable all three editors.
            var enableColorTool = active?.CanSetColor ?? false;
            var enableStyleTool = active?.CanSetStyle ?? false;
            var activeModel = _chart.Model;

            switch (status.NewStatus)
            {
                // The model reports a picked tool or an unselected drawing as NoObject.
                case DrawingObjectStatus.New:
                case DrawingObjectStatus.NoObject:
                    _penStyleEdit.IsEnabled = true;
                    _penWeightEdit.IsEnabled = true;
                    _penColorEdit.IsEnabled = true;
                    // Enabled editors let the next drawing's style be picked before it is placed.
                    StartNewDrawingIfRequested();
                    break;
                case DrawingObjectStatus.Drawing:
                    // Drawing has actually begun, so the request flag from
                    // StartNewDrawingIfRequested is cleared.
                    activeModel.InitiateDrawing = false;
                    // Outside multi-draw the last key is forgotten so the next click on the same
                    // tool starts a single drawing: click Line, draw it, click Line again and the
                    // keys no longer match, so StartMultiDraw is not called.
                    if (!activeModel.MultiDrawingOn)
                        _lastDrawingToolKeyPressedId = string.Empty;
                    _penStyleEdit.IsEnabled = enableStyleTool;
                    _penWeightEdit.IsEnabled = enableStyleTool;
                    _penColorEdit.IsEnabled = enableColorTool;
                    if (enableStyleTool) ApplyToolbarStyleToDrawing(active, activeModel);
                    // Copies the picker's color onto the new drawing, converted the same way as in
                    // the color handler.
                    if (enableColorTool && active != null && _penColorEdit.EditValue is System.Windows.Media.Color pickerColor)
                        active.SetColor(System.Drawing.Color.FromArgb(pickerColor.A, pickerColor.R, pickerColor.G, pickerColor.B).ToChartColor());
                    break;
                // The model reports a press that selects a drawing as PreEditing or EditingInteraction.
                case DrawingObjectStatus.Selected:
                case DrawingObjectStatus.Modified:
                case DrawingObjectStatus.PreEditing:
                case DrawingObjectStatus.EditingInteraction:
                    activeModel.InitiateDrawing = false;
                    _penStyleEdit.IsEnabled = enableStyleTool;
                    _penWeightEdit.IsEnabled = enableStyleTool;
                    _penColorEdit.IsEnabled = enableColorTool;
                    if (active != null)
                    {
                        if (enableStyleTool)
                        {
                            // A drawing that has just been finished gets the toolbar style once
                            // more before the combos are read back from it.
                            if (status.OldStatus == DrawingObjectStatus.Drawing) ApplyToolbarStyleToDrawing(active, activeModel);
                            // Deferred to the dispatcher so several status changes in one pass
                            // lead to a single combo sync.
                            QueueDrawingStyleComboSync();
                        }
                        if (enableColorTool)
                        {
                            // Writing the picker here runs ColorPickerToolOnToolValueChanged with
                            // the drawing's own color.
                            var drawingColor = active.Color.ToColor(activeModel);
                            _penColorEdit.EditValue = System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
                        }
                    }
                    break;
            }

            // In multi-draw, after each finished drawing, asks the model to start another drawing
            // of the same class; without a chosen class nothing is requested.
            void StartNewDrawingIfRequested()
            {
                if (!activeModel.MultiDrawingOn) return;
                if (activeModel.CurrentDrawingObjClass == null) return;
                activeModel.InitiateDrawing = true;
            }
        }

        /// <summary>
        /// Schedules one SyncDrawingStyleCombosFromSelection. While the view is loaded it is posted
        /// to the view's dispatcher to run after the current event; before load it runs at once.
        /// Apply clears the pending flag first, so a request made during the sync is not dropped.
        /// </summary>
        private void QueueDrawingStyleComboSync()
        {
            void Apply()
            {
                _pendingDrawingStyleComboSync = false;
                SyncDrawingStyleCombosFromSelection();
            }

            if (_pendingDrawingStyleComboSync) return;
            _pendingDrawingStyleComboSync = true;
            if (_view.IsLoaded) _view.Dispatcher.BeginInvoke((Action)Apply);
            else Apply();
        }

        /// <summary>
        /// Shows the active drawing's pen style and weight in the combos without those writes
        /// flowing back into the model or the drawing.
        /// </summary>
        private void SyncDrawingStyleCombosFromSelection()
        {
            var active = ActiveDrawingObject;
            if (active?.CanSetStyle != true || _penStyleEdit == null || _penWeightEdit == null) return;

            // Both the flag and the detached handlers block write-back while the values are set;
            // the finally block restores them even if a write throws.
            _suppressDrawingStyleComboEvents = true;
            _penStyleEdit.EditValueChanged -= OnLineStyleComboboxValueChanged;
            _penWeightEdit.EditValueChanged -= OnLineWeightComboboxValueChanged;
            try
            {
                _penStyleEdit.EditValue = active.StylePen;
                _penWeightEdit.EditValue = active.StyleWeight;
            }
            finally
            {
                _penStyleEdit.EditValueChanged += OnLineStyleComboboxValueChanged;
                _penWeightEdit.EditValueChanged += OnLineWeightComboboxValueChanged;
                _suppressDrawingStyleComboEvents = false;
            }
        }

        /// <summary>
        /// Writes the toolbar's style and weight onto a drawing that supports styles, using the
        /// model's persisted values where a combo does not hold the expected enum.
        /// </summary>
        private void ApplyToolbarStyleToDrawing(ChartDrawingObject drawingObject, ChartModel model)
        {
            if (drawingObject?.CanSetStyle != true || _penStyleEdit == null || _penWeightEdit == null) return;
            drawingObject.SetStyle(GetEditEnum(_penStyleEdit, model.DrawingPersistenceProperties.PenStyle));
            drawingObject.SetStyle(GetEditEnum(_penWeightEdit, model.DrawingPersistenceProperties.PenWeight));
        }

        /// <summary>
        /// Returns the editor's value when it is a T, otherwise the fallback; a null EditValue
        /// gives the fallback.
        /// </summary>
        private static T GetEditEnum<T>(DevExpress.Xpf.Bars.BarEditItem edit, T fallback) where T : struct, Enum =>
            edit.EditValue is T value ? value : fallback;

        /// <summary>Clears drawing-tool highlight without toggling multi-draw.</summary>
        private void StopMultiDraw()
        {
            // Only removes highlights and leaves MultiDrawingOn alone, because it runs from the
            // model's change notification for that flag.
            foreach (var drawingObj in ChartModel.RegisteredDrawingObjectAttributes)
            {
                if (!_drawingButtonMap.TryGetValue(drawingObj.ObjectID, out var item)) continue;
                SetButtonIconStyle(item, false);
            }
        }

        /// <summary>
        /// Only keys of registered drawing types start a drawing; any other key is ignored.
        /// </summary>
        private bool TryResolveAsDrawingButtonRequest(string objectId)
        {
            // Returns false for keys that are not registered drawing ids, which are then ignored.
            // A second consecutive click of the same tool goes to StartMultiDraw; any other tool
            // turns multi-draw off and clears highlights. In both cases the model starts the
            // chosen drawing and the chart repaints.
            if (_chart?.Model == null) return false;
            var drawingObj = ChartModel.RegisteredDrawingObjectAttributes
                .FirstOrDefault(x => x.ObjectID == objectId);
            if (drawingObj == null) return false;
            if (_lastDrawingToolKeyPressedId == objectId)
                StartMultiDraw(objectId);
            else
            {
                _chart.Model.MultiDrawingOn = false;
                StopMultiDraw();
            }
            _chart.Model.DrawObject(drawingObj);
            _chart.Invalidate();
            return true;
        }

        /// <summary>
        /// Toggles the clicked tool's highlight and sets MultiDrawingOn to match, and removes the
        /// highlight from every other mapped tool. Trace: two clicks on Line turn its highlight on
        /// and multi-draw on; a third consecutive click finds it highlighted and turns both off.
        /// </summary>
        private void StartMultiDraw(string objectId)
        {
            foreach (var drawingObj in ChartModel.RegisteredDrawingObjectAttributes)
            {
                var active = drawingObj.ObjectID == objectId;
                if (_drawingButtonMap.TryGetValue(drawingObj.ObjectID, out var item))
                {
                    if (active)
                    {
                        active = !IsButtonIconActive(item);
                        // The flag is set before the highlight below, because the change handler
                        // clears all highlights when MultiDrawingOn changes.
                        _chart.Model.MultiDrawingOn = active;
                    }
                    SetButtonIconStyle(item, active);
                }
            }
        }

        /// <summary>
        /// Highlighted drawing-tool buttons keep a solid background; this tell us
        /// whether item is already active.
        /// </summary>
        private static bool IsButtonIconActive(DevExpress.Xpf.Bars.BarItem item)
        {
            // The highlight is read back from the brush color set by SetButtonIconStyle; there is
            // no separate active flag.
            return item.Background is System.Windows.Media.SolidColorBrush sb
              && sb.Color == ToolbarButtonSettings.ActiveBackColor;
        }

        #endregion

        /// <summary>
        /// Like ActiveDrawingObject but returns any chart object, so bands and indicators can be
        /// passed to the properties dialog.
        /// </summary>
        private ChartObject ActiveObject => _chart?.Model?.DrawingObj ?? _chart?.Model?.SelectedObj;

        /// <summary>
        /// Model-initiated properties requests use the hit-test fallback in ShowPropertiesDialog;
        /// the toolbar Properties button does not.
        /// </summary>
        private void ModelOnPropertiesDialogRequest(object sender, EventArgs e) => ShowPropertiesDialog();

        /// <summary>
        /// Picks the object for the properties dialog: the drawing in progress or selection first,
        /// otherwise what the last hit test found; a hit band that is not active counts as nothing.
        /// </summary>
        private void ShowPropertiesDialog()
        {
            if (_chart?.Model == null) return;
            var selected = ActiveObject;
            if (selected == null)
            {
                selected = _chart.Model.HitTest?.Obj;
                if (selected is ChartBand selectedBand && !selectedBand.Active)
                    selected = null;
            }
            ShowPropertiesDialog(selected);
        }

        /// <summary>
        /// Shows the properties dialog modally, then recalculates every indicator with 0 and the
        /// main series' FirstBarIndex, saves drawings, repaints and refreshes the style combos. A
        /// reset to defaults, if chosen in the dialog, runs last.
        /// </summary>
        private void ShowPropertiesDialog(ChartObject selected)
        {
            if (_chart?.Model == null) return;
            bool resetToDefaults;
            // The reset choice is read inside the using block, before the dialog is disposed.
            using (var dialog = new CybeVioProperties(_chart.Model, selected, _host))
            {
                ShowOwnedDialog(dialog);
                resetToDefaults = dialog.ResetCurrentChartsToDefaults;
            }
            foreach (var chartIndicator in _chart.Model.Indicators)
                chartIndicator.Indicator.Calculate(0, _chart.Model.MainSecurity.ValuesSet.FirstBarIndex);
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
            QueueDrawingStyleComboSync();
            if (resetToDefaults)
                _host.TryResetChartToDefaults(_chart.Model);
        }


        #region Toolbar buttons


        /// <summary>
        /// Single click handler for every button and check item. It reads the item's key, then
        /// tries in order: indicator, draw-menu and profile prefixes, generated indicator-set
        /// entries, interval favorites, the fixed-key switch, and finally drawing-tool ids. Only
        /// the indicator-set cases catch and log exceptions.
        /// </summary>
        private void OnBarItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (_chart?.Model == null || e.Item == null) return;
            // The key is found by reference in _barItems, with the item's Name as fallback.
            var key = GetItemKey(e.Item);

            try
            {
                // ── Dynamic items ──────────────────────────────────────────────
                if (key.StartsWith(MenuKeyIndicatorPrefix, StringComparison.Ordinal))
                {
                    DoIndicatorToolClick(e.Item);
                    return;
                }
                if (key.StartsWith(MenuKeyDrawPrefix, StringComparison.Ordinal))
                {
                    // Picking a tool from the Draw menu always leaves multi-draw off; the Tag
                    // holds the drawing's Type, set in BuildDrawingPopup.
                    _chart.Model.MultiDrawingOn = false;
                    _chart.Model.DrawObject(e.Item.Tag as Type);
                    _chart.Invalidate();
                    return;
                }
                if (key.StartsWith(MenuKeyColorProfilePrefix, StringComparison.Ordinal))
                {
                    // The Tag holds the profile stored on the item by BuildProfilesPopup.
                    _chart.Model.ResetProfile(e.Item.Tag as SystemColorsArray);
                    _chart.Invalidate();
                    return;
                }

                // Apply/manage window (Content is text) or explicit tag opened from Edit button flow.
                if ((Equals(e.Item.Tag, INDICATOR_SET_APPLY_SELECT) && e.Item.Content is string) ||
                    e.Item.Tag as string == INDICATOR_SET_APPLY_SELECT)
                {
                    // The default set is shown bold through a TextBlock, so its name comes from
                    // Text; an empty name or unknown set does nothing.
                    var setName = e.Item.Content as string
                                  ?? (e.Item.Content as System.Windows.Controls.TextBlock)?.Text
                                  ?? string.Empty;
                    if (!string.IsNullOrEmpty(setName) && _host.IndicatorManager.HasSet(setName))
                    {
                        // The set's stored string is parsed and its indicators loaded onto the
                        // chart; unlike INDICATOR_SET_APPLY, current indicators are not removed
                        // first.
                        var node = new XmlPersistNode(string.Empty);
                        node.LoadFromString(_host.IndicatorManager[setName], false, null);
                        _chart.Model.LoadIndicatorsFromNode(node);
                        // The loaded set may add or lack VWAP, so the VWAP type and its check
                        // items are derived again from the chart.
                        SyncVwapTypeFromChart();
                        SetSelectedVWAPPopUp();
                        _chart.Invalidate();
                    }
                    return;
                }

                // Favorite keys are this prefix plus a label, and the Tag carries the TimeSpan
                // that is applied.
                if (key.StartsWith(ObjectIds.ChartMenu.IntervalFavoritesItem, StringComparison.Ordinal) &&
                    e.Item.Tag is TimeSpan pickedInterval)
                {
                    DoIntervalPopupItemClick(pickedInterval);
                    return;
                }

                switch (key)
                {
                    case VWAP_NONE_KEY:
                        // None only removes the indicator; the two VWAP modes also reload the
                        // chart with the current period and interval, passing true.
                        _host.VwapType = VWAPType.VWAPNone;
                        AddRemoveVWAPIndicator();
                        SetSelectedVWAPPopUp();
                        return;

                    case VWAP_KEY:
                        _host.VwapType = VWAPType.VWAP;
                        // VWAPAll is what later tells the two VWAP modes apart in
                        // SyncVwapTypeFromChart.
                        _host.VWAPAll = false;
                        AddRemoveVWAPIndicator();
                        _host.ReloadChartWithNewSettings(_host.ChartPeriod, _host.Interval, true);
                        SetSelectedVWAPPopUp();
                        return;

                    case VWAP_ALL_KEY:
                        _host.VwapType = VWAPType.VWAPAll;
                        _host.VWAPAll = true;
                        AddRemoveVWAPIndicator();
                        _host.ReloadChartWithNewSettings(_host.ChartPeriod, _host.Interval, true);
                        SetSelectedVWAPPopUp();
                        return;

                    case ALL_SESSIONS_TOOL_KEY:
                        if (e.Item is DevExpress.Xpf.Bars.BarCheckItem allSessionsCheck)
                        {
                            // An indeterminate check counts as false; the calculator's
                            // visible-sessions value is set before the reload when one exists.
                            _host.AllSessions = allSessionsCheck.IsChecked ?? false;
                            if (_chart.Model.MainSecurity?.ValuesSet?.ChartCalculator != null)
                                _chart.Model.MainSecurity.ValuesSet.ChartCalculator.SessionsVisible = _host.AllSessions ? 0xFFFFFF : 0x02;
                            _host.ReloadChartWithNewSettings(_host.ChartPeriod, _host.Interval, true);
                        }
                        return;

                    // Each fixed interval key reloads the chart with its period and length,
                    // passing false.
                    case ONE_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 1, false); return;
                    case THREE_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 3, false); return;
                    case FIVE_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 5, false); return;
                    case FIFTEEN_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 15, false); return;
                    case THIRTY_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 30, false); return;
                    case SIXTY_MIN: _host.ReloadChartWithNewSettings(Sessions.Period.Minutes, 60, false); return;
                    case DAILY: _host.ReloadChartWithNewSettings(Sessions.Period.Days, 1, false); return;

                    case ZOOM_IN:
                        _chart.Model.ZoomIn();
                        _chart.Invalidate();
                        return;

                    case ZOOM_OUT:
                        _chart.Model.ZoomOut();
                        _chart.Invalidate();
                        return;

                    case ZOOM_RESET:
                        _chart.Model.ResetZoomAndPan(false);
                        _chart.Invalidate();
                        return;

                    case ZOOM_LOCK:
                        {
                            var model = _chart.Model;
                            // Flips the profile's vertical auto-zoom lock, then recolors the lock
                            // button to match.
                            if (model.Profile.AllAttributes.LockVerticalAutoZoom.Value)
                                model.UnlockVerticalAutoZoom();
                            else
                                model.LockVerticalAutoZoom();
                            UpdateChartRelatedToolItems();
                            _chart.Invalidate();
                        }
                        return;

                    case CROSSHAIR:
                        // The static crosshair flag is set to true on every click, while the
                        // profile's cursor cross setting toggles.
                        ChartControlConsts.CrossHairCursor = true;
                        _chart.Model.Profile.AllAttributes.ShowCursorCross.Value =
                            !_chart.Model.Profile.AllAttributes.ShowCursorCross.Value;
                        _chart.Invalidate();
                        return;

                    case CROSSHAIR_BAR_VALUES:
                        _chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value =
                            !_chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value;
                        _chart.Invalidate();
                        return;

                    case ADD_ALARM:
                        // The symbol loses any leading or trailing '*'; the price is rounded to 4
                        // decimals below 1 and 2 otherwise, for example 0.123456 becomes 0.1235
                        // and 152.347 becomes 152.35. The alarm triggers on Greater.
                        _host.AlarmManager.Add(new AlarmSetupEntity(Guid.NewGuid(), _host.CurrentSymbol.Trim('*'), "charts", true,
                            Math.Round(_alarmPrice.ToDecimal(), _alarmPrice < 1 ? 4 : 2),
                            AlarmCondition.Greater));
                        // Modern WPF alarm manager (Add Price Alarm popup)
                        var mainVm = System.Windows.Application.Current?.MainWindow?.DataContext as MainViewModel;
                        // With a WPF main view model the alarm manager opens through its command;
                        // otherwise the WinForms main form's alarm window is brought to front if
                        // it exists.
                        if (mainVm != null)
                        {
                            mainVm.OpenComponentCommand.Execute("AlarmManagerWpf");
                            break;
                        }
                        if (DataManager.DataManager.MainForm is BaseMain baseMain && baseMain.frmAlarmManager != null)
                            FormUtils.ForceBringToFront(baseMain.frmAlarmManager);
                        break;

                    case CLEAR_DRAWING:
                    // Both keys clear the current chart's drawings, passing true.
                    case DRAWING_TOOLBAR_CLEAR:
                        _chart.Model.ClearAllDrawingObjects(true);
                        _chart.Invalidate();
                        return;

                    case CLEAR_DRAWING_ALL:
                        // Static model call that clears drawings on every chart and symbol.
                        ChartModel.ClearAllDrawingObjectsOnAllChartsAndSymbols();
                        _chart.Invalidate();
                        return;

                    case DRAWING_TOOLBAR_CLOSE:
                        // Same path as a hide request from the model.
                        DrawingToolbarDialogRequest(this, false);
                        return;

                    case DRAWING_TOOLBAR_PROPERTIES:
                        // Uses only the drawing in progress or the selection, with no hit-test
                        // fallback.
                        ShowPropertiesDialog(ActiveObject);
                        return;

                    case INDICATOR_SET_SAVE_CURRENT:
                        // Asks for a set name, serializes the chart's indicators to a string and
                        // stores it under that name, replacing any set with the same name;
                        // failures are only logged.
                        try
                        {
                            var addIndicatorForm = new AddIndicatorForm();
                            if (ShowOwnedDialog(addIndicatorForm) == DialogResult.OK)
                            {
                                var node = new XmlPersistFile(string.Empty);
                                _chart.Model.SaveIndicatorsToNode(node);
                                _host.IndicatorManager.AddOrUpdate(addIndicatorForm.SetName, node.SaveToString(false));
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                        return;

                    case INDICATOR_HIDE_ALL:
                        _chart.Model?.ChangeIndicatorsVisibility(false);
                        _chart.Invalidate();
                        return;

                    case INDICATOR_SHOW_ALL:
                        _chart.Model?.ChangeIndicatorsVisibility(true);
                        _chart.Invalidate();
                        return;

                    case INDICATOR_SET_APPLY:
                        try
                        {
                            // On OK, every current indicator is removed and the chosen set is
                            // loaded in their place.
                            var managerForm = new ManageIndicatorSetsForm(true);
                            if (ShowOwnedDialog(managerForm) == DialogResult.OK)
                            {
                                var node = new XmlPersistNode(string.Empty);
                                node.LoadFromString(_host.IndicatorManager[managerForm.SelectedSetName], false, null);
                                // ToList takes a snapshot because removing items from the list
                                // while enumerating it would throw.
                                foreach (var indicator in _chart.Model.Indicators.ToList())
                                    _chart.Model.RemoveIndicator(indicator);
                                _chart.Model.LoadIndicatorsFromNode(node);
                                SyncVwapTypeFromChart();
                                SetSelectedVWAPPopUp();
                                _chart.Invalidate();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                        return;

                    case INDICATOR_SET_COPY:
                        try
                        {
                            // Copy keeps the serialized indicators in the indicator manager's
                            // CopiedSet; paste adds them onto the chart's current indicators.
                            var copyNode = new XmlPersistFile(string.Empty);
                            _chart.Model.SaveIndicatorsToNode(copyNode);
                            _host.IndicatorManager.CopiedSet = copyNode.SaveToString(false);
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                        return;

                    case INDICATOR_SET_PASTE:
                        try
                        {
                            if (_host.IndicatorManager.HasCopiedSet)
                            {
                                var pasteNode = new XmlPersistNode(string.Empty);
                                pasteNode.LoadFromString(_host.IndicatorManager.CopiedSet, false, null);
                                _chart.Model.LoadIndicatorsFromNode(pasteNode);
                                SyncVwapTypeFromChart();
                                SetSelectedVWAPPopUp();
                                _chart.Invalidate();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }
                        return;
                    default:
                        // Keys that are not drawing ids are ignored there; the bool result is not
                        // needed here.
                        TryResolveAsDrawingButtonRequest(key);
                        break;
                }
            }
            finally
            {
                // Runs for every click, early returns and exceptions included, so the multi-draw
                // comparison always sees the previous key.
                _lastDrawingToolKeyPressedId = key;
            }
        }

        /// <summary>
        /// Adds an indicator from its menu item: indicators allowing several instances are always
        /// added, a single-instance one is added when absent and otherwise has its Active flag
        /// toggled.
        /// </summary>
        private void DoIndicatorToolClick(DevExpress.Xpf.Bars.BarItem item)
        {
            if (item.Tag is not StrategyExtensibleAttribute indicatorAttribute || _chart?.Model == null) return;
            // Found by object id; the first match on the chart is taken.
            var existingIndicator = FindIndicator(indicatorAttribute.ObjectID);
            // Add if new
            if (!indicatorAttribute.SingleInstance || existingIndicator == null)
            {
                _chart.Model.AddIndicator(indicatorAttribute.ObjectID, null, null);
                _chart.Invalidate();
                return;
            }

            // Toggle indicator visibility
            if (indicatorAttribute.SingleInstance)
            {
                existingIndicator.Active = !existingIndicator.Active;
                _chart.Invalidate();
                return;
            }

            System.Windows.Forms.MessageBox.Show(
                "This indicator is already on this chart and you can only have one instance of it. Please choose a different indicator.",
                "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Applies a favorite period to the chart.
        /// </summary>
        private bool DoIntervalPopupItemClick(TimeSpan span)
        {
            // Chooses the period from the first non-zero TimeSpan component in the order seconds,
            // minutes, hours, days; hours become minutes. Examples: 4 hours gives Minutes 240, 1
            // day gives Days 1, and 1 hour 30 minutes gives Minutes 30 because Minutes is the
            // component, not the total. A zero span returns false without reloading.
            Sessions.Period period;
            int intervalValue;
            if (span.Seconds > 0)
            {
                period = Sessions.Period.Seconds;
                intervalValue = span.Seconds;
            }
            else if (span.Minutes > 0)
            {
                period = Sessions.Period.Minutes;
                intervalValue = span.Minutes;
            }
            else if (span.Hours > 0)
            {
                period = Sessions.Period.Minutes;
                intervalValue = span.Hours * 60;
            }
            else if (span.Days > 0)
            {
                period = Sessions.Period.Days;
                intervalValue = span.Days;
            }
            else
            {
                return false;
            }

            _host.ReloadChartWithNewSettings(period, intervalValue, false);
            return true;
        }

        /// <remarks>
        /// FONDUTIL-18: As we go for charts settings on a per-symbol level, and we disable
        /// sessions settings for non-equities, we need to show or hide this item accordingly.
        /// </remarks>
        internal void ApplyAllSessionsItemForSymbol(string symbol, ref bool allSessions)
        {
            // Symbols longer than 10 characters or starting with "%" hide the All Sessions item
            // and force the caller's flag to false through ref; other symbols show it and leave
            // the flag as it was. Before the toolbars are built nothing changes.
            if (_allSessionsItem == null) return;
            if (symbol.Length > 10 || symbol.StartsWith("%", StringComparison.Ordinal))
            {
                _allSessionsItem.IsVisible = false;
                allSessions = false;
                return;
            }
            _allSessionsItem.IsVisible = true;
        }

        /// <remarks>
        /// Reflects persisted toolbar settings and chart state in popup menu checks after the chart has reloaded.
        /// </remarks>
        internal void SyncRestoredToolbarState()
        {
            // Brings menu checks in line with restored state after a reload: All Sessions from the
            // host, the profile whose Content equals the profile's ColorName, the VWAP group, and
            // the interval highlight.
            if (_allSessionsItem != null)
                _allSessionsItem.IsChecked = _host.AllSessions;

            var profileName = _chart.Model?.Profile?.ColorName;
            if (profileName != null && _popupProfiles != null)
            {
                foreach (var link in _popupProfiles.ItemLinks)
                {
                    if (link.Item is DevExpress.Xpf.Bars.BarCheckItem checkItem && (checkItem.Content as string) == profileName)
                    {
                        checkItem.IsChecked = true;
                        break;
                    }
                }
            }

            SetSelectedVWAPPopUp();
            HandleButtonHighlight();
        }

        /// <summary>
        /// A new brush is created each time; IsButtonIconActive reads its color to tell the two
        /// states apart.
        /// </summary>
        private void SetButtonIconStyle(DevExpress.Xpf.Bars.BarItem item, bool active = false)
        {
            item.Background = new System.Windows.Media.SolidColorBrush(
                active ? ToolbarButtonSettings.ActiveBackColor : ToolbarButtonSettings.PassiveBackColor);
        }

        /// <summary>
        /// Highlights the lock button when the profile's vertical auto-zoom lock is on; any missing
        /// link in the chain counts as off.
        /// </summary>
        internal void UpdateChartRelatedToolItems()
        {
            if (_btnZoomLock == null) return;
            var lockActive = _chart?.Model?.Profile?.AllAttributes?.LockVerticalAutoZoom?.Value == true;
            SetButtonIconStyle(_btnZoomLock, lockActive);
        }

        internal void SetSelectedVWAPPopUp()
        {
            // An unknown VwapType maps to None; each of the three items is then set explicitly, so
            // exactly the matching one is checked.
            var key = _host.VwapType switch
            {
                VWAPType.VWAPNone => VWAP_NONE_KEY,
                VWAPType.VWAP => VWAP_KEY,
                VWAPType.VWAPAll => VWAP_ALL_KEY,
                _ => VWAP_NONE_KEY
            };
            foreach (var vwapKey in new[] { VWAP_NONE_KEY, VWAP_KEY, VWAP_ALL_KEY })
            {
                if (_barItems.TryGetValue(vwapKey, out var item) && item is DevExpress.Xpf.Bars.BarCheckItem checkItem)
                    checkItem.IsChecked = vwapKey == key;
            }
        }

        /// <summary>
        /// Colors the interval buttons lime for the current interval and grey for the others. Only
        /// Days, or Minutes at 1, 3, 5, 15, 30 or 60, have a button, so 10 minutes or any seconds
        /// period leaves all seven grey.
        /// </summary>
        internal void HandleButtonHighlight()
        {
            if (_popupIntervals == null) return;

            var activeButton = _host.ChartPeriod switch
            {
                Sessions.Period.Days => _btnDailyTool,
                Sessions.Period.Minutes => _host.Interval switch
                {
                    1 => _btn1MinTool,
                    3 => _btn3MinTool,
                    5 => _btn5MinTool,
                    15 => _btn15MinTool,
                    30 => _btn30MinTool,
                    60 => _btn60MinTool,
                    _ => null
                },
                _ => null
            };

            foreach (var key in new[] { ONE_MIN, THREE_MIN, FIVE_MIN, FIFTEEN_MIN, THIRTY_MIN, SIXTY_MIN, DAILY })
            {
                if (!_barItems.TryGetValue(key, out var item)) continue;
                // Compared by registered key rather than by reference.
                var isActive = activeButton != null && GetItemKey(item) == GetItemKey(activeButton);
                item.Foreground = new System.Windows.Media.SolidColorBrush(
                    isActive
                        ? System.Windows.Media.Color.FromRgb(50, 205, 50)   // lime green
                        : System.Windows.Media.Color.FromRgb(195, 195, 195)); // default
            }
        }

        /// <remarks>
        /// FONDUTIL-11: Ensures the VWAP popup radio state stays accurate when indicator sets are loaded or pasted.
        /// </remarks>
        private void SyncVwapTypeFromChart()
        {
            // VWAP on the chart means VWAP or VWAP All, chosen by the host's VWAPAll flag; no VWAP
            // on the chart means None.
            if (IndicatorAlreadyOnChart(VWAP_INDICATOR_ID, out _))
                _host.VwapType = _host.VWAPAll ? VWAPType.VWAPAll : VWAPType.VWAP;
            else
                _host.VwapType = VWAPType.VWAPNone;
        }

        /// <summary>
        /// None removes the VWAP indicator; either VWAP mode adds it only when absent. Both modes
        /// use the same indicator id, so the difference between them comes from the host flag and
        /// the reload in OnBarItemClick.
        /// </summary>
        internal void AddRemoveVWAPIndicator()
        {
            if (_chart?.Model == null) return;
            if (_host.VwapType == VWAPType.VWAPNone)
            {
                RemoveIndicator(VWAP_INDICATOR_ID);
                return;
            }
            if (!IndicatorAlreadyOnChart(VWAP_INDICATOR_ID, out _))
                _chart.Model.AddIndicator(VWAP_INDICATOR_ID, null, null);
            _chart.Invalidate();
        }

        /// <summary>
        /// Gives -1 and false when there is no model or indicator list.
        /// </summary>
        private bool IndicatorAlreadyOnChart(string objectId, out int indicatorIndex)
        {
            indicatorIndex = _chart?.Model?.Indicators?.FindIndex(x => x.ObjectID == objectId) ?? -1;
            return indicatorIndex >= 0;
        }

        private ChartIndicator FindIndicator(string objectId)
            => _chart?.Model?.Indicators?.Find(x => x.ObjectID == objectId);

        /// <summary>
        /// Removes only the first indicator with the id, if any.
        /// </summary>
        private void RemoveIndicator(string objectId)
        {
            var indicator = FindIndicator(objectId);
            if (indicator != null)
            {
                _chart?.Model?.RemoveIndicator(indicator);
                _chart?.Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// Cancels the context menu when there is no model or the model reports HasManipulated;
        /// otherwise refreshes the two crosshair checks from the profile before it opens.
        /// </summary>
        private void BeforeContextDropDown(object sender, CancelEventArgs e)
        {
            if (_chart?.Model == null || _chart.Model.HasManipulated())
            {
                e.Cancel = true;
                return;
            }
            if (_crosshairItem != null)
                _crosshairItem.IsChecked = _chart.Model.Profile.AllAttributes.ShowCursorCross.Value;
            if (_crosshairBarValuesItem != null)
                _crosshairBarValuesItem.IsChecked = _chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value;
        }

        /// <summary>
        /// The alarm price is captured before the menu opens, so Add Alarm uses the price at the
        /// right-click position.
        /// </summary>
        internal void OnChartContextMenuRequested(object sender, EventArgs e)
        {
            if (_chart?.Model == null || _popupContext == null || _view == null) return;
            CaptureAlarmPriceFromCursor();
            _popupContext.ShowPopup(_view);
        }

        /// <summary>
        /// Converts the cursor point to band coordinates and then into the axis's own vertical
        /// space. Example: bandPos.Y 50, band top 100 and axis top 120 pass 50 + 100 - 120 = 30 to
        /// CalcYPosPoint.
        /// </summary>
        private void CaptureAlarmPriceFromCursor()
        {
            if (_chart?.Model == null) return;
            var cursorPos = new ChartPoint(_chart.Model.CursorData.X, _chart.Model.CursorData.Y);
            var band = _chart.Model.GetBandFromPos(cursorPos);
            if (band?.Axis != null)
            {
                var bandPos = band.ChartToBand(cursorPos);
                // Into the axis's own space (below the band's title row), as the cursor's price reads it.
                _alarmPrice = band.Axis.CalcYPosPoint(bandPos.Y + band.ChartBounds.Top - band.Axis.Bounds.Top);
            }
        }


        /// <summary>
        /// Chrome levels from fullest to emptiest: both bars; main bar only; main bar without its
        /// secondary links; no bars.
        /// </summary>
        private enum ChartChrome { Full, NoDrawing, Minimal, Hidden }
        /// <summary>
        /// Key to item for everything registered; keys are compared ignoring case and a repeated
        /// key replaces the earlier item. Cleared at the start of BuildToolbars.
        /// </summary>
        private readonly Dictionary<string, DevExpress.Xpf.Bars.BarItem> _barItems = new Dictionary<string, DevExpress.Xpf.Bars.BarItem>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Main-bar links of the secondary items, hidden in the Minimal and Hidden chrome levels.
        /// </summary>
        private readonly List<DevExpress.Xpf.Bars.BarItemLinkBase> _compactHiddenLinks = new List<DevExpress.Xpf.Bars.BarItemLinkBase>();

        /// <summary>
        /// Favorite interval buttons, recolored against the chart's interval each time the Period
        /// submenu opens.
        /// </summary>
        private List<DevExpress.Xpf.Bars.BarButtonItem> _intervalFavoriteItems;
        private readonly CybeVioView _view;
        private readonly ICybeVioBarsHost _host;
        private readonly WpfChart _chart;
        /// <summary>
        /// Static, so the loaded template is shared by every instance.
        /// </summary>
        private static DataTemplate _enumComboItemTemplate;

        internal CybeVioBars(CybeVioView view, ICybeVioBarsHost host)
          {
              // The chart is taken from the host once here; _chart is readonly and not read from
              // the host again.
              _view = view ?? throw new ArgumentNullException(nameof(view));
              _host = host ?? throw new ArgumentNullException(nameof(host));
              _chart = host.Chart;
          }

        /// <summary>
        /// Shows a WinForms dialog modally, owned by the host's dialog owner when there is one.
        /// </summary>
        private DialogResult ShowOwnedDialog(System.Windows.Forms.Form dialog)
        {
            var owner = _host.DialogOwner;
            return owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
        }

        /// <summary>
        /// BarManager hosted by the view; null until the view provides it, which several methods
        /// check.
        /// </summary>
        private DevExpress.Xpf.Bars.BarManager Manager => _view.BarManager;

        #region Toolbar creation

        /// <summary>
        /// Rebuilds every toolbar, submenu and the context menu from scratch. Order matters:
        /// GenerateIntervalPopup must run before the main bar uses _popupIntervalFavorites, popups
        /// are filled after the bars exist, CacheCompactHiddenLinks needs the main bar's links, and
        /// AttachCompactChrome applies visibility last.
        /// </summary>
        internal void BuildToolbars()
        {
            if (Manager == null || _view == null) return;
            // _drawingButtonMap is not cleared; its entries are overwritten by id when the drawing
            // toolbar is rebuilt.
            Manager.Items.Clear();
            Manager.Bars.Clear();
            _barItems.Clear();

            // ── VWAP popup ─────────────────────────────────────────────────
            _popupVwap = CreateSubItem(PopUpKeyVWAP, "VWAP");

            // Checked by default; SyncRestoredToolbarState later sets it from the host.
            _allSessionsItem = CreateCheckItem(ALL_SESSIONS_TOOL_KEY, "All Sessions", isChecked: true);

            // ── Indicators popup ───────────────────────────────────────────
            _popupIndicators = CreateSubItem(INDICATORS_TOOL_KEY, "Indicators");

            // ── Drawing Tools popup ────────────────────────────────────────
            var popupDrawing = CreateSubItem(DRAW_TOOL_KEY, "Draw");
            _popupDrawing = popupDrawing;

            // ── Intervals popup ────────────────────────────────────────────
            _btn1MinTool = CreateButton(ONE_MIN, "1m",
                null, "1 minute");
            _btn3MinTool = CreateButton(THREE_MIN, "3m",
                null, "3 minutes");
            _btn5MinTool = CreateButton(FIVE_MIN, "5m",
                null, "5 minutes");
            _btn15MinTool = CreateButton(FIFTEEN_MIN, "15m",
                null, "15 minutes");
            _btn30MinTool = CreateButton(THIRTY_MIN, "30m",
                null, "30 minutes");
            _btn60MinTool = CreateButton(SIXTY_MIN, "1h",
                null, "Hourly");
            _btnDailyTool = CreateButton(DAILY, "Daily",
                null, "Daily");

            // Creates _popupIntervalFavorites and its entries, which AddLinks below needs.
            GenerateIntervalPopup();
            _popupIntervals = CreateSubItem(INTERVALS, "Intervals");

            var btnZoomOut = CreateButton(ZOOM_OUT, "Zoom -",
                ToImageSource(Resources.ZoomDec));
            var btnZoomIn = CreateButton(ZOOM_IN, "Zoom +",
                ToImageSource(Resources.ZoomInc));
            _btnZoomOut = btnZoomOut;
            _btnZoomIn = btnZoomIn;

            var btnZoomReset = CreateButton(ZOOM_RESET, "Reset zoom",
                ToImageSource(Resources.ZoomReset));
            _btnZoomLock = CreateButton(ZOOM_LOCK, "Lock Vertical Zoom/Pan",
                ToImageSource(Resources.ZoomLock));
            _crosshairItem = CreateCheckItem(CROSSHAIR, "Crosshair");
            _crosshairBarValuesItem = CreateCheckItem(CROSSHAIR_BAR_VALUES, "Crosshair bar values");
            // The alarm button is linked only in the context menu.
            var btnAddAlarm = CreateButton(ADD_ALARM, "Add Alarm");

            // ── Profiles popup (reset only) ───────────────────────────────
            _popupProfiles = CreateSubItem(PopUpKeyChartProfile, "Profiles");

            // ── Manage Drawn Objects (clear drawing actions) ──────────────
            var popupManageDrawingObjects = CreateSubItem(PopUpKeyManageDrawingObjects, "Manage Drawn Objects");

            var btnClear = CreateButton(CLEAR_DRAWING, "Clear Drawing",
                ToImageSource(Resources.Eraser_invert));
            var btnClearAll = CreateButton(CLEAR_DRAWING_ALL, "Clear Drawing for All Symbols");

            // ── Build toolbar ──────────────────────────────────────────────
            var drawingToolbarButtons = BuildDrawingToolbarButtons();
            // The drawing bar goes into Manager.Bars before the main bar.
            CreateDrawingToolbar(drawingToolbarButtons);

            // Main toolbar: VWAP | indicators | drawing tools | timeframes | zoom / expand / lock.
            _mainBar = new DevExpress.Xpf.Bars.Bar
            {
                Caption = MainToolbarCaption,
                AllowQuickCustomization = DevExpress.Utils.DefaultBoolean.False,
                AllowHide = DevExpress.Utils.DefaultBoolean.False,
                UseWholeRow = DevExpress.Utils.DefaultBoolean.True,
                AllowCustomizationMenu = false,
                AllowRemove = false
            };
            _mainBar.DockInfo.ContainerType = DevExpress.Xpf.Bars.BarContainerType.Top;

            // Main bar order: VWAP, All Sessions, Indicators, Draw, the seven interval buttons,
            // Period favorites, then zoom out, in, reset and lock.
            AddLinks(_mainBar,
              _popupVwap,
              _allSessionsItem,
              _popupIndicators,
              popupDrawing,
              _btn1MinTool,
              _btn3MinTool,
              _btn5MinTool,
              _btn15MinTool,
              _btn30MinTool,
              _btn60MinTool,
              _btnDailyTool,
              _popupIntervalFavorites,
              btnZoomOut,
              btnZoomIn,
              btnZoomReset,
              _btnZoomLock);

            Manager.Bars.Add(_mainBar);

            // Manage Drawn Objects popup
            popupManageDrawingObjects.ItemLinks.Add(btnClear.CreateLink());
            popupManageDrawingObjects.ItemLinks.Add(btnClearAll.CreateLink());

            // Interval sub-links
            _popupIntervals.ItemLinks.Add(_btn1MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btn3MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btn5MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btn15MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btn30MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btn60MinTool.CreateLink());
            _popupIntervals.ItemLinks.Add(_btnDailyTool.CreateLink());

            BuildVwapPopup();
            BuildProfilesPopup();
            BuildIndicatorsPopup(_popupIndicators);
            BuildDrawingPopup(popupDrawing, popupManageDrawingObjects);
            BuildContextMenu(btnZoomOut, btnZoomIn, btnZoomReset, popupDrawing, btnAddAlarm);
            // Needs the main bar's links, so it runs after they are added.
            CacheCompactHiddenLinks();
            AttachCompactChrome();
        }

        /// <summary>
        /// Collects the main-bar links of Indicators, Draw, Period, Zoom out and Zoom in, the items
        /// dropped at the Minimal level.
        /// </summary>
        private void CacheCompactHiddenLinks()
        {
            _compactHiddenLinks.Clear();
            AddCompactLink(_popupIndicators);
            AddCompactLink(_popupDrawing);
            AddCompactLink(_popupIntervalFavorites);
            AddCompactLink(_btnZoomOut);
            AddCompactLink(_btnZoomIn);
        }

        /// <summary>
        /// Stores the first main-bar link that points at the item; items without a main-bar link
        /// are skipped.
        /// </summary>
        private void AddCompactLink(DevExpress.Xpf.Bars.BarItem item)
        {
            if (_mainBar == null || item == null) return;
            foreach (DevExpress.Xpf.Bars.BarItemLinkBase link in _mainBar.ItemLinks)
            {
                if (link.Item != item) continue;
                _compactHiddenLinks.Add(link);
                return;
            }
        }

        /// <summary>
        /// Unsubscribes before subscribing, so repeated BuildToolbars calls leave one handler each;
        /// then attaches to the current dock manager and applies the chrome once.
        /// </summary>
        private void AttachCompactChrome()
        {
            _view.SizeChanged -= OnCompactChromeSizeChanged;
            _view.Loaded -= OnCompactChromeLoaded;
            _view.SizeChanged += OnCompactChromeSizeChanged;
            _view.Loaded += OnCompactChromeLoaded;
            HookDockChrome();
            ApplyCompactChrome();
        }

        /// <summary>
        /// Drops the view and dock subscriptions and forgets the dock manager, so a later
        /// HookDockChrome subscribes afresh.
        /// </summary>
        internal void UnhookCompactChrome()
        {
            _view.SizeChanged -= OnCompactChromeSizeChanged;
            _view.Loaded -= OnCompactChromeLoaded;
            if (_dockManager != null)
            {
                _dockManager.DockItemEndDocking -= OnCompactChromeDocked;
                _dockManager = null;
            }
        }

        private void OnCompactChromeSizeChanged(object sender, SizeChangedEventArgs e) => ApplyCompactChrome();

        /// <summary>
        /// The dock layout may only exist once the view is loaded, so the dock manager is looked up
        /// again here.
        /// </summary>
        private void OnCompactChromeLoaded(object sender, RoutedEventArgs e)
        {
            HookDockChrome();
            ApplyCompactChrome();
        }

        /// <summary>
        /// Docking or floating changes the chrome level, since a docked panel hides all toolbars.
        /// </summary>
        private void OnCompactChromeDocked(object sender, DockItemDockingEventArgs e) => ApplyCompactChrome();

        /// <summary>
        /// Finds the dock layout manager around the view and moves the end-docking subscription to
        /// it; outside any layout the old subscription is dropped and the field is set to null.
        /// </summary>
        private void HookDockChrome()
        {
            var layoutItem = DockFloatNavigator.FindLayoutItem(_view);
            var manager = layoutItem == null
                ? null
                : DockLayoutManager.GetDockLayoutManager(layoutItem);
            if (manager == _dockManager) return;
            if (_dockManager != null) _dockManager.DockItemEndDocking -= OnCompactChromeDocked;
            _dockManager = manager;
            if (_dockManager != null) _dockManager.DockItemEndDocking += OnCompactChromeDocked;
        }

        /// <summary>
        /// Applies the chosen level: the main bar hides only at Hidden, the secondary links hide at
        /// Minimal and Hidden, and the drawing bar shows only at Full and when
        /// UserWantsDrawingToolbar is true.
        /// </summary>
        private void ApplyCompactChrome()
        {
            var chrome = ChooseChrome();

            if (_mainBar != null)
                _mainBar.Visible = chrome != ChartChrome.Hidden;

            var hideEditors = chrome == ChartChrome.Minimal || chrome == ChartChrome.Hidden;
            foreach (var link in _compactHiddenLinks)
                link.IsVisible = !hideEditors;

            if (_drawingBar != null)
                _drawingBar.Visible = chrome == ChartChrome.Full
                    && UserWantsDrawingToolbar();
        }

        /// <summary>
        /// A docked, non-floating panel always gets Hidden. A width of 0 or less, as before layout,
        /// gives Full. Otherwise, by width: 400 gives Hidden, 480 gives Minimal because the tests
        /// are strict, 800 gives NoDrawing and 1000 gives Full.
        /// </summary>
        private ChartChrome ChooseChrome()
        {
            if (IsDockedPanel()) return ChartChrome.Hidden;
            var width = _view.ActualWidth;
            if (width <= 0) return ChartChrome.Full;
            if (width < HideAllToolbarsWidth) return ChartChrome.Hidden;
            if (width < MinimalMainBarWidth) return ChartChrome.Minimal;
            if (width < HideDrawingRowWidth) return ChartChrome.NoDrawing;
            return ChartChrome.Full;
        }

        /// <summary>
        /// True only when the view sits in a dock layout item that is not inside a float group;
        /// outside any layout it is false.
        /// </summary>
        private bool IsDockedPanel()
        {
            var layoutItem = DockFloatNavigator.FindLayoutItem(_view);
            if (layoutItem == null) return false;
            return DockFloatNavigator.FindFloatGroup(layoutItem) == null;
        }

        /// <summary>
        /// The model's flag decides when there is a model; without one the stored setting is used,
        /// and with no settings the default is to show.
        /// </summary>
        private bool UserWantsDrawingToolbar()
        {
            var model = _chart.Model;
            if (model == null) return _host.CurrentSettings?.ShowDrawingToolbar ?? true;
            return model.IsDrawingToolbarOn;
        }

        /// <summary>
        /// None starts checked; the three items share VwapGroupIndex.
        /// </summary>
        private void BuildVwapPopup()
        {
            if (_popupVwap == null) return;
            var vwapNone = CreateCheckItem(VWAP_NONE_KEY, "None", VwapGroupIndex, true);
            var vwap = CreateCheckItem(VWAP_KEY, "VWAP", VwapGroupIndex);
            var vwapAll = CreateCheckItem(VWAP_ALL_KEY, "VWAP All", VwapGroupIndex);
            _popupVwap.ItemLinks.Add(vwapNone.CreateLink());
            _popupVwap.ItemLinks.Add(vwap.CreateLink());
            _popupVwap.ItemLinks.Add(vwapAll.CreateLink());
        }

        private void BuildProfilesPopup()
        {
            if (_popupProfiles == null) return;
            // The loop stops one short of the array length, so with 5 profiles items are built for
            // indices 0 to 3; the first starts checked and each item's Tag holds its profile.
            for (var i = 0; i < ChartProfile.SystemColorsArray.Length - 1; i++)
            {
                var color = ChartProfile.SystemColorsArray[i];
                var item = CreateCheckItem($"{MenuKeyColorProfilePrefix}{i}", color.Name, ProfileGroupIndex, i == 0, color);
                _popupProfiles.ItemLinks.Add(item.CreateLink());
            }
        }

        /// <summary>
        /// The context menu is bound to the same BarManager, so its links point at the toolbar's
        /// own items and share their handlers and checked state. It opens at the mouse and is
        /// handed to the view as its context menu.
        /// </summary>
        private void BuildContextMenu(
          DevExpress.Xpf.Bars.BarButtonItem btnZoomOut,
          DevExpress.Xpf.Bars.BarButtonItem btnZoomIn,
          DevExpress.Xpf.Bars.BarButtonItem btnZoomReset,
          DevExpress.Xpf.Bars.BarSubItem popupDrawing,
          DevExpress.Xpf.Bars.BarButtonItem btnAddAlarm)
        {
            if (Manager == null || _view == null) return;
            _popupContext = new DevExpress.Xpf.Bars.PopupMenu
            {
                Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse
            };
            DevExpress.Xpf.Bars.BarManager.SetBarManager(_popupContext, Manager);
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(_popupContext, "Win11Dark");
            _popupContext.Opening += BeforeContextDropDown;
            _popupContext.ItemLinks.Add(_crosshairItem.CreateLink());
            _popupContext.ItemLinks.Add(_crosshairBarValuesItem.CreateLink());
            _popupContext.ItemLinks.Add(btnZoomOut.CreateLink());
            _popupContext.ItemLinks.Add(btnZoomIn.CreateLink());
            _popupContext.ItemLinks.Add(btnZoomReset.CreateLink());
            _popupContext.ItemLinks.Add(_btnZoomLock.CreateLink());
            _popupContext.ItemLinks.Add(_popupVwap.CreateLink());
            _popupContext.ItemLinks.Add(_allSessionsItem.CreateLink());
            _popupContext.ItemLinks.Add(_popupIntervals.CreateLink());
            _popupContext.ItemLinks.Add(_popupIndicators.CreateLink());
            _popupContext.ItemLinks.Add(popupDrawing.CreateLink());
            _popupContext.ItemLinks.Add(_popupProfiles.CreateLink());
            _popupContext.ItemLinks.Add(btnAddAlarm.CreateLink());
            _view.ContextMenuPopup = _popupContext;
        }

        /// <summary>
        /// Builds the Period submenu: chart intervals except zero, where one day is labelled
        /// "Daily", followed by the extra intervals, where any span with days is labelled "N Days".
        /// Keys come from the labels, so two intervals with the same label get the same key and the
        /// later one replaces the earlier in _barItems.
        /// </summary>
        private void GenerateIntervalPopup()
        {
            _popupIntervalFavorites = CreateSubItem(ObjectIds.ChartMenu.IntervalFavorites, "Period");
            _intervalFavoriteItems = new List<DevExpress.Xpf.Bars.BarButtonItem>();
            foreach (var ts in CybeVioForm.ChartIntervals)
            {
                if (ts.Equals(TimeSpan.Zero)) continue;
                var human = ts.ToHumanizedFormat();
                if (ts.Days == 1) human = "Daily";
                var favoriteItem = CreateButton($"{ObjectIds.ChartMenu.IntervalFavoritesItem}_{human}", human, tag: ts);
                _intervalFavoriteItems.Add(favoriteItem);
                _popupIntervalFavorites.ItemLinks.Add(favoriteItem.CreateLink());
            }

            foreach (var ts in CybeVioForm.ExtraChartIntervals)
            {
                var human = ts.ToHumanizedFormat();
                if (ts.Days > 0)
                    human = $"{ts.Days} Days";
                var favoriteItem = CreateButton($"{ObjectIds.ChartMenu.IntervalFavoritesItem}_{human}", human, tag: ts);
                _intervalFavoriteItems.Add(favoriteItem);
                _popupIntervalFavorites.ItemLinks.Add(favoriteItem.CreateLink());
            }

            // On each open, the entry whose span equals the chart's current interval turns lime
            // and the rest grey.
            _popupIntervalFavorites.Popup += (_, _) =>
            {
                var model = _chart?.Model;
                if (model == null || _intervalFavoriteItems == null) return;
                var currentSpan = model.GetIntervalAsTimeSpan();
                foreach (var favoriteItem in _intervalFavoriteItems)
                {
                    if (favoriteItem.Tag is not TimeSpan span) continue;
                    favoriteItem.Foreground = new System.Windows.Media.SolidColorBrush(
                        span == currentSpan
                            ? System.Windows.Media.Color.FromRgb(50, 205, 50)
                            : System.Windows.Media.Color.FromRgb(195, 195, 195));
                }
            };
        }

        /// <summary>
        /// Fills the Indicators submenu with hide and show all, the Indicator Sets submenu, and one
        /// submenu per indicator category. Each category item is a check item whose Tag holds the
        /// indicator attribute read by DoIndicatorToolClick.
        /// </summary>
        private void BuildIndicatorsPopup(DevExpress.Xpf.Bars.BarSubItem popupIndicators)
        {
            var popHideAll = CreateButton(INDICATOR_HIDE_ALL, "Hide all indicators");
            var popShowAll = CreateButton(INDICATOR_SHOW_ALL, "Show all indicators");
            var popIndicatorSets = CreateSubItem(INDICATOR_SETS, "Indicator Sets");
            var popIndicatorSetSaveCurrent = CreateButton(INDICATOR_SET_SAVE_CURRENT, "Save Current Set...");
            var popIndicatorSetApplySelect = CreateSubItem(INDICATOR_SET_APPLY_SELECT, "Apply");
            var popIndicatorSetApply = CreateButton(INDICATOR_SET_APPLY, "Apply/Manage Indicator Sets...");
            var popIndicatorSetCopy = CreateButton(INDICATOR_SET_COPY, "Copy Indicator Set");
            var popIndicatorSetPaste = CreateButton(INDICATOR_SET_PASTE, "Paste Indicator Set");

            // The Apply list is rebuilt every time it opens, with new random keys and the marker
            // Tag that OnBarItemClick looks for; the configured default set is shown in bold.
            popIndicatorSetApplySelect.Popup += (_, _) =>
            {
                popIndicatorSetApplySelect.ItemLinks.Clear();
                foreach (var setName in _host.IndicatorManager.AvailableSets)
                {
                    var itemKey = Guid.NewGuid().ToString();
                    var item = CreateButton(itemKey, setName, tag: INDICATOR_SET_APPLY_SELECT);
                    if (setName == ApplicationUtils.GlobalConfiguration?.DefaultIndicatorSet)
                        item.Content = new System.Windows.Controls.TextBlock { Text = setName, FontWeight = System.Windows.FontWeights.Bold };
                    popIndicatorSetApplySelect.ItemLinks.Add(item.CreateLink());
                }
            };

            popIndicatorSets.ItemLinks.Add(popIndicatorSetSaveCurrent.CreateLink());
            popIndicatorSets.ItemLinks.Add(popIndicatorSetApplySelect.CreateLink());
            popIndicatorSets.ItemLinks.Add(popIndicatorSetApply.CreateLink());
            popIndicatorSets.ItemLinks.Add(popIndicatorSetCopy.CreateLink());
            popIndicatorSets.ItemLinks.Add(popIndicatorSetPaste.CreateLink());

            popupIndicators.ItemLinks.Add(popHideAll.CreateLink());
            popupIndicators.ItemLinks.Add(popShowAll.CreateLink());
            popupIndicators.ItemLinks.Add(popIndicatorSets.CreateLink());

            // Hide all shows only when some indicator is visible, Show all only when some is
            // hidden.
            popupIndicators.Popup += (_, _) =>
            {
                if (_chart.Model == null) return;
                popHideAll.IsVisible = _chart.Model.HasVisibleIndicators();
                popShowAll.IsVisible = _chart.Model.HasHiddenIndicators();
            };

            var registered = IndicatorFactory
              .GetRegisteredExtensiblesByCategories(ExtensibleType.Indicator);

            bool firstCategory = true;
            foreach (var category in registered)
            {
                // A category submenu's key is its first indicator's object id; the indicator items
                // themselves carry the indicator prefix, so the keys differ.
                var popCategory = CreateSubItem(
                    category.Value.First().ObjectID,
                    category.Key
                );

                if (firstCategory)
                    popCategory.IsVisible = true;
                firstCategory = false;

                foreach (var indicatorAttribute in category.Value)
                {
                    // VWAP is left out here because the VWAP submenu controls it.
                    if (indicatorAttribute.ObjectID != VWAP_INDICATOR_ID)
                    {
                        // The "¹" suffix marks indicators that allow a single instance.
                        var item = CreateCheckItem(
                          $"{MenuKeyIndicatorPrefix}{indicatorAttribute.ObjectID}",
                          indicatorAttribute.Name + (indicatorAttribute.SingleInstance ? "¹" : ""),
                          -1,
                          false,
                          indicatorAttribute);

                        popCategory.ItemLinks.Add(item.CreateLink());
                    }
                }

                popCategory.Popup += (_, _) =>
                {
                    foreach (var link in popCategory.ItemLinks)
                    {
                        if (link.Item is not DevExpress.Xpf.Bars.BarCheckItem check ||
                            check.Tag is not StrategyExtensibleAttribute indicatorAttribute)
                            continue;

                        var existingIndicator = FindIndicator(indicatorAttribute.ObjectID);

                        // Only a single-instance indicator that is on the chart and active shows a
                        // check; multi-instance items are never checked.
                        check.IsChecked =
                          indicatorAttribute.SingleInstance &&
                          existingIndicator?.Active == true;
                    }
                };

                popupIndicators.ItemLinks.Add(popCategory.CreateLink());
            }
        }

        private void BuildDrawingPopup(
          DevExpress.Xpf.Bars.BarSubItem popupDrawing,
          DevExpress.Xpf.Bars.BarSubItem popupManageDrawingObjects)
        {
            // Every registered drawing type gets a Draw menu item, with a glyph only when a bitmap
            // resource matches its type name, unlike the drawing toolbar, which skips types
            // without one.
            foreach (var drawingObj in ChartModel.RegisteredDrawingObjectAttributes)
            {
                var name = drawingObj.TypeOf.Name ?? string.Empty;
                var bmp = Properties.Resources
                  .ResourceManager
                  .GetObject(name) as System.Drawing.Bitmap;

                var item = CreateButton(
                  $"{MenuKeyDrawPrefix}{drawingObj.ObjectID}",
                  drawingObj.Name,
                  bmp == null ? null : ToImageSource(bmp),
                  null,
                  drawingObj.TypeOf);

                popupDrawing.ItemLinks.Add(item.CreateLink());
            }

            // Manage Drawn Objects is appended after all drawing types.
            popupDrawing.ItemLinks.Add(popupManageDrawingObjects.CreateLink());
        }

        #endregion

        #region Popup/menu item builder

        private static void AddLinks(DevExpress.Xpf.Bars.Bar bar, params DevExpress.Xpf.Bars.BarItem[] items)
        {
            foreach (var item in items)
                bar.ItemLinks.Add(item.CreateLink());
        }

        /// <summary>
        /// Reverse lookup by reference through _barItems; items not found there fall back to their
        /// Name, which SanitizeName has already changed from the key.
        /// </summary>
        private string GetItemKey(DevExpress.Xpf.Bars.BarItem item)
        {
            foreach (var kv in _barItems)
                if (ReferenceEquals(kv.Value, item)) return kv.Key;
            return item.Name ?? string.Empty;
        }

        /// <summary>
        /// Creates a button with its hint defaulting to its content, wires it to OnBarItemClick and
        /// registers it under the key.
        /// </summary>
        private DevExpress.Xpf.Bars.BarButtonItem CreateButton(
          string key,
          string content,
          System.Windows.Media.ImageSource glyph = null,
          string hint = null,
          object tag = null)
        {
            var item = new DevExpress.Xpf.Bars.BarButtonItem
            {
                Content = content,
                Glyph = glyph,
                Hint = hint ?? content,
                Tag = tag,
                Name = SanitizeName(key)
            };
            item.ItemClick += OnBarItemClick;
            RegisterItem(key, item);
            return item;
        }

        /// <summary>
        /// A negative group index leaves GroupIndex at its default, so the item checks on its own.
        /// </summary>
        private DevExpress.Xpf.Bars.BarCheckItem CreateCheckItem(
            string key,
            string content,
            int groupIndex = -1,
            bool isChecked = false,
            object tag = null)
        {
            var item = new DevExpress.Xpf.Bars.BarCheckItem
            {
                Content = content,
                Hint = content,
                Tag = tag,
                Name = SanitizeName(key),
                IsChecked = isChecked
            };
            if (groupIndex >= 0) item.GroupIndex = groupIndex;
            item.ItemClick += OnBarItemClick;
            RegisterItem(key, item);
            return item;
        }

        /// <summary>
        /// Submenus get no ItemClick handler; they only open.
        /// </summary>
        private DevExpress.Xpf.Bars.BarSubItem CreateSubItem(string key, string content)
        {
            var item = new DevExpress.Xpf.Bars.BarSubItem
            {
                Content = content,
                Hint = content,
                Name = SanitizeName(key)
            };
            RegisterItem(key, item);
            return item;
        }

        /// <summary>
        /// A repeated key replaces the dictionary entry while Manager.Items gains another item;
        /// without a manager only the dictionary is updated.
        /// </summary>
        private void RegisterItem(string key, DevExpress.Xpf.Bars.BarItem item)
        {
            _barItems[key] = item;
            Manager?.Items.Add(item);
        }

        /// <summary>
        /// Turns a key into an element name: each character that is not a letter or digit becomes
        /// '_', and "b_" is prefixed when the result is empty or starts with a digit. Example:
        /// "7d-ab" becomes "b_7d_ab"; "abc-1" becomes "abc_1". WPF element names must follow this
        /// shape.
        /// </summary>
        private static string SanitizeName(string key)
        {
            var sanitized = new string(key.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            if (sanitized.Length == 0 || char.IsDigit(sanitized[0])) sanitized = "b_" + sanitized;
            return sanitized;
        }

        /// <summary>Converts a GDI+ bitmap to a WPF ImageSource for BarItem glyphs.</summary>
        private static System.Windows.Media.ImageSource ToImageSource(System.Drawing.Bitmap bitmap)
        {
            // A null bitmap gives no glyph.
            if (bitmap == null) return null;
            using (var ms = new System.IO.MemoryStream())
            {
                // The bitmap is written as PNG into memory and decoded again as a WPF image.
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                var frame = new System.Windows.Media.Imaging.BitmapImage();
                frame.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the stream can be disposed when
                // the using block ends.
                frame.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                frame.StreamSource = ms;
                frame.EndInit();
                // Frozen images are read-only and can be shared across threads.
                frame.Freeze();
                return frame;
            }
        }

        /// <summary>Item template for enum combo boxes, looked up once from the WPF resource dictionary.</summary>
        private static DataTemplate EnumComboItemTemplate =>
            _enumComboItemTemplate ??= (DataTemplate)new ResourceDictionary
            {
                // Loaded on first use and kept in the static field; later calls return the cached
                // template.
                Source = new Uri("/Trader.Common;component/Themes/SystemControls/ComboBox.xaml", UriKind.Relative)
            }["ComboBox.ItemTemplate.Enum"];

        private static ComboBoxEditSettings CreateEnumComboBoxEditSettings<TEnum>() where TEnum : struct, Enum => new()
        {
            // Items are the enum values from the data source and typing is disabled, so the combo
            // only holds values of that enum, which the handlers' pattern matches rely on.
            IsTextEditable = false,
            ApplyItemTemplateToSelectedItem = true,
            ItemTemplate = EnumComboItemTemplate,
            ItemsSource = BaseUtils.EnumUtils.GetDataSource<TEnum>().Select(d => d.Value).ToList()
        };

        #endregion

        #region Colors
        /// <summary>
        /// ActiveBackColor marks a highlighted drawing tool and is what IsButtonIconActive compares
        /// against; PassiveBackColor is transparent.
        /// </summary>
        private static class ToolbarButtonSettings
        {
            /// <summary>Matches WinForms <c>DarkGoldenrod</c>.</summary>
            public static System.Windows.Media.Color ActiveBackColor { get; } =
                System.Windows.Media.Color.FromRgb(184, 134, 11);

            public static System.Windows.Media.Color PassiveBackColor { get; } =
                System.Windows.Media.Colors.Transparent;
        }
        #endregion
    }
}
#pragma warning restore CS0169
#pragma warning restore CS0649
