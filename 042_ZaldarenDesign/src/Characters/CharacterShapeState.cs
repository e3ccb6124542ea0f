/*
 * A saved state of a character shape, with creation for a shape, XML and binary serialization, and
 * copying. Its default shape gets a user-defined size and location. Resetting also resets the
 * shape's configuration. Copying another character state into a new state transfers expression,
 * pose and perspective when both sides hold illustrated configurations.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

[Serializable]
internal sealed class CharacterShapeState : ShapeState, ICharacterShapeState
{
    /// <summary>
    /// Both names are defined, but XName uses only LocalName.
    /// </summary>
    internal const string LegacyLocalName = "charState";
    internal const string LocalName = "charShapeState";

    protected override XName XName => LocalName;

    private ICharacterShape CharacterShape => (ICharacterShape) DefaultShape;
    ICharacterShape ICharacterShapeState.ShapeOnState => CharacterShape;

    internal CharacterShapeState(ICharacterShape shape, string name) : base(((IShape)shape).States, name)
    {
    }

    internal CharacterShapeState(XElement xElement, IXContext xContext) : base(xElement, xContext)
    {
    }

    internal CharacterShapeState(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
    {
    }

    public CharacterShapeState(CharacterShapeState other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    protected override IShape CreateDefaultShape()
    {
        var result = base.CreateDefaultShape();
        CharacterShapeStateInitializer.Initialize(result);
        return result;
    }

    public override void ResetDefault()
    {
        base.ResetDefault();
        // The null-conditional skips the configuration reset when there is no default shape.
        CharacterShape?.Configuration.Reset();
    }

    public override void CopyFromState(IShapeState shapeState, bool newState)
    {
        base.CopyFromState(shapeState, newState);
        // Only a new state copied from another character state receives the illustrated settings;
        // all other copies stop after the base copy.
        if (shapeState is not CharacterShapeState characterShapeState || !newState)
        {
            return;
        }

        // EndUpdate sits in finally, so the early return for non-illustrated configurations still
        // closes the update.
        CharacterShape.BeginUpdate();
        try
        {
            var characterShapeConfiguration = ((ICharacterShape) characterShapeState.DefaultShape)?.Configuration as IIllustratedCharacterShapeConfiguration;
            var thisCharacterShapeConfiguration = CharacterShape.Configuration as IIllustratedCharacterShapeConfiguration;
            if (characterShapeConfiguration == null || thisCharacterShapeConfiguration == null)
            {
                return;
            }

            thisCharacterShapeConfiguration.CopyIllustratedProperties(characterShapeConfiguration);
        }
        finally
        {
            CharacterShape.EndUpdate();
        }
    }
}
