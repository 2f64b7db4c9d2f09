/*
 * Result codes numbered from zero in listed order, Unknown 0 to InvalidPassword 15, so an unset
 * value reads Unknown.
 */
namespace RalvoLio.Models.Login.Enums
{
    public enum ResultType
    {
        Unknown,
        Success,
        WrongPassword,
        LoginNotFound,
        EmailNotFound,
        LoginAndEntityNotFound,
        MultipleIdentitiesFound,
        InvalidApiKey,
        ExpiredAPIKey,
        InvalidSecurityToken,
        ExpiredSecurityToken,
        Invalid2FACode,
        InvalidCIDRRange,
        DatabaseError,
        InvalidInput,
        InvalidPassword,
    }
}
