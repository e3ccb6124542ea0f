/*
 * Declares paired encrypt and decrypt operations, each over both a Stream and a byte array.
 */
using System.IO;

namespace Zaldaren
{
    public interface ICryptor
    {
        Stream Encrypt(Stream data);

        byte[] Encrypt(byte[] data);

        Stream Decrypt(Stream data);

        byte[] Decrypt(byte[] data);
    }
}
