/*
 * Wraps a culture as a selectable source language, identified by its lowercased culture name.
 * Comparison, equality and hashing all go through that code, so items sort and deduplicate by code
 * regardless of case.
 */
namespace ElbeLia.Localization;
using System;
using System.Globalization;
using Zaldaren;
using Zaldaren.Translation;

public sealed class TranslatableLanguageItem : Zaldaren.Translation.ITranslatableLanguageItem
{
    public string Code { get; }
    public string Name { get; }
    /// <summary>
    /// Looked up afresh on every read, not cached.
    /// </summary>
    public bool RecentlyUsed => RecentlyUsedLanguages.CheckLanguageCode(Code);
    public bool IsRightToLeft { get; }
    public string? Provider { get; }

    /// <summary>
    /// A source language offers neither: formality and glossaries are chosen for the target
    /// languages (see SelectableTranslatableLanguageItem).
    /// </summary>
    public bool SupportsFormality => false;

    public bool SupportsGlossary => false;

    public TranslatableLanguageItem(CultureInfo culture, bool isRightToLeft, string? provider = null)
    {
        // Lowercasing here, e.g. "pt-BR" to "pt-br", keeps GetHashCode consistent with the
        // case-insensitive equality below.
        Code = culture.Name.ToLowerInvariant();
        Name = culture.DisplayName;
        IsRightToLeft = isRightToLeft;
        Provider = provider;
    }

    public int CompareTo(object? obj)
    {
        if (obj is Zaldaren.Translation.ITranslatableLanguageItem l)
        {
            return string.Compare(Code, l.Code, StringComparison.OrdinalIgnoreCase);
        }

        // Null or any other type cannot be ordered against a language item.
        throw new ArgumentException();
    }

    public override bool Equals(object? obj)
    {
        if (obj is Zaldaren.Translation.ITranslatableLanguageItem l)
        {
            // Forwards to the typed overload, so items of other implementing classes can compare
            // equal.
            return Equals(l);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return Code.GetHashCode();
    }

    public bool Equals(Zaldaren.Translation.ITranslatableLanguageItem? other)
    {
        if (other is not null)
        {
            return Code.EqualsIgnoreCase(other.Code);
        }

        return false;
    }

    public override string ToString()
    {
        return Name;
    }
}
