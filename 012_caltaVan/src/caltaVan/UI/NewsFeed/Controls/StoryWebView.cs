/*
 * A WebView2 control that renders the HTML string in StoryBody inside a generated dark page with
 * an embedded font. Every StoryBody change, and completion of core initialization, starts
 * LoadStoryBodyAsync. That method cancels the previous request, lets one load run at a time
 * through a semaphore, and uses a version counter so only the newest request navigates. All
 * instances share one browser environment whose user data folder is under the roaming application
 * data folder. User clicks on http or https links are cancelled in the view and opened through the
 * shell.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Drawing = System.Drawing;
using IO = System.IO;
using Text = System.Text;
using Interlocked = System.Threading.Interlocked;
using SemaphoreSlim = System.Threading.SemaphoreSlim;
using CancellationTokenSource = System.Threading.CancellationTokenSource;
using CancellationToken = System.Threading.CancellationToken;
using ApplicationData = System.Environment.SpecialFolder;

// ReSharper disable InconsistentNaming

namespace caltaVan.UI.NewsFeed.Controls;

public class StoryWebView: WebView2
{
    // Static font data
    private const string BaselGroteskBookFontFamily = "Basel Grotesk";

    private const string BaselGroteskBookFontResource = "pack://application:,,,/Trader.Common;component/Themes/Fonts/Basel-Grotesk-Book/Basel-Grotesk-Book.otf";


    /// <summary>
    /// Built once when the type initializes and inlined into every generated page, so the font
    /// ships inside the HTML string and is never fetched.
    /// </summary>
    private static readonly string BaselGroteskBookFontDataUri = LoadFontDataUri(BaselGroteskBookFontResource);
    private static string CacheFolderPath => IO.Path.Combine(Environment.GetFolderPath(ApplicationData.ApplicationData), "RalvoLio\\NewsFeed");

    /// <summary>
    /// Created on the first load and shared by every instance; the Lazy holds the Task, so
    /// concurrent first loads await the same creation.
    /// </summary>
    private static readonly Lazy<Task<CoreWebView2Environment>> CoreWebViewEnvironment = new(() => CoreWebView2Environment.CreateAsync(userDataFolder: CacheFolderPath));

    public static readonly DependencyProperty StoryBodyProperty = DependencyProperty.Register(nameof(StoryBody), typeof(string), typeof(StoryWebView), new PropertyMetadata(string.Empty, OnStoryBodyChanged));

    /// <summary>
    /// Incremented for each load request; a load navigates only if its number is still the latest.
    /// </summary>
    private int _loadVersion;
    private bool _settingsConfigured;
    /// <summary>
    /// Token source of the newest pending load, swapped atomically so each new request can cancel
    /// the one before it.
    /// </summary>
    private CancellationTokenSource? _loadCts;

    public string StoryBody
    {
        get => (string)GetValue(StoryBodyProperty);
        set => SetValue(StoryBodyProperty, value);
    }

    /// <summary>
    /// Admits one load at a time, so core initialization and navigation from different requests
    /// never overlap.
    /// </summary>
    private readonly SemaphoreSlim _loadGate = new(1, 1);

    public StoryWebView()
    {
        DefaultBackgroundColor = Drawing.Color.Transparent;
        NavigationStarting += OnNavigationStarting;
        // Also re-runs the load after initialization. The first load's own EnsureCoreWebView2Async
        // raises this event, so a request numbered 2 starts, and load 1 then sees the version
        // mismatch and returns, leaving load 2 to navigate.
        CoreWebView2InitializationCompleted += (_, _) => LoadStoryBodyAsync();
    }

    #region Dependency Properties
    #region StoryBody

    private static void OnStoryBodyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is StoryWebView {} view)
            view.LoadStoryBodyAsync();
    }


    #endregion
    #endregion


    /**********************************************\
    |                Private Methods               |
    \**********************************************/

    private async Task LoadStoryBodyAsync()
    {
        // A null body becomes empty, so BuildHtmlDocument always receives a string.
        var body = StoryBody ?? string.Empty;
        var version = Interlocked.Increment(ref _loadVersion);

        var cts = new CancellationTokenSource();
        var previousCts = Interlocked.Exchange(ref _loadCts, cts);

        try
        {
            // Cancelling wakes an older load that is still waiting on the gate, and that load then
            // exits early.
            previousCts?.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // Ignore if it got disposed between exchange and cancel.
        }

        var token = cts.Token;

        try
        {
            // Wait for GATE.
            await _loadGate.WaitAsync(token).ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            // Clean up early canceled attempts.
            cts.Dispose();
            // Returns without Release because the gate was never acquired.
            return;
        }

        try
        {
            // If this load is stale, do nothing.
            if (version != _loadVersion || token.IsCancellationRequested)
                return;

            var environment = await CoreWebViewEnvironment.Value.ConfigureAwait(true);

            // Ensure CoreWebView2 exists before navigation.
            await EnsureCoreWebView2Async(environment).ConfigureAwait(true);

            // Check again in case the layout flipped while initializing.
            if (version != _loadVersion || token.IsCancellationRequested || CoreWebView2 == null)
                return;

            // Settings are applied once per instance, before the first navigation.
            ConfigureCoreWebView2Once();

            // NOT SAFE TO USE string.Format due to possible invalid format/args...
            CoreWebView2.NavigateToString(BuildHtmlDocument(body));
        }
        catch (OperationCanceledException)
        {
            // Ignore
        }
        catch (ObjectDisposedException)
        {
            // Ignore expected race in scroll/render scenarios
        }
        catch (InvalidOperationException)
        {
            // Ignore race in fast scroll/render scenarios
        }
        catch (ArgumentException)
        {
            // Ignore shutdown
        }
        catch (Exception e)
        {
            this.Logger().LogError(e, "Failed to load News Story to WebView2.");
        }
        finally
        {
            // Reached only after the gate was acquired. CompareExchange clears _loadCts only if it
            // still holds this load's source, so a newer request's source is kept.
            _loadGate.Release();
            Interlocked.CompareExchange(ref _loadCts, null, cts);
            cts.Dispose();
        }
    }

    private void ConfigureCoreWebView2Once()
    {
        if (_settingsConfigured || CoreWebView2 == null)
            return;

        // The rendered story runs no script and cannot exchange web messages, and the browser's
        // own shortcuts, context menu and status bar are turned off.
        CoreWebView2.Settings.IsScriptEnabled = false;
        CoreWebView2.Settings.IsWebMessageEnabled = false;
        CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
        CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        CoreWebView2.Settings.IsStatusBarEnabled = false;

        _settingsConfigured = true;
    }


    /// <summary>
    /// The $$ raw string keeps single braces in the CSS literal; only double-brace holes are
    /// interpolated. The body is inserted as HTML, altered only by EscapeBody.
    /// </summary>
    private static string BuildHtmlDocument(string body)
    {
        return $$"""
                <!DOCTYPE html>
                <html>
                <head>
                    <meta charset="utf-8"/>
                    <meta name="viewport" content="width=device-width, initial-scale=1.0"/>
                    <meta name="color-scheme" content="dark"/>
                    <style>
                        @font-face {
                            font-family: "{{BaselGroteskBookFontFamily}}";
                            src: url("{{BaselGroteskBookFontDataUri}}") format("opentype");
                            font-weight: 400;
                            font-style: normal;
                        }

                        html, body {
                            margin: 0;
                            padding: 0;
                            background: #2c2c2c;
                            color: #e7eaef;
                            font-family: "{{BaselGroteskBookFontFamily}}", "Segoe UI", sans-serif;
                            font-size: 14px;
                            line-height: 1.42;
                        }
                        
                        body {
                           margin: 0 8px;
                        }

                        img {
                            max-width: 100%;
                            height: auto;
                        }

                        a[href] {
                            color: #42c482;
                            text-decoration: none;
                            font-weight: 600;
                        }
                    </style>
                </head>
                <body>
                {{EscapeBody(body)}}
                </body>
                </html>
                """;
    }

    private static string LoadFontDataUri(string resourceUri)
    {
        // If the font resource is missing the data URI is empty and the page falls back to Segoe
        // UI or sans-serif (a missing part of this assembly throws rather than answering null).
        System.Windows.Resources.StreamResourceInfo info;
        try
        {
            info = System.Windows.Application.GetResourceStream(new Uri(resourceUri, UriKind.Absolute));
        }
        catch (IO.IOException)
        {
            return string.Empty;
        }
        if (info?.Stream == null)
            return string.Empty;

        using var stream = info.Stream;
        using var ms = new IO.MemoryStream();
        stream.CopyTo(ms);

        // Produces a base64 data URI with the OTF media type for the @font-face src.
        return "data:font/otf;base64," + Convert.ToBase64String(ms.ToArray());
    }

    private static string EscapeBody(string body)
    {
        // Unfortunate necessity...
        return body.Replace("target=\"_blank\"", string.Empty);
    }

    private static void OnNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // NavigateToString navigations are not user initiated, so the story itself loads normally;
        // only link clicks are intercepted.
        if (!e.IsUserInitiated)
            return;

        if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out var uri))
            return;

        // User navigations to other schemes are left to proceed inside the view.
        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            return;

        e.Cancel = true;

        try
        {
            // Opens the link in the system's default handler; any failure is swallowed, so the
            // click simply does nothing.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
        }
        catch
        {

        }
    }
}
