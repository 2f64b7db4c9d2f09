using System;
using Newtonsoft.Json.Serialization;

namespace BaseUtils.RestHelpers
{
    /// <summary>
    /// The JSON contract resolvers the program's services speak with.
    /// </summary>
    public static class JsonSerializerSettingsResolver
    {
        private static readonly IContractResolver CamelCase = new CamelCasePropertyNamesContractResolver();

        /// <summary>
        /// Gives the one camel-case resolver (members named "accountId" for AccountId), shared so
        /// its contract cache serves every connection.
        /// </summary>
        public static readonly Func<IContractResolver> GetCamelCasePropertyNamesContractResolver = () => CamelCase;
    }
}
