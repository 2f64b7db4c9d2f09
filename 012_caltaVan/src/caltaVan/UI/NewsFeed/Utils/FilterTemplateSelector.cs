/*
 * Chooses a WPF data template by the item's runtime type: long and decimal FilterViewModel items
 * get MinMax, bool and string FilterViewModelSelector items get Selection, and all others go to
 * the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Utils;

public class FilterTemplateSelector : DataTemplateSelector
{
	public DataTemplate? MinMax { get; set; }
	public DataTemplate? Selection { get; set; }

	public override DataTemplate? SelectTemplate(object item, DependencyObject container)
	{
		return item switch
		{
			FilterViewModel<long> => MinMax,
			FilterViewModel<decimal> => MinMax,
			FilterViewModelSelector<bool> => Selection,
			FilterViewModelSelector<string> => Selection,
			_ => base.SelectTemplate(item, container)
		};
	}
}
