/*
 * Provides checksum overloads for file names, streams, byte arrays and byte factories, and each
 * forwards to FileChecksumCalculator. The Image overload first turns the image into a stream with
 * AssetImageResizer.
 */
using System.Drawing;
using System;
using Zaldaren.IO;

namespace Zaldaren.Design.Internal;

internal sealed class ChecksumCalculator
{
	public static string GetChecksum(string fileName) => FileChecksumCalculator.GetChecksum(fileName);

	public static string GetChecksum(Image image)
	{
		// The using disposes the temporary stream once its checksum is computed.
		using var imageStream = AssetImageResizer.GetStream(image);
		return FileChecksumCalculator.GetChecksum(imageStream);
	}

	public static string GetChecksum(System.IO.Stream stream) => FileChecksumCalculator.GetChecksum(stream);

	public static string GetChecksum(byte[] bytes) => FileChecksumCalculator.GetChecksum(bytes);

	public static string GetChecksum(Func<byte[]> bytesFunc) => FileChecksumCalculator.GetChecksum(bytesFunc);
}
