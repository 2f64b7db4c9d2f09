using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BaseUtils.RestHelpers
{
    /// <summary>
    /// Reads the feature flags the server holds for the signed-in account.
    /// </summary>
    public static class FeatureFlagsRestHelper
    {
        /// <summary>
        /// The flags (name, value) of the account the token belongs to, from the address of the
        /// FeatureFlagsUrl setting. A failed call throws when <paramref name="throwOnError"/> is
        /// set; else it comes back unsuccessful.
        /// </summary>
        public static Task<IResponse<Dictionary<string, string>>> GetFlagsForAccount(string token, bool throwOnError)
        {
            RestOptions options = new RestOptions(ApiUrls.FeatureFlagsUrl,
                throwOnError ? new RestOptionsParameters(Timeout.InfiniteTimeSpan, true) : null);
            return RestHelper.GetAsync<Dictionary<string, string>>(options, string.Empty, authToken: token);
        }
    }
}
