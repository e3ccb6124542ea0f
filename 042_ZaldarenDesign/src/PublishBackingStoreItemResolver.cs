/*
 * Supplies the MessagePack formatter for PublishBackingStoreItem only; GetFormatter returns null
 * for any other type so that other resolvers in a chain can answer. The formatter writes each item
 * as a fixed ten-element array in a set order and reads it back in that same order, handing
 * rectangles and dictionaries to formatters taken from the options' resolver. The Items dictionary
 * holds further items, so serialization recurses through that resolver, which therefore has to
 * resolve this type as well.
 */
using Zaldaren.Caching.BackingStoreImplementations;
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design;

internal sealed class PublishBackingStoreItemResolver : IFormatterResolver
{
    private PublishBackingStoreItemResolver() { }

    public static readonly IFormatterResolver Instance = new PublishBackingStoreItemResolver();
    private static readonly Type PublishBackingStoreItemType = typeof(PublishBackingStoreItem);

    public IMessagePackFormatter<T> GetFormatter<T>()
    {
        if (typeof(T) != PublishBackingStoreItemType)
            return null;

        return (IMessagePackFormatter<T>)(object)PublishBackingStoreItemFormatter.FormatterInstance;
    }

    internal sealed class PublishBackingStoreItemFormatter : IMessagePackFormatter<PublishBackingStoreItem>
    {
        /// <summary>
        /// Must equal the number of values Serialize writes; changing the field list or its order
        /// makes earlier data fail the count check or land in the wrong fields.
        /// </summary>
        private const int SerializedFieldCount = 10;

        public static readonly IMessagePackFormatter<PublishBackingStoreItem> FormatterInstance = new PublishBackingStoreItemFormatter();

        public void Serialize(ref MessagePackWriter writer, PublishBackingStoreItem value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // The order of these writes is the wire layout: Filename, TempFilename, Bounds,
            // Html5Bounds, Bytes, ShadowIndex, XOffset, YOffset, SpriteIndexes, Items.
            writer.WriteArrayHeader(SerializedFieldCount);
            writer.Write(value.Filename);
            writer.Write(value.TempFilename);
            options
                .Resolver
                .GetFormatterWithVerify<RectangleF>()
                .Serialize(ref writer, value.Bounds, options);
            options
                .Resolver
                .GetFormatterWithVerify<Rectangle>()
                .Serialize(ref writer, value.Html5Bounds, options);
            writer.Write(value.Bytes);
            writer.Write(value.ShadowIndex);
            writer.Write(value.XOffset);
            writer.Write(value.YOffset);
            options
                .Resolver
                .GetFormatterWithVerify<Dictionary<string, string>>()
                .Serialize(ref writer, value.SpriteIndexes, options);
            options
                .Resolver
                .GetFormatterWithVerify<Dictionary<string, PublishBackingStoreItem>>()
                .Serialize(ref writer, value.Items, options);
        }

        public PublishBackingStoreItem Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Counts one nesting level against the security options' maximum depth, which bounds
            // recursion through nested Items; the finally block undoes it on every exit, including
            // nil and error paths.
            options.Security.DepthStep(ref reader);
            try
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                var actualCount = reader.ReadArrayHeader();
                // Arrays of any other length are rejected, with the formatter name and both counts
                // recorded in the exception data.
                if (actualCount != SerializedFieldCount)
                {
                    var exception = new MessagePackSerializationException("Invalid deserialized array count");
                    exception.Data["Formatter"] = nameof(PublishBackingStoreItemFormatter);
                    exception.Data["ExpectedCount"] = SerializedFieldCount;
                    exception.Data["ActualCount"] = actualCount;
                    throw exception;
                }

                var filename = reader.ReadString();
                var tempFilename = reader.ReadString();
                var bounds = options.Resolver.GetFormatterWithVerify<RectangleF>().Deserialize(ref reader, options);
                var html5Bounds = options.Resolver.GetFormatterWithVerify<Rectangle>().Deserialize(ref reader, options);
                // A nil binary entry becomes null; otherwise the bytes are copied into a new
                // array.
                var bytes = reader.ReadBytes()?.ToArray();
                var shadowIndex = reader.ReadInt32();
                var xOffset = reader.ReadInt32();
                var yOffset = reader.ReadInt32();
                var spriteIndexes = options.Resolver.GetFormatterWithVerify<Dictionary<string, string>>().Deserialize(ref reader, options);
                var items = options.Resolver.GetFormatterWithVerify<Dictionary<string, PublishBackingStoreItem>>().Deserialize(ref reader, options);
                var item = new PublishBackingStoreItem
                {
                    Filename = filename,
                    TempFilename = tempFilename,
                    Bounds = bounds,
                    Html5Bounds = html5Bounds,
                    Bytes = bytes,
                    ShadowIndex = shadowIndex,
                    XOffset = xOffset,
                    YOffset = yOffset,
                    SpriteIndexes = spriteIndexes
                };

                // Nested items are copied key by key into the Items collection of the new item
                // rather than assigned to it.
                foreach (var pair in items)
                {
                    item.Items[pair.Key] = pair.Value;
                }

                return item;
            }
            finally
            {
                reader.Depth--;
            }
        }
    }

}
