/*
 * Reads and writes the illustrated character's expression, pose and perspective on top of the
 * fields the base serializer handles. One pair of methods works with a keyed value context and the
 * other with an attribute-based context. Both deserialize paths get the id and name through base
 * helpers and build the result through the configuration factory. Both serialize paths call the
 * base first and then add the three values. The pose is written only when it differs from the
 * expression's partner, and on read a missing pose comes back as that partner.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class IllustratedCharacterShapeConfigurationSerializer
    : CharacterShapeConfigurationSerializer
{
    private const string ExpressionSerializationName = "expression";

    private const string PoseSerializationName = "pose";

    private const string PerspectiveSerializationName = "perspective";

    public IllustratedCharacterShapeConfigurationSerializer(ICharacterShape characterShape,
        ICharacterShapeConfigurationFactory characterShapeConfigurationFactory,
        ICharacterFactory characterFactory) : base(characterShape,
        characterShapeConfigurationFactory, characterFactory)
    {
    }

    public override ICharacterShapeConfiguration Deserialize(
        IDeserializationContext deserializationContext)
    {
        // The id is read first because GetCharacterName needs it, together with the Illustrated
        // type, to resolve the display name.
        string characterId = GetCharacterId(deserializationContext);

        IllustratedCharacterExpression expression
            = deserializationContext.GetValue<IllustratedCharacterExpression>(
            ExpressionSerializationName);

        // TryGetValue yields null when the pose key is absent, which is what Serialize produces
        // whenever the pose equals the expression's partner.
        IllustratedCharacterPose? pose
            = deserializationContext.TryGetValue<IllustratedCharacterPose>(PoseSerializationName);

        IllustratedCharacterPerspective perspective
            = deserializationContext.GetValue<IllustratedCharacterPerspective>(
               PerspectiveSerializationName);

        string characterName = GetCharacterName(deserializationContext, characterId,
            CharacterType.Illustrated);

        // A null pose is replaced by the expression's partner here, so the factory is given the
        // partner pose rather than null when nothing was stored.
        return CreateConfiguration(characterId, characterName, expression, pose
            ?? expression.GetPartner(), perspective);
    }

    public override ICharacterShapeConfiguration Deserialize(
        IXDeserializationContext deserializationContext)
    {
        string characterId = GetCharacterId(deserializationContext);

        IllustratedCharacterExpression expression
            = deserializationContext.GetEnumAttributeValue<IllustratedCharacterExpression>(
             ExpressionSerializationName);

        // This is the attribute counterpart of the optional pose read: a missing pose attribute
        // gives null and gets the same partner fallback below.
        IllustratedCharacterPose? pose
            = deserializationContext.TryGetEnumAttributeValue<IllustratedCharacterPose>(
                PoseSerializationName);

        IllustratedCharacterPerspective perspective
            = deserializationContext.GetEnumAttributeValue<IllustratedCharacterPerspective>(
               PerspectiveSerializationName);

        string characterName = GetCharacterName(deserializationContext, characterId,
            CharacterType.Illustrated);

        return
            CreateConfiguration(characterId, characterName, expression, pose ?? expression.GetPartner(),
                perspective);
    }

    public override void Serialize(ICharacterShapeConfiguration source,
        ISerializationContext serializationContext)
    {
        // The base fields are written before the illustrated values. The cast below requires the
        // source to be an IIllustratedCharacterShapeConfiguration and throws InvalidCastException
        // otherwise.
        base.Serialize(source, serializationContext);

        var illustratedConfiguration = (IIllustratedCharacterShapeConfiguration)source;

        serializationContext.AddValue(ExpressionSerializationName,
            illustratedConfiguration.Expression);

        // The pose is left out when it equals the partner of the expression, because Deserialize
        // rebuilds it from the expression.
        if (illustratedConfiguration.Pose != illustratedConfiguration.Expression.GetPartner())
        {
            serializationContext.AddValue(PoseSerializationName, illustratedConfiguration.Pose);
        }

        serializationContext.AddValue(PerspectiveSerializationName,
            illustratedConfiguration.Perspective);
    }

    public override void Serialize(ICharacterShapeConfiguration source,
        IXSerializationContext serializationContext)
    {
        base.Serialize(source, serializationContext);

        var illustratedConfiguration = (IIllustratedCharacterShapeConfiguration)source;

        serializationContext.AddEnumAttribute(ExpressionSerializationName,
            illustratedConfiguration.Expression);

        // This follows the same partner rule as the keyed Serialize, so both formats omit the pose
        // in the same cases.
        if (illustratedConfiguration.Pose != illustratedConfiguration.Expression.GetPartner())
        {
            serializationContext.AddEnumAttribute(PoseSerializationName,
                illustratedConfiguration.Pose);
        }

        serializationContext.AddEnumAttribute(PerspectiveSerializationName,
            illustratedConfiguration.Perspective);
    }

    /// <summary>
    /// Both Deserialize overloads share this method, which uses the shape and configuration factory
    /// held by the base class.
    /// </summary>
    private ICharacterShapeConfiguration CreateConfiguration(string characterId, string characterName,
        IllustratedCharacterExpression expression, IllustratedCharacterPose? pose, IllustratedCharacterPerspective perspective)
    {
        return characterShapeConfigurationFactory.Create(characterShape, characterId, characterName,
            expression, pose, perspective);
    }
}
