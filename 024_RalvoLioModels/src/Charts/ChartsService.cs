using System.Net;
using BaseUtils;
using BaseUtils.Interfaces;
using BaseUtils.RestHelpers;

namespace RalvoLio.Models.Charts;
using Logging = BaseUtils.Logging;

/// <summary>
/// Loads chart bars of a symbol from the chart service (setting ChartsUrl).
/// </summary>
public class ChartsService
{
    private const string ChartDataApi = "api/charts/bars/";
    private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// intervalMilliseconds is the bar length (0 for daily bars); barsToLoad how many of the
    /// latest bars to send. The bars come oldest first. Never throws: a refused token gives
    /// Unauthorized, any other failure Error, each with no bars.
    /// </summary>
    public async Task<(ChartRequestStatus status, List<IChartBar> bars)> GetChartData(string jwt, string symbol, int intervalMilliseconds, int barsToLoad)
    {
        try
        {
            var parameters = new List<(string Key, object Value)>
            {
                ("interval", intervalMilliseconds),
                ("bars", barsToLoad),
            };
            var response = await RestHelper.GetAsync<List<ChartDataBar>>(
                new RestOptions(ConfigUtils.GetConfigString("ChartsUrl"), new RestOptionsParameters(RequestTimeout, false)),
                ChartDataApi + Uri.EscapeDataString(symbol ?? string.Empty), parameters, authToken: jwt).ConfigureAwait(false);

            if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
                return (ChartRequestStatus.Unauthorized, new List<IChartBar>());

            if (!response.IsSuccessful || response.Result == null)
                return (ChartRequestStatus.Error, new List<IChartBar>());

            return (ChartRequestStatus.Success, response.Result.OrderBy(bar => bar.DateTime).Cast<IChartBar>().ToList());
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
            return (ChartRequestStatus.Error, new List<IChartBar>());
        }
    }

    private sealed class ChartDataBar : IChartBar
    {
        public DateTime DateTime { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public uint Volume { get; set; }
    }
}
