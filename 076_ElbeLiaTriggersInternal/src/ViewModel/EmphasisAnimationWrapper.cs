/*
 * Holds an emphasis animation's guid and type for the trigger editor; EditorGroup fills the
 * EmphasisAnimationsOnX format with the shape's display name, and a null name is formatted as
 * empty text.
 */
using Zaldaren.Design.Animations;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class EmphasisAnimationWrapper : IEmphasisAnimation
{
    private readonly string? shapeDisplayName;

    public Guid Guid { get; }

    public ShapeEmphasisAnimation EmphasisType { get; }

    public string EditorGroup => string.Format(Zaldaren.Design.Properties.Resources.EmphasisAnimationsOnX, shapeDisplayName);

    public EmphasisAnimationWrapper(Guid guid, ShapeEmphasisAnimation emphasisType, string? shapeDisplayName)
    {
        this.Guid = guid;
        this.EmphasisType = emphasisType;
        this.shapeDisplayName = shapeDisplayName;
    }
}
