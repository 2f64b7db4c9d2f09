namespace caltaVan.Core.Utils;

/// <summary>Names of the application settings the start reads.</summary>
public static class Constants
{
    /// <summary>Tag shown after the main window's title (e.g. the release channel); empty for none.</summary>
    public const string VersionTag = nameof(VersionTag);
}
