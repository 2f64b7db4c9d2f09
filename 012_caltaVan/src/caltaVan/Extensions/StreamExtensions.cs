/*
 * Copies one stream into another asynchronously through a fixed-size buffer, reporting the running
 * byte total after each write so callers can show progress.
 */
namespace caltaVan.Extensions {
    using System;
    using System.Buffers;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;

    public static class StreamExtensions {
        public static async Task CopyToAsync(this Stream source, Stream destination, int bufferSize,
                IProgress<long>? progress = null, CancellationToken cancellationToken = default) {
            if (source == null) {
                throw new ArgumentNullException(nameof(source));
            }

            if (!source.CanRead) {
                throw new ArgumentException("Has to be readable", nameof(source));
            }

            if (destination == null) {
                throw new ArgumentNullException(nameof(destination));
            }

            if (!destination.CanWrite) {
                throw new ArgumentException("Has to be writable", nameof(destination));
            }

            if (bufferSize < 0) {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            var buffer = new Byte[bufferSize];
            Int64 totalBytesRead = 0;
            Int32 bytesRead;
            // The loop ends only when a read returns 0, the end of the source; short reads are
            // fine because just bytesRead bytes get written.
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) != 0) {
                await destination.WriteAsync(buffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);
                totalBytesRead += bytesRead;
                // Reports the cumulative total, not the chunk size: with an 8192-byte buffer, a
                // 20000-byte source and full reads, reports are 8192, 16384, then 20000.
                progress?.Report(totalBytesRead);
            }
        }
    }
}
