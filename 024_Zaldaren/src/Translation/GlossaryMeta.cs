using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Translation;

/// <summary>
/// The translation glossary that a project was last translated with: its group, name and the
/// languages it translates from and to.
/// </summary>
public sealed record GlossaryMeta(string GroupId, string Name, string SourceLanguageTag, IReadOnlyList<string> TargetLanguageTags)
{
    public const string LocalName = "glossary";

    public XElement CreateXElement(IXWriter writer)
    {
        return new XElement(LocalName,
            new XAttribute("groupId", GroupId ?? string.Empty),
            new XAttribute("name", Name ?? string.Empty),
            new XAttribute("sourceLanguage", SourceLanguageTag ?? string.Empty),
            (TargetLanguageTags ?? Enumerable.Empty<string>()).Select(tag => new XElement("targetLanguage", tag)));
    }
}
