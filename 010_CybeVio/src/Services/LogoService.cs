/*
 * Supplies symbol logos for chart drawing without blocking. GetOrStartFetch builds an image from
 * cached bytes, or else starts one background download for the symbol and returns null. The
 * download checks the symbol's format and requests the logo through the Apizr manager. It caches
 * the bytes only when the control builds a non-empty image from them, then invalidates the
 * control's model so a later draw picks the logo up. Symbols that are malformed or answered with
 * 404 are remembered as failed and are not requested again. The in-flight set keeps concurrent
 * callers from starting duplicate downloads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Apizr;
using CybeVio.ChartControl.Renderer;
using CybeVio.Interfaces;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.RESTApis.Logos;

namespace CybeVio.Services
{
    public class LogoService
    {
        private readonly IApizrManager<IRalvoLioApiLogosExternal> _logoService;

        private readonly LogoCacheService _cacheService = new LogoCacheService();

        private readonly object _lock = new object();
        /// <summary>
        /// Symbols with a download running; FetchAsync's finally block removes each entry whatever
        /// the outcome.
        /// </summary>
        private readonly HashSet<string> _inflight = new HashSet<string>();
        /// <summary>
        /// Symbols never fetched again while this service lives; ClearCache empties only the byte
        /// cache, not this set.
        /// </summary>
        private readonly HashSet<string> _failedSymbols = new HashSet<string>();

        public LogoService(IApizrManager<IRalvoLioApiLogosExternal> logoService)
        {
            _logoService = logoService;
        }

        public void ClearCache()
        {
            _cacheService.Clear();
        }

        public IImage? GetOrStartFetch(string symbol, IChartControl control)
        {
            if (string.IsNullOrEmpty(symbol))
                return null;

            if (control == null)
                return null;

            // Cached bytes become a new image on each call; if that image is empty the result is
            // null, and no new fetch starts.
            if (_cacheService.TryGet(symbol, out byte[]? cachedData))
            {
                IImage image1 = control.CreateImage(cachedData);

                if (image1 != null && !image1.IsEmpty)
                    return image1;

                return null;
            }

            lock (_lock)
            {
                if (_failedSymbols.Contains(symbol))
                    return null;

                // HashSet.Add returns false when the symbol is already in flight, so a second
                // caller returns without starting another task.
                if (!_inflight.Add(symbol))
                    return null;
            }

            // The task is not awaited: the caller gets null now and sees the logo on a draw after
            // the model is invalidated.
            Task.Run(() => FetchAsync(symbol, control));

            return null;
        }

        private static bool IsValidSymbol(string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return false;

            // Accepts 1 to 16 characters that start with a letter or digit, followed by letters,
            // digits, dots or hyphens; BRK.B passes while .B fails.
            return Regex.IsMatch(symbol, @"^[A-Za-z0-9][A-Za-z0-9.-]{0,15}$");
        }

        private async Task FetchAsync(string symbol, IChartControl control)
        {
            try
            {
                if (!IsValidSymbol(symbol))
                {
                    lock (_lock)
                        _failedSymbols.Add(symbol);
                    return;
                }

                var logoResponse = await _logoService.ExecuteAsync((options, api) => api.GetLogoByType(symbol, LogoType.DarkWhiteBg, options)).ConfigureAwait(false);

                if (logoResponse.IsSuccess)
                {
                    byte[] imageData = await logoResponse.Result.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

                    IImage image = control.CreateImage(imageData);

                    if (image != null && !image.IsEmpty)
                    {
                        _cacheService.Set(symbol, imageData);
                        control.Model!.Invalidate();
                        return;
                    }
                }

                // A missing response or a 404 marks the symbol failed; other failures are only
                // logged, so a later call can try again.
                if (logoResponse.ApiResponse == null || logoResponse.ApiResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    lock (_lock)
                        _failedSymbols.Add(symbol);
                    return;
                }

                BaseUtils.Logging.LogException((Exception?)logoResponse.Exception, "Failed to fetch logo for symbol:" + symbol);
            }
            finally
            {
                lock (_lock)
                    _inflight.Remove(symbol);
            }
        }
    }
}
