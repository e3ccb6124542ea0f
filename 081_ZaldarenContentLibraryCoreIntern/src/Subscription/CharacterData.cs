/*
 * Supplies a character's package zip, read from persistence and opened with a password.
 */
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterData : Internal.CharacterData
    {
        private readonly IAsset asset;
        private readonly IPersistence persistence;

        public CharacterData(IAsset asset, IPersistence persistence)
        {
            this.asset = asset;
            this.persistence = persistence;
        }

        protected override ZipFile OpenZip(string password)
        {
            // IsStreamOwner makes disposing the ZipFile also close the persistence stream, so
            // callers must dispose the returned ZipFile.
            return new ZipFile(persistence.OpenStream(asset))
            {
                Password = password,
                IsStreamOwner = true
            };
        }
    }
}
