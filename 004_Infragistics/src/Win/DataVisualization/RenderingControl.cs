/*
 * Provides the WinForms surface on which data visualization content is drawn through a
 * GDIComponentProxy created in the constructor. Size changes and the actual pixel scaling ratio
 * are passed to the proxy. Pending drawing actions run synchronously when FlushAsync is called.
 * Before the normal paint, OnPaint draws the parent's background under the control so that the
 * area around the content matches the parent.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Infragistics.Win.DataVisualization
{
    internal class RenderingControl : DVBaseControl
    {
        /// <summary>
        /// Both ratios start at 1.
        /// </summary>
        double _pixelScalingRatio = 1f;
        double _actualPixelScalingRatio = 1f;

        public RenderingControl()
        {
            this.Proxy = new GDIComponentProxy(this);
            // Gives the proxy the control's initial size so that it starts with the right
            // dimensions.
            this.Proxy.OnResize (this.Width, this.Height);
        }

        [EditorBrowsable (EditorBrowsableState.Never)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        [Browsable (false)]
        public double PixelScalingRatio 
        {
            get
            {
                return _pixelScalingRatio;
            }

            set 
            {
                _pixelScalingRatio = value;
                // Setting the requested ratio also resets the actual ratio, so a prior direct
                // change to ActualPixelScalingRatio is overwritten.
                this.ActualPixelScalingRatio = value;
            }
        }

        [EditorBrowsable (EditorBrowsableState.Never)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        [Browsable (false)]
        public double ActualPixelScalingRatio
        {
            get
            {
                return _actualPixelScalingRatio;
            }

            set
            {
                _actualPixelScalingRatio = value;
                // Guards against the proxy not being set yet, in which case only the field
                // changes.
                if (this.Proxy != null)
                {
                    this.Proxy.PixelScalingRatio = _actualPixelScalingRatio;
                }
            }
        }

        public void ChangeSize(double width, double height)
        {
            // The doubles are truncated toward zero, so ChangeSize(100.9, 50.5) gives a 100 by 50
            // control and proxy.
            Width = (int)width;
            Height = (int)height;

            this.Proxy.OnResize((int)width, (int)height);
        }

        public RenderingContext GetRenderingContext()
        {
            return this.Proxy.GetRenderingContext (false);
        }

        public bool HasPendingActions
        {
            get
            {
                return this.Proxy.HasPendingActions;
            }
        }

        public Task FlushAsync(RenderingContext context)
        {
            // The context argument is not used; the proxy runs all pending actions in this call
            // before the completed task is returned.
            this.Proxy.DoActions();

            var tcs = new TaskCompletionSource<bool>();
            tcs.SetResult(true);
            return tcs.Task;
        }

        public void Destroy()
        {
            this.Proxy.Dispose();
        }

        /// <summary>
        /// Must draw background outside of content's bounds,
        /// since parent control's offset is not in effect
        /// </summary>
        /// <param name="pevent"></param>
        override protected void OnPaint(PaintEventArgs pevent)
        {
            if (this.Parent != null)
            {
                GraphicsContainer gc = null;
                try
                {
                    // The container saves the graphics state, so the translation below is undone
                    // in finally before base.OnPaint draws the content.
                    gc = pevent.Graphics.BeginContainer ();
                    // Shifts drawing so that parent coordinates land on this control; a control at
                    // (10, 5) draws the parent's point (10, 5) at its own origin.
                    pevent.Graphics.TranslateTransform (-this.Left, -this.Top);

                    var clipRect = pevent.ClipRectangle;
                    // Moves the clip rectangle into parent coordinates, so a clip of (0, 0, 20,
                    // 20) for a control at (10, 5) becomes (10, 5, 20, 20).
                    clipRect.Offset (this.Left, this.Top);

                    PaintEventArgs pb = new PaintEventArgs (pevent.Graphics, clipRect);
                    // Asks the parent to paint the background of that region onto this control's
                    // graphics.
                    this.InvokePaintBackground (this.Parent, pb);
                }
                finally 
                {
                    if (gc != null)
                    {
                        pevent.Graphics.EndContainer (gc);
                    }
                }
            }

            base.OnPaint(pevent);
        }

        /// <summary>
        /// Returns true, marking that this control paints its own background as done in OnPaint.
        /// </summary>
        internal override bool DrawsItsOwnBackground
        {
            get
            {
                return true;
            }
        }
    }
}
