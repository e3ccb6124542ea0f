/*
 * Encrypts and decrypts byte buffers in place, overwriting the given span.
 */
using System;

namespace Zaldaren.Caching.BackingStoreImplementations
{
    public interface IStorageEncryptionProvider
    {
        void EncryptInPlace(Span<byte> dataToEncrypt);
        void DecryptInPlace(Span<byte> decryptedData);
    }
}
