/*
 * Checks the "Character" child of an imported XML node before the character is used. CharacterFile
 * must be present, and if it is not blank the file must exist on disk. CharacterId and
 * CharacterType must not be blank. CharacterType then selects the illustrated or the photographic
 * checks. An ArgumentException from enum parsing gives false instead of an exception.
 */
using Zaldaren.Doubles.IO;
using ElbeLia.Import.Common.Characters;

namespace ElbeLia.Import.PowerPoint.Characters
{
    internal sealed class ConsistencyChecker : IConsistencyChecker
    {
        private readonly IFileSystem fileSystem;
        private readonly IXmlNodeParser xmlNodeParser;

        public ConsistencyChecker(IFileSystem fileSystem, IXmlNodeParser xmlNodeParser)
        {
            this.fileSystem = fileSystem;
            this.xmlNodeParser = xmlNodeParser;
        }

        public bool Check(IImportSource importSource)
        {
            var characterNodeParser = xmlNodeParser.GetChild("Character");

            // && binds tighter than ||, so a missing CharacterFile fails, a present but blank one
            // passes, and a non-blank path fails only when the file is absent.
            if (IsNodeMissing(characterNodeParser, "CharacterFile") ||
                !string.IsNullOrWhiteSpace(characterNodeParser.ParseChildNodeAsString("CharacterFile")) &&
                !fileSystem.FileExists(characterNodeParser.ParseChildNodeAsString("CharacterFile")))
            {
                return false;
            }

            if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterId"))
            {
                return false;
            }

            if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterType"))
            {
                return false;
            }

            try
            {
                // An unknown type name throws ArgumentException, which the catch below turns into
                // false.
                var characterType = characterNodeParser.ParseChildNodeAsEnum<Type>("CharacterType");

                switch (characterType)
                {
                    case Type.illustrated:
                        return IsConsistentIllustrated(characterNodeParser, importSource);
                    case Type.photographic:
                        return IsConsistentPhotographic(characterNodeParser);
                    default:
                        // ArgumentOutOfRangeException derives from ArgumentException, so an
                        // unhandled type value also ends in the catch and returns false.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }

        private bool IsConsistentIllustrated(IXmlNodeParser characterNodeParser, IImportSource importSource)
        {
            if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterExpression"))
            {
                return false;
            }

            if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterPose"))
            {
                return false;
            }

            // Legacy illustrated characters need a non-blank CharacterFlip and get no enum checks.
            // Other illustrated characters need CharacterPerspective, and expression, pose and
            // perspective must all parse as their model enums.
            if (importSource.IsLegacyIllustrated)
            {
                if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterFlip"))
                {
                    return false;
                }
            }
            else
            {
                if (IsNodeMissingOrCorrupted(characterNodeParser, "CharacterPerspective"))
                {
                    return false;
                }

                try
                {
                    characterNodeParser.ParseChildNodeAsEnum<Zaldaren.ThreeSixty.Model.IllustratedCharacterExpression>("CharacterExpression");
                    characterNodeParser.ParseChildNodeAsEnum<Zaldaren.ThreeSixty.Model.IllustratedCharacterPose>("CharacterPose");
                    characterNodeParser.ParseChildNodeAsEnum<Zaldaren.ThreeSixty.Model.IllustratedCharacterPerspective>("CharacterPerspective");
                }
                catch (System.ArgumentException)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A photographic character only needs a non-blank CharacterCrop.
        /// </summary>
        private static bool IsConsistentPhotographic(IXmlNodeParser xmlNodeParser)
        {
            return !IsNodeMissingOrCorrupted(xmlNodeParser, "CharacterCrop");
        }

        private static bool IsNodeMissingOrCorrupted(IXmlNodeParser xmlNodeParser, string nodeName)
        {
            // A node that is absent, or whose text is empty or only whitespace, counts as missing.
            return (!xmlNodeParser.HasChild(nodeName) ||
                    string.IsNullOrWhiteSpace(xmlNodeParser.ParseChildNodeAsString(nodeName)));
        }

        private static bool IsNodeMissing(IXmlNodeParser xmlNodeParser, string nodeName)
        {
            return !xmlNodeParser.HasChild(nodeName);
        }
    }
}
