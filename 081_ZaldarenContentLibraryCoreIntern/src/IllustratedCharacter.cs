/*
 * An illustrated character package whose metadata and part files are decrypted with a cryptor
 * built from this class's password. The part list is parsed once, on first use, from the decrypted
 * metadata. Heads and bodies are filtered views over that cached list. The package counts as valid
 * when at least one part was parsed. Because the parsing runs inside Lazy with its default
 * thread-safety mode, an exception it throws is cached and rethrown on every later access.
 */
using Zaldaren.ThreeSixty.Model;
using ICSharpCode.SharpZipLib.Encryption;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacter : Character, IIllustratedCharacter
    {
        internal const string IllustratedPassword = "ILLUSTRATED_PACKAGE_PASSWORD_PLACEHOLDER";
        private readonly Lazy<IEnumerable<IIllustratedCharacterPart>> parts;
        private readonly Lazy<IEnumerable<IIllustratedCharacterHead>> heads;
        private readonly Lazy<IEnumerable<IIllustratedCharacterBody>> bodies;
        private readonly Lazy<ICryptor> cryptor;

        public override CharacterType CharacterType => CharacterType.Illustrated;

        protected override string Password => IllustratedPassword;

        internal IllustratedCharacter(ICharacterMeta characterMeta, ICharacterData characterData, IMetadataParser<IIllustratedCharacterPart> illustratedMetadataParser, ICryptorFactory cryptorFactory)
            : base(characterMeta, characterData)
        {
            cryptor = new Lazy<ICryptor>(() => cryptorFactory.Create(Password));
            parts = new Lazy<IEnumerable<IIllustratedCharacterPart>>(() =>
            {
                // The package handle from OpenRead stays open only while the metadata is decrypted
                // and parsed. Parse must therefore read everything it needs before it returns.
                using (((ICharacter)this).OpenRead())
                {
                    using (Stream stream = cryptor.Value.Decrypt(OpenMetadata()))
                    {
                        return illustratedMetadataParser.Parse(stream);
                    }
                }
            });
            // OfType is deferred, so each enumeration of heads or bodies filters the cached parts
            // again.
            heads = new Lazy<IEnumerable<IIllustratedCharacterHead>>(() => parts.Value.OfType<IIllustratedCharacterHead>());
            bodies = new Lazy<IEnumerable<IIllustratedCharacterBody>>(() => parts.Value.OfType<IIllustratedCharacterBody>());
        }

        /// <summary>
        /// The head and body must both match the requested perspective. If no head has the
        /// expression, or no body has the pose, for that perspective, First throws
        /// InvalidOperationException.
        /// </summary>
        public Tuple<IIllustratedCharacterHead, IIllustratedCharacterBody> GetParts(IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective) =>
            new Tuple<IIllustratedCharacterHead, IIllustratedCharacterBody>(heads.Value.First((head) => head.Expression == expression && head.Perspective == perspective), bodies.Value.First((body) => body.Pose == pose && body.Perspective == perspective));

        /// <summary>
        /// Each call opens and decrypts a new stream, which the caller owns and must dispose.
        /// </summary>
        public Stream GetStream(IIllustratedCharacterPart part) => cryptor.Value.Decrypt(OpenStream(part.Path));

        protected override bool IsPackageValidCore() => parts.Value.Any();
    }
}
