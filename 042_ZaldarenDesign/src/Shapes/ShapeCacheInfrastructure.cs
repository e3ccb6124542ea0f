using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes;

/// <summary>
///     Returns the cached image bounds, measuring lazily on first access. When the image is
///     absent, the shape's size is returned without caching.
/// </summary>
internal sealed class ImageBoundsCache : IImageBoundsCache
{
	private readonly IShape shape;
	private readonly Func<IImageContainer> imageContainerFunc;
	private readonly IImageMeasurer imageMeasurer;
	private RectangleF bounds;

	public ImageBoundsCache(IShape shape, Func<IImageContainer> imageContainerFunc, IImageMeasurer imageMeasurer)
	{
		this.shape = shape;
		this.imageContainerFunc = imageContainerFunc;
		this.imageMeasurer = imageMeasurer;
		this.bounds = RectangleF.Empty;
	}

	public RectangleF Bounds
	{
		get
		{
			// An empty rectangle marks "not measured", so an image that measures as empty is
			// measured again on each access.
			if (bounds.IsEmpty)
			{
				using var container = imageContainerFunc();

				if (container?.Image is null)
				{
					// The fallback is not stored, so a later image is still measured once it
					// appears.
					return new RectangleF(PointF.Empty, shape.Bounds.Size);
				}
				else
				{
					// PERF measured and cached once — do not recompute per draw
					bounds = imageMeasurer.MeasureBounds(container);
				}
			}

			return bounds;
		}
	}

	/// <summary>
	/// Forces the next read of Bounds to measure again.
	/// </summary>
	public void Clear() => bounds = RectangleF.Empty;
}

/// <summary>
///     Default image measurement used by <see cref="ImageBoundsCache" />.
/// </summary>
internal sealed class ImageMeasurer : IImageMeasurer
{
	public RectangleF MeasureBounds(IImageContainer imageContainer)
		=> ImagingHelper.GetImageBounds(imageContainer?.Image);
}
