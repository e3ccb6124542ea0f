using Zaldaren.IO;

namespace Zaldaren.Audio.Design;

/// <summary>The MD5 hash of a file's content, as 32 lower-case hex digits.</summary>
public static class Md5Hash
{
    public static string GetMd5Hash(string filePath) => FileChecksumCalculator.GetChecksum(filePath);
}
