using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Translation;

/// <summary>
/// The glossary a project was translated with: its group id, name and languages, saved with the
/// project so later translations use the same glossary.
/// </summary>
public sealed class GlossaryMeta
{
    public GlossaryMeta(string groupId, string name, string sourceLanguageTag, IEnumerable<string> targetLanguageTags)
    {
        GroupId = groupId;
        Name = name;
        SourceLanguageTag = sourceLanguageTag;
        TargetLanguageTags = (targetLanguageTags ?? Enumerable.Empty<string>()).ToList();
    }

    public string GroupId { get; }

    public string Name { get; }

    public string SourceLanguageTag { get; }

    public IReadOnlyList<string> TargetLanguageTags { get; }

    public XElement CreateXElement(IXWriter writer)
    {
        return new XElement("glossaryMeta",
            new XAttribute("groupId", GroupId ?? string.Empty),
            new XAttribute("name", Name ?? string.Empty),
            new XAttribute("source", SourceLanguageTag ?? string.Empty),
            TargetLanguageTags.Select(tag => new XElement("target", tag)));
    }

    public static GlossaryMeta FromXElement(XElement element)
    {
        return new GlossaryMeta(
            (string)element.Attribute("groupId"),
            (string)element.Attribute("name"),
            (string)element.Attribute("source"),
            element.Elements("target").Select(target => target.Value));
    }
}
