/*
 * Holds one inline SVG icon per feed event type and turns each into a frozen WPF ImageSource when
 * first needed. GetSvg maps a FeedEventType to its markup and falls back to Default for any type
 * without a case. GetDrawingImage is the cached entry point. On the first request for a type,
 * BuildDrawingImage encodes the markup as UTF-8, parses it with the SharpVectors reader using the
 * shared ReaderSettings, wraps the drawing in a DrawingImage and freezes it. The dictionary then
 * hands back that same instance for every later request of that type. The Icon… properties are
 * shorthand calls into GetDrawingImage for fixed types.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Windows.Media;
using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;

namespace caltaVan.UI.MicrostructureFeed
{
    public static class FeedEventIcons
    {
        /// <summary>
        /// Keyed by event type, so each type keeps one stored image. The stored value can be null
        /// when building failed, and that null is then returned for the type without another build
        /// attempt.
        /// </summary>
        private static readonly ConcurrentDictionary<FeedEventType, ImageSource> DrawingImageCache =
            new ConcurrentDictionary<FeedEventType, ImageSource>();

        /// <summary>
        /// Shared by every BuildDrawingImage call; each call creates its own reader, but all of
        /// them use these same settings.
        /// </summary>
        private static readonly WpfDrawingSettings ReaderSettings = new WpfDrawingSettings
        {
            IncludeRuntime = true,
            TextAsGeometry = false
        };

        /// <summary>
        /// Returned by GetSvg for any event type not named in its switch, so an unmapped type still
        /// gets markup rather than null.
        /// </summary>
        public const string Default =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#B0B0B0"">
    <circle cx=""12"" cy=""12"" r=""3""/>
</svg>";

        /// <summary>
        /// Each icon is a standalone 24×24 SVG document with its own namespace declaration, so the
        /// reader can parse it with no surrounding markup. The verbatim string doubles its quotes
        /// to embed attribute values.
        /// </summary>
        public const string WallAppearing =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#4CAF50"">
    <rect x=""3""  y=""14"" width=""4"" height=""7""/>
    <rect x=""9""  y=""9""  width=""4"" height=""12""/>
    <rect x=""15"" y=""4""  width=""4"" height=""17""/>
</svg>";

        /// <summary>
        /// Reuses the three bar positions of WallAppearing at reduced opacity and draws a cross
        /// over them.
        /// </summary>
        public const string WallRemoved =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#E53935"">
    <rect x=""3""  y=""14"" width=""4"" height=""7"" opacity=""0.35""/>
    <rect x=""9""  y=""9""  width=""4"" height=""12"" opacity=""0.35""/>
    <rect x=""15"" y=""4""  width=""4"" height=""17"" opacity=""0.35""/>
    <path d=""M4 4 L20 20 M20 4 L4 20"" stroke=""#E53935"" stroke-width=""2.2"" fill=""none""/>
</svg>";

        /// <summary>
        /// The bars shrink and fade from left to right: heights 17, 13 and 8, opacity full, 0.7 and
        /// 0.4.
        /// </summary>
        public const string LiquidityThinning =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#FFB74D"">
    <rect x=""3""  y=""4""  width=""4"" height=""17""/>
    <rect x=""9""  y=""8""  width=""4"" height=""13"" opacity=""0.7""/>
    <rect x=""15"" y=""13"" width=""4"" height=""8""  opacity=""0.4""/>
</svg>";

        public const string BookImbalance =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#FFC107"" stroke-width=""2"">
    <path d=""M4 7 L20 7""/>
    <path d=""M12 3 L12 21""/>
    <path d=""M7 11 L17 11"" stroke=""#4CAF50""/>
    <path d=""M7 15 L17 15"" stroke=""#E53935""/>
    <circle cx=""12"" cy=""7"" r=""1.6"" fill=""#FFC107"" stroke=""none""/>
</svg>";

        public const string Cluster =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#64B5F6"">
    <circle cx=""7""  cy=""9""  r=""2""/>
    <circle cx=""12"" cy=""6""  r=""2""/>
    <circle cx=""17"" cy=""9""  r=""2""/>
    <circle cx=""9""  cy=""14"" r=""2""/>
    <circle cx=""15"" cy=""14"" r=""2""/>
    <circle cx=""12"" cy=""19"" r=""2""/>
</svg>";

        public const string LadderShift =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#9FA8DA"" stroke-width=""2"">
    <path d=""M5 18 L9 18 L9 14 L13 14 L13 10 L17 10 L17 6 L21 6""/>
    <path d=""M3 21 L21 21""/>
</svg>";

        public const string PressureShift =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#FF8A65"">
    <path d=""M12 3 L5 12 L9 12 L9 21 L15 21 L15 12 L19 12 Z""/>
</svg>";

        public const string LiquidityGap =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#9E9E9E"">
    <rect x=""3""  y=""10"" width=""6"" height=""4""/>
    <rect x=""15"" y=""10"" width=""6"" height=""4""/>
    <path d=""M10 12 L14 12"" stroke=""#9E9E9E"" stroke-width=""2"" stroke-dasharray=""1.5 1.5""/>
</svg>";

        public const string LiquidityBuilding =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#81C784"">
    <rect x=""4"" y=""18"" width=""16"" height=""3""/>
    <rect x=""6"" y=""13"" width=""12"" height=""3""/>
    <rect x=""8"" y=""8""  width=""8""  height=""3""/>
    <path d=""M12 6 L12 2 M10 4 L12 2 L14 4"" stroke=""#81C784"" stroke-width=""1.6"" fill=""none""/>
</svg>";

        public const string SpreadChange =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#B39DDB"" stroke-width=""2"">
    <path d=""M4 9 L20 9""/>
    <path d=""M4 15 L20 15""/>
    <path d=""M4 6 L4 12 M20 6 L20 12""/>
    <path d=""M4 18 L4 12 M20 18 L20 12"" opacity=""0.5""/>
</svg>";

        /// <summary>
        /// Shares the vertical line and stroke of BookContraction; here the arrowheads point
        /// outward to the line's ends.
        /// </summary>
        public const string BookExpansion =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#4FC3F7"" stroke-width=""2"">
    <path d=""M12 4 L12 20""/>
    <path d=""M8 8  L12 4  L16 8""/>
    <path d=""M8 16 L12 20 L16 16""/>
</svg>";

        public const string MmConcentration =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#CE93D8"">
    <circle cx=""12"" cy=""12"" r=""8""  opacity=""0.25""/>
    <circle cx=""12"" cy=""12"" r=""5""  opacity=""0.55""/>
    <circle cx=""12"" cy=""12"" r=""2.5""/>
</svg>";

        public const string LiquidityMigration =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#4DD0E1"" stroke-width=""2"">
    <path d=""M4 17 L20 7""/>
    <path d=""M15 6 L20 7 L19 12""/>
    <circle cx=""6""  cy=""16"" r=""1.5"" fill=""#4DD0E1""/>
    <circle cx=""11"" cy=""13"" r=""1.5"" fill=""#4DD0E1""/>
    <circle cx=""16"" cy=""10"" r=""1.5"" fill=""#4DD0E1""/>
</svg>";

        public const string QuoteChurn =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#FFD54F"" stroke-width=""2"">
    <path d=""M3 12 L6 12 L8 6 L12 18 L14 9 L16 12 L21 12""/>
</svg>";

        /// <summary>
        /// Mirrors SellAbsorption. Here an upward arrow sits below a bar at y=6; there a downward
        /// arrow sits above a bar at y=18. Each path sets fill="none", overriding the root fill.
        /// </summary>
        public const string BuyAbsorption =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#4CAF50"">
    <path d=""M12 20 L12 10 M7 15 L12 10 L17 15"" stroke=""#4CAF50"" stroke-width=""2.2"" fill=""none""/>
    <path d=""M3 6 L21 6"" stroke=""#E53935"" stroke-width=""2.4"" fill=""none""/>
    <path d=""M4 6 Q12 2 20 6"" stroke=""#E53935"" stroke-width=""2"" fill=""none""/>
</svg>";

        public const string SellAbsorption =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""#E53935"">
    <path d=""M12 4 L12 14 M7 9 L12 14 L17 9"" stroke=""#E53935"" stroke-width=""2.2"" fill=""none""/>
    <path d=""M3 18 L21 18"" stroke=""#4CAF50"" stroke-width=""2.4"" fill=""none""/>
    <path d=""M4 18 Q12 22 20 18"" stroke=""#4CAF50"" stroke-width=""2"" fill=""none""/>
</svg>";

        /// <summary>
        /// Builds through BuildDrawingImage only when the dictionary has no entry for the type.
        /// Under concurrent first calls the factory may run more than once, but
        /// ConcurrentDictionary keeps a single value and every caller gets that one. Callers must
        /// handle a null result, which is what a failed build leaves in the cache.
        /// </summary>
        public static ImageSource GetDrawingImage(FeedEventType type)
        {
            return DrawingImageCache.GetOrAdd(type, BuildDrawingImage);
        }

        // preview convenience accessors
        public static ImageSource IconWalls      => GetDrawingImage(FeedEventType.WallAppearing);
        /// <summary>
        /// IconDepthBook resolves to the BookExpansion icon.
        /// </summary>
        public static ImageSource IconDepthBook  => GetDrawingImage(FeedEventType.BookExpansion);
        public static ImageSource IconImbalance  => GetDrawingImage(FeedEventType.BookImbalance);
        public static ImageSource IconCluster    => GetDrawingImage(FeedEventType.Cluster);
        public static ImageSource IconLadderShift=> GetDrawingImage(FeedEventType.LadderShift);
        public static ImageSource IconPressure   => GetDrawingImage(FeedEventType.PressureShift);
        public static ImageSource IconGap        => GetDrawingImage(FeedEventType.LiquidityGap);
        public static ImageSource IconSpread     => GetDrawingImage(FeedEventType.SpreadChange);
        public static ImageSource IconLiquidityBuild => GetDrawingImage(FeedEventType.LiquidityBuilding);
        public static ImageSource IconMmConcentration=> GetDrawingImage(FeedEventType.MmConcentration);
        public static ImageSource IconMigration  => GetDrawingImage(FeedEventType.LiquidityMigration);
        public static ImageSource IconQuoteChurn => GetDrawingImage(FeedEventType.QuoteChurn);
        /// <summary>
        /// IconAbsorption resolves to the buy-side absorption icon only.
        /// </summary>
        public static ImageSource IconAbsorption => GetDrawingImage(FeedEventType.BuyAbsorption);

        private static ImageSource BuildDrawingImage(FeedEventType type)
        {
            // Any exception from parsing or drawing conversion becomes null, so a malformed SVG
            // shows no icon instead of failing the caller. Because GetOrAdd stores that null, the
            // type is not rebuilt later.
            try
            {
                string svg = GetSvg(type);
                if (string.IsNullOrEmpty(svg)) return null;

                // The reader takes a stream rather than a string, so the markup is encoded to
                // UTF-8 bytes and wrapped in a MemoryStream that the using block disposes after
                // Read.
                byte[] utf8Bytes = Encoding.UTF8.GetBytes(svg);
                using (var stream = new MemoryStream(utf8Bytes))
                {
                    // FileSvgReader is used purely for SVG DOM → Drawing conversion.
                    var reader = new FileSvgReader(ReaderSettings, autoSize: false);
                    DrawingGroup drawing = reader.Read(stream);
                    if (drawing == null) return null;

                    // DrawingImage adapts the DrawingGroup to ImageSource so it can be bound
                    // wherever an image source is expected.
                    var img = new DrawingImage(drawing);
                    img.Freeze();  // thread-safe, shareable ImageSource
                    return img;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each event type to its markup constant. Every case returns a non-null constant and
        /// the default branch returns Default, so the result is never null.
        /// </summary>
        public static string GetSvg(FeedEventType type)
        {
            switch (type)
            {
                case FeedEventType.WallAppearing:       return WallAppearing;
                case FeedEventType.WallRemoved:         return WallRemoved;
                case FeedEventType.LiquidityThinning:   return LiquidityThinning;
                case FeedEventType.BookImbalance:       return BookImbalance;
                case FeedEventType.Cluster:             return Cluster;
                case FeedEventType.LadderShift:         return LadderShift;
                case FeedEventType.PressureShift:       return PressureShift;
                case FeedEventType.LiquidityGap:        return LiquidityGap;
                case FeedEventType.LiquidityBuilding:   return LiquidityBuilding;
                case FeedEventType.SpreadChange:        return SpreadChange;
                case FeedEventType.BookExpansion:       return BookExpansion;
                // BookContraction's constant is declared below this method; as a const it is
                // usable regardless of its position.
                case FeedEventType.BookContraction:     return BookContraction;
                case FeedEventType.MmConcentration:     return MmConcentration;
                case FeedEventType.LiquidityMigration:  return LiquidityMigration;
                case FeedEventType.QuoteChurn:          return QuoteChurn;
                case FeedEventType.BuyAbsorption:       return BuyAbsorption;
                case FeedEventType.SellAbsorption:      return SellAbsorption;
                default:                                return Default;
            }
        }

        /// <summary>
        /// Same vertical line and stroke as BookExpansion, but both chevrons point inward and meet
        /// at the centre point (12,12).
        /// </summary>
        public const string BookContraction =
@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" stroke=""#4FC3F7"" stroke-width=""2"">
    <path d=""M12 4 L12 20""/>
    <path d=""M8 8  L12 12 L16 8""/>
    <path d=""M8 16 L12 12 L16 16""/>
</svg>";
    }
}
