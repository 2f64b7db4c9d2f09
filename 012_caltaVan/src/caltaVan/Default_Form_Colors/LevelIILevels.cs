namespace caltaVan.Default_Form_Colors
{
    /// <summary>
    /// The price levels of the Level II book that get their own colours, from the best price (0)
    /// down; the windows colour levels 0 to 6, deeper ones taking the sixth level's colour.
    /// </summary>
    public enum LevelIILevels : byte
    {
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6
    }
}
