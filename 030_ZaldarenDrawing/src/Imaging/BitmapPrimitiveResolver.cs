/*
 * Plugs a MessagePack formatter for BitmapPrimitive into a resolver chain. Each non-null value is
 * written as a three-element array: the region of interest (through the options' Rectangle
 * formatter), the IppVersion string, and the pixels encoded as PNG bytes. Reading reverses these
 * steps. It returns null rather than throwing when the version differs from
 * IntelPerformancePrimitives.Version, the bytes are nil, or the decoded size differs from the
 * stored rectangle. Only a wrong array count throws.
 */
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using MessagePack;
using MessagePack.Formatters;

using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.IO;

namespace Zaldaren.Drawing.Imaging;

public sealed class BitmapPrimitiveResolver : IFormatterResolver {
    public static readonly IFormatterResolver Instance = new BitmapPrimitiveResolver();

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Interface requirement")]
    public IMessagePackFormatter<T>? GetFormatter<T>() {
        // Returning null for every other type lets a composite resolver fall through to its next
        // resolver.
        if (typeof(T) != typeof(BitmapPrimitive))
            return null;

        return (IMessagePackFormatter<T>)BitmapPrimitiveFormatter.FormatterInstance;
    }

    internal sealed class BitmapPrimitiveFormatter : IMessagePackFormatter<BitmapPrimitive> {
        private const int SerializedFieldCount = 3;

        public static readonly IMessagePackFormatter<BitmapPrimitive> FormatterInstance = new BitmapPrimitiveFormatter();

        public unsafe void Serialize(ref MessagePackWriter writer, BitmapPrimitive value, MessagePackSerializerOptions options) {
            if (value is null) {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(SerializedFieldCount);
            var resolver = options.Resolver;
            resolver.GetFormatterWithVerify<Rectangle>().Serialize(ref writer, value.Roi, options);
            writer.Write(value.IppVersion);
            using var image = value.ToBitmap();
            using var stream = new NativeMemoryStream();
            image.Save(stream, ImageFormat.Png);
            // The span covers the stream's memory, reached through its IntPtr conversion, for
            // exactly stream.Length bytes, so that length must fit in an int.
            writer.Write(new ReadOnlySpan<byte>((void*)(IntPtr)stream, (int)stream.Length));
        }

        public BitmapPrimitive? Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
            if (reader.TryReadNil())
                return null;
            options.Security.DepthStep(ref reader);
            try {
                int count = reader.ReadArrayHeader();
                if (count != SerializedFieldCount)
                    throw new MessagePackSerializationException("Invalid deserialized array count") { Data = { ["Formatter"] = nameof(BitmapPrimitiveFormatter), ["ExpectedCount"] = SerializedFieldCount, ["ActualCount"] = count } };

                var resolver = options.Resolver;
                var roi = resolver.GetFormatterWithVerify<Rectangle>().Deserialize(ref reader, options);
                var version = reader.ReadString();
                if (version is null || !version.Equals(IntelPerformancePrimitives.Version, StringComparison.Ordinal)) {
                    // A version mismatch still skips the image element, so the reader ends past
                    // the whole array before null is returned.
                    reader.Skip();
                    return null;
                }

                var sequence = reader.ReadBytes();
                if (sequence is null)
                    return null;

                // ToArray copies the possibly multi-segment sequence into one contiguous buffer;
                // the stream stays open until the decoded image has been converted.
                using var stream = new System.IO.MemoryStream(sequence.Value.ToArray());
                using var image = Image.FromStream(stream);

                // Ensure that the resulting image dimensions are what we expect; the stored
                // pixels are already premultiplied (ToBitmap copies them as they are)
                return roi.Size != image.Size
                    ? null
                    : BitmapPrimitive.FromBitmap((Bitmap)image, roi, premultiply: false);
            }
            finally {
                // Pairs with DepthStep above so the nesting depth is restored on every return and
                // throw.
                reader.Depth--;
            }
        }
    }
}
