/*
 * Tests the symbol logo service against a local HTTP server that serves the SVG only for the MSFT
 * logo path and answers 404 to anything else. Every service a test makes shares one temporary
 * user-files folder, so a second service, with an empty memory, can only find a logo in the files
 * the first one wrote. The server records each request it gets, which lets a test check what was
 * fetched and that nothing more was. Dispose stops the server and deletes the folder.
 */
using System.Reactive.Linq;
using Apizr;
using caltaVan.Services;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.RESTApis.Logos;
using RalvoLio.DataClient.Subscriptions;

namespace DalmeTix.Tests.caltaVanConnect;

// The symbol logo service against a logo server of the test's own: fetch, file cache, stale files.
[Collection(nameof(ConnectTestSettings))]
public class SymbolLogoTests : IDisposable
{
    private const string Svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 4 4\"><rect width=\"4\" height=\"4\"/></svg>";
    private readonly TempUserFiles _environment = new();
    private DirectoryInfo _userFiles => _environment.AppUserFilesLocation;
    private readonly LocalHttpServer _server;
    private readonly IApizrManager<IRalvoLioApiLogosExternal> _logosApi;

    public SymbolLogoTests()
    {
        // Only the path is compared, since AbsolutePath leaves out the query, so any logo type
        // asked for MSFT gets the same SVG.
        _server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath == "/api/logos/MSFT" ? (200, Svg) : (404, ""));
        // The logos URL is set before the data client services are built below.
        ConnectTestSettings.Set("LogosUrl", _server.Url);
        _logosApi = new ServiceCollection()
            .ConfigureDataClientServices(_ => new SubscriptionManager("tests", "1.0"))
            .BuildServiceProvider()
            .GetRequiredService<IApizrManager<IRalvoLioApiLogosExternal>>();
    }

    /// <summary>
    /// Each call makes a new file cache over the same folder with default cache options, and the
    /// out parameter lets a test write into that cache directly.
    /// </summary>
    private SymbolLogoService NewService(out FileLogoCacheService files)
    {
        files = new FileLogoCacheService(_environment);
        return new SymbolLogoService(_logosApi, files, Microsoft.Extensions.Options.Options.Create(new SymbolLogoCacheOptions()));
    }

    [Fact]
    public async Task A_vector_logo_is_fetched_once_and_then_served_from_the_file_cache()
    {
        var logo = await NewService(out _).ObserveLogo("MSFT", LogoType.MarkVectorDark).SingleAsync();
        Assert.Equal(("MSFT", Svg), (logo.Symbol, logo.SvgString));
        // The request carries the logo type in its query.
        Assert.Equal("/api/logos/MSFT?type=MarkVectorDark", _server.Requests.Take().PathAndQuery);

        // A new service has an empty memory: the logo comes from the file the first one wrote.
        var again = await NewService(out _).GetLogoAsync("MSFT", LogoType.MarkVectorDark);
        Assert.Equal(Svg, again!.SvgString);
        Assert.Empty(_server.Requests);

        // The server answers 404 for NONE, so the sequence completes without a single logo.
        Assert.Empty(await NewService(out _).ObserveLogo("NONE", LogoType.MarkVectorDark).ToList());
    }

    [Fact]
    public async Task A_stale_file_is_shown_once_when_the_server_has_no_logo()
    {
        var service = NewService(out var files);
        // The key is the cache name, the symbol and the logo type as an integer, so the file
        // written here is the one the service looks for.
        var key = $"{SymbolLogoCacheOptions.CacheName}:GONE:{(int)LogoType.DarkWhiteBg}";
        await files.SetAsync(key, new CachedSymbolLogo("GONE", LogoType.DarkWhiteBg, "", new byte[] { 1, 2 }));
        // Each logo file is dated an hour older than MaxFileAge, which makes it stale.
        foreach (var file in Directory.GetFiles(Path.Combine(_userFiles.FullName, "Caches", "Logos")))
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow - SymbolLogoCacheOptions.MaxFileAge - TimeSpan.FromHours(1));

        Assert.Equal(new byte[] { 1, 2 }, (await service.GetLogoAsync("GONE", LogoType.DarkWhiteBg))!.ImageBytes);
        // A second service gets null, so the stale file is shown only once.
        Assert.Null(await NewService(out _).GetLogoAsync("GONE", LogoType.DarkWhiteBg));
    }

    public void Dispose()
    {
        _server.Dispose();
        // Deletes the folder and everything in it.
        _userFiles.Delete(true);
    }
}
