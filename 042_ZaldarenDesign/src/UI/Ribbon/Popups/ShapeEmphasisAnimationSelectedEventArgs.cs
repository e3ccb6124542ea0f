/*
 * Event arguments carrying a shape emphasis animation choice, which may be null when no emphasis
 * animation applies.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups;

using System;
using Zaldaren.Design.Animations;

internal sealed class ShapeEmphasisAnimationSelectedEventArgs : EventArgs
{
    public ShapeEmphasisAnimation? EmphasisType { get; }

    public ShapeEmphasisAnimationSelectedEventArgs(ShapeEmphasisAnimation? emphasisType)
        : base()
    {
        this.EmphasisType = emphasisType;
    }
}
