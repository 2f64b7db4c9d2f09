/*
 * Some platform codes are ASCII characters; pltfHTML5 is 165, so the last two members are 166 and
 * 167.
 */
namespace RalvoLio.DataClient.Types
{
    public enum EPlatform
    {
        pltfUnknown,
        pltfDesktop = '1',
        pltfNITBackOffice = '2',
        pltfSilverlight = 'S',
        pltfHTML = 164,
        pltfHTML5 = pltfHTML + 1,
        pltfNITMobile,
        pltfNITDesktop
    }
}
