/*
 * Supplies hand-written MessagePack formatters for the HLS cache item and its sub-items, and
 * returns null for every other type so that a composite resolver can try its next resolver. A
 * cache item is written as an array of sub-items. Each sub-item is a two-element array holding its
 * relative path and a PublishBackingStoreItem, whose formatter comes from the options' resolver.
 * Deserialization reads the same layout back and tracks nesting depth through the options'
 * security settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using MessagePack.Formatters;

namespace Zaldaren.Design.Video.Publish.Hls
{
    internal sealed class HlsVideoCacheItemResolver : IFormatterResolver
    {
        /// <summary>
        /// Single shared instance; the private constructor prevents other code from creating more.
        /// </summary>
        public static readonly IFormatterResolver Instance = new HlsVideoCacheItemResolver();

        private static readonly Type HlsVideoCacheItemType = typeof(HlsVideoCacheItem);
        private static readonly Type HlsVideoCacheSubItemType = typeof(HlsVideoCacheSubItem);

        HlsVideoCacheItemResolver() { }

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            // Each cast succeeds because its branch has already shown that T is exactly that type;
            // any other T gets null.
            Type type = typeof(T);
            return
                type == HlsVideoCacheItemType ? (IMessagePackFormatter<T>)HlsVideoCacheItemFormatter.FormatterInstance :
                type == HlsVideoCacheSubItemType ? (IMessagePackFormatter<T>)HlsVideoCacheSubItemFormatter.FormatterInstance :
                null;
        }

        internal sealed class HlsVideoCacheItemFormatter : IMessagePackFormatter<HlsVideoCacheItem>
        {
            public static readonly IMessagePackFormatter<HlsVideoCacheItem> FormatterInstance = new HlsVideoCacheItemFormatter();

            public HlsVideoCacheItemFormatter() { }

            public void Serialize(ref MessagePackWriter writer, HlsVideoCacheItem value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                // The sub-items are materialized once so that the count written in the header
                // matches the elements written after it.
                List<HlsVideoCacheSubItem> items = value.SubItems?.ToList();

                // A null or empty sub-item list is written as nil, so after a round trip an item
                // without sub-items comes back as null rather than as an empty item.
                if (items == null || !items.Any())
                {
                    writer.WriteNil();
                    return;
                }

                // Fetched through the options' resolver, which throws if no formatter is
                // registered for the sub-item type.
                IMessagePackFormatter<HlsVideoCacheSubItem> formatter = options.Resolver.GetFormatterWithVerify<HlsVideoCacheSubItem>();

                writer.WriteArrayHeader(items.Count);
                foreach (HlsVideoCacheSubItem item in items)
                {
                    formatter.Serialize(ref writer, item, options);
                }
            }

            public HlsVideoCacheItem Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // DepthStep raises the reader's depth and throws once the configured maximum is
                // passed. The finally block lowers the depth again on every exit, including the
                // early null returns.
                options.Security.DepthStep(ref reader);
                try
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }
                    int length = reader.ReadArrayHeader();
                    // An empty array is read back as null, which mirrors how Serialize treats an
                    // empty list.
                    if (length == 0)
                    {
                        return null;
                    }

                    List<HlsVideoCacheSubItem> items = new List<HlsVideoCacheSubItem>(length);

                    IMessagePackFormatter<HlsVideoCacheSubItem> formatter = options.Resolver.GetFormatterWithVerify<HlsVideoCacheSubItem>();

                    for (int i = 0; i < length; i++)
                    {
                        HlsVideoCacheSubItem item = formatter.Deserialize(ref reader, options);

                        items.Add(item);
                    }

                    return new HlsVideoCacheItem(items);
                }
                finally
                {
                    reader.Depth--;
                }
            }
        }

        internal sealed class HlsVideoCacheSubItemFormatter : IMessagePackFormatter<HlsVideoCacheSubItem>
        {
            public static readonly IMessagePackFormatter<HlsVideoCacheSubItem> FormatterInstance = new HlsVideoCacheSubItemFormatter();

            /// <summary>
            /// Number of array elements per sub-item, the path followed by the store item.
            /// Serialize and Deserialize must agree on both this count and this order.
            /// </summary>
            private const int SerializedFieldCount = 2;

            public HlsVideoCacheSubItemFormatter() { }

            public void Serialize(ref MessagePackWriter writer, HlsVideoCacheSubItem value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                writer.WriteArrayHeader(SerializedFieldCount);
                writer.Write(value.RelativePath);

                IMessagePackFormatter<PublishBackingStoreItem> storeItemFromatter = options.Resolver.GetFormatterWithVerify<PublishBackingStoreItem>();
                storeItemFromatter.Serialize(ref writer, value.StoreItem, options);
            }

            public HlsVideoCacheSubItem Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                options.Security.DepthStep(ref reader);
                try
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    int totalFields = reader.ReadArrayHeader();
                    // Any other element count, such as a payload written with three fields, fails
                    // here with the expected and actual counts attached to the exception data
                    // instead of misreading the values that follow.
                    if (totalFields != SerializedFieldCount)
                    {
                        throw new MessagePackSerializationException("Invalid deserialized array count")
                              { Data = { ["Formatter"] = nameof(HlsVideoCacheSubItemFormatter), ["ExpectedCount"] = SerializedFieldCount, ["ActualCount"] = totalFields } };
                    }
                    string relativePath = reader.ReadString();

                    IMessagePackFormatter<PublishBackingStoreItem> storeItemFromatter = options.Resolver.GetFormatterWithVerify<PublishBackingStoreItem>();
                    PublishBackingStoreItem storeItem = storeItemFromatter.Deserialize(ref reader, options);

                    return new HlsVideoCacheSubItem(relativePath, storeItem);
                }
                finally
                {
                    reader.Depth--;
                }
            }
        }
    }
}
