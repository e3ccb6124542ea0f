/*
 * Classifies picture shapes by their loaded image: whether it is an EMF or EMF+ metafile, and
 * whether such a picture's asset source matches the stock-media icon pattern.
 */
using Zaldaren.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.StockMedia.Internal;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.Internal;

internal static class PictureShapeExtensions
{
	private const string Md5HashPattern = "[a-z0-9]{32}";

	public static bool HasMetafile(this IPictureShape? picture)
	{
		// A null picture, asset or image yields false, and the image container is disposed after
		// the check.
		using var imageContainer = picture?.Asset?.GetImage();
		return imageContainer?.Image is System.Drawing.Imaging.Metafile metafile
			&& (metafile.GetMetafileHeader().IsEmfOrEmfPlus() || metafile.GetMetafileHeader().IsEmfPlusDual());
	}

	/// <summary>
	/// The metafile test runs first, so the regex is skipped for raster pictures.
	/// </summary>
	public static bool IsStockMediaIcon(this IPictureShape picture)
		=> HasMetafile(picture)
		&& Regex.IsMatch(picture.Asset.Source, string.Format(StockMediaAssetSourceMd5IDs.IconMd5IdFormat, Md5HashPattern));
}
