/*
 * Adapts a RenderingControl to the CustomRenderingContainer API. The constructor creates the
 * control and sets it as CurrentContent, and UpdateContentCore keeps returning it, so one control
 * serves the container for its whole life. Drawing actions are queued on the control's proxy
 * through DeferAction. GetRenderingContext caches the context it returns, and FlushAsync needs
 * that cached context and pending actions before it does any work. Sizing, visibility, relative
 * placement and destroy are passed straight to the control.
 */
using System;
using System.Threading.Tasks;
using Infragistics.Portable;

namespace Infragistics.Win.DataVisualization
{
    internal class RenderingContainer : CustomRenderingContainer
    {
        /// <summary>
        /// Set only by GetRenderingContext, so FlushAsync does nothing until that method has been
        /// called at least once.
        /// </summary>
        RenderingContext _renderingContext = null;

        internal RenderingControl RenderingControl { get; private set; }

        [Infragistics.Portable.Runtime.WFSuppressWidgetMember]
        public override double PixelScalingRatio
        {
            get
            {
                // The constructor always sets RenderingControl, so this fallback of 1 only applies
                // if it were null; the setter then drops the value.
                if (this.RenderingControl == null)
                {
                    return 1f;
                }
                
                return this.RenderingControl.PixelScalingRatio;
            }

            set
            {
                if (this.RenderingControl == null)
                {
                    return;
                }

                // Setting this on the control also overwrites its ActualPixelScalingRatio with the
                // same value.
                this.RenderingControl.PixelScalingRatio = value;
            }
        }
        /// <summary>
        /// PixelScalingRatio value used by the renderer
        /// </summary>
        [Infragistics.Portable.Runtime.WFSuppressWidgetMember]
        public override double ActualPixelScalingRatio
        {
            get
            {
                if (this.RenderingControl == null)
                {
                    return 1f;
                }

                return this.RenderingControl.ActualPixelScalingRatio;
            }

            set
            {
                if (this.RenderingControl == null)
                {
                    return;
                }

                this.RenderingControl.ActualPixelScalingRatio = value;
            }
        }

        public RenderingContainer()
        {
            this.RenderingControl = new RenderingControl();
            this.CurrentContent = this.RenderingControl;
        }

        public override RenderingContext GetRenderingContext()
        {
            // Each call fetches a new context from the control and replaces the cached one used by
            // FlushAsync.
            _renderingContext = this.RenderingControl.GetRenderingContext();
            return _renderingContext;
        }

        public override bool NeedsFlush
        {
            get
            {
                return RenderingControl.HasPendingActions;
            }
        }

        /// <summary>
        /// Initiates flush. Should be awaited if the content is being resized.
        /// </summary>
        /// <returns>A <see cref="Task"/> object which upon completion indicates the drawing actions were completed.</returns>
        public override Task FlushAsync()
        {
            // Returns an already completed task when no context has been fetched or nothing is
            // queued, so awaiting it never blocks.
            if(_renderingContext == null || !RenderingControl.HasPendingActions)
            {
                var tcs = new TaskCompletionSource<bool>();
                tcs.SetResult(true);
                return tcs.Task;
            }
            
            // Runs the queued actions synchronously inside this call; the returned task is already
            // complete.
            return RenderingControl.FlushAsync(_renderingContext);
        }

        public override void SetSize(int newWidth, int newHeight)
        {
            this.RenderingControl.ChangeSize(newWidth, newHeight);
        }

        protected override object UpdateContentCore(object currenData, object currentContent, CustomContentUpdateInfo updateInfo)
        {
            // Ignores the data and update info and always hands back the same control instance.
            return this.RenderingControl;
        }

        protected override void UpdateRelativePositionCore(double x, double y)
        {
            // Truncates the offsets and applies them as left and top margin, leaving the right and
            // bottom margin at zero; for example (4.9, 2.1) gives Margin (4, 2, 0, 0).
            this.RenderingControl.Margin = new System.Windows.Forms.Padding((int)x, (int)y, 0, 0);
        }

        /// <summary>
        /// Absolute positions are ignored; placement comes only from the margin set above.
        /// </summary>
        protected override void UpdatePositionCore(double x, double y) { }

        protected override void EnsureShownCore()
        {
            this.RenderingControl.Show();
        }

        protected override void EnsureHiddenCore()
        {
            this.RenderingControl.Hide();
        }

        protected override void DestroyCore()
        {
            this.RenderingControl.Destroy();
        }

        public override Infragistics.Portable.Size GetDesiredSize()
        {
            // Reports the control's current client area, so the desired size follows the last
            // ChangeSize rather than the content.
            return new Infragistics.Portable.Size(this.RenderingControl.ClientSize.Width, this.RenderingControl.ClientSize.Height);
        }

        public override void DeferAction(Action actionToDefer, RenderingContext context)
        {
            // Queues the action on the proxy, which makes NeedsFlush true until a flush runs it.
            this.RenderingControl.Proxy.MakePending(actionToDefer, context);
        }

        public override void EnsureRefreshed()
        {
            this.RenderingControl.Refresh();
        }
    }
}
