using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;

namespace RalvoLio.Models.HotStuff
{
    /// <summary>
    /// Reads the firm's hot stuff lists from the service at the address of the HotStuffUrl setting.
    /// </summary>
    public static class HotStuffRestHelper
    {
        /// <summary>
        /// The symbols most located for short selling at the given firm, with the shares located on
        /// each; a failed call comes back unsuccessful.
        /// </summary>
        public static Task<IResponse<List<HotShorts>>> GetHotShorts(string token, string firmName)
        {
            RestOptions options = new RestOptions(ApiUrls.HotStuffUrl);
            return RestHelper.GetAsync<List<HotShorts>>(options, "HotShorts",
                new (string Key, object Value)[] { ("firmName", firmName) }, authToken: token);
        }
    }
}
