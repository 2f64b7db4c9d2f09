/*
 * View-model items for toggling option-chain columns. Each toggle pairs a metric with its header
 * and an observable visibility flag, and a group holds a titled list of toggles.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainColumnToggleItem : ObservableObject
{
	private bool _isVisible;

	public OptionChainColumnToggleItem(OptionChainColumnMetric metric, string header)
	{
		Metric = metric;
		Header = header;
	}

	public OptionChainColumnMetric Metric { get; }
	public string Header { get; }

	public bool IsVisible
	{
		get => _isVisible;
		// SetProperty raises PropertyChanged only when the value actually changes.
		set => SetProperty(ref _isVisible, value);
	}
}

public sealed class OptionChainColumnToggleGroup
{
	public OptionChainColumnToggleGroup(string title, IReadOnlyList<OptionChainColumnToggleItem> columns)
	{
		Title = title;
		Columns = columns;
	}

	public string Title { get; }
	public IReadOnlyList<OptionChainColumnToggleItem> Columns { get; }
}
