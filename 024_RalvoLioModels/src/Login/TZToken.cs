using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;

namespace RalvoLio.Models.Login
{
    /// <summary>
    /// Outcome of one attempt to refresh a login token. TokenFinished means the token can no
    /// longer be refreshed and the user has to log in again.
    /// </summary>
    public enum TokenRefreshState
    {
        Success,
        Failure,
        TokenFinished,
    }

    /// <summary>
    /// A login token of the services (DalmeTixToken).
    /// </summary>
    public interface IToken
    {
    }

    /// <summary>
    /// The data servers a login may connect to, best first.
    /// </summary>
    public class AvailableServers
    {
        public List<AvailableServer> Servers { get; set; }
    }

    public class AvailableServer
    {
        public string Name { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
    }

    /// <summary>
    /// A JSON web token as text with the claims the program needs read from its payload: the
    /// standard expiry ("exp", Unix seconds), id ("jti") and subject ("sub", the user's login).
    /// A token whose payload cannot be read keeps those empty and counts as expired.
    /// </summary>
    public class TZToken
    {
        public TZToken(string token)
        {
            TokenAsString = token;
            var payload = ReadPayload(token);
            if (payload == null)
                return;
            if (payload["exp"] is JValue { Value: not null } exp && long.TryParse(exp.ToString(), out var seconds))
                TokenExpires = DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
            Id = payload["jti"]?.ToString();
            Login = payload["sub"]?.ToString();
        }

        public string TokenAsString { get; }
        public DateTime TokenExpires { get; set; } = DateTime.MinValue;
        public string Id { get; }
        public string Login { get; }

        private static JObject ReadPayload(string token)
        {
            var parts = token?.Split('.');
            if (parts == null || parts.Length < 2)
                return null;
            try
            {
                var base64 = parts[1].Replace('-', '+').Replace('_', '/');
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
            }
            catch (FormatException)
            {
                return null;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return null;
            }
        }
    }
}
