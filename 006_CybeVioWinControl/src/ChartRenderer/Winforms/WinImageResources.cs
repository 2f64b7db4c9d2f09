/*
 * Supplies marker bitmaps to the GDI+ canvas from two caches that share one lock and keep their
 * bitmaps for as long as the instance lives. Get(image) finds an embedded PNG by the end of its
 * resource name and caches the result once, a miss included. Get(image, scale) caches per asset
 * and scale: the long and short arrows are always drawn, and any other marker without an embedded
 * file falls back to an anti-aliased triangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.WinControl.ChartRenderer.Winforms
{
    /// <summary>
    /// Marker bitmaps for the GDI+ canvas, per asset and per asset and scale, kept as long as this
    /// instance: the embedded PNG where the assembly has one, else a drawn triangle, as the Skia
    /// canvas does.
    /// </summary>
    public class WinImageResources
    {
        /// <summary>
        /// Unscaled results per asset. A missing resource is stored too, as a null bitmap with an
        /// empty rectangle, so the manifest is scanned only once per asset.
        /// </summary>
        private readonly Dictionary<ChartImageAsset, (Bitmap Bitmap, ChartRectangle Rect)> _dictionary = new();
        /// <summary>
        /// Keyed by asset and the scale actually used, after a non-positive scale has been replaced
        /// by 1.
        /// </summary>
        private readonly Dictionary<(ChartImageAsset Asset, float Scale), (Bitmap Bitmap, ChartRectangle Rect)> _scaled = new();
        private readonly object _lock = new();

        /// <summary>
        /// Only these four assets have files; any other asset maps to null, which Load turns into a
        /// null bitmap.
        /// </summary>
        private static string FileName(ChartImageAsset image) => image switch
        {
            ChartImageAsset.EntryTick => "EntryTick.png",
            ChartImageAsset.ExitTick => "ExitTick.png",
            ChartImageAsset.EntryArrow => "EntryArrow.png",
            ChartImageAsset.ExitArrow => "ExitArrow.png",
            _ => null
        };

        public (Bitmap Bitmap, ChartRectangle Rect) Get(ChartImageAsset image)
        {
            lock (_lock)
            {
                if (_dictionary.TryGetValue(image, out var cached))
                    return cached;

                Bitmap bitmap = Load(FileName(image));
                // The rectangle is the bitmap's own pixel size at the origin; a 16×16 PNG gives
                // (0, 0, 16, 16).
                var result = (bitmap, bitmap == null ? ChartRectangle.Empty : new ChartRectangle(0, 0, bitmap.Width, bitmap.Height));
                _dictionary[image] = result;
                return result;
            }
        }

        public (Bitmap Bitmap, ChartRectangle Rect) Get(ChartImageAsset image, float scaleFactor)
        {
            // A zero or negative scale counts as 1, so (asset, 0) and (asset, 1) share one cache
            // entry.
            if (scaleFactor <= 0)
                scaleFactor = 1;

            lock (_lock)
            {
                if (_scaled.TryGetValue((image, scaleFactor), out var cached))
                    return cached;
            }

            (Bitmap Bitmap, ChartRectangle Rect) result = image switch
            {
                ChartImageAsset.LongArrow => CreateTriangle(true, scaleFactor, Color.FromArgb(0, 170, 70)),
                ChartImageAsset.ShortArrow => CreateTriangle(false, scaleFactor, Color.FromArgb(210, 50, 45)),
                ChartImageAsset.EntryTick => TriangleOrFile(image, true, scaleFactor, Color.White),
                ChartImageAsset.ExitTick => TriangleOrFile(image, false, scaleFactor, Color.White),
                ChartImageAsset.EntryArrow => TriangleOrFile(image, true, scaleFactor, Color.FromArgb(0, 170, 70)),
                ChartImageAsset.ExitArrow => TriangleOrFile(image, false, scaleFactor, Color.FromArgb(210, 50, 45)),
                _ => Get(image)
            };

            // Assets not listed in the switch fall back to the unscaled Get(image), so the scale
            // does not change their bitmap, though the result is still cached under that scale.
            lock (_lock)
                _scaled[(image, scaleFactor)] = result;
            return result;
        }

        /// <summary>
        /// An embedded file wins and is returned at its own size; the scale only matters for the
        /// triangle drawn when no file exists.
        /// </summary>
        private (Bitmap Bitmap, ChartRectangle Rect) TriangleOrFile(ChartImageAsset image, bool tipAtTop, float scaleFactor, Color color)
        {
            var fromFile = Get(image);
            return fromFile.Bitmap != null ? fromFile : CreateTriangle(tipAtTop, scaleFactor, color);
        }

        /// <summary>
        /// Takes the first manifest resource whose name ends with the file name, ignoring case, so
        /// the namespace prefix on the resource name does not matter.
        /// </summary>
        private static Bitmap Load(string fileName)
        {
            if (fileName == null)
                return null;

            var assembly = typeof(WinImageResources).Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (!name.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
                    continue;

                using Stream stream = assembly.GetManifestResourceStream(name);
                if (stream == null)
                    return null;
                using var ms = new MemoryStream();
                stream.CopyTo(ms);
                ms.Position = 0;
                return new Bitmap(ms);
            }

            return null;
        }

        /// <summary>
        /// Fills a triangle inset one pixel from each edge, tip up or down. At scale 1.5, 13.5
        /// rounds to even and gives a 14×14 bitmap; at scale 0.5, 4.5 rounds to 4 and is raised to
        /// 7.
        /// </summary>
        private static (Bitmap Bitmap, ChartRectangle Rect) CreateTriangle(bool tipAtTop, float scaleFactor, Color color)
        {
            // Nine pixels at scale 1, never under seven.
            int size = Math.Max(7, (int)Math.Round(9f * scaleFactor));
            var bitmap = new Bitmap(size, size);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                graphics.Clear(Color.Transparent);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                PointF[] points = tipAtTop
                    ? new[] { new PointF(size / 2f, 1), new PointF(size - 1, size - 1), new PointF(1, size - 1) }
                    : new[] { new PointF(1, 1), new PointF(size - 1, 1), new PointF(size / 2f, size - 1) };
                graphics.FillPolygon(brush, points);
            }

            return (bitmap, new ChartRectangle(0, 0, size, size));
        }
    }
}
