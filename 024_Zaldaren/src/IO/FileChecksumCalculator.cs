using System;
using System.IO;
using System.Security.Cryptography;

namespace Zaldaren.IO
{
    /// <summary>
    /// The checksum of a file's contents: its MD5 hash as 32 lowercase hex characters.
    /// </summary>
    public static class FileChecksumCalculator
    {
        public static string GetChecksum(string filePath)
        {
            using var stream = File.OpenRead(filePath);
            using var md5 = MD5.Create();
            return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
