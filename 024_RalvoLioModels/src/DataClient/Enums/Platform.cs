/*
 * Client platform codes with fixed, gapped values from 10 to 171; Unknown is zero and the default.
 */
namespace RalvoLio.Models.DataClient.Enums
{
    public enum Platform
    {
        Unknown = 0,
        DalmeTix = 10,
        BackOffice = 11,
        DalmeTixOld = 49,
        BackOfficeOld = 50,
        ZeroMobile = 166,
        ZeroMobile_IOS = 167,
        ZeroMobile_Android = 168,
        ZeroMobile_UWP = 169,
        ZeroFree = 170,
        ZeroWeb = 171
    }
}
