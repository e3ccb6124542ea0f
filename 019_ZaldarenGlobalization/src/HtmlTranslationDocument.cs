/*
 * Bundles an HTML Agility Pack document, its body node and a style callback, all fixed at
 * construction and read-only afterward.
 */
namespace Zaldaren.Globalization;

using HtmlAgilityPack;
using System;
using System.Xml.Linq;

/// <summary>
/// Isolates HTML Agility Pack dependency.
/// </summary>
public sealed class HtmlTranslationDocument {

    /// <summary>
    /// Internal, so only this assembly can create instances; outside code gets no public members.
    /// </summary>
    internal HtmlTranslationDocument(HtmlDocument document, HtmlNode body, Func<XElement, string> addStyle) {
        Document = document;
        Body = body;
        AddStyle = addStyle;
    }

    internal HtmlDocument Document { get; }
    internal HtmlNode Body { get; }
    internal Func<XElement, string> AddStyle { get; }

}
