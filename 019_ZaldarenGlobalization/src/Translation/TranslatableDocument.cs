/*
 * Turns a serialized document state into per-Block XML strings for translation, then writes
 * translated blocks back into the same parsed tree. Parsing moves each Span's Text attribute into
 * element content, tags the Span and Block elements with fresh GUID ids, and stashes the Span
 * children in a dictionary keyed by those GUIDs. ApplyTranslations matches translated blocks to
 * live blocks by id, rebuilds their spans in the Text-attribute form, restores stashed children,
 * and strips every temporary id before serializing. It relies on the same instance that produced
 * Blocks, because the ids and stash exist only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zaldaren.Text;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Globalization.Translation;

internal sealed class TranslatableDocument
{
    private const string BlockElementName = "Block";
    private const string SpanElementName = "Span";
    private const string TextAttrName = "Text";
    private const string IdAttrName = "id";

    /// <summary>
    /// Returned unchanged when parsing failed or no translations are given.
    /// </summary>
    private readonly string documentState;
    private XDocument? document;

    /// <summary>
    /// Holds the child elements a span loses when its Value is overwritten, so they can be put back
    /// later.
    /// </summary>
    private Dictionary<Guid, List<XElement>> nodes = new ();

    public string[] Blocks { get; }

    public XmlHandling XmlHandling => new()
    {
        OutlineDetection = false,
        NonSplittingTags = new List<string> { SpanElementName }
    };

    public TranslatableDocument(string documentState)
    {
        this.documentState = documentState;
        document = DocumentStateHelper.ParseXDocument(documentState);

        if (document != null)
        {
            // If parsing fails, Blocks stays null.
            Blocks = ParseDocument();
        }
    }

    private string[] ParseDocument()
    {
        foreach (XElement span in document.Descendants().Where(e => e.Name == SpanElementName))
        {
            Guid guid = Guid.NewGuid();
            this.nodes[guid] = span.Elements().ToList();
            XAttribute textAttr = span.Attribute(TextAttrName);
            span.Add(new XAttribute(IdAttrName, guid));
            // Setting Value drops the span's child elements, which is why they were stashed first.
            span.Value = textAttr.Value;
            textAttr.Remove();
        }

        // Each block string holds only its serialized spans, for example "<Block id='g'><Span
        // id='h'>Hi</Span></Block>"; text outside spans is not included.
        return document.Descendants().Where(e => e.Name == BlockElementName)
            .Select(delegate (XElement e)
            {
                Guid guid = Guid.NewGuid();
                e.Add(new XAttribute(IdAttrName, guid));
                var blockText = new StringBuilder();
                blockText.Append($"<{BlockElementName} {IdAttrName}='{guid}'>");
                foreach (string text in e.Descendants().Where(c => c.Name == SpanElementName).Select(f => f.ToString()))
                {
                    blockText.Append(text);
                }

                blockText.Append("</Block>");
                return blockText.ToString();
            }).ToArray();
    }

    public string ApplyTranslations(string[] translations)
    {
        if (document == null)
        {
            return documentState;
        }

        if (translations.Length == 0)
        {
            return documentState;
        }

        List<XElement> blocks = document.Descendants().Where(e => e.Name == BlockElementName).ToList();

        for (int t = 0; t < translations.Length; t++)
        {
            bool lastBlock = t == translations.Length - 1;
            var translatedBlock = XDocument.Parse(translations[t]);
            // A translation whose id matches no block is skipped.
            XElement block = blocks.FirstOrDefault(b => b.Attribute(IdAttrName)?.Value == translatedBlock.Root.Attribute(IdAttrName)?.Value);

            if (block != null)
            {

                block.Attribute(IdAttrName)?.Remove();
                // The original spans are dropped; the translated nodes replace them.
                block.Descendants().Where(e => e.Name == SpanElementName).Remove();

                var translatedNodes = translatedBlock.Root.Nodes().ToList();

                translatedNodes.ForEach(delegate (XNode e)
                {
                    // The separator depends on the next node's trimmed text: "Hello" followed by
                    // "world" gets "Hello ", followed by ", there" gets "". With no next node it
                    // gets "", or "\n" when this is not the last translation.
                    string punctuation = " ";

                    string text = null;

                    if (e.NextNode is XText nextText)
                    {
                        text = nextText.Value;
                    }
                    else if (e.NextNode is XElement nextElement)
                    {
                        text = nextElement.Value;
                    }

                    text = text?.Trim();

                    if (string.IsNullOrEmpty(text) || char.IsPunctuation(text[0]))
                    {
                        punctuation = "";
                    }

                    if (text == null && !lastBlock)
                    {
                        punctuation = "\n";
                    }

                    if (e is XText xtext)
                    {
                        // Bare translated text becomes a new span with no stashed children.
                        block.Add(new XElement(SpanElementName, new XAttribute(TextAttrName, xtext.Value.Trim() + punctuation)));
                    }
                    else if (e is XElement element)
                    {
                        element.Add(new XAttribute(TextAttrName, element.Value.Trim() + punctuation));
                        element.Value = string.Empty;
                        XAttribute id = element.Attribute(IdAttrName);
                        if (id != null)
                        {
                            element.Add(nodes[Guid.Parse(id.Value)].ToArray());
                            id.Remove();
                        }

                        block.Add(element);
                    }
                });
            }
        }

        // Ids are removed from all blocks, including those no translation matched.
        foreach (XElement block in blocks)
        {
            block.Attribute(IdAttrName)?.Remove();
        }

        // Spans still carrying an id belong to blocks no translation matched; they return to the
        // Text-attribute form with their children.
        foreach (XElement span in document.Descendants().Where(e => e.Name == SpanElementName && e.Attribute(IdAttrName) != null).ToList())
        {
            XAttribute spanId = span.Attribute(IdAttrName);
            span.Add(new XAttribute(TextAttrName, span.Value));
            span.Value = string.Empty;
            span.Add(nodes[Guid.Parse(spanId.Value)].ToArray());
            spanId.Remove();
        }

        return document.ToString();
    }
}
