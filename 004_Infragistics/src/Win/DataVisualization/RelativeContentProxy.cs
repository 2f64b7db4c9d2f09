/*
 * Groups child content items inside one WinForms Panel, which serves as this item's native
 * content. Each add, insert or remove updates both the panel's Controls and the Content list, so
 * the two stay in the same order and a single index refers to the same child in each. Only
 * absolute positioning moves the panel. Relative positioning and destroy do nothing, and the
 * reported desired size is always zero.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Portable;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// Container for other content instances
    /// </summary>
    internal class RelativeContentProxy : CompositeCustomContent
    {
        private Panel Panel { get; set; }
        /// <summary>
        /// Parallel to Panel.Controls: the entry at an index is the wrapper whose NativeContent is
        /// the control at that index.
        /// </summary>
        private List<BaseCustomContent> Content { get; set; }

        public RelativeContentProxy()
        {
            this.Panel = new Panel();
            this.Content = new List<BaseCustomContent>();
        }

        protected override void AddChildContentCore(BaseCustomContent content)
        {
            // The child's NativeContent must be a Control, or this cast throws before either
            // collection changes.
            this.Panel.Controls.Add((Control)content.NativeContent);
            this.Content.Add(content);
        }

        protected override void RemoveChildContentCore(BaseCustomContent content)
        {
            this.Panel.Controls.Remove((Control)content.NativeContent);
            this.Content.Remove(content);
        }

        protected override void RemoveChildContentAtIndexCore(int index)
        {
            // The index must be valid in both collections; if RemoveAt throws on the panel, the
            // list is left unchanged.
            this.Panel.Controls.RemoveAt(index);
            this.Content.RemoveAt(index);
        }

        protected override void InsertChildContentAtIndexCore(BaseCustomContent content, int index)
        {
            this.Panel.Controls.Add((Control)content.NativeContent);
            // Add appends at the end, so SetChildIndex then moves the control to the requested
            // position to match the list insert below.
            this.Panel.Controls.SetChildIndex((Control)content.NativeContent, index);
            this.Content.Insert(index, content);
        }

        protected override BaseCustomContent GetChildContentAtIndexCore(int index)
        {
            return this.Content[index];
        }

        protected override int GetChildContentCountCore()
        {
            return this.Content.Count;
        }

        public override object NativeContent
        {
            get
            {
                return this.Panel;
            }
        }

        /// <summary>
        /// Relative offsets are ignored; only UpdatePositionCore moves the panel.
        /// </summary>
        protected override void UpdateRelativePositionCore(double x, double y) { }

        protected override void UpdatePositionCore(double x, double y)
        {
            // Truncates toward zero, so (12.7, 3.2) becomes Location (12, 3).
            this.Panel.Location = new System.Drawing.Point((int)x, (int)y);
        }

        protected override void EnsureShownCore()
        {
            this.Panel.Show();
        }

        protected override void EnsureHiddenCore()
        {
            this.Panel.Hide();
        }

        protected override void DestroyCore()
        {
        }

        public override Infragistics.Portable.Size GetDesiredSize()
        {
            // Reports zero whatever the children need, so callers cannot size the panel from this.
            return new Infragistics.Portable.Size(0, 0);
        }
    }
}
