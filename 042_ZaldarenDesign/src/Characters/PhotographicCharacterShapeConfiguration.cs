/*
 * Holds the photographic variant of a character configuration: a pose id and an optional legacy
 * crop type on top of the base character data. It can be built from values, from an XML element,
 * as a copy of another instance, or from .NET serialization info. Changing the pose asks the
 * owning shape to refresh its image. Rendering uses the Fit crop, and equality treats a missing
 * crop on either side as matching the other side's crop.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

[Serializable]
internal sealed class PhotographicCharacterShapeConfiguration
    : CharacterShapeConfiguration, IPhotographicCharacterShapeConfiguration
{
    /// <summary>
    /// This element name is what the XName override reports for this configuration.
    /// </summary>
    internal const string LocalName = "photoConfig";

    private string poseId;

    private CropType? legacyCropType;

    protected override XName XName => LocalName;

    public override CharacterType CharacterType => CharacterType.Photographic;

    public CropType? LegacyCropType => legacyCropType;

    public string PoseId => poseId;

    /// <summary>
    /// Each access builds a new serialization factory wired to this configuration's shape and to
    /// the facade's shared character factory.
    /// </summary>
    protected override ISerializationFactory<ICharacterShapeConfiguration> SerializationFactory
    {
        get
        {
            return new SerializationFactory<ICharacterShapeConfiguration>(
                new PhotographicCharacterShapeConfigurationSerializationSubFactory(characterShape,
                    new CharacterShapeConfigurationFactory(ThreeSixty.Facade.Factory.CharacterFactory), ThreeSixty.Facade.Factory.CharacterFactory));
        }
    }

    private PhotographicCharacterShapeConfiguration(ICharacterFactory characterFactory, ICharacterShape characterShape, string characterId, string characterName, string poseId, CropType? legacyCropType)
        : base(characterFactory, characterShape, characterId, characterName)
    {
        this.poseId = poseId;
        this.legacyCropType = legacyCropType;
    }

    /// <summary>
    /// This public value constructor takes its character factory from the facade and forwards to
    /// the private constructor.
    /// </summary>
    public PhotographicCharacterShapeConfiguration(ICharacterShape characterShape, string characterId, string characterName, string poseId, CropType? legacyCropType)
        : this(ThreeSixty.Facade.Factory.CharacterFactory, characterShape, characterId, characterName, poseId, legacyCropType)
    {
    }

    public PhotographicCharacterShapeConfiguration(ICharacterShape characterShape, XElement xElement,
        IXContext xContext)
        : base(characterShape, xElement, xContext)
    {
    }

    public PhotographicCharacterShapeConfiguration(
        PhotographicCharacterShapeConfiguration other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        poseId = other.poseId;
        legacyCropType = other.legacyCropType;
    }

    private PhotographicCharacterShapeConfiguration(SerializationInfo serializationInfo,
        StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }

    /// <summary>
    /// The shape rebuilds its image right after the pose id changes, so the new pose shows without
    /// a separate refresh call.
    /// </summary>
    public void SetPose(string value)
    {
        poseId = value;
        characterShape.UpdateImage();
    }

    public override Stream Render()
    {
        // Rendering always asks for CropType.Fit, whatever legacyCropType holds.
        return characterFactory.PhotographicCharacterRenderer.Render(CharacterId, PoseId, CropType.Fit);
    }

    public override void Copy(ICharacterShapeConfiguration characterConfiguration)
    {
        base.Copy(characterConfiguration);

        // The base copy runs first. The argument must be photographic, or the cast throws
        // InvalidCastException.
        var photographicConfiguration = (IPhotographicCharacterShapeConfiguration)characterConfiguration;
        poseId = photographicConfiguration.PoseId;
        legacyCropType = photographicConfiguration.LegacyCropType;
    }

    public override bool Equals(ICharacterShapeConfiguration other)
    {
        // A null crop on one side takes the other side's value. So null against Fit compares Fit
        // with Fit and is equal, two nulls are equal, and two different non-null crops are not.
        if (other is IPhotographicCharacterShapeConfiguration photographicConfiguration
            && base.Equals(photographicConfiguration)
            && poseId == photographicConfiguration.PoseId
            && (legacyCropType ?? photographicConfiguration.LegacyCropType) == (photographicConfiguration.LegacyCropType ?? legacyCropType))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike SetPose, clearing the crop does not ask the shape to update its image.
    /// </summary>
    public void ClearLegacyCrop()
    {
        legacyCropType = null;
    }
}
