/*
 * Named, Guid-identified appearance that uses assets and has a settable shape renderer.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Undo;
using System;

namespace Zaldaren.Design;

public interface IPictureStyle : IAppearance, IAssetUser
{
    #region properties
    string Name { get; set; }

    Guid Guid { get; set; }

    IShapeRenderer Renderer { get; set; }
    #endregion
}
