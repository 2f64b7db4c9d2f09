/*
 * altyp0 and altypYEARHI share 0, and the later members count up from 1 to 4.
 */
namespace RalvoLio.DataClient.Types
{
    public enum EAlarmType
    {
        altyp0,
        altypYEARHI = 0,
        altypYEARLO,
        altypDAYHI,
        altypDAYLO,
        altyp1
    }
}
