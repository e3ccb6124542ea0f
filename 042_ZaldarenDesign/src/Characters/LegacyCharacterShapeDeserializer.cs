/*
 * Reads character shape configurations stored in an older layout, from either a keyed binary
 * context or an XML context nested under a charProps element. Each path reads the stored character
 * id, maps it through the character map, and then branches on the stored character type.
 * Illustrated entries hold expression and pose as file names, which the factory's file name parser
 * turns back into values. Photographic entries hold a crop id that is mapped to a pose id and a
 * legacy crop type. The factory supplies the name only for published characters; otherwise the raw
 * stored id is used.
 */
using System;
using System.IO;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class LegacyCharacterShapeDeserializer : IDeserializer<ICharacterShapeConfiguration>
{
    /// <summary>
    /// These are the key names for the binary layout; the XML layout below uses different names for
    /// the same fields.
    /// </summary>
    private const string BinaryCharacterTypeSerializationName = "charactertype";

    private const string BinaryCharacterIdSerializationName = "characterid";

    private const string BinaryIllustratedExpressionSerializationName = "expression";

    private const string BinaryIllustratedPoseSerializationName = "pose";

    private const string BinaryIllustratedPerspectiveSerializationName = "perspective";

    private const string BinaryIllustratedUseDefaultPoseSerializationName = "usedefaultpose";

    private const string BinaryPhotographicPoseIdSerializationName = "crop";

    /// <summary>
    /// The XML character properties sit in a child element with this name; type, id and the
    /// default-pose flag are attributes of it, while expression, pose, perspective and crop are
    /// child elements.
    /// </summary>
    private const string XmlCharacterPropertiesSerializationName = "charProps";

    private const string XmlCharacterTypeSerializationName = "type";

    private const string XmlCharacterIdSerializationName = "id";

    private const string XmlIllustratedExpressionSerializationName = "expr";

    private const string XmlIllustratedPoseSerializationName = "pose";

    private const string XmlIllustratedPerspectiveSerializationName = "pers";

    private const string XmlIllustratedUseDefaultPoseSerializationName = "useDefPose";

    private const string XmlPhotographicPoseIdSerializationName = "crop";

    private const string LegacySidePerspectiveName = "Side";

    private readonly ICharacterShape characterShape;

    private readonly ICharacterShapeConfigurationFactory characterShapeConfigurationFactory;

    private readonly ICharacterFactory characterFactory;

    public LegacyCharacterShapeDeserializer(ICharacterShape characterShape,
        ICharacterShapeConfigurationFactory characterShapeConfigurationFactory,
        ICharacterFactory characterFactory)
    {
        this.characterShape = characterShape;
        this.characterShapeConfigurationFactory = characterShapeConfigurationFactory;
        this.characterFactory = characterFactory;
    }

    public ICharacterShapeConfiguration Deserialize(IDeserializationContext deserializationContext)
    {
        // The unmapped id is kept because it becomes the name when the mapped id is not published.
        string characterId = deserializationContext.GetString(BinaryCharacterIdSerializationName);

        string mappedCharacterId = characterFactory.CharacterMap.Map(characterId);

        CharacterType characterType = deserializationContext.GetValue<CharacterType>(
            BinaryCharacterTypeSerializationName);

        switch (characterType)
        {
            case CharacterType.Illustrated:
                // The extension is stripped from the stored file name before parsing, and only the
                // first item of the parsed head, the expression, is used.
                IllustratedCharacterExpression expression =
                    characterFactory.IllustratedCharacterFactory.FileNameParser.ParseHead(
                        Path.GetFileNameWithoutExtension(
                            deserializationContext.GetString(BinaryIllustratedExpressionSerializationName)))
                        .Item1;
                // ParseBody gives the pose as its first item and a perspective as its second; that
                // perspective is used only when no perspective string was stored.
                var poseTuple =
                    characterFactory.IllustratedCharacterFactory.FileNameParser.ParseBody(
                        Path.GetFileNameWithoutExtension(
                            deserializationContext.GetString(BinaryIllustratedPoseSerializationName)));
                bool useDefaultPose
                    = deserializationContext.GetValue<bool>(BinaryIllustratedUseDefaultPoseSerializationName);
                string perspectiveString =
                    deserializationContext.GetString(BinaryIllustratedPerspectiveSerializationName);
                // An empty or missing perspective string falls back to the perspective parsed from
                // the pose file name, and any other value goes through GetPerspective.
                IllustratedCharacterPerspective perspective = string.IsNullOrEmpty(perspectiveString)
                    ? poseTuple.Item2 : GetPerspective(perspectiveString);
                // The default-pose flag is kept only when the stored pose is the expression's
                // partner. When it is kept, null is passed as the pose; otherwise the parsed pose
                // is passed explicitly.
                useDefaultPose = useDefaultPose && expression.GetPartner() == poseTuple.Item1;
                // The configuration is created under the mapped id, but the name comes from the
                // factory only when the library reports the mapped id as published.
                return characterShapeConfigurationFactory.Create(characterShape, mappedCharacterId,
                    characterFactory.Library.IsPublished(mappedCharacterId)
                        ? characterFactory.IllustratedCharacterFactory.GetName(mappedCharacterId)
                        : characterId,
                    expression, useDefaultPose ? null : poseTuple.Item1, perspective);
            case CharacterType.Photographic:
                // The stored crop id serves both as the key into the pose map for the mapped
                // character and as the source of the legacy crop type.
                string poseId = deserializationContext.GetString(BinaryPhotographicPoseIdSerializationName);
                return characterShapeConfigurationFactory.Create(characterShape, mappedCharacterId,
                    characterFactory.Library.IsPublished(mappedCharacterId)
                        ? characterFactory.PhotographicCharacterFactory.GetName(mappedCharacterId)
                        : characterId,
                    characterFactory.PhotographicCharacterFactory.PoseMap.Map(mappedCharacterId, poseId),
                    characterFactory.PhotographicCharacterFactory.GetLegacyCropType(poseId));
            default:
                // Any character type other than Illustrated or Photographic throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    public ICharacterShapeConfiguration Deserialize(IXDeserializationContext deserializationContext)
    {
        // The parameter is rebound to the charProps child, so every later read in this method
        // looks inside that element.
        deserializationContext = deserializationContext.CreateChildContext(XmlCharacterPropertiesSerializationName);
        string characterId =
            deserializationContext.GetAttribute(XmlCharacterIdSerializationName).Value;
        string mappedCharacterId = characterFactory.CharacterMap.Map(characterId);
        CharacterType characterType = deserializationContext.GetEnumAttributeValue<CharacterType>(
            XmlCharacterTypeSerializationName);
        switch (characterType)
        {
            case CharacterType.Illustrated:
                IllustratedCharacterExpression expression =
                    characterFactory.IllustratedCharacterFactory.FileNameParser.ParseHead(
                        Path.GetFileNameWithoutExtension(
                            deserializationContext.GetElement(XmlIllustratedExpressionSerializationName).Value))
                        .Item1;
                var poseTuple =
                    characterFactory.IllustratedCharacterFactory.FileNameParser.ParseBody(
                        Path.GetFileNameWithoutExtension(
                            deserializationContext.GetElement(XmlIllustratedPoseSerializationName).Value));
                // bool.Parse accepts only "true" or "false" in any case, ignoring surrounding
                // whitespace, and throws FormatException on anything else.
                bool useDefaultPose
                    = bool.Parse(deserializationContext.GetAttribute(XmlIllustratedUseDefaultPoseSerializationName).Value);
                string perspectiveString = deserializationContext.GetElement(XmlIllustratedPerspectiveSerializationName).Value;
                IllustratedCharacterPerspective perspective = string.IsNullOrEmpty(perspectiveString)
                    ? poseTuple.Item2 : GetPerspective(perspectiveString);
                // As in the binary path, the default pose flag is honoured only when the stored
                // pose really is the expression's partner.
                useDefaultPose = useDefaultPose && expression.GetPartner() == poseTuple.Item1;
                return characterShapeConfigurationFactory.Create(characterShape, mappedCharacterId,
                    characterFactory.Library.IsPublished(mappedCharacterId)
                        ? characterFactory.IllustratedCharacterFactory.GetName(mappedCharacterId)
                        : characterId,
                    expression, useDefaultPose ? null : poseTuple.Item1, perspective);
            case CharacterType.Photographic:
                // As in the binary path, the crop id feeds both the pose map lookup and the legacy
                // crop type.
                string poseId = deserializationContext.GetElement(XmlPhotographicPoseIdSerializationName).Value;
                return characterShapeConfigurationFactory.Create(characterShape, mappedCharacterId,
                    characterFactory.Library.IsPublished(mappedCharacterId)
                        ? characterFactory.PhotographicCharacterFactory.GetName(mappedCharacterId)
                        : characterId,
                    characterFactory.PhotographicCharacterFactory.PoseMap.Map(mappedCharacterId, poseId),
                    characterFactory.PhotographicCharacterFactory.GetLegacyCropType(poseId));
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only a case-insensitive match on the name of Front gives Front. Any other text, for example
    /// "side" or an unknown word, gives Side.
    /// </summary>
    private static IllustratedCharacterPerspective GetPerspective(string perspectiveString)
    {
        return perspectiveString.Equals(IllustratedCharacterPerspective.Front.ToString(),
            StringComparison.OrdinalIgnoreCase)
            ? IllustratedCharacterPerspective.Front
            : IllustratedCharacterPerspective.Side;
    }
}
