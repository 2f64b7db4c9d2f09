/*
 * Holds a symbol code with separate counters for its L1, L2 and other messages.
 */
namespace RalvoLio.DataClient.Subscriptions
{
    public class SymbolNotFound(uint symbolCode)
    {
        public uint SymbolCode { get; } = symbolCode;
        public uint MessageCountOthers { get; set; }
        public uint MessageCountL1 { get; set; }
        public uint MessageCountL2 { get; set; }
    }
}
