/*
 * Displays a symbol's logo as a WPF Image by asking the logo service for the symbol's SVG,
 * rendering it to a bitmap of the control's size and applying it on the UI thread. A change of
 * Symbol or RefreshTrigger, or the control loading, starts a new request and cancels the previous
 * one. Rendered bitmaps go into a static cache keyed by symbol and size, shared by every instance,
 * so repeated logos are applied at once without a request. The control is hidden while empty or
 * loading, and IsSvgNull reports whether no bitmap is shown.
 */
using caltaVan.Core;
using caltaVan.Core.Utils;
using caltaVan.Services;
using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RalvoLio.DataClient.RESTApis.Logos;

namespace caltaVan.Controls
{
    public class SymbolLogo : Image
    {
        private const LogoType RequestedLogoType = (LogoType)8;

        private readonly ISymbolLogoService _logoService = ServicesUtils.ServiceForView<ISymbolLogoService>();
        /// <summary>
        /// Assigning a new Disposable disposes the previous one, so each new request or unload
        /// cancels the pending one.
        /// </summary>
        private readonly System.Reactive.Disposables.SerialDisposable _subscription = new System.Reactive.Disposables.SerialDisposable();
        private readonly SynchronizationContextScheduler _scheduler;
        /// <summary>
        /// Entries are only added here, never removed, so a rendered size of a symbol is kept for
        /// the life of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, BitmapSource> BitmapCache = new();

        public SymbolLogo()
        {
            // Captures the constructing thread's context so results are applied on that thread;
            // the control must therefore be created where a SynchronizationContext is set.
            _scheduler = new SynchronizationContextScheduler(SynchronizationContext.Current!);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public string Symbol
        {
            get => (string)GetValue(SymbolProperty);
            set => SetValue(SymbolProperty, value);
        }

        public int RefreshTrigger
        {
            get => (int)GetValue(RefreshTriggerProperty);
            set => SetValue(RefreshTriggerProperty, value);
        }

        public bool IsSvgNull
        {
            get => (bool)GetValue(IsSvgNullProperty);
            set => SetValue(IsSvgNullProperty, value);
        }

        public static readonly DependencyProperty SymbolProperty =
            DependencyProperty.Register(nameof(Symbol), typeof(string), typeof(SymbolLogo), new PropertyMetadata(null, OnLogoRequestChanged));

        public static readonly DependencyProperty RefreshTriggerProperty =
            DependencyProperty.Register(nameof(RefreshTrigger), typeof(int), typeof(SymbolLogo), new PropertyMetadata(0, OnLogoRequestChanged));

        public static readonly DependencyProperty IsSvgNullProperty =
            DependencyProperty.Register(nameof(IsSvgNull), typeof(bool), typeof(SymbolLogo), new PropertyMetadata(true));

        private static void OnLogoRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SymbolLogo)d).Subscribe();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Subscribe();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            _subscription.Disposable = null;
            ApplyImage(null);
        }

        private void Subscribe()
        {
            // Requests are only made while loaded; OnLoaded repeats this once the control is in
            // the tree.
            if (!IsLoaded) return;

            _subscription.Disposable = null;

            var symbol = Symbol;
            var height = (int)Height;
            var width = (int)Width;

            // When the set size is not positive, the max size is used if it is a finite positive
            // number; the resulting width and height are both the render size and part of the
            // cache key.
            if (height <= 0 && !double.IsNaN(MaxHeight) && !double.IsInfinity(MaxHeight) && MaxHeight > 0)
                height = (int)MaxHeight;

            if (width <= 0 && !double.IsNaN(MaxWidth) && !double.IsInfinity(MaxWidth) && MaxWidth > 0)
                width = (int)MaxWidth;

            if (string.IsNullOrEmpty(symbol))
            {
                ApplyImage(null);
                return;
            }

            // check cached bitmap synchronously using full request dimensions
            string bitmapKey = BitmapKey(symbol, height, width);
            if (BitmapCache.TryGetValue(bitmapKey, out BitmapSource? cachedBitmap))
            {
                ApplyImage(cachedBitmap);
                return;
            }

            // Stays hidden until the render result or an error arrives through ApplyImage.
            Visibility = Visibility.Hidden;

            var obs = _logoService.ObserveLogo(symbol, RequestedLogoType)
                .Select(logo => logo.SvgString)
                .SelectMany(svg => System.Reactive.Linq.Observable.FromAsync(() => RenderAsync(symbol, svg, width, height)))
                .ObserveOn(_scheduler);

            // Any error in the chain shows no image rather than leaving an earlier one.
            _subscription.Disposable = obs.Subscribe(ApplyImage, _ => ApplyImage(null));
        }

        private static async Task<BitmapSource?> RenderAsync(string symbol, string svg, int width, int height)
        {
            // Empty text, text that looks like PNG data and text that looks like an HTML page are
            // not rendered and give a null bitmap.
            if (string.IsNullOrEmpty(svg) || IsPng(svg) || IsHtml(svg))
                return null;

            // final bitmap cache
            string bitmapKey = BitmapKey(symbol, height, width);
            // Checked again because another control may have rendered the same key since
            // Subscribe's check; TryAdd below keeps whichever bitmap was added first.
            if (BitmapCache.TryGetValue(bitmapKey, out BitmapSource? existingBitmap))
                return existingBitmap;

            // render to final bitmap
            var bitmapSource = await SvgBitmapConverter.SvgToBitmapSourceAsync(svg, width, height).ConfigureAwait(false);

            // cache the final bitmap
            if (bitmapSource is not null)
                BitmapCache.TryAdd(bitmapKey, bitmapSource);

            return bitmapSource;
        }

        private static string BitmapKey(string symbol, int height, int width) => $"{symbol}_{height}_{width}";
        /// <summary>
        /// Compares the characters from index 1 with "PNG", matching the PNG signature whose first
        /// byte is followed by those letters.
        /// </summary>
        private static bool IsPng(string imageSrc) => !string.IsNullOrEmpty(imageSrc) && string.Compare(imageSrc, 1, "PNG", 0, "PNG".Length, StringComparison.OrdinalIgnoreCase) == 0;
        /// <summary>
        /// Compares the characters from index 1 with "!DOCTYPE HTML", matching text that starts
        /// with "&lt;!DOCTYPE HTML" in any case.
        /// </summary>
        private static bool IsHtml(string imageSrc) => string.Compare(imageSrc, 1, "!DOCTYPE HTML", 0, "!DOCTYPE HTML".Length, StringComparison.OrdinalIgnoreCase) == 0;

        private void ApplyImage(BitmapSource? bitmap)
        {
            Source = bitmap;
            IsSvgNull = bitmap == null;
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            Visibility = Source == null ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
