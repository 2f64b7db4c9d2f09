/*
 * Stores symbol logos as small binary files under the user files folder, one file per key, named
 * by the SHA-256 hex of the key. SetAsync serializes a logo to a temporary file and moves it into
 * place. GetAsync reads the file back and reports whether it is older than the configured maximum
 * age; a stale logo is still returned, but its file is deleted on that read. A loop started in the
 * constructor deletes stale files every 24 to 48 hours until DisposeAsync cancels it.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using caltaVan.Core;
using RalvoLio.DataClient.RESTApis.Logos;

namespace caltaVan.Services;

public sealed record CachedSymbolLogo(
    string Symbol,
    LogoType Type,
    string SvgString,
    byte[] ImageBytes);

public sealed class FileLogoCacheService : IAsyncDisposable
{
    private static readonly TimeSpan CleanupMinInterval = TimeSpan.FromHours(24);
    private static readonly TimeSpan CleanupMaxInterval = TimeSpan.FromHours(48);

    private readonly string _directory;
    private readonly CancellationTokenSource _cleanupCts;
    private readonly Task _cleanupLoop;

    public FileLogoCacheService(IEnvironmentProvider environmentProvider)
    {
        _directory = Path.Combine(environmentProvider.AppUserFilesLocation.FullName, "Caches", "Logos");
        Directory.CreateDirectory(_directory);

        _cleanupCts = new CancellationTokenSource();
        // The loop starts here and runs until DisposeAsync cancels the token; the task is kept so
        // disposal can wait on it.
        _cleanupLoop = RunCleanupLoop(_cleanupCts.Token);
    }

    public async Task<(CachedSymbolLogo? Logo, bool IsStale)> GetAsync(
        string key,
        CancellationToken cancellationToken = default)
    {
        var file = FilePath(key);
        if (!File.Exists(file)) return (null, false);

        // Any read or parse error, including a file removed between the check and the read, is
        // reported as a miss rather than thrown.
        try
        {
            var bytes = await File.ReadAllBytesAsync(file, cancellationToken).ConfigureAwait(false);
            var logo = Deserialize(bytes);
            if (logo is null) return (null, false);

            // Staleness comes from the file's last write time, so the caller gets the old logo
            // with IsStale true and must call SetAsync to store a fresh one.
            var isStale = IsStale(file);
            if (isStale) DeleteFile(file);

            return (logo, isStale);
        }
        catch
        {
            return (null, false);
        }
    }

    public async Task SetAsync(
        string key,
        CachedSymbolLogo logo,
        CancellationToken cancellationToken = default)
    {
        var file = FilePath(key);
        // Writing to a side file first means a reader sees either the old file or the complete new
        // one.
        var temp = file + ".tmp";
        var bytes = Serialize(logo);

        await File.WriteAllBytesAsync(temp, bytes, cancellationToken).ConfigureAwait(false);

        try
        {
            File.Move(temp, file, overwrite: true);
        }
        catch
        {
            // The temp file is removed if the move fails, and the original exception is rethrown.
            try { DeleteFile(temp); }
            catch { }
            throw;
        }
    }

    public Task DeleteAsync(string key, CancellationToken cancellationToken = default)
    {
        DeleteFile(FilePath(key));
        return Task.CompletedTask;
    }

    private string FilePath(string key)
    {
        // Hashing gives a fixed-length name of hex digits only, whatever characters the key holds.
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
        return Path.Combine(_directory, hash + ".bin");
    }

    private async Task RunCleanupLoop(CancellationToken cancellationToken)
    {
        try
        {
            while (true)
            {
                await Task.Delay(RandomCleanupInterval(), cancellationToken).ConfigureAwait(false);
                Cleanup();
            }
        }
        catch (OperationCanceledException) { }
        catch { }
    }

    /// <summary>
    /// Adds a random fraction of the 24-hour gap to the minimum: NextDouble 0.5 gives 24h + 12h =
    /// 36h.
    /// </summary>
    private static TimeSpan RandomCleanupInterval()
    {
        var range = CleanupMaxInterval.Ticks - CleanupMinInterval.Ticks;
        var offset = (long)(Random.Shared.NextDouble() * range);
        return TimeSpan.FromTicks(CleanupMinInterval.Ticks + offset);
    }

    private void Cleanup()
    {
        // Only .bin files are checked, so a leftover .tmp file is not removed here.
        foreach (var file in Directory.EnumerateFiles(_directory, "*.bin"))
        {
            try
            {
                if (IsStale(file)) DeleteFile(file);
            }
            catch { }
        }
    }

    private static bool IsStale(string file)
    {
        var lastWrite = File.GetLastWriteTimeUtc(file);
        return lastWrite < DateTime.UtcNow - SymbolLogoCacheOptions.MaxFileAge;
    }

    private static void DeleteFile(string file)
    {
        if (File.Exists(file)) File.Delete(file);
    }

    private static byte[] Serialize(CachedSymbolLogo logo)
    {
        using var ms = new MemoryStream();
        using var bw = new BinaryWriter(ms, Encoding.UTF8, leaveOpen: true);

        // Layout: symbol as a length-prefixed UTF-8 string, type as a 4-byte int, SVG as a string,
        // then a 4-byte image length and the bytes; Deserialize reads in this same order.
        bw.Write(logo.Symbol ?? string.Empty);
        bw.Write((int)logo.Type);
        bw.Write(logo.SvgString ?? string.Empty);

        var bytes = logo.ImageBytes ?? Array.Empty<byte>();
        bw.Write(bytes.Length);
        bw.Write(bytes);

        return ms.ToArray();
    }

    private static CachedSymbolLogo? Deserialize(byte[] data)
    {
        try
        {
            using var ms = new MemoryStream(data);
            using var br = new BinaryReader(ms, Encoding.UTF8);

            var symbol = br.ReadString();
            var type = (LogoType)br.ReadInt32();
            var svg = br.ReadString();
            var length = br.ReadInt32();
            // A zero length yields null ImageBytes, so an empty array comes back as null.
            var imageBytes = length > 0 ? br.ReadBytes(length) : null;

            return new CachedSymbolLogo(symbol, type, svg, imageBytes);
        }
        catch
        {
            return null;
        }
    }

    public ValueTask DisposeAsync()
    {
        _cleanupCts.Cancel();
        // Waits up to two seconds for the loop to see cancellation before the token source is
        // disposed.
        try { _cleanupLoop.Wait(TimeSpan.FromSeconds(2)); }
        catch { }
        _cleanupCts.Dispose();
        return ValueTask.CompletedTask;
    }
}
