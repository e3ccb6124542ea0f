/*
 * Keeps a translated string per language, along with a per-language checksum of the source text
 * each translation was made from. The checksum map follows the values through copying, binary
 * serialization, both XML paths and clearing. This lets ShouldBeTranslatedForLanguage compare a
 * freshly computed CalculateCheckSumForSourceText result with the recorded one and report missing
 * or stale translations. Reads through Get or the indexer return the caller's default for the
 * primary language.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Utility;
using ObjectCloner = Zaldaren.Runtime.Serialization.ObjectCloner;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design.Localization.Properties;

[Serializable]
public sealed class LocalizedString : LocalizedProperty<string>, ILocalizedString
{
    /// <summary>
    /// HashAlgorithm instances aren't meant for concurrent use, so each thread gets its own MD5.
    /// </summary>
    private static readonly ThreadLocal<MD5> Md5 = new(MD5.Create);

    private static class SerializationConstants
    {
        public const string CheckSum = "checkSum";
    }

    /// <summary>
    /// Keyed by language name, ignoring case, so "fr-FR" and "fr-fr" share one checksum.
    /// </summary>
    private ConcurrentDictionary<string, string> sourceCheckSums =
        new(StringComparer.OrdinalIgnoreCase);

    public LocalizedString()
    {
    }

    public LocalizedString(LocalizedString? other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        if (other is not null)
        {
            // A null source leaves the map empty. Otherwise the checksums are cloned under the
            // same copy options as the values.
            sourceCheckSums = ObjectCloner.CloneMember(other.sourceCheckSums, copyOptions);
        }
    }

    public LocalizedString(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private LocalizedString(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Binary serialization stores the map as a plain pair array, so it is rebuilt here with the
    /// case-insensitive comparer. If a key repeats, the last value wins.
    /// </summary>
    private static ConcurrentDictionary<string, string> CreateCheckSumMap(
        KeyValuePair<string, string>[] keyValuePairs)
    {
        var map = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        foreach (var pair in keyValuePairs)
        {
            map[pair.Key] = pair.Value;
        }

        return map;
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);

        sourceCheckSums =
            CreateCheckSumMap(
                (KeyValuePair<string, string>[])info.GetValue(SerializationConstants.CheckSum,
                    typeof(KeyValuePair<string, string>[])));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(SerializationConstants.CheckSum, sourceCheckSums.ToArray());
    }

    protected override string? ReadValue(XElement element, string name, IXContext? context)
    {
        // A missing checkSum attribute is recorded as an empty checksum, not left absent.
        // ShouldBeTranslatedForLanguage then treats it as different from any non-empty source
        // checksum.
        sourceCheckSums[name] = element.Attribute(SerializationConstants.CheckSum)?.Value ?? string.Empty;

        return element.Value;
    }

    private string GetSourceCheckSum(string name)
    {
        return sourceCheckSums.TryGetValue(name, out var result) ? result : string.Empty;
    }

    protected override bool WriteValue(IXWriter writer, XElement element, string name, string? value)
    {
        if (value is null)
        {
            return false;
        }

        element.Value = value;
        // The attribute is always written, empty when no checksum is known, so reading it back
        // yields an entry for this language.
        element.Add(new XAttribute(SerializationConstants.CheckSum, GetSourceCheckSum(name)));
        return true;
    }

    public bool ShouldBeTranslatedForLanguage(ILanguage language, string? sourceCheckSum)
    {
        // True when no checksum is stored for the language or the stored one differs. A null
        // sourceCheckSum therefore always returns true.
        return !sourceCheckSums.TryGetValue(language.Name, out var checkSum) || sourceCheckSum != checkSum;
    }

    protected override void ReadCheckSum(XmlReader reader, string cultureName)
    {
        base.ReadCheckSum(reader, cultureName);

        var s = reader.GetAttribute("checkSum");

        sourceCheckSums[cultureName] = s ?? string.Empty;
    }

    protected override void WriteCheckSum(XmlWriter writer, string cultureName)
    {
        base.WriteCheckSum(writer, cultureName);

        // Unlike WriteValue, this path omits the attribute when the language has no entry.
        if (sourceCheckSums.TryGetValue(cultureName, out var checkSum))
        {
            writer.WriteAttributeString("checkSum", checkSum);
        }
    }

    private static string CleanPlainText(string? plainText)
    {
        return string.IsNullOrWhiteSpace(plainText)
            ? string.Empty
            : plainText
                .RemoveWhitespace()
                .ToLowerInvariant();
    }

    /// <summary>
    /// Markup is stripped to plain text, then RemoveWhitespace and invariant lowercasing are
    /// applied before hashing. As a result, source texts that differ only in letter case produce
    /// the same Base64 MD5 checksum, and blank text hashes the empty string.
    /// </summary>
    public static string CalculateCheckSumForSourceText(string text)
    {
        var sourceText = CleanPlainText(TextEditor.GetPlainText(text));
        var bytes = Md5.Value.ComputeHash(Encoding.UTF8.GetBytes(sourceText));

        return Convert.ToBase64String(bytes);
    }

    public override string? this[ILanguages? languages, string? defaultValue]
    {
        get => Get(languages, languages?.DisplayLanguage, defaultValue);
        set => this[languages.DisplayLanguage] = value;
    }

    public string? Get(ILanguages? languages, ILanguage? displayLanguage, string? defaultValue)
    {
        if (languages?.PrimaryLanguage is null || displayLanguage is null ||
            Equals(displayLanguage, languages.PrimaryLanguage))
        {
            return defaultValue;
        }

        var result = Contains(displayLanguage) ? this[displayLanguage] : null;
        return result ?? defaultValue;
    }

    /// <summary>
    /// A null sourceCheckSum keeps any existing checksum for the language instead of erasing it.
    /// </summary>
    public void Set(ILanguage language, string? value, string? sourceCheckSum = null)
    {
        this[language] = value;
        if (sourceCheckSum is not null)
        {
            sourceCheckSums[language.Name] = sourceCheckSum;
        }
    }

    public void SetSourceCheckSumForAllLanguages(string sourceCheckSum)
    {
        // Iterates over a snapshot of the keys. Only languages that already have a checksum are
        // updated; none are added.
        foreach (var key in sourceCheckSums.Keys.ToList())
        {
            sourceCheckSums[key] = sourceCheckSum;
        }
    }

    public override void Clear(ILanguage language)
    {
        base.Clear(language);

        // Removing the checksum as well means ShouldBeTranslatedForLanguage reports the cleared
        // language as needing translation.
        sourceCheckSums.TryRemove(language.Name, out _);
    }

    public override void ClearAll()
    {
        base.ClearAll();

        sourceCheckSums.Clear();
    }

    public void ScaleText(float scale, IBlockStyle themeStyle)
    {
        foreach (var kvp in Values)
        {
            // Null or whitespace-only texts are left unchanged.
            if (!string.IsNullOrWhiteSpace(kvp.Value))
            {
                values[kvp.Key] = TextDocument.ScaleText(kvp.Value, scale, themeStyle);
            }
        }
    }
}
