/*
 * Calls two user-lookup endpoints of the Amplitude dashboard API with HTTP Basic credentials and
 * turns the JSON replies into result objects. The constructor encodes the key pair once and builds
 * a RestClient and snake_case serializer settings that every call reuses. Each call sends a GET
 * with a user query parameter, traces the raw body and deserializes it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp;
using System;
using System.Diagnostics;
using System.Text;

namespace RalvoLio.BaseClasses.REST.Amplitude
{
    public class DashboardClient
    {
        /// <summary>
        /// The API's address; a setting can point it elsewhere.
        /// </summary>
        public static string BaseUrl { get; set; } = "https://amplitude.com/api/2";

        private string AuthKey { get; }
        private RestClient Client { get; }
        private JsonSerializerSettings JsonSerializeSettings { get; }

        /// <summary>
        /// Joins key and secret with a colon, the form Basic authentication expects before
        /// encoding.
        /// </summary>
        public DashboardClient (string apiKey, string secret) : 
            this($"{apiKey}:{secret}")
        {
        }

        public DashboardClient (string keyPair)
        {
            var base64KeyPair = Convert.ToBase64String (Encoding.UTF8.GetBytes (keyPair));
            AuthKey = "Basic " + base64KeyPair;
            // BaseUrl is read only here, so changing it later affects only clients built
            // afterwards.
            Client = new RestClient (BaseUrl);
            // Snake case maps reply fields such as user_id onto properties such as UserId.
            JsonSerializeSettings = new JsonSerializerSettings () { ContractResolver = new DefaultContractResolver () { NamingStrategy = new SnakeCaseNamingStrategy () } };
        }

        public UserSearchResult SearchUser (string query)
        {
            var request = new RestRequest ("usersearch", Method.Get);
            request.AddQueryParameter ("user", query);
            request.AddHeader ("Authorization", AuthKey);

            var response = Client.Execute (request);

            Trace.WriteLine (response.Content);

            return JsonConvert.DeserializeObject<UserSearchResult> (response.Content, JsonSerializeSettings);
        }

        public UserActivityResult GetUserActivity (string user)
        {
            var request = new RestRequest ("useractivity", Method.Get);
            request.AddQueryParameter ("user", user);
            request.AddHeader ("Authorization", AuthKey);

            var response = Client.Execute (request);

            Trace.WriteLine (response.Content);
            var result = JsonConvert.DeserializeObject<UserActivityResult> (response.Content, JsonSerializeSettings);
            
            return result;
        }
    }
}
