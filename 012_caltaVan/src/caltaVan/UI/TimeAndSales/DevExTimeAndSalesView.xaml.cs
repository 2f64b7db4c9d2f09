using System.Windows;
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
    }

    public System.Windows.Controls.ScrollBarVisibility HorizontalScrollbarVisibility
    {
        get { return (System.Windows.Controls.ScrollBarVisibility)GetValue(HorizontalScrollbarVisibilityProperty); }
        set { SetValue(HorizontalScrollbarVisibilityProperty, value); }
    }

    /// <summary>
    /// Intentionally empty; callers can invoke it, but no column layout is captured here.
    /// </summary>
    public void CaptureColumnLayout()
    {
    }
}
