/*
 * Lays out children in rows from left to right, starting a new row when the next child would pass
 * the available width, and shifts each row left, centre or right as HorizontalContentAlignment
 * says. MeasureOverride and ArrangeOverride run the same row-breaking walk over the children's
 * desired sizes. ArrangeOverride hands each finished row to ArrangeLine as an index range. A child
 * wider than the whole width gets a row of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Controls;

/// <summary>
/// Defines a panel that positions child elements in sequential position from left to right,
/// breaking content to the next row at the edge of the containing box. In addition,
/// child elements are horizontally aligned within each line.
/// </summary>
public class AlignableWrapPanel : Panel
{
    /// <summary>Identifies the <see cref="HorizontalContentAlignment"/> dependency property.</summary>
    public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(AlignableWrapPanel), new FrameworkPropertyMetadata(HorizontalAlignment.Left, FrameworkPropertyMetadataOptions.AffectsArrange));

    /// <summary>
    /// Gets or sets a value that indicates how a child element is horizontally positioned within a stack panel.
    /// </summary>
    /// <returns>
    /// A bit field value that indicates how content is horizontally aligned within parent.
    /// </returns>
    public HorizontalAlignment HorizontalContentAlignment
    {
        get
        {
            return (HorizontalAlignment) GetValue(HorizontalContentAlignmentProperty);
        }
        set
        {
            SetValue(HorizontalContentAlignmentProperty, value);
        }
    }

    /// <summary>
    /// size1 is the row being filled and size2 the total of closed rows: the widest row's width and
    /// the sum of row heights. Example with width 100 and children 40x10, 40x20, 40x15: the first
    /// two share an 80x20 row, the third wraps, giving 80x35.
    /// </summary>
    protected override Size MeasureOverride(Size constraint)
    {
        Size size1 = new Size();
        Size size2 = new Size();
        foreach (UIElement internalChild in InternalChildren)
        {
            // Each child is measured against the full constraint, not the space left in the row.
            internalChild.Measure(constraint);
            Size desiredSize = internalChild.DesiredSize;
            if (size1.Width + desiredSize.Width > constraint.Width)
            {
                size2.Width = Math.Max(size1.Width, size2.Width);
                size2.Height += size1.Height;
                size1 = desiredSize;
                // An oversized child closes at once as a one-child row and the row resets, so the
                // next child starts fresh.
                if (desiredSize.Width > constraint.Width)
                {
                    size2.Width = Math.Max(desiredSize.Width, size2.Width);
                    size2.Height += desiredSize.Height;
                    size1 = new Size();
                }
            }
            else
            {
                size1.Width += desiredSize.Width;
                size1.Height = Math.Max(desiredSize.Height, size1.Height);
            }
        }
        // The open row is never closed inside the loop, so it is added here; with no children this
        // adds zero.
        size2.Width = Math.Max(size1.Width, size2.Width);
        size2.Height += size1.Height;
        return size2;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        int start = 0;
        Size lineSize = new Size();
        double y = 0.0;
        for (int index = 0; index < InternalChildren.Count; ++index)
        {
            Size desiredSize = this.InternalChildren[index].DesiredSize;
            // start is the first child index of the open row; this break test repeats
            // MeasureOverride's.
            if (lineSize.Width + desiredSize.Width > arrangeBounds.Width)
            {
                this.ArrangeLine(y, lineSize, arrangeBounds.Width, start, index);
                y += lineSize.Height;
                lineSize = desiredSize;
                if (desiredSize.Width > arrangeBounds.Width)
                {
                    this.ArrangeLine(y, desiredSize, arrangeBounds.Width, index, index + 1);
                    y += desiredSize.Height;
                    lineSize = new Size();
                    start = index + 1;
                }
                else
                {
                    start = index;
                }
            }
            else
            {
                lineSize.Width += desiredSize.Width;
                lineSize.Height = Math.Max(desiredSize.Height, lineSize.Height);
            }
        }
        // start equals the count when there are no children or the last child was oversized and
        // already arranged alone.
        if (start < InternalChildren.Count)
            this.ArrangeLine(y, lineSize, arrangeBounds.Width, start, InternalChildren.Count);
        return arrangeBounds;
    }

    private void ArrangeLine(double y, Size lineSize, double boundsWidth, int start, int end)
    {
        double x = 0.0;
        switch (HorizontalContentAlignment)
        {
            case HorizontalAlignment.Center:
                // Example: bounds 100 and row width 80 give x = 10. A row wider than the bounds
                // gets a negative x here and under Right; Left and Stretch keep x at 0.
                x = (boundsWidth - lineSize.Width) / 2.0;
                break;
            case HorizontalAlignment.Right:
                x = boundsWidth - lineSize.Width;
                break;
        }
        for (int index = start; index < end; ++index)
        {
            UIElement internalChild = this.InternalChildren[index];
            // Each child gets the row's full height and its own desired width, placed side by
            // side.
            internalChild.Arrange(new Rect(x, y, internalChild.DesiredSize.Width, lineSize.Height));
            x += internalChild.DesiredSize.Width;
        }
    }
}
