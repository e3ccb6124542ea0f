/*
 * Builds character shape configurations, choosing between the illustrated and the photographic
 * variant. One Create reads stored XML and picks the variant from which configuration child
 * element is present. Another converts a character configuration into the matching shape
 * configuration and looks up the display name through the injected character factory. The last two
 * build each variant directly from explicit values, and the conversion path delegates to them.
 */
using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class CharacterShapeConfigurationFactory(ICharacterFactory characterFactory)
    : ICharacterShapeConfigurationFactory
{
    /// <summary>
    /// Local names of the child elements that mark each variant; the illustrated value matches
    /// IllustratedCharacterShapeConfiguration.LocalName.
    /// </summary>
    private const string IllustratedConfigurationLocalName = "illConfig";
    private const string PhotographicConfigurationLocalName = "photoConfig";

    /// <summary>
    /// The illustrated element is tried first, so if both children are present the illustrated
    /// variant wins. The element that is found and the context's Context go to the variant's XML
    /// constructor.
    /// </summary>
    public ICharacterShapeConfiguration Create
    (
        ICharacterShape characterShape,
        IXDeserializationContext deserializationContext
    )
    {
        var illustratedCharacterShape = deserializationContext.GetElement(IllustratedConfigurationLocalName);
        if (illustratedCharacterShape != null)
        {
            return new IllustratedCharacterShapeConfiguration
            (
                characterShape,
                illustratedCharacterShape,
                deserializationContext.Context
            );
        }

        var photographicCharacterShape = deserializationContext.GetElement(PhotographicConfigurationLocalName);
        if (photographicCharacterShape != null)
        {
            return new PhotographicCharacterShapeConfiguration
            (
                characterShape,
                photographicCharacterShape,
                deserializationContext.Context
            );
        }

        // Reached only when neither child element exists, so callers never receive a null
        // configuration.
        throw new InvalidOperationException("No illustrated or photographic shape configuration element could be found");
    }

    /// <summary>
    /// CharacterType decides which interface cast is made, so an object whose CharacterType
    /// disagrees with the interface it implements fails with an invalid cast.
    /// </summary>
    public ICharacterShapeConfiguration Create
    (
        ICharacterShape characterShape,
        ICharacterConfiguration characterConfiguration,
        CropType? legacyCropType
    )
    {
        switch (characterConfiguration.CharacterType)
        {
            case CharacterType.Illustrated:
                var illustratedCharacterConfiguration = (IIllustratedCharacterConfiguration) characterConfiguration;
                // The name comes fresh from the illustrated factory by id. The pose is passed as
                // null when it equals the expression's partner, so the result keeps following the
                // partner instead of fixing that pose. Any other pose is passed explicitly.
                return Create
                (
                    characterShape,
                    illustratedCharacterConfiguration.CharacterId,
                    characterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterConfiguration.CharacterId),
                    illustratedCharacterConfiguration.Expression,
                    illustratedCharacterConfiguration.Pose != illustratedCharacterConfiguration.Expression.GetPartner() ? illustratedCharacterConfiguration.Pose : (IllustratedCharacterPose?) null,
                    illustratedCharacterConfiguration.Perspective
                );

            case CharacterType.Photographic:
                var photographicCharacterConfiguration = (IPhotographicCharacterConfiguration) characterConfiguration;
                // Only this path uses legacyCropType; the illustrated path ignores it.
                return Create
                (
                    characterShape,
                    photographicCharacterConfiguration.CharacterId,
                    characterFactory.PhotographicCharacterFactory.GetName(photographicCharacterConfiguration.CharacterId),
                    photographicCharacterConfiguration.PoseId,
                    legacyCropType
                );

            default:
                // Any character type other than the two handled here is rejected.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Forwards straight to the constructor, which itself stores a pose equal to the expression's
    /// partner as null.
    /// </summary>
    public IIllustratedCharacterShapeConfiguration Create
    (
        ICharacterShape characterShape,
        string characterId,
        string characterName,
        IllustratedCharacterExpression expression,
        IllustratedCharacterPose? pose,
        IllustratedCharacterPerspective perspective
    )
    {
        return new IllustratedCharacterShapeConfiguration
        (
            characterShape,
            characterId,
            characterName,
            expression,
            pose,
            perspective
        );
    }

    public IPhotographicCharacterShapeConfiguration Create
    (
        ICharacterShape characterShape,
        string characterId,
        string characterName,
        string poseId,
        CropType? legacyCropType
    )
    {
        return new PhotographicCharacterShapeConfiguration
        (
            characterShape,
            characterId,
            characterName,
            poseId,
            legacyCropType
        );
    }
}
