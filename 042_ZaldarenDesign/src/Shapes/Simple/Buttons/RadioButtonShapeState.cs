/*
 * A shape state for radio button shapes, written to XML as "radioShapeState". Most state handling
 * comes from ShapeState. CopyFromState adds one step: after the base copy, it copies the button
 * appearance between the states' default shapes.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

[Serializable]
internal sealed class RadioButtonShapeState : ShapeState
{
    internal const string LocalName = "radioShapeState";

    /// <summary>
    /// Registers the state in the shape's own States collection under the given name.
    /// </summary>
    internal RadioButtonShapeState(IRadioButtonShape shape, string name)
        : base(shape.States, name)
    {
    }

    internal RadioButtonShapeState(RadioButtonShapeState other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    internal RadioButtonShapeState(XElement xElement, IXContext xContext)
        : base(xElement, xContext)
    {
    }

    internal RadioButtonShapeState(SerializationInfo serializationInfo, StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }

    protected override XName XName
    {
        get { return LocalName; }
    }

    public override void CopyFromState(IShapeState shapeState, bool newState)
    {
        base.CopyFromState(shapeState, newState);

        // The button appearance is copied only when three things hold: the source is a
        // RadioButtonShapeState, and both its default shape and this state's default shape are
        // radio button shapes. Otherwise only the base copy happens.
        RadioButtonShapeState buttonShapeState = shapeState as RadioButtonShapeState;
        if (buttonShapeState is not null)
        {
            IRadioButtonShape otherDefaultShape = buttonShapeState.DefaultShape as IRadioButtonShape;
            if (otherDefaultShape is not null)
            {
                IRadioButtonShape defaultShape = DefaultShape as IRadioButtonShape;
                if (defaultShape is not null)
                {
                    // The copy goes from the source state's default shape into this state's
                    // default shape.
                    defaultShape.CopyButtonAppearance(otherDefaultShape);
                }
            }
        }
    }
}
