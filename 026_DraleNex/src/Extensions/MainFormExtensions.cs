using caltaVan.UI.Main;

namespace DraleNex.Extensions
{
    public static class MainFormExtensions
    {
        /// <summary>Sets the tag shown after the main window's title and returns the same window.</summary>
        public static T AddVersionTag<T>(this T form, string versionTag) where T : BaseMain
        {
            form.VersionTag = versionTag;
            return form;
        }
    }
}
