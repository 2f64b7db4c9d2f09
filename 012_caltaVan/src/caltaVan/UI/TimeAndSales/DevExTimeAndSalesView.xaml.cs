using System.Windows;
using caltaVan.Core.Columns;
using DevExpress.Xpf.Grid;

namespace caltaVan.UI.TimeAndSales;

/// <summary>
/// Interaction logic for DevExTimeAndSalesView.xaml
/// </summary>
public partial class DevExTimeAndSalesView
{
    /// <summary>
    /// Defaults to Auto, so the horizontal scrollbar appears only when the grid's columns overflow
    /// the view's width.
    /// </summary>
    public static readonly DependencyProperty HorizontalScrollbarVisibilityProperty =
        DependencyProperty.Register(nameof(HorizontalScrollbarVisibility), typeof(System.Windows.Controls.ScrollBarVisibility), typeof(DevExTimeAndSalesView), new PropertyMetadata(System.Windows.Controls.ScrollBarVisibility.Auto));

    public DevExTimeAndSalesView()
    {
        InitializeComponent();
        // The layout the user left is taken into the column settings when the view goes away.
        Unloaded += (_, _) => CaptureColumnLayout();
    }

    public System.Windows.Controls.ScrollBarVisibility HorizontalScrollbarVisibility
    {
        get { return (System.Windows.Controls.ScrollBarVisibility)GetValue(HorizontalScrollbarVisibilityProperty); }
        set { SetValue(HorizontalScrollbarVisibilityProperty, value); }
    }

    /// <summary>
    /// Copies each generated grid column's width, position and visibility back into the column
    /// definition it was made from, whose settings keep them.
    /// </summary>
    public void CaptureColumnLayout()
    {
        foreach (GridColumn gridColumn in TimeAndSalesGridControl.Columns)
        {
            if (gridColumn.DataContext is not Column column)
            {
                continue;
            }

            if (gridColumn.ActualWidth > 0)
            {
                column.Width = (int)Math.Round(gridColumn.ActualWidth);
            }

            if (gridColumn.VisibleIndex >= 0)
            {
                column.Index = gridColumn.VisibleIndex;
            }

            column.Visible = gridColumn.Visible;
        }
    }
}
