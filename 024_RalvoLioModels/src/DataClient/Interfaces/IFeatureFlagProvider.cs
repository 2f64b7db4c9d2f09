using System.Threading.Tasks;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// Gives the value of a feature flag by name; the typed helpers (IsEnabled and the like) are
    /// extensions over GetFeatureFlag. Initialize fetches the flags of the logged-in user.
    /// </summary>
    public interface IFeatureFlagProvider
    {
        Task Initialize(string token);
        string GetFeatureFlag(string name);
    }
}
