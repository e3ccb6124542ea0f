/*
 * Decides whether a dial face gets a bevel, then derives the bevel's bounds and appearance from
 * the face's.
 */
using Zaldaren.Design;
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Dials;

internal interface IDialFaceBevelBuilder
{
    bool ShouldPaintBevel(IAppearance faceAppearance, DialFaceType faceType);

    Rectangle GetBevelBounds(Rectangle faceBounds);

    IAppearance GetBevelAppearance(IAppearance faceAppearance);
}
