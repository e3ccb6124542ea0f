using System.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Player;

namespace Zaldaren.Design;

/// <summary>
/// An asset drawn from vector data that can be rasterized or published as SVG.
/// </summary>
public interface IVectorAsset : IAsset
{
    Size NativeResolution { get; }

    /// <summary>
    /// A null parentColor means no parent color is supplied for the raster.
    /// </summary>
    Image GetRasteredImage(Color? parentColor);

    /// <summary>
    /// Copy the asset, exporting as an SVG file
    /// </summary>
    bwAsset PublishSvgAsset(IPlayerService service, bool flipX, bool flipY);

}
