using System.Security.Cryptography;
using System.Text;

public static class OGCryptoUtils
{
    /// <summary>
    /// MD5 of the bytes as 32 lower-case hex digits.
    /// </summary>
    public static string GenerateMd5Hash(byte[] data)
    {
        byte[] hash = MD5.HashData(data);
        StringBuilder hex = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            hex.Append(b.ToString("x2"));
        }
        return hex.ToString();
    }
}
