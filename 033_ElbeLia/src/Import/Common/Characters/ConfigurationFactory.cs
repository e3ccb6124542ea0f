/*
 * Turns an import source into a character configuration. Create switches on CharacterType:
 * illustrated sources give an IllustratedCharacterConfiguration, photographic ones a
 * PhotographicCharacterConfiguration, and any other type throws ArgumentOutOfRangeException. In
 * every branch the source's character id is translated through the character map. Legacy
 * illustrated sources get expression, pose and perspective by parsing the expression and pose file
 * names. Other illustrated sources copy typed values from the source. The nested configuration
 * classes hold their values in readonly fields set only by their constructors.
 */
using System;
using System.IO;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace ElbeLia.Import.Common.Characters
{
    internal sealed class ConfigurationFactory : IConfigurationFactory
    {
        private readonly ICharacterMap characterMap;
        private readonly IPhotographicCharacterPoseMap photographicCharacterPoseMap;
        private readonly IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser;

        public ConfigurationFactory(ICharacterMap characterMap, IPhotographicCharacterPoseMap photographicCharacterPoseMap, IIllustratedCharacterFileNameParser illustratedCharacterFileNameParser)
        {
            this.photographicCharacterPoseMap = photographicCharacterPoseMap;
            this.illustratedCharacterFileNameParser = illustratedCharacterFileNameParser;
            this.characterMap = characterMap;
        }

        public ICharacterConfiguration Create(IImportSource importSource)
        {
            switch (importSource.CharacterType)
            {
                case CharacterType.Illustrated:
                    // Legacy sources carry file names, not typed values, so the values are parsed
                    // from the names without extension.
                    if (importSource.IsLegacyIllustrated)
                    {
                        {
                            // ParseBody yields a pair: Item1 is the pose, Item2 the perspective.
                            var posePerspective = illustratedCharacterFileNameParser.ParseBody(Path.GetFileNameWithoutExtension(importSource.Pose));

                            return new IllustratedCharacterConfiguration(
                                characterMap.Map(importSource.CharacterId),
                                illustratedCharacterFileNameParser.ParseHead(Path.GetFileNameWithoutExtension(importSource.Expression)).Item1,
                                posePerspective.Item1,
                                posePerspective.Item2 == IllustratedCharacterPerspective.Front ?
                                    posePerspective.Item2 :
                                    (
                                        importSource.Flip ?
                                            IllustratedCharacterPerspective.Right : 
                                            IllustratedCharacterPerspective.Left
                                    )
                            );
                        }
                    }

                    return new IllustratedCharacterConfiguration(
                        characterMap.Map(importSource.CharacterId), 
                        importSource.IllustratedCharacterExpression, 
                        importSource.IllustratedCharacterPose, 
                        importSource.IllustratedCharacterPerspective
                    );

                case CharacterType.Photographic:
                    {
                        // The pose lookup uses the mapped id, not the source's raw id.
                        var characterId = characterMap.Map(importSource.CharacterId);
                        return new PhotographicCharacterConfiguration(
                            characterId,
                            photographicCharacterPoseMap.Map(characterId, importSource.Pose)    
                        );
                    }

                default:
                    // Reached for any CharacterType other than Illustrated or Photographic.
                    throw new ArgumentOutOfRangeException();
            }
        }


        private sealed class IllustratedCharacterConfiguration : IIllustratedCharacterConfiguration
        {
            private readonly string characterId;
            private readonly IllustratedCharacterExpression expression;
            private readonly IllustratedCharacterPose pose;
            private readonly IllustratedCharacterPerspective perspective;

            public CharacterType CharacterType => CharacterType.Illustrated;
            public string CharacterId => characterId;
            public IllustratedCharacterExpression Expression => expression;
            public IllustratedCharacterPose Pose => pose;
            public IllustratedCharacterPerspective Perspective => perspective;

            public IllustratedCharacterConfiguration(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective)
            {
                this.characterId = characterId;
                this.expression = expression;
                this.pose = pose;
                this.perspective = perspective;
            }
        }

        private sealed class PhotographicCharacterConfiguration : IPhotographicCharacterConfiguration
        {
            private readonly string characterId;
            private readonly string poseId;

            public CharacterType CharacterType => CharacterType.Photographic;
            public string CharacterId => characterId;
            public string PoseId => poseId;

            public PhotographicCharacterConfiguration(string characterId, string poseId)
            {
                this.characterId = characterId;
                this.poseId = poseId;
            }
        }
    }
}
