using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing;

public sealed class ImageContainer : IImageContainer
{
	private static readonly IImageContainer Empty = new ImageContainer();

	private Stream? stream;

	public Image Image { get; private set; }

	private ImageContainer()
	{
	}

	public ImageContainer(Image image)
	{
		this.Image = image;
	}

	public ImageContainer(Stream stream)
	{
		this.stream = stream;
		// GDI+ needs the source stream open for the image's whole lifetime, so it is kept and
		// released in Dispose.
		this.Image = Image.FromStream(stream);
	}

	public ImageContainer(string fileName)
	{
		using (FileStream fileStream = File.OpenRead(fileName))
		{
			// An empty file leaves Image null rather than letting FromStream throw.
			if (fileStream.Length > 0)
			{
				try
				{
					// The file is copied to memory so the file handle can close while the image
					// still reads from the stream.
					stream = NativeMemoryStream.CopyFrom(fileStream);
					Image = Image.FromStream(stream);
				}
				catch
				{
					Dispose();
					throw;
				}
			}
		}
	}

	public ImageContainer(ImageContainer other, CopyOptions copyOptions)
	{
		if (copyOptions.HasFlag(CopyOptions.ShallowCopy))
		{
			throw new NotSupportedException($"Making a shallow copy of an {nameof(ImageContainer)} is not supported");
		}

		try
		{
			if (other.stream is not null)
			{
				// Each copy gets its own stream, since two images must never share one stream.
				stream = new NativeMemoryStream(other.stream.ToArray(), writable: false);
				Image = Image.FromStream(stream);
				return;
			}

			switch (other.Image)
			{
				case Metafile metafile:
				{
					// (!) There is the counter-part Image.Clone method, but try to make a copy of the stream instead for
					// (!) performance reasons. It could be faster, but it is a quite sizeable memory stream.
					stream = CopyMetaFileToStream(metafile);
					Image = Image.FromStream(stream);
					break;
				}
				case Bitmap bitmap:
				{
					Image = new Bitmap(bitmap);
					break;
				}
			}
		}
		catch
		{
			Dispose();
			throw;
		}
	}

	public void Dispose()
	{
		Image?.Dispose();
		Image = null!;

		stream?.Dispose();
		stream = null;
	}

	public IImageContainer Clone()
	{
		// Any other image type clones to the shared Empty instance, which has a null Image.
		if (stream is not null || Image is Metafile or Bitmap)
		{
			return new ImageContainer(this, CopyOptions.DeepCopy);
		}

		return Empty;
	}

	private static Stream CopyMetaFileToStream(Metafile metaFile)
	{
		var stream = new NativeMemoryStream();
		try
		{
			// Note: API doesn't work with '.EmfPlus', although the returned metafile instance is still an 'emf'
			// ... we just use 'Save' instead, and the result is the same
			ImagingHelper.SaveEmfToStream(metaFile, stream);

			// Rewind so FromStream reads from the start.
			stream.Seek(0, SeekOrigin.Begin);
			return stream;
		}
		catch
		{
			stream.Dispose();
			throw;
		}
	}
}
