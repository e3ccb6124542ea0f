using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Localization.Properties;

/// <summary>
///     An per-language property value
/// </summary>
/// <typeparam name="T"></typeparam>
[Serializable]
public abstract class LocalizedProperty<T> : ILocalizedProperty<T>, IXmlSerializable, IHistoryData
{
    private XmlSerializer valueXmlSerializer;

    /// <summary>
    /// Keys are culture names compared ignoring case, so "en-US" and "en-us" address the same
    /// entry; any replacement dictionary must keep this comparer.
    /// </summary>
    protected ConcurrentDictionary<string, T> values = new ConcurrentDictionary<string, T>(
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedProperty{T}"/> class. 
    /// </summary>
    protected LocalizedProperty()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedProperty{T}"/> class.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <param name="copyOptions">The copy options.</param>
    protected LocalizedProperty(LocalizedProperty<T> other, CopyOptions copyOptions)
    {
        // Copies through ObjectCloner rather than sharing the source dictionary, so edits to the
        // copy are meant not to reach the original. A null source leaves the values empty.
        if (other is not null)
        {
            this.values = ObjectCloner.CloneMember(other.values, copyOptions, null);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedProperty{T}"/> class.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    protected LocalizedProperty(XElement xelement, [NotNull] IXContext context)
    {
        this.ReadXElement(xelement, context);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalizedProperty{T}"/> class.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected LocalizedProperty(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        this.SetObjectData(info, context);
    }

    /// <summary>
    ///     Gets the <see cref="T" /> with the specified langauge.
    /// </summary>
    /// <value>The <see cref="T" />.</value>
    public T this[ILanguage language]
    {
        // Falls back to default(T) when the language has no entry, so for bool a missing entry and
        // a stored false look the same.
        get => this[language, default];
        set => this[language.Name] = value;
    }

    /// <summary>
    ///     Gets the <see cref="T" /> with the specified culture name.
    /// </summary>
    /// <value>The <see cref="T" />.</value>
    public virtual T this[string name]
    {
        get
        {
            return !this.values.TryGetValue(name, out var value) ? default : value;
        }

        set
        {
            // Assigning null removes the entry instead of storing it, which lets a caller go back
            // to the fallback; for a value type such as bool this branch never runs.
            if (value is null)
            {
                this.values.TryRemove(name, out _);
            }
            else
            {
                this.values[name] = value;
            }
        }
    }

    /// <summary>
    ///     Gets the <see cref="T" /> with the specified culture.
    /// </summary>
    /// <value>The <see cref="T" />.</value>
    public T this[ILanguage language, T defaultValue]
    {
        get => !this.values.TryGetValue(language.Name, out var value) ? defaultValue : value;
        set => this[language.Name] = value;
    }

    /// <summary>
    ///     Gets the <see cref="T" /> with the specified defaultValue.
    /// </summary>
    /// <param name="languages"></param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns></returns>
    public virtual T this[ILanguages languages, T defaultValue]
    {
        get
        {
            var displayLanguage = languages.DisplayLanguage;
            // While the primary language is displayed the caller's default wins even when a
            // dictionary entry exists, because the primary value lives outside this dictionary
            // (see Set).
            if (languages.IsDisplayingPrimaryLanguage())
            {
                return defaultValue;
            }

            // A display language with no entry falls back to the caller's default, typically the
            // primary-language value.
            return values.TryGetValue(displayLanguage.Name, out T value) ? value : defaultValue;
        }
        set => this[languages.DisplayLanguage.Name] = value;
    }

    /// <summary>
    ///     Gets the values.
    /// </summary>
    /// <value>The values.</value>
    protected internal IEnumerable<KeyValuePair<string, T>> Values => this.values;

    /// <summary>
    /// Sets the specified languages.
    /// </summary>
    /// <param name="languages"></param>
    /// <param name="value">The value.</param>
    /// <param name="defaultValue">The default value.</param>
    public void Set(ILanguages languages, T value, ref T defaultValue)
    {
        this.Set(languages, languages?.DisplayLanguage, value, ref defaultValue);
    }

    /// <summary>
    ///     Sets the specified languages.
    /// </summary>
    /// <param name="languages">The languages.</param>
    /// <param name="language"></param>
    /// <param name="value">The value.</param>
    /// <param name="defaultValue">The default value.</param>
    public void Set(
        ILanguages languages,
        ILanguage language,
        T value,
        ref T defaultValue)
    {
        // The primary language, or no languages at all, writes through the ref argument into the
        // owner's own field; only other languages go into the dictionary.
        if (languages is null || Equals(language, languages.PrimaryLanguage))
        {
            defaultValue = value;
        }
        else
        {
            this[language] = value;
        }
    }

    /// <summary>
    ///     Clears all.
    /// </summary>
    public virtual void ClearAll()
    {
        this.values.Clear();
    }

    /// <summary>
    /// Clears the specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    public virtual void Clear(ILanguage language)
    {
        this.Clear(language.Name);
    }

    /// <summary>
    /// Clears the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    public void Clear(string name)
    {
        this.values.TryRemove(name, out _);
    }

    /// <summary>
    ///     Contains the specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    public bool Contains(ILanguage language)
    {
        return this.Contains(language.CultureInfo);
    }

    /// <summary>
    ///     Contains the specified language.
    /// </summary>
    /// <param name="cultureInfo">The culture info.</param>
    public bool Contains(CultureInfo cultureInfo)
    {
        return this.Contains(cultureInfo.Name);
    }

    /// <summary>
    ///     Contains the specified language.
    /// </summary>
    /// <param name="name">The name.</param>
    public virtual bool Contains(string name)
    {
        return this.values.ContainsKey(name);
    }

    /// <summary>
    ///     Sets the values.
    /// </summary>
    /// <param name="keyValuePairs">The key value pairs.</param>
    protected virtual void SetValues([NotNull] KeyValuePair<string, T>[] keyValuePairs)
    {
        // Replaces the whole dictionary rather than merging, so undo restore and binary
        // deserialization drop any language absent from the saved array.
        this.values = new ConcurrentDictionary<string, T>(keyValuePairs, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    ///     Sets the object data.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public virtual void SetObjectData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        var valuesArr = (KeyValuePair<string, T>[])info.GetValue(
            SerializationConstants.Values,
            typeof(KeyValuePair<string, T>[]));

        this.SetValues(valuesArr);
    }

    /// <summary>
    ///     Gets the object data.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public virtual void GetObjectData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        // Stored as an array snapshot of pairs, which SetObjectData reads back by the same key and
        // type.
        info.AddValue(SerializationConstants.Values, this.values.ToArray());
    }

    /// <inheritdoc />
    public IHistoryState Save()
    {
        // Undo state is a full serialized snapshot of all languages, so Restore replaces the set
        // wholesale.
        return HistoryState.FromISerializable(this, true, false);
    }

    /// <inheritdoc />
    public void Restore(IHistoryState state)
    {
        var stateContext = new StreamingContext(StreamingContextStates.Other, state);
        this.SetObjectData(state.Info, stateContext);
    }

    /// <inheritdoc />
    public virtual XElement CreateXElement(
        IXWriter writer, XName name = null)
    {
        // The optional name is effectively required; a call without it throws.
        var root = new XElement(name ?? throw new ArgumentNullException(nameof(name)));
        foreach (var keyValuePair in this.values)
        {
            var element = new XElement(SerializationConstants.Language, new XAttribute(SerializationConstants.Name, keyValuePair.Key));
            if (this.WriteValue(writer, element, keyValuePair.Key, keyValuePair.Value))
            {
                root.Add(element);
            }
        }

        return root;
    }

    /// <inheritdoc />
    public virtual void ReadXElement(XElement element, IXContext context)
    {
        foreach (var langElement in element.Elements(
            SerializationConstants.Language))
        {
            // A lang element without a name attribute gives a null key, and the indexer set then
            // throws.
            var name = (string)langElement.Attribute(SerializationConstants.Name);
            // Adds to any entries already present; a repeated name keeps the last value read.
            this.values[name] = this.ReadValue(langElement, name, context);
        }
    }

    /// <summary>
    ///     Reads the read element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="name">The name.</param>
    /// <param name="context"></param>
    /// <returns></returns>
    protected abstract T ReadValue(XElement element, string name, IXContext context);

    /// <summary>
    ///     Writes the read element.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="element">The element.</param>
    /// <param name="name">The name.</param>
    /// <param name="value">The value.</param>
    protected abstract bool WriteValue(IXWriter writer, XElement element, string name, T value);

    /// <inheritdoc />
    XmlSchema IXmlSerializable.GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Gets the value XmlSerializer.
    /// </summary>
    protected XmlSerializer ValueXmlSerializer => this.valueXmlSerializer ??= new XmlSerializer(typeof(T));

    /// <inheritdoc />
    void IXmlSerializable.ReadXml(XmlReader reader)
    {
        // An empty wrapper element has no matching end tag, so it is consumed and left alone;
        // calling ReadEndElement would fail.
        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        reader.Read();

        while (reader.NodeType != XmlNodeType.EndElement)
        {
            // Expects the layout WriteXml produces: string, then lang holding the culture name,
            // then value holding the serialized T.
            reader.ReadStartElement("string");
            reader.ReadStartElement("lang");
            var cultureName = reader.ReadContentAsString();
            reader.ReadEndElement();
            // The checksum hook runs between lang and value, but WriteCheckSum writes inside
            // value; a subclass overriding both must account for that different position.
            this.ReadCheckSum(reader, cultureName);

            reader.ReadStartElement("value");
            var val = (T)this.ValueXmlSerializer.Deserialize(reader);

            // TryAdd keeps the first value for a repeated culture name, unlike ReadXElement, which
            // keeps the last.
            this.values.TryAdd(cultureName, val);
            reader.ReadEndElement();
            reader.ReadEndElement();
            // Skips whitespace so the loop test sees the next element or the wrapper's end tag.
            reader.MoveToContent();
        }

        reader.ReadEndElement();
    }

    /// <summary>
    /// Reads the check sum.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="cultureName">Name of the culture.</param>
    protected virtual void ReadCheckSum(XmlReader reader, string cultureName)
    {
    }

    /// <inheritdoc />
    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
        // Writes only the language entries; the outer wrapper element is written by the caller, as
        // IXmlSerializable requires.
        foreach (var key in this.values.Keys)
        {
            writer.WriteStartElement("string");
            writer.WriteStartElement("lang");
            writer.WriteString(key);
            writer.WriteEndElement();
            writer.WriteStartElement("value");
            this.WriteCheckSum(writer, key);
            var val = this.values[key];
            this.ValueXmlSerializer.Serialize(writer, val);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Writes the check sum.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="cultureName">Name of the culture.</param>
    protected virtual void WriteCheckSum(XmlWriter writer, string cultureName)
    {
    }

    /// <summary>
    /// The serialization constants
    /// </summary>
    private static class SerializationConstants
    {
        /// <summary>
        /// The language
        /// </summary>
        public const string Language = "lang";

        /// <summary>
        /// The name
        /// </summary>
        public const string Name = "name";

        /// <summary>
        /// The string
        /// </summary>
        public const string String = "string";

        /// <summary>
        /// The values
        /// </summary>
        public const string Values = "values";

        /// <summary>
        /// The value
        /// </summary>
        public const string Value = "value";
    }
}
