using System;

namespace lib.security
{
    /// <summary>Password settings of one login under a password policy.</summary>
    [Serializable]
    public class PasswordInfo
    {
        public bool forceChangePassword;
        public bool passwordNeverExpired;
    }

    /// <summary>The signed-in session that every remote call carries.</summary>
    [Serializable]
    public class SecuritySession
    {
        public string site_id;
    }
}
