/*
 * Numeric service codes with gaps: 0 means not available, level 1 and level 2 are 2 and 3, feed
 * codes run from 20 to 27, and product codes run from 40 to 51. scLast, at 52, sits one above
 * scNITTablet.
 */
namespace RalvoLio.DataClient.Types
{
    public enum EServiceCode
    {
        scNotAvailable = 0,
        scLevel1 = 2,
        scLevel2 = 3,
        scGeneral = 20,
        scNYSE = 21,
        scNASDAQLevel1 = 22,
        scNASDAQLevel2 = 23,
        scOTCLevel1 = 24,
        scOTCLevel2 = 25,
        scOPRA = 26,
        scNASDAQBasic = 27,

        scChart = 40,
        scNews = 41,
        scTopList = 42,
        scResearch = 43,
        scTraining = 44,
        scFundamentals = 45,
        scDraleNexDesktop = 46,
        scDraleNexWeb = 47,
        scDraleNexHTML = 48,
        scNITDesktop = 49,	// placeholders for all NIT product lines
        scNITMobile = 50,
        scNITTablet = 51,
        scLast = 52
    }
}
