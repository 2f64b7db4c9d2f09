using System.Data;
using lib.security;

namespace lib.service
{
    /// <summary>The security service: password policies and the passwords of logins.</summary>
    public interface ISecurityService
    {
        DataRow getPasswordPolicy(string a_policy);

        string generatePassword(string a_policy, string a_login_id);

        void setPasswordInfo(string a_policy, string a_login_id, PasswordInfo a_info);
    }

    /// <summary>The sequence generator service: the next number of a named sequence.</summary>
    public interface ISeqGenerator
    {
        long getNextKey(string a_key);
    }
}
