/*
 * Pairs a local data provider with the provider type it was cached under and a flag marking
 * whether it is currently taken.
 */
using Infragistics.Win.DataVisualization.DataSource;
using Infragistics.Controls.Charts.Util;

namespace Infragistics.Controls.Charts.DataAdapters.Implementation
{
	internal class DataSeriesAdapterCachedProvider
	{
		public DataSeriesAdapterCachedProviderType ProviderType { get; set; }
		public IDataSourceLocalDataProvider Provider { get; set; }
		public bool InUse { get; set; }
	}
}
