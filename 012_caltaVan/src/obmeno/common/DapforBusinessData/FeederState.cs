namespace obmeno.common.DapforBusinessData
{
    /// <summary>
    /// The state a feeder shows in its grid's State column. No caller names a state yet, so it
    /// holds none; a feeder starts (and stays) at the default.
    /// </summary>
    public enum FeederState
    {
    }
}
