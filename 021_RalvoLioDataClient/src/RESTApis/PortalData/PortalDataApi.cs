using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.Models.Info;

namespace RalvoLio.DataClient.RestApis.PortalData;

using Logging = BaseUtils.Logging;

/// <summary>
/// The user's data the portal keeps, read from the platform support service with the user's token.
/// </summary>
public class PortalDataApi
{
    private const string ContactInfoRoute = "/api/portal/contactInfo";

    /// <summary>The user's contact details; null when the service gives none or fails.</summary>
    public async Task<ContactInfo?> GetContactInfo(string? jwt)
    {
        var response = await RestHelper.GetAsync<ContactInfo>(new RestOptions(ApiUrls.PlatformSupportUrl), ContactInfoRoute, authToken: jwt).ConfigureAwait(false);
        if (response.IsSuccessful)
            return response.Result;

        Logging.LogError(nameof(PortalDataApi), nameof(GetContactInfo), $"{response.StatusCode} {response.ErrorMessage}");
        return null;
    }
}
