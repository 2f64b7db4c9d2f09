namespace BaseUtils.Positions
{
    /// <summary>
    /// The key of a position in the position caches; two ids with the same text are the same key.
    /// </summary>
    public readonly record struct PositionId(string Id)
    {
        public override string ToString() => Id;
    }
}
