/*
 * Compression choices: None is 0 and Snappy is 1.
 */
namespace RalvoLio.DataClient.Types
{
    public enum CompressionTypes
    {
        None,
        Snappy,
    }
}
