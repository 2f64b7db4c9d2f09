/*
 * Checks that TZToken reads expiry, id and login from a JWT payload and treats text it cannot read
 * as already expired.
 */
using System.Text;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.Models;

public class LoginTokenTests
{
    /// <summary>
    /// Base64url-encodes the payload (padding dropped, - and _ in place of + and /) between a fixed
    /// header and signature; every field checked comes from the middle part.
    /// </summary>
    private static string Jwt(string payloadJson) =>
        "eyJhbGciOiJIUzI1NiJ9." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".c2ln";

    [Fact]
    public void TokenReadsExpiryIdAndLoginFromItsPayload()
    {
        var token = new TZToken(Jwt("""{"sub":"trader.one","jti":"a1b2","exp":1700000000,"entity":"X"}"""));

        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), token.TokenExpires);
        Assert.Equal(("a1b2", "trader.one"), (token.Id, token.Login));
        Assert.StartsWith("eyJ", token.TokenAsString);
    }

    [Fact]
    public void UnreadableTokenCountsAsExpired()
    {
        // Text with no dots and a middle part that is not Base64 both give DateTime.MinValue, so
        // either one counts as expired.
        Assert.Equal(DateTime.MinValue, new TZToken("not-a-token").TokenExpires);
        Assert.Equal(DateTime.MinValue, new TZToken("a.%%%.b").TokenExpires);
        Assert.Null(new TZToken(null).Login);
    }
}
