namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    /// <summary>
    /// Makes cryptors for photographic character images: each wraps a cryptor of the given factory
    /// in a <see cref="PhotographicCharacterImageCryptor"/>, which keeps the image's alpha apart
    /// from its encrypted JPEG.
    /// </summary>
    internal sealed class PhotographicCharacterCryptorFactory : ICryptorFactory
    {
        private readonly ICryptorFactory cryptorFactory;

        public PhotographicCharacterCryptorFactory(ICryptorFactory cryptorFactory)
        {
            this.cryptorFactory = cryptorFactory;
        }

        public ICryptor Create(string password) => new PhotographicCharacterImageCryptor(cryptorFactory.Create(password));
    }
}
