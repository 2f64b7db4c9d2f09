using System.Drawing;
using System.Drawing.Imaging;
using CybeVio.ChartControl.Renderer;

namespace CybeVio.WinControl.ChartRenderer.Winforms
{
    /// <summary>
    /// A logo for the GDI+ canvas, with the attributes it is drawn with on light backgrounds.
    /// </summary>
    public class WinImage : IImage
    {
        public Image Image { get; set; }

        public ImageAttributes Attributes { get; set; }

        public bool IsEmpty => Image == null;
    }
}
