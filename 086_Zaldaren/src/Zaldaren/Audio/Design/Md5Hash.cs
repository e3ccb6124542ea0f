using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.Audio.Design;

/// <summary>The MD5 hash of a file's content, as 32 lower-case hex digits.</summary>
public static class Md5Hash
{
    public static string GetMd5Hash(string filePath)
    {
        using var md5 = MD5.Create();
        using var stream = File.OpenRead(filePath);
        var sb = new StringBuilder();
        foreach (var b in md5.ComputeHash(stream))
            sb.Append(b.ToString("x2"));
        return sb.ToString();
    }
}
