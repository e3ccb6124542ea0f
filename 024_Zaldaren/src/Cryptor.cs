using System.IO;
using System.Security.Cryptography;

namespace Zaldaren
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) under a key derived from a password (PBKDF2, a random salt per
    /// message). The encrypted form is salt, IV, then the cipher text.
    /// </summary>
    public sealed class Cryptor : ICryptor
    {
        private const int SaltSize = 16;
        private const int Iterations = 10000;

        private readonly string password;

        public Cryptor(string password)
        {
            this.password = password;
        }

        public Stream Encrypt(Stream data) => new MemoryStream(Encrypt(ReadAll(data)));

        public byte[] Encrypt(byte[] data)
        {
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var aes = CreateAes(salt))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(salt, 0, salt.Length);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var encryptor = aes.CreateEncryptor())
                using (var crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(data, 0, data.Length);
                }

                return output.ToArray();
            }
        }

        public Stream Decrypt(Stream data) => new MemoryStream(Decrypt(ReadAll(data)));

        public byte[] Decrypt(byte[] data)
        {
            var salt = new byte[SaltSize];
            System.Array.Copy(data, salt, SaltSize);
            using (var aes = CreateAes(salt))
            {
                var iv = new byte[aes.BlockSize / 8];
                System.Array.Copy(data, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                var offset = SaltSize + iv.Length;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, offset, data.Length - offset);
                }
            }
        }

        private Aes CreateAes(byte[] salt)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                aes.Key = keyDerivation.GetBytes(32);
            }

            return aes;
        }

        private static byte[] ReadAll(Stream data)
        {
            using (var memory = new MemoryStream())
            {
                data.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
