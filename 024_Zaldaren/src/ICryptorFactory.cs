/*
 * Builds an ICryptor from a password string supplied by the caller.
 */
namespace Zaldaren
{
    public interface ICryptorFactory
    {
        ICryptor Create(string password);
    }
}
