using System.Windows.Media;

using Zaldaren.Resources;
using ElbeLia.Shared;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Utils;

/// <summary>
/// Provides reusable WPF image sources for stock and shared image assets.
/// </summary>
public static class ImageHelper
{
	/// <summary>
	/// Gets a WPF image source for a stock image.
	/// </summary>
	/// <param name="stockImage">Stock image identifier.</param>
	/// <returns>WPF image source.</returns>
	public static ImageSource GetImage(StockImages stockImage)
	{
		// The source image is disposed when this method returns, so the returned image source must
		// not depend on it.
		using var image = StockResources.GetImage(stockImage);
		return image.ToBitmapImage();
	}

	/// <summary>
/// Gets a WPF image source for a shared storyline image.
/// </summary>
/// <param name="sharedImage">Shared image identifier.</param>
/// <returns>WPF image source.</returns>
	public static ImageSource GetImage(SharedImages sharedImage)
	{
		// Same as the stock overload: the temporary image is disposed once its converted copy is
		// returned.
		using var image = SR.GetTempImage(sharedImage);
		return image.ToBitmapImage();
	}
}
