/*
 * Each Create call returns a new pass-through Cryptor and ignores the password.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
  internal sealed class CryptorFactory : ICryptorFactory
  {
    public ICryptor Create(string password) => new Cryptor();
  }
}
