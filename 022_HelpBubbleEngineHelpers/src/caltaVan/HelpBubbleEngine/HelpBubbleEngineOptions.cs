using System.Drawing;

namespace caltaVan.HelpBubbleEngine
{
    /// <summary>
    /// How the help engine marks the areas a step explains and when it closes.
    /// </summary>
    public class HelpBubbleEngineOptions
    {
        /// <summary>
        /// Moves the marquee dashes every AnimationDelayMilliseconds.
        /// </summary>
        public bool AnimateMarquee { get; set; }

        /// <summary>
        /// The marquee alternates dashes of the dark and the light colour.
        /// </summary>
        public Color DashedMarqueeDarkColor { get; set; } = Color.Black;
        public Color DashedMarqueeLightColor { get; set; } = Color.White;
        public int MarqueeThickness { get; set; } = 2;
        public int AnimationDelayMilliseconds { get; set; } = 150;

        /// <summary>
        /// Puts the first-time help panel before the window's own steps.
        /// </summary>
        public bool AddFirstTimeHelpBubblePanel { get; set; }

        /// <summary>
        /// Closes the help as soon as the application is no longer the active one.
        /// </summary>
        public bool CloseHelpWhenApplicationLosesFocus { get; set; }
    }
}
