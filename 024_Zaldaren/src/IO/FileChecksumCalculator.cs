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
            return GetChecksum(stream);
        }

        /// <summary>The checksum of the rest of the stream, read from its current position.</summary>
        public static string GetChecksum(Stream stream)
        {
            using var md5 = MD5.Create();
            return ToHex(md5.ComputeHash(stream));
        }

        public static string GetChecksum(byte[] bytes)
        {
            using var md5 = MD5.Create();
            return ToHex(md5.ComputeHash(bytes));
        }

        /// <summary>The checksum of the bytes the function gives, asked for only now.</summary>
        public static string GetChecksum(Func<byte[]> bytesFunc) => GetChecksum(bytesFunc());

        private static string ToHex(byte[] hash) => BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
    }
}
