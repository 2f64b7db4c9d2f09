namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// TimingEnum: Encapsulates different kinds of time reporting values that will be broadcasted in the clock message
    /// </summary>
    public enum TimingEnum
    {
        /// <summary>
        /// None is the default value, zero.
        /// </summary>
        None,
        Start,
        Update,
        Event,
        Eof,
        Seof
    }
}
