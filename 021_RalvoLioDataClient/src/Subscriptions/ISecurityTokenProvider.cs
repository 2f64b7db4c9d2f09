/*
 * Token holder with a settable DalmeTix token, an observable stream of it and a JWT string; a
 * companion interface exposes such a holder, which may be null.
 */
using RalvoLio.Models.Login;

namespace RalvoLio.DataClient.Subscriptions;

public interface ISecurityTokenProvider
{
    DalmeTixToken? SecurityToken { get; set; }
    IObservable<DalmeTixToken?> SecurityTokenObservable { get; }
    string? Jwt { get; }
}

public interface IWithSecurityTokenProvider
{
    ISecurityTokenProvider? SecurityTokenProvider { get; }
}
