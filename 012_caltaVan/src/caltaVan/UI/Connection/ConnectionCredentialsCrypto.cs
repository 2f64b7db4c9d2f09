using System.Security.Cryptography;
using System.Text;

namespace caltaVan.UI.Connection;

/// <summary>
/// Encrypts the saved password the way the WinForms connection form does (Triple DES keyed by the
/// MD5 of its pass phrase, Base64 text), so either login window reads what the other saved.
/// </summary>
public static class ConnectionCredentialsCrypto
{
    private const string PassPhrase = "PASSPHRASE_PLACEHOLDER";

    public static string Encrypt(string message)
    {
        using var tripleDes = Create();
        var data = Encoding.UTF8.GetBytes(message);
        using var encryptor = tripleDes.CreateEncryptor();
        return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
    }

    /// <summary>
    /// Text that is no Base64 or was not encrypted with the pass phrase throws.
    /// </summary>
    public static string Decrypt(string message)
    {
        using var tripleDes = Create();
        var data = Convert.FromBase64String(message);
        using var decryptor = tripleDes.CreateDecryptor();
        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
    }

    private static TripleDES Create()
    {
        var tripleDes = TripleDES.Create();
        tripleDes.Key = MD5.HashData(Encoding.UTF8.GetBytes(PassPhrase));
        tripleDes.Mode = CipherMode.ECB;
        tripleDes.Padding = PaddingMode.PKCS7;
        return tripleDes;
    }
}
