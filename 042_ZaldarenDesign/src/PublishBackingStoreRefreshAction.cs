/*
 * Deletes a cached publish file when its cache entry is removed, and provides MessagePack
 * formatters so these actions, singly or grouped in a CompositePublishBackingStoreRefreshAction,
 * can be stored with the cache. A single action is written as a one-element array holding its file
 * name. A composite is written as an array of those single-action arrays, one for each entry in
 * RefreshActions. The composite formatter gets the single-action formatter from the options'
 * resolver, so that resolver has to resolve PublishBackingStoreRefreshAction too.
 */
using Zaldaren.Caching;
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.Design;

public sealed class PublishBackingStoreRefreshAction : ICacheItemRefreshAction
{
    public string Filename { get; }

    public PublishBackingStoreRefreshAction(string fileName)
    {
        Filename = fileName;
    }

    /// <summary>
    /// Ignores the key, value and reason: whatever the removal reason, the file named by Filename
    /// is deleted if it exists, and a missing file is skipped without error.
    /// </summary>
    public void Refresh(string removedKey, object expiredValue, Zaldaren.Caching.CacheItemRemovedReason removalReason)
    {
        if (File.Exists(Filename))
        {
            File.Delete(Filename);
        }
    }
}

public sealed class PublishBackingStoreRefreshActionResolver : IFormatterResolver
{
    private PublishBackingStoreRefreshActionResolver() { }

    public static readonly IFormatterResolver Instance = new PublishBackingStoreRefreshActionResolver();
    private static readonly Type CompositePublishBackingStoreRefreshActionType = typeof(CompositePublishBackingStoreRefreshAction);
    private static readonly Type PublishBackingStoreRefreshActionType = typeof(PublishBackingStoreRefreshAction);

    /// <summary>
    /// Matches exact types only; any other type, including a subclass of either, gets null.
    /// </summary>
    public IMessagePackFormatter<T> GetFormatter<T>()
    {
        if (typeof(T) == CompositePublishBackingStoreRefreshActionType)
            return (IMessagePackFormatter<T>)(object)CompositePublishBackingStoreRefreshActionFormatter.FormatterInstance;

        if (typeof(T) == PublishBackingStoreRefreshActionType)
            return (IMessagePackFormatter<T>)(object)PublishBackingStoreRefreshActionFormatter.FormatterInstance;

        return null;
    }

    internal sealed class PublishBackingStoreRefreshActionFormatter : IMessagePackFormatter<PublishBackingStoreRefreshAction>
    {
        /// <summary>
        /// Serialize writes only the file name, so the array has one element.
        /// </summary>
        private const int SerializedFieldCount = 1;

        public static readonly IMessagePackFormatter<PublishBackingStoreRefreshAction> FormatterInstance = new PublishBackingStoreRefreshActionFormatter();

        public void Serialize(ref MessagePackWriter writer, PublishBackingStoreRefreshAction value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(SerializedFieldCount);
            writer.Write(value.Filename);
        }

        public PublishBackingStoreRefreshAction Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            options.Security.DepthStep(ref reader);
            try
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                var actualCount = reader.ReadArrayHeader();
                // Any array length other than one is refused, with the formatter name and both
                // counts in the exception data.
                if (actualCount != SerializedFieldCount)
                {
                    var exception = new MessagePackSerializationException("Invalid deserialized array count");
                    exception.Data["Formatter"] = nameof(PublishBackingStoreRefreshActionFormatter);
                    exception.Data["ExpectedCount"] = SerializedFieldCount;
                    exception.Data["ActualCount"] = actualCount;
                    throw exception;
                }

                return new PublishBackingStoreRefreshAction(reader.ReadString());
            }
            finally
            {
                reader.Depth--;
            }
        }
    }

    internal sealed class CompositePublishBackingStoreRefreshActionFormatter : IMessagePackFormatter<CompositePublishBackingStoreRefreshAction>
    {
        public static readonly IMessagePackFormatter<CompositePublishBackingStoreRefreshAction> FormatterInstance = new CompositePublishBackingStoreRefreshActionFormatter();

        /// <summary>
        /// Example: actions for files a and b are written as an array header of 2 followed by the
        /// arrays [a] and [b]; a null entry in the list is written as nil by the inner formatter.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, CompositePublishBackingStoreRefreshAction value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var refreshActionFormatter = options.Resolver.GetFormatterWithVerify<PublishBackingStoreRefreshAction>();
            writer.WriteArrayHeader(value.RefreshActions.Count);
            foreach (var refreshAction in value.RefreshActions)
            {
                refreshActionFormatter.Serialize(ref writer, refreshAction, options);
            }
        }

        public CompositePublishBackingStoreRefreshAction Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Depth is counted once for the composite and again inside each inner Deserialize, and
            // restored in finally.
            options.Security.DepthStep(ref reader);
            try
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // There is no length check here: the header count decides how many entries are
                // read, and a nil entry deserializes to a null element in the list.
                var count = reader.ReadArrayHeader();
                var refreshActions = new List<PublishBackingStoreRefreshAction>(count);
                var refreshActionFormatter = options.Resolver.GetFormatterWithVerify<PublishBackingStoreRefreshAction>();
                for (var i = 0; i < count; i++)
                {
                    refreshActions.Add(refreshActionFormatter.Deserialize(ref reader, options));
                }

                return new CompositePublishBackingStoreRefreshAction(refreshActions);
            }
            finally
            {
                reader.Depth--;
            }
        }
    }
}
