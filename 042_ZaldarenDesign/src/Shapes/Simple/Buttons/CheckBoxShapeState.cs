using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

/// <summary>
/// Provide the stage object selection state for a named stage object.
/// </summary>
[Serializable]
internal sealed class CheckBoxShapeState : ShapeState
{
    /// <summary>
    /// XML element name for this state. Saved files refer to it, so changing it stops older saves
    /// from loading as check box states.
    /// </summary>
    internal const string LocalName = "checkShapeState";

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckBoxShapeState"/> class.
    /// </summary>
    /// <param name="shape">The shape object.</param>
    /// <param name="name">The state name.</param>
    internal CheckBoxShapeState(ICheckBoxShape shape, string name)
        : base(shape.States, name)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckBoxShapeState"/> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    internal CheckBoxShapeState(CheckBoxShapeState other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    internal CheckBoxShapeState(XElement xElement, IXContext xContext) : base(xElement, xContext)
    {
    }

    internal CheckBoxShapeState(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
        : base(serializationInfo, streamingContext)
    {
    }

    protected override XName XName { get => LocalName; }

    #region IExchangeData

    /// <summary>
    /// Copies from state.
    /// </summary>
    /// <param name="shapeState">State.</param>
    /// <param name="newState">The new state.</param>
    public override void CopyFromState(IShapeState shapeState, bool newState)
    {
        // The base copy runs first. Button appearance is copied only when both sides are check box
        // states whose default shapes are ICheckBoxShape. In every other case only the base copy
        // happens.
        base.CopyFromState(shapeState, newState);
        if (shapeState is CheckBoxShapeState state &&
            state.DefaultShape is ICheckBoxShape from &&
            DefaultShape is ICheckBoxShape to)
        {
            // The copy direction is from the source state's shape into this state's shape.
            to.CopyButtonAppearance(from);
        }
    }

    #endregion
}
