/*
 * Defers the removal of child controls until the next paint. A control that is removed and then
 * added back before that paint stays in the panel instead of being taken out and put back.
 * RemoveContent and RemoveContentAtIndex only mark controls. AddContent unmarks a marked control
 * and refreshes the DVBaseControl instances in its tree, or adds an unmarked one. OnPaint removes
 * every marked control that is still a child, then clears all marks before the base paint runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// FlowLayoutPanel for proper context switching between DV control instances
    /// </summary>
    internal class CustomCompositeContentPanel : FlowLayoutPanel
    {
        /// <summary>
        /// Holds controls marked for removal that are still in Controls until OnPaint. Because it
        /// is a set, marking the same control twice keeps a single entry.
        /// </summary>
        HashSet<Control> contentsToRemove;
        bool inPaint = false;

        internal CustomCompositeContentPanel()
        {
            this.contentsToRemove = new HashSet<Control>();
        }

        internal void AddContent(Control content)
        {
            // A marked control is still a child, so it is unmarked and redrawn rather than added a
            // second time.
            if (this.contentsToRemove.Contains(content))
            {
                this.RefreshDVControls(content);
                this.contentsToRemove.Remove(content);
            }
            else // add new content to the panel
            {
                this.Controls.Add(content);
            }
        }

        /// <summary>
        /// Walks the whole subtree depth-first and refreshes the given control and each descendant
        /// that is a DVBaseControl.
        /// </summary>
        private void RefreshDVControls(Control content)
        {
            if (content is DVBaseControl)
            {
                content.Refresh();
            }

            foreach (Control c in content.Controls)
            {
                this.RefreshDVControls(c);
            }
        }

        internal void RemoveContent(Control content)
        {
            this.contentsToRemove.Add(content);
        }

        internal void InsertConent(Control content, int index)
        {
            this.AddContent(content); // reuse instance if possible
            // Works after either branch of AddContent, since the control is a child by this point.
            this.Controls.SetChildIndex(content, index);
        }

        internal void RemoveContentAtIndex(int index)
        {
            // Only marks the control, so index is read against the current children, which still
            // include controls marked earlier.
            this.contentsToRemove.Add(this.Controls[index]);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Removing children while painting can cause another paint; this flag makes such a
            // nested call return without painting.
            if (inPaint)
                return;
            inPaint = true;
            try
            {
                // ToArray is ambiguous with the HashSet extension method, so cast to IEnumerable first.
                IEnumerable<Control> enumerable = this.contentsToRemove;

                // Iterates over a copy, and the Contains check skips marked controls that are no
                // longer children.
                foreach (Control c in enumerable.ToArray())
                {
                    if (this.Controls.Contains(c))
                    {
                        this.Controls.Remove(c);
                    }
                }
            }
            finally
            {
                // Runs in finally so the marks and the flag reset even if a removal throws, though
                // the exception still skips base.OnPaint.
                this.contentsToRemove.Clear();
                inPaint = false;
            }
            base.OnPaint(e);
        }
    }
}
