using System.Data;
using lib.security;

namespace lib.service
{
    /// <summary>The security service: password policies, the passwords of logins and the user's remarks.</summary>
    public interface ISecurityService
    {
        DataRow getPasswordPolicy(string a_policy);

        string generatePassword(string a_policy, string a_login_id);

        void setPasswordInfo(string a_policy, string a_login_id, PasswordInfo a_info);

        /// <summary>The remarks of the session's user by name (e.g. SOLACE_USER, SOLACE_PWD); a name not set reads null.</summary>
        System.Collections.IDictionary getUserRemarks();
    }

    /// <summary>The sequence generator service: the next number of a named sequence.</summary>
    public interface ISeqGenerator
    {
        long getNextKey(string a_key);
    }
}
