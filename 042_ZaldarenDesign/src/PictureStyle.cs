/*
 * A named picture style built on Appearance, with a Guid and an optional shape renderer, that
 * scales its line width down for pixel output.
 */
using System;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design;

internal sealed class PictureStyle : Appearance, IPictureStyle
{
    #region Properties

    /// <summary>
    /// Quarter of the base width, clamped to 1..5: a base of 12 gives 3, 2 gives 1, 40 gives 5.
    /// </summary>
    protected override float LineWidthInPixels => Math.Max(1f, Math.Min(5f, base.LineWidthInPixels / 4f));
    public string Name { get; set; } = string.Empty;
    public Guid Guid { get; set; } = Guid.Empty;
    public IShapeRenderer Renderer { get; set; }

    #endregion

    #region Constructors and destructors

    public PictureStyle() { }

    public PictureStyle(Guid g) : base(null!)
    {
        Guid = g;
    }

    #endregion
}
