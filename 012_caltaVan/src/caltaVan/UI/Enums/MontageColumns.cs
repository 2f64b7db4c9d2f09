namespace caltaVan.UI.Enums;

/* Specification of which columns should be displayed in the Montage cell, and the groups, etc.
*/
public enum MontageColumns
{
    /// <summary>
    /// The Mirrored variants swap the sides of the same column set.
    /// </summary>
    FullViewAIO,
    FullViewAIOMirrored,
    BidAskLastChange,
    BidAskVolumeChange,
    DeltaGammaThetaVega,
    DeltaGammaThetaVegaMirrored
}
