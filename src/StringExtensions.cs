/*
 * Hashes a string plus salt with HMAC-SHA256, keyed by the UTF-8 bytes of a shared constant, and
 * returns the digest as hex. The key-hash method returns null.
 */
using System.Security.Cryptography;
using System.Text;

public static class StringExtensions
{
    public static string SynetroPlayerPrefsHash(this string value,  string salt)
    {
        HMACSHA256 sha256 = new HMACSHA256(Encoding.UTF8.GetBytes(Constants.SHARED_GAME_SECRET));
        byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(value + salt));
        StringBuilder hashString = new StringBuilder(hashBytes.Length * 2);
        foreach (byte bytes in hashBytes)
        {
            // Two lowercase hex digits per byte, so the 32-byte digest becomes 64 characters.
            hashString.Append(bytes.ToString("x2"));
        }
        return hashString.ToString();            
    }

    public static byte[] SynetroPlayerPrefsCryptKeyHash(this string value)
    {
        // Always null, so callers receive no key bytes.
        return null;
    }    
}
