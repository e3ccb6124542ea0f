using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren;

public static partial class CommonUtils
{
    private const string KeyDigits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

    /// <summary>
    /// A short key made from the GUID: its 128 bits as 22 letters and digits, so the key can serve
    /// as an id in the published player.
    /// </summary>
    public static string GetUniqueKey(this Guid guid)
    {
        var value = new BigInteger(guid.ToByteArray().Concat(new byte[] { 0 }).ToArray());
        var key = new StringBuilder();
        for (var i = 0; i < 22; i++)
        {
            key.Insert(0, KeyDigits[(int)(value % KeyDigits.Length)]);
            value /= KeyDigits.Length;
        }

        return key.ToString();
    }

    /// <summary>
    /// The key of the text: the same text always gives the same key (its MD5 taken as a GUID), so a
    /// name built from it stays the same from one publish to the next.
    /// </summary>
    public static string GetUniqueKey(string text)
    {
        using (var md5 = MD5.Create())
        {
            return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty))).GetUniqueKey();
        }
    }

    /// <summary>
    /// Ten hex digits of the SHA-256 of the text: the same text always gives the same hash, and
    /// the hash can stand in a file or font name.
    /// </summary>
    public static string ComputePathSafeHash(string text)
    {
        using (var sha = SHA256.Create())
        {
            var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return string.Concat(hash.Take(5).Select(b => b.ToString("x2")));
        }
    }
}
