using System.Windows.Media;

namespace caltaVan.UI.MainWindow
{
    /// <summary>MIME payload carried when dragging a component button from the ribbon shelf onto the dock.</summary>
    public sealed class RibbonComponentDragPayload
    {
        /// <summary>
        /// Key for the data object; drag source and drop target must use this same string.
        /// </summary>
        public const string DataFormat = "caltaVan.UI.MainWindow.RibbonComponentDragPayload";

        /// <summary>
        /// Key and Caption are required, so a payload cannot be built without them.
        /// </summary>
        public required string Key { get; init; }

        public required string Caption { get; init; }

        public ImageSource? Glyph { get; init; }
    }
}
