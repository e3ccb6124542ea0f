namespace Zaldaren
{
    /// <summary>
    /// Makes password-based cryptors (see <see cref="Cryptor"/>).
    /// </summary>
    public sealed class CryptorFactory : ICryptorFactory
    {
        public ICryptor Create(string password) => new Cryptor(password);
    }
}
