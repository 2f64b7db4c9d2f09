// Stands in for the Infragistics library: the custom-content and rendering-container model
// (Infragistics.Portable) that chart parts are hosted in, and its WinForms side
// (Infragistics.Win.DataVisualization): a base control and the proxy that queues drawing actions.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win.DataVisualization;

namespace Infragistics.Portable
{
    public struct Size
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>What changed when a content is asked to update.</summary>
    public class CustomContentUpdateInfo { }

    /// <summary>A piece of content shown by a native control: it is placed, shown, hidden and destroyed through these calls.</summary>
    public abstract class BaseCustomContent
    {
        public abstract object NativeContent { get; }
        public abstract Size GetDesiredSize();

        public void UpdatePosition(double x, double y) => UpdatePositionCore(x, y);
        public void Destroy() => DestroyCore();

        protected abstract void UpdateRelativePositionCore(double x, double y);
        protected abstract void UpdatePositionCore(double x, double y);
        protected abstract void EnsureShownCore();
        protected abstract void EnsureHiddenCore();
        protected abstract void DestroyCore();
    }

    /// <summary>Content made of child contents.</summary>
    public abstract class CompositeCustomContent : BaseCustomContent
    {

        protected abstract void AddChildContentCore(BaseCustomContent content);
        protected abstract void RemoveChildContentCore(BaseCustomContent content);
        protected abstract void RemoveChildContentAtIndexCore(int index);
        protected abstract void InsertChildContentAtIndexCore(BaseCustomContent content, int index);
        protected abstract BaseCustomContent GetChildContentAtIndexCore(int index);
        protected abstract int GetChildContentCountCore();
    }

    /// <summary>Content that is drawn into: it hands out a rendering context and runs drawing actions deferred to it.</summary>
    public abstract class CustomRenderingContainer : BaseCustomContent
    {
        /// <summary>The native control the container shows.</summary>
        public object CurrentContent { get; protected set; }

        public override object NativeContent => CurrentContent;

        public virtual double PixelScalingRatio { get; set; } = 1;
        public virtual double ActualPixelScalingRatio { get; set; } = 1;
        public virtual bool NeedsFlush => false;

        public abstract RenderingContext GetRenderingContext();
        public abstract Task FlushAsync();
        public abstract void SetSize(int newWidth, int newHeight);
        public abstract void DeferAction(Action actionToDefer, RenderingContext context);
        public abstract void EnsureRefreshed();


        protected abstract object UpdateContentCore(object currenData, object currentContent, CustomContentUpdateInfo updateInfo);
    }
}

namespace Infragistics.Win.DataVisualization
{
    /// <summary>What drawing goes through: the proxy of the control being drawn on.</summary>
    public class RenderingContext
    {
        public RenderingContext(GDIComponentProxy proxy) { Proxy = proxy; }
        public GDIComponentProxy Proxy { get; }
    }

    /// <summary>Queues the drawing actions for a control and runs them when flushed.</summary>
    public class GDIComponentProxy : IDisposable
    {
        private readonly Control _control;
        private readonly List<Action> _pending = new List<Action>();

        public GDIComponentProxy(Control control) { _control = control; }

        public double PixelScalingRatio { get; set; } = 1;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool HasPendingActions { get { lock (_pending) return _pending.Count > 0; } }

        public void OnResize(int width, int height) { Width = width; Height = height; }

        public RenderingContext GetRenderingContext(bool forceNew) => new RenderingContext(this);

        public void MakePending(Action action, RenderingContext context)
        {
            lock (_pending) _pending.Add(action);
            if (_control.IsHandleCreated) _control.Invalidate();
        }

        /// <summary>Runs the queued actions in the order they came, then redraws the control.</summary>
        public void DoActions()
        {
            Action[] actions;
            lock (_pending) { actions = _pending.ToArray(); _pending.Clear(); }
            foreach (var a in actions) a();
            if (_control.IsHandleCreated) _control.Invalidate();
        }

        public void Dispose() { lock (_pending) _pending.Clear(); }
    }

    /// <summary>The base of the chart controls: it holds the drawing proxy and may paint its own background.</summary>
    public class DVBaseControl : Control
    {
        public DVBaseControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        internal GDIComponentProxy Proxy { get; set; }

        internal virtual bool DrawsItsOwnBackground => false;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!DrawsItsOwnBackground) base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Proxy != null && Proxy.HasPendingActions) Proxy.DoActions();
        }
    }
}
