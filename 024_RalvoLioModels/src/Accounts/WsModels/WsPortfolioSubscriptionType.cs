/*
 * Two enums for portfolio websocket messages. Both Newtonsoft.Json and System.Text.Json write and
 * read them as name strings rather than numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace RalvoLio.Models.Accounts.WsModels
{
    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    public enum WsPortfolioSubscptionType
    {
        Undefined,
        Order,
        Position
    }

    [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
    public enum WsPortfolioActionType
    {
        Unknown,
        /// <summary>
        /// Newtonsoft's StringEnumConverter uses these EnumMember values, lowercase meta and
        /// update.
        /// </summary>
        [EnumMember(Value = "meta")]
        Meta,
        [EnumMember(Value = "update")]
        Update
    }
}
