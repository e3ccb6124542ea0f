/*
 * Pass-through cryptor: Encrypt and Decrypt each hand back the given stream or byte array
 * unchanged.
 */
using System.IO;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  internal sealed class Cryptor : ICryptor
  {
    public Stream Encrypt(Stream data) => data;

    public byte[] Encrypt(byte[] data) => data;

    public Stream Decrypt(Stream data) => data;

    public byte[] Decrypt(byte[] data) => data;
  }
}
