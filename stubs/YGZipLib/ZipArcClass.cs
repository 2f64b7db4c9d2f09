// Stand-in for YGZipLib (zip archive writer): ZipArcClass writes a zip file of added files and
// byte arrays, through System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace YGZipLib
{
    public class ZipArcClass : IDisposable
    {
        private readonly FileStream _file;
        private ZipArchive _archive;

        public ZipArcClass(string zipPath)
        {
            _file = new FileStream(zipPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            _archive = new ZipArchive(_file, ZipArchiveMode.Create, leaveOpen: true);
        }

        /// <summary>
        /// Adds the file under its own name. The file may be open for writing elsewhere; one that
        /// cannot be opened adds no entry.
        /// </summary>
        public async Task AddFilePathAsync(string path)
        {
            using var source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            var entry = Archive().CreateEntry(Path.GetFileName(path), CompressionLevel.Optimal);
            entry.LastWriteTime = File.GetLastWriteTime(path);
            using var target = entry.Open();
            await source.CopyToAsync(target).ConfigureAwait(false);
        }

        public async Task AddFileBytesAsync(string name, byte[] data)
        {
            var entry = Archive().CreateEntry(name, CompressionLevel.Optimal);
            using var target = entry.Open();
            await target.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the archive's directory and closes the file, so it can be read and sent; nothing
        /// can be added afterwards.
        /// </summary>
        public async Task FinishAsync()
        {
            Archive().Dispose();
            _archive = null;
            await _file.DisposeAsync().ConfigureAwait(false);
        }

        private ZipArchive Archive()
        {
            return _archive ?? throw new InvalidOperationException("The archive is finished.");
        }

        public void Dispose()
        {
            _archive?.Dispose();
            _archive = null;
            _file.Dispose();
        }
    }
}
