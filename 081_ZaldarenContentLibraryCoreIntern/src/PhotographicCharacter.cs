using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    /// <summary>
    /// Photographic character whose pose metadata is stored encrypted inside the package; pose
    /// images and thumbnails are read through the photographic image cryptor.
    /// </summary>
    internal sealed class PhotographicCharacter : Character, IPhotographicCharacter
    {
        internal const string PhotographicPassword = "PHOTOGRAPHIC_PACKAGE_PASSWORD_PLACEHOLDER";
        private readonly Lazy<IEnumerable<IPhotographicCharacterPose>> poses;
        private readonly Lazy<ICryptor> cryptor;
        private readonly Lazy<ICryptor> imageCryptor;

        public override CharacterType CharacterType => CharacterType.Photographic;

        protected override string Password => PhotographicPassword;

        public IEnumerable<IPhotographicCharacterPose> Poses => poses.Value;

        public IPhotographicCharacterPose DefaultPose => poses.Value.First(pose => pose.IsDefault);

        internal PhotographicCharacter(ICharacterMeta characterMeta, ICharacterData characterData, IMetadataParser<IPhotographicCharacterPose> photographicMetadataParser, ICryptorFactory cryptorFactory, ICryptorFactory photographicCharacterImageCryptorFactory)
            : base(characterMeta, characterData)
        {
            cryptor = new Lazy<ICryptor>(() => cryptorFactory.Create(Password));
            imageCryptor = new Lazy<ICryptor>(() => photographicCharacterImageCryptorFactory.Create(Password));
            poses = new Lazy<IEnumerable<IPhotographicCharacterPose>>(() =>
            {
                using (((ICharacter)this).OpenRead())
                {
                    using (Stream stream = cryptor.Value.Decrypt(OpenMetadata()))
                    {
                        return photographicMetadataParser.Parse(stream).ToList();
                    }
                }
            });
        }

        public Stream GetStream(IPhotographicCharacterPose pose) => imageCryptor.Value.Decrypt(OpenStream(pose.Path));

        public Stream GetThumbnailStream(IPhotographicCharacterPose pose) => imageCryptor.Value.Decrypt(OpenStream(pose.ThumbnailPath));

        protected override bool IsPackageValidCore() => poses.Value.Any();
    }
}
