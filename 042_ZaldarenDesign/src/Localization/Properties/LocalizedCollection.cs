/*
 * Stores one collection value per language, for collection types that can read and write
 * themselves as XML. Reads fall back to the caller's default whenever no real translation applies.
 * The XML path stores each language in a child "value" element. During binary deserialization,
 * pairs that arrive through SetValues are held back and applied only when the deserialization
 * callback fires.
 */
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Localization.Properties;

[Serializable]
public sealed class LocalizedCollection<T> : LocalizedProperty<T>, IDeserializationCallback
    where T : ICollection, IXSerializable, new()
{
    private static class SerializationConstants
    {
        public const string Value = "value";
    }

    private KeyValuePair<string, T>[]? serializedValues;

    public override T? this[ILanguages? languages, T? defaultValue]
    {
        get => Get(languages, languages?.DisplayLanguage, defaultValue);
        set => this[languages.DisplayLanguage] = value;
    }

    /// <summary>
    /// Returns defaultValue when languages or its primary language is missing, when no display
    /// language is given, or when the display language is the primary one. Otherwise it returns the
    /// stored value for displayLanguage, or defaultValue if that is absent or null. For example,
    /// with primary en-US and display fr-FR and no French entry, the result is defaultValue.
    /// </summary>
    public T? Get(ILanguages? languages, ILanguage? displayLanguage, T? defaultValue)
    {
        if (languages?.PrimaryLanguage is null || displayLanguage is null ||
            Equals(displayLanguage, languages.PrimaryLanguage))
        {
            return defaultValue;
        }

        var result = Contains(displayLanguage) ? this[displayLanguage] : default;
        return result ?? defaultValue;
    }

    public LocalizedCollection()
    {
    }

    public LocalizedCollection(LocalizedCollection<T>? other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public LocalizedCollection(XElement xelement, IXContext? context)
        : base(xelement, context)
    {
    }

    private LocalizedCollection(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override T? ReadValue(XElement element, string name, IXContext? context)
    {
        // A new T is built on every call, so no two languages share one collection instance.
        var value = new T();

        value.ReadXElement(element.Element(SerializationConstants.Value), context);

        return value;
    }

    /// <summary>
    /// Each language value is written as its own child "value" element; a null value is not written.
    /// </summary>
    protected override bool WriteValue(IXWriter writer, XElement element, string name, T? value)
    {
        if (value is null)
        {
            return false;
        }

        element.Add(value.CreateXElement(writer, SerializationConstants.Value));
        return true;
    }

    /// <summary>
    /// Runs after the formatter has finished the whole object graph. The stashed pairs are then
    /// handed to the base storage and cleared, so a second callback changes nothing.
    /// </summary>
    public void OnDeserialization(object? sender)
    {
        if (serializedValues is not null)
        {
            base.SetValues(serializedValues);
            serializedValues = null;
        }
    }

    /// <summary>
    /// Only records the pairs. The base storage is filled later, by OnDeserialization.
    /// </summary>
    protected override void SetValues(KeyValuePair<string, T>[] keyValuePairs)
    {
        serializedValues = keyValuePairs;
    }
}
