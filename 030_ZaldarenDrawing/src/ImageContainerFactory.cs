/*
 * Wraps a given image or stream in a new ImageContainer through the factory interface.
 */
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing;

public sealed class ImageContainerFactory : IImageContainerFactory
{
	public IImageContainer Create(Image image)
	{
		return new ImageContainer(image);
	}

	/// <summary>
	/// The container keeps this stream and disposes it on Dispose, so ownership passes to it.
	/// </summary>
	public IImageContainer Create(Stream stream)
	{
		return new ImageContainer(stream);
	}
}
