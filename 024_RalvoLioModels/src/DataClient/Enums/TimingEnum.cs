namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// TimingEnum: Encapsulates different kinds of time reporting values that will be broadcasted in the clock message
    /// </summary>
    /// <remarks>
    /// Where an item stands in a list or batch: Start (also BEGIN, Open) opens it, Eof (END, Close)
    /// ends it, Seof (BEGIN_END, Current) is an item that is both first and last. Day and
    /// GoodTillCancel mark an order's timing.
    /// </remarks>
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
        Seof,
        Day,
        GoodTillCancel,
        BEGIN = Start,
        Open = Start,
        END = Eof,
        Close = Eof,
        BEGIN_END = Seof,
        Current = Seof
    }
}
