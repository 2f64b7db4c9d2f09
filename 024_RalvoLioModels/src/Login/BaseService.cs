/*
 * Parses JSON into T with Json.NET, returning default(T) instead of throwing when parsing fails.
 */
using Newtonsoft.Json;

namespace RalvoLio.Models.Login
{
    public class BaseService
    {
        public static T DeserializeJson<T>(string json)
        {
            try { return JsonConvert.DeserializeObject<T>(json); }
            catch { return default(T); }
        }
    }
}
