/*
 * Turns a stream's contents into an MD5 checksum written as lowercase hex.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ChecksumCalculator : IChecksumCalculator
    {
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public string Calculate(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                // Hashes from the stream's current position to its end; this method neither
                // rewinds nor disposes the stream.
                byte[] hash = md5.ComputeHash(stream);
                // BitConverter gives text like "0A-FF"; removing dashes and lowering case yields
                // "0aff", so the 16-byte hash becomes 32 characters.
                return BitConverter.ToString(hash)
                                   .Replace("-", string.Empty)
                                   .ToLowerInvariant();
            }
        }
    }
}
