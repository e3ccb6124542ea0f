/*
 * Holds an illustrated character's expression, pose and perspective, renders it as a
 * head-and-shoulders metafile, and refreshes the owning shape's image when a setting changes. A
 * null pose field means the pose follows the expression's partner, and GetPose resolves it. The
 * constructor and CopyIllustratedProperties store an explicit pose equal to the partner as null.
 * Reset may also set the expression from the shape's slide name. Each read of SerializationFactory
 * builds a new serialization sub-factory.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Facade;

namespace Zaldaren.Design.Characters;

/// <summary>
///     Represents the configuration settings for an illustrated character shape in a rendering pipeline.
/// </summary>
[Serializable]
internal sealed class IllustratedCharacterShapeConfiguration : CharacterShapeConfiguration, IIllustratedCharacterShapeConfiguration
{
    internal const string LocalName = "illConfig";

    protected override XName XName => LocalName;
    public override CharacterType CharacterType => CharacterType.Illustrated;
    public override bool Publish3X => true;

    public IllustratedCharacterExpression Expression => expression;
    public IllustratedCharacterPose Pose => GetPose();
    public IllustratedCharacterPerspective Perspective => perspective;

    private IllustratedCharacterExpression expression;
    private IllustratedCharacterPose? pose;
    private IllustratedCharacterPerspective perspective;

    /// <summary>
    /// A new serialization factory, configuration factory and sub-factory are created on every read
    /// of this property.
    /// </summary>
    protected override ISerializationFactory<ICharacterShapeConfiguration> SerializationFactory => new SerializationFactory<ICharacterShapeConfiguration>
    (
        new IllustratedCharacterShapeConfigurationSerializationSubFactory
        (
            characterShape,
            new CharacterShapeConfigurationFactory(Factory.CharacterFactory),
            Factory.CharacterFactory
        )
    );

    /// <summary>
    /// While this is true, changing the expression also changes the effective pose.
    /// </summary>
    private bool IsUsingPartnerPose => pose == null;

    private IllustratedCharacterShapeConfiguration
    (
        ICharacterFactory characterFactory,
        ICharacterShape characterShape,
        string characterId,
        string characterName,
        IllustratedCharacterExpression expression,
        IllustratedCharacterPose? pose,
        IllustratedCharacterPerspective perspective
    ) 
        : base(characterFactory, characterShape, characterId, characterName)
    {
        this.expression = expression;
        // Passing either null or the expression's partner leaves the field null, so a later
        // SetExpression moves the effective pose along with the new expression.
        if (pose != expression.GetPartner())
        {
            this.pose = pose;
        }

        this.perspective = perspective;
    }

    public IllustratedCharacterShapeConfiguration
    (
        ICharacterShape characterShape,
        string characterId,
        string characterName,
        IllustratedCharacterExpression expression,
        IllustratedCharacterPose? pose,
        IllustratedCharacterPerspective perspective
    ) 
        : this(Factory.CharacterFactory, characterShape, characterId, characterName, expression, pose, perspective)
    {
    }

    public IllustratedCharacterShapeConfiguration(ICharacterShape characterShape, XElement xElement, IXContext xContext) : base(characterShape, xElement, xContext)
    {
    }

    private IllustratedCharacterShapeConfiguration(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
    {
    }

    public IllustratedCharacterShapeConfiguration(IllustratedCharacterShapeConfiguration other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        expression = other.expression;
        // The raw nullable field is copied, so a copy that followed the partner keeps following
        // it.
        pose = other.pose;
        perspective = other.perspective;
    }

    public void SetCharacterId(string value)
    {
        // Unlike SetCharacterName, changing the id refreshes the shape's image.
        characterId = value;
        characterShape.UpdateImage();
    }

    public void SetCharacterName(string? name)
    {
        Name = name;
    }

    public void SetExpression(IllustratedCharacterExpression value)
    {
        expression = value;
        characterShape.UpdateImage();
    }

    public void SetPose(IllustratedCharacterPose value)
    {
        // Nothing changes when the pose follows the partner and the requested value equals it.
        // Otherwise the value becomes explicit, even if it matches the partner, and stays fixed
        // through later expression changes.
        if (IsUsingPartnerPose && GetPose() == value)
        {
            return;
        }

        pose = value;
        characterShape.UpdateImage();
    }

    public void SetPerspective(IllustratedCharacterPerspective value)
    {
        perspective = value;
        characterShape.UpdateImage();
    }

    public override Stream Render()
    {
        // The crop is always head and shoulders, and the resolved pose is passed, never the
        // nullable field.
        return characterFactory.IllustratedCharacterRenderer.RenderMetafile(CharacterId, Expression, GetPose(), Perspective, CropType.HeadAndShoulders);
    }

    public override void Reset()
    {
        base.Reset();
        // After the base reset, the expression may be replaced from the slide name, which also
        // refreshes the image.
        SetExpressionToStateName();
    }

    public override void Copy(ICharacterShapeConfiguration characterConfiguration)
    {
        base.Copy(characterConfiguration);
        // The cast throws for a non-illustrated configuration, but only after the base copy has
        // already run.
        var illustratedCharacterShapeConfiguration = (IIllustratedCharacterShapeConfiguration) characterConfiguration;
        CopyIllustratedProperties(illustratedCharacterShapeConfiguration);
    }

    /// <summary>
    /// Compares effective poses: a null field is replaced by the expression's partner before the
    /// comparison, so an explicit partner pose equals a following one.
    /// </summary>
    public override bool Equals(ICharacterShapeConfiguration other)
    {
        return other is IIllustratedCharacterShapeConfiguration illustratedCharacterShapeConfiguration 
               && base.Equals(illustratedCharacterShapeConfiguration) 
               && expression == illustratedCharacterShapeConfiguration.Expression 
               && (pose ?? Expression.GetPartner()) == illustratedCharacterShapeConfiguration.Pose 
               && perspective == illustratedCharacterShapeConfiguration.Perspective;
    }

    public void CopyIllustratedProperties(IIllustratedCharacterShapeConfiguration illustratedCharacterShapeConfiguration)
    {
        expression = illustratedCharacterShapeConfiguration.Expression;
        // The source's resolved pose is stored as null when it equals the partner of the source's
        // expression.
        pose = illustratedCharacterShapeConfiguration.Pose != illustratedCharacterShapeConfiguration.Expression.GetPartner() ? illustratedCharacterShapeConfiguration.Pose : null;
        perspective = illustratedCharacterShapeConfiguration.Perspective;
    }

    private IllustratedCharacterPose GetPose()
    {
        if (!IsUsingPartnerPose)
        {
            // pose is non-null here, so Value cannot throw.
            return pose.Value;
        }

        return Expression.GetPartner();
    }

    private void SetExpressionToStateName()
    {
        // Purely numeric slide names are skipped because Enum.TryParse would accept them as
        // numeric values.
        if (int.TryParse(characterShape.SlideName, out _))
        {
            return;
        }

        // The parse ignores case, and IsDefined rejects values that match no declared member. Only
        // a slide name equal to a declared expression, ignoring case, changes the expression.
        if (!Enum.TryParse(characterShape.SlideName, true, out IllustratedCharacterExpression result) || !Enum.IsDefined(typeof(IllustratedCharacterExpression), result))
        {
            return;
        }

        SetExpression(result);
    }
}
