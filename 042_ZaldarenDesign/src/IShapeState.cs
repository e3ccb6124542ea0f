/*
 * Describes one named state of a shape as a shape container in its own right, so a state can hold
 * shapes and take part in translation the way a slide does. It links back to the owning shape, its
 * IShapeStates collection and its slide. It also exposes the shape both as placed on the slide and
 * as placed on this state.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

public interface IShapeState : IShapeContainer, IDisplayedTranslationNode
{
    IShape Shape { get; }

    ISlideBase Slide { get; }

    IShapeStates ShapeStates { get; }

    IShape ShapeOnSlide { get; }

    IShape ShapeOnState { get; }

    bool IsDefault { get; }

    bool IsBuiltIn { get; }

    bool IsDragDrop { get; }

    /// <summary>
    /// Both DefaultShape and ShapeStatePrivateData are nullable, unlike Shape, so callers must
    /// handle null.
    /// </summary>
    IShape? DefaultShape { get; }

    IShapeStatePrivateData? ShapeStatePrivateData { get; }

    bool IsAdornment { get; }

    IAppearance Appearance { get; }

    void CopyFromState(IShapeState state, bool newState);

    void Paste(ShapePasteEventArgs e);

    bool IsThisShapeTheDefaultShape(IShape shape);

    /// <summary>
    /// Replace the default shape with a shape based on this state.
    /// </summary>
    void ResetDefault();

    void ResetDefaultShape();
}
