using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Zaldaren.Drawing;

public static class GdiPlusHelper
{
    private const int MaxImageSignatureLength = 8;
    /// <summary>
    /// The stream is read from offset 0 whatever its current position, and that position is
    /// restored even if reading throws.
    /// </summary>
    public static ImageCodecInfo GetImageDecoder(Stream encodedImageStream)
    {
        // Only readability is checked here, yet GetImageSignature also sets Position, so a
        // non-seekable stream would fail there instead.
        if (!encodedImageStream.CanRead)
            throw new InvalidOperationException();
        var imageSignature = GetImageSignature(encodedImageStream);
        // Only codecs flagged as decoders are kept, so an encoder-only codec is never returned.
        var decoders = ImageCodecInfo.GetImageDecoders().Where(decoder => decoder.Flags.HasFlag(ImageCodecFlags.Decoder)).ToArray();
        foreach (var decoder in decoders)
        {
            // Only the first pattern's length is compared with the 8 signature bytes, so a later,
            // longer pattern could still index past the signature.
            if (decoder.SignaturePatterns[0].Length > imageSignature.Length)
            {
                // The image header signature doesn't match the current signature pattern because the length of the
                // current signature pattern is larger than the image signature.
                continue;
            }

            // Each mask pairs with the pattern at the same index; the first pair whose masked
            // bytes equal the pattern wins.
            for (var maskIndex = 0; maskIndex < decoder.SignatureMasks.Length; maskIndex++)
            {
                var signaturePattern = GetSignaturePattern(imageSignature, decoder.SignatureMasks[maskIndex]);
                if (signaturePattern.SequenceEqual(decoder.SignaturePatterns[maskIndex]))
                    return decoder;
            }
        }
        // Null means no decoder matched, not that reading failed.
        return null;
    }
    private static byte[] GetImageSignature(Stream encodedImageStream)
    {
        var imageSignature = new byte[MaxImageSignatureLength];
        var position = encodedImageStream.Position;
        try
        {
            // Read image header signature from beginning of stream.
            encodedImageStream.Position = 0;
            // A short read still counts as success; unread bytes stay zero and can only match mask
            // bits that are zero.
            if (encodedImageStream.Read(imageSignature, 0, imageSignature.Length) == 0)
                throw new Exception($"Expected to read up to {MaxImageSignatureLength} bytes but read {0} bytes!");
        }
        finally
        {
            // Restore the original stream position.
            encodedImageStream.Position = position;
        }
        return imageSignature;
    }
    private static byte[] GetSignaturePattern(byte[] imageSignature, byte[] decoderSignatureMask)
    {
        // GetSignaturePattern would only be called if the length of the image
        // header is greater than or equal to the decoder signature mask length.
        var signaturePattern = new byte[decoderSignatureMask.Length];
        // Masking first lets a pattern ignore bits, e.g. mask 0xF0 turns 0x4A into 0x40.
        for (var i = 0; i < decoderSignatureMask.Length; i++)
        {
            // Perform logical AND on the image header and the decoder signature masks.
            signaturePattern[i] = (byte)(imageSignature[i] & decoderSignatureMask[i]);
        }
        return signaturePattern;
    }
}
