using System.Windows.Forms;
using caltaVan.Extensions;
using caltaVan.UI;
using Infragistics.Win;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>The program's colouring manager, a service as the chart's scroll bar takes it.</summary>
        protected WinFormsColoringManager Coloring => ServicesUtils.ServiceForView<WinFormsColoringManager>();

        /// <summary>The colouring manager's colours of editors.</summary>
        public static Infragistics.Win.Appearance AppearanceEditors => ServicesUtils.ServiceForView<WinFormsColoringManager>().AppearanceEditors;

        /// <summary>
        /// Copies the back, border and fore colours (a disabled control keeps its back colour, only
        /// its text dims); other appearance settings of <paramref name="dest"/> stay. The extension is
        /// called by its class: as an extension call, the appearance's own ApplyColorsFrom (which
        /// copies only the colours that are set) would take it.
        /// </summary>
        public static void CopyAppearanceColors(AppearanceBase source, AppearanceBase dest) =>
            AppearanceBaseExtensions.ApplyColorsFrom(dest, source);

        /// <summary>
        /// Registers the window with the colouring manager (its font on buttons, its toolbars
        /// manager): the window takes the global options' colours now and again whenever they are
        /// saved, and then <see cref="OnAfterSetColorsOnControls"/> runs. Dispose unregisters it.
        /// </summary>
        private void RegisterColoring() => Coloring.Register(new ColoringInfo
        {
            Control = this, UltraButtonFont = Font, UltraButtonsToIgnore = [], ToolbarsManager = ToolbarsManager, ControlsToIgnore = [],
        });

        /// <summary>
        /// Colours the control and the controls in it through the colouring manager, with this
        /// window's entry there (or, when it has none, nothing ignored and the window's font on
        /// buttons), then lets the window follow up.
        /// </summary>
        public void SetColorsOnControls(Control control)
        {
            Coloring.ApplyColoring(Coloring.Find(this) ?? new ColoringInfo
            {
                Control = this, UltraButtonFont = Font, UltraButtonsToIgnore = [], ToolbarsManager = null, ControlsToIgnore = [],
            }, control);
            OnAfterSetColorsOnControls();
        }
    }
}
