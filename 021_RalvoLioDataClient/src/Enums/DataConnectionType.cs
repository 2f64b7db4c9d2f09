/*
 * Names three kinds of data connection as enum values, numbered 0 to 2.
 */
namespace RalvoLio.DataClient.Enums
{
    public enum DataConnectionType
    {
        Standard,
        Crypto,
        CrytpoOrders
    }
}
