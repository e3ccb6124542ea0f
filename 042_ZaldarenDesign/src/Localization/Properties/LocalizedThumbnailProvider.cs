/*
 * Holds a disposable thumbnail provider per language but refuses every serialization path. Reading
 * or writing a value, and reading or creating the XML element, all throw NotImplementedException
 * with the same message. Copying through the copy constructor is the shown way to duplicate an
 * instance, so these per-language thumbnails live only in memory.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Localization.Properties;

internal class LocalizedThumbnailProvider : LocalizedDisposableProperty<ThumbnailProvider>
{
    private const string UnserializableMessage =
        "Localized thumbnails are never (de)serialized. Only primary language thumbnails are.";

    private static class SerializationConstants
    {
        public const string Language = "lang";
        public const string Name = "name";
        public const string String = "string";
        public const string Values = "values";
        public const string Value = "value";
    }

    public LocalizedThumbnailProvider()
    {
    }

    public LocalizedThumbnailProvider(LocalizedThumbnailProvider other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    protected override ThumbnailProvider? ReadValue(XElement element, string name, IXContext? context)
    {
        throw new NotImplementedException(UnserializableMessage);
    }

    protected override bool WriteValue(IXWriter writer, XElement element, string name,
        ThumbnailProvider? value)
    {
        throw new NotImplementedException(UnserializableMessage);
    }

    public override void ReadXElement(XElement element, IXContext? context)
    {
        throw new NotImplementedException(UnserializableMessage);
    }

    public override XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        throw new NotImplementedException(UnserializableMessage);
    }
}
