/*
 * Selects the day-header template for header rows and the story template for story rows; any other
 * item falls back to the base DataTemplateSelector.
 */
using System.Windows;
using System.Windows.Controls;

using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Utils;

public class NewsFeedStoryRowTemplateSelector : DataTemplateSelector
{
    public DataTemplate DayHeader { get; set; }
    public DataTemplate Story { get; set; }
    public override DataTemplate SelectTemplate(object item, DependencyObject container) => item switch
    {
        NewsFeedDayHeaderViewModel => DayHeader,
        NewsFeedStoryViewModel => Story,
        _ => base.SelectTemplate(item, container)
    };
}
