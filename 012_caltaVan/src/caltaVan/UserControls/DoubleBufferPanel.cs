using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace caltaVan.UserControls
{
    /// <summary>A panel that paints through a back buffer, so a quote strip updating many labels does not flicker.</summary>
    public class DoubleBufferPanel : UltraPanel
    {
        public DoubleBufferPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }
    }
}
