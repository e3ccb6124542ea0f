using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Zaldaren.Text.Xml;

namespace Zaldaren.Text;

/// <summary>
/// Provides helper methods for working with <see cref="IDocument.State"/>.
/// </summary>
public static class DocumentStateHelper
{
    #region Constants

    /// <summary>
    /// Element and attribute names in the stored document markup; matching is by exact,
    /// case-sensitive local name.
    /// </summary>
    private const string FlowDirectionAttributeName = "FlowDirection";
    private const string FontFamilyAttributeName = "FontFamily";
    private const string FontSizeAttributeName = "FontSize";
    private const string BulletFontAttributeName = "BulletFont";
    private const string ListTypeAttributeName = "ListType";
    private const string LinkIdAttributeName = "LinkId";
    private const string TextAttributeName = "Text";
    private const string ListStyleElementName = "ListStyle";
    private const string SpanElementName = "Span";
    private const string StyleElementName = "Style";
    private const string BlockElementName = "Block";
    private const string NoneListTypeValueName = "None";
    private const string PrefixDocument = "<Document";
    private const string PrefixContent = "<Content";
    /// <summary>
    /// Only a prefix test, so IsRtf does not validate the rest of the text.
    /// </summary>
    private const string PrefixRtf = @"{\rtf";

    #endregion Constants

    #region Methods

    /// <summary>
    /// Gets a list of distinct font faces used in the specified document state.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <returns>
    /// An enumeration of distinct font faces.
    /// </returns>
    public static IEnumerable<string> GetFontFaces(string documentState)
    {
        return GetFontFaces(documentState, false);
    }

    /// <summary>
    /// Gets a list of distinct font faces used in the specified document state, optionally including
    /// non-serializable constants.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <returns>
    /// An enumeration of distinct font faces.
    /// </returns>
    public static IEnumerable<string> GetFontFaces(string documentState, bool includePlaceholderFonts)
    {
        return GetFontFamilyAttributes(documentState, includePlaceholderFonts)
            .Select(attribute => attribute.Value)
            .Distinct();
    }

    /// <summary>
    /// Gets a list of distinct font faces used in the specified document state
    /// after excluding inactive formatting metadata such as the <c>FontFamily</c>
    /// of an empty span in a block that has text, and any bullet font metadata. When
    /// <paramref name="includePlaceholderFonts"/> is <c>false</c>, placeholder
    /// constants such as <c>Title</c>, <c>Content</c>, and <c>Inherit</c> are
    /// also excluded.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="includePlaceholderFonts">
    /// <c>true</c> to include placeholder constants such as <c>Title</c>;
    /// otherwise, <c>false</c> to exclude them.
    /// </param>
    /// <returns>
    /// An enumeration of distinct font faces that are used visually.
    /// </returns>
    public static IEnumerable<string> GetFontFacesForUsage(string documentState, bool includePlaceholderFonts)
    {
        // Parsed here rather than through the string overload so that the usage checks below can
        // walk the same tree.
        XDocument? document = ParseXDocument(documentState);
        if (document is null)
        {
            return [];
        }

        // Bullet fonts are dropped because they style list markers rather than visible text.
        return GetFontFamilyAttributes(document, includePlaceholderFonts)
            .Where(attribute => attribute.Name != BulletFontAttributeName)
            .Where(AttributeHasVisibleUsage)
            .Select(attribute => attribute.Value)
            .Distinct();
    }

    /// <summary>
    /// Replaces one font face with another within <see cref="IDocument.State"/>.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="oldFontFaceName">The font face name to replace.</param>
    /// <param name="newFontFaceName">The font face name to set.</param>
    /// <param name="replacePlaceholderConstants"><c>true</c> to replace non-serializable constants; otherwise, <c>false</c>.</param>
    /// <returns>
    /// The modified document state or the document state if no matching font faces were found to replace.
    /// </returns>
    public static string ReplaceFontFace(string documentState, string oldFontFaceName, string newFontFaceName, bool replacePlaceholderConstants = false)
    {
        // The match is case-insensitive, so "arial" also replaces "Arial". Placeholder fonts are
        // left alone unless replacePlaceholderConstants is true.
        List<XAttribute> fontFaceAttributes = GetFontFamilyAttributes(documentState, replacePlaceholderConstants)
            .Where(attribute => string.Equals(attribute.Value, oldFontFaceName, StringComparison.OrdinalIgnoreCase))
            .ToList();
        if (fontFaceAttributes.Count == 0)
        {
            return documentState;
        }
        // All matched attributes belong to one parsed tree, so the first one's Document serializes
        // every edit.
        fontFaceAttributes.ForEach(attribute => attribute.Value = newFontFaceName);

        XDocument? document = fontFaceAttributes.First().Document;
        // Serialization rewrites the whole markup, so whitespace and formatting may differ from
        // the input even for one edit.
        return document?.ToString() ?? documentState;
    }

    /// <summary>
    /// Removes the block and inline style with the specified name.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="styleName">The name of the document style to remove.</param>
    /// <returns>
    /// The modified document state or the document state if no style was found with the specified name.
    /// </returns>
    public static string RemoveStyle(string documentState, string styleName)
    {
        // An empty new name makes ReplaceStyle delete the matching StyleKey attributes rather than
        // set them to empty.
        return ReplaceStyle(documentState, styleName, string.Empty);
    }

    /// <summary>
    /// Replaces the block and inline style name with another.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="oldStyleName">The name of the document style to replace.</param>
    /// <param name="newStyleName">The name of the document style to set.</param>
    /// <returns>
    /// The modified document state or the document state if no style was found with the specified name.
    /// </returns>
    public static string ReplaceStyle(string documentState, string oldStyleName, string newStyleName)
    {
        var styleKeyAttributes = GetStyleKeyAttributes(documentState)
            .Where(attribute => string.Equals(attribute.Value, oldStyleName, StringComparison.OrdinalIgnoreCase))
            .ToList();
        if (styleKeyAttributes.Count == 0)
        {
            return documentState;
        }

        XDocument? document = styleKeyAttributes.First().Document;
        if (string.IsNullOrEmpty(newStyleName))
        {
            // Removing attributes from a materialized list is allowed; removing them during a live
            // LINQ query over the tree would break the enumeration.
            styleKeyAttributes.ForEach(attribute => attribute.Remove());
        }
        else
        {
            styleKeyAttributes.ForEach(attribute => attribute.Value = newStyleName);
        }

        return document?.ToString() ?? documentState;
    }

    /// <summary>
    /// Applies the text direction to the documents block styles.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="direction">The text direction.</param>
    /// <returns>
    /// The modified document state or the document state if no block style was found.
    /// </returns>
    public static string ApplyTextDirection(string documentState, Zaldaren.Enums.FlowDirection direction)
    {
        XDocument? document = ParseXDocument(documentState);
        if (document is null)
        {
            return documentState;
        }

        // Only Style elements whose direct parent is a Block are changed; span-level styles keep
        // their own direction.
        var blockStyles = document.Descendants()
            .Where(e => e.Name == StyleElementName && e.Parent?.Name == BlockElementName);
        foreach (XElement style in blockStyles)
        {
            // Inherit removes the attribute; any other value writes the direction that was
            // passed.
            if (direction == Zaldaren.Enums.FlowDirection.Inherit)
            {
                style.SetAttributeValue(FlowDirectionAttributeName, null);
            }
            else
            {
                style.SetAttributeValue(FlowDirectionAttributeName, direction);
            }
        }
        // Unlike the replace methods, this always reserializes when the parse succeeds, even if no
        // block style was found.
        return document.ToString();
    }

    public static string ReplaceLinkId(string documentState, Guid oldGuid, Guid newGuid)
    {
        // The comparison uses the default "D" Guid format, so ids stored in another format or case
        // are left unchanged.
        return ReplaceAttribute(
            documentState,
            StyleElementName,
            LinkIdAttributeName,
            oldValue => oldValue == oldGuid.ToString() ? newGuid.ToString() : oldValue);
    }

    /// <summary>
    /// replaceFunc runs once for each Span Text attribute, empty text included.
    /// </summary>
    public static string ReplaceText(string documentState, Func<string, string> replaceFunc)
    {
        return ReplaceAttribute(documentState, SpanElementName, TextAttributeName, replaceFunc);
    }

    /// <summary>
    /// Replaces the value of the specified attribute.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="elementName">The element name.</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <param name="replaceFunc">
    /// The replace method which receives the old value and returns the new value.
    /// </param>
    /// <returns>
    /// The modified document state or the document state if no match was found.
    /// </returns>
    static string ReplaceAttribute(string documentState, string elementName, string attributeName, Func<string, string> replaceFunc)
    {
        XDocument? document = ParseXDocument(documentState);
        if (document is null)
        {
            return documentState;
        }

        // Names are compared without namespace, so elements in a namespace are never matched.
        var attributes = document.Descendants()
            .Where(e => e.Name == elementName)
            .Attributes()
            .Where(a => a.Name == attributeName);
        // Only values are set here, not attributes added or removed, so changing the tree while
        // the query runs is allowed.
        foreach (XAttribute attribute in attributes)
        {
            attribute.Value = replaceFunc(attribute.Value);
        }
        // Returns reserialized markup even if no attribute matched.
        return document.ToString();
    }

    /// <summary>
    /// Gets a list of distinct styles used in the specified document state.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <returns>
    /// An enumeration of distinct styles.
    /// </returns>
    public static IEnumerable<string> GetStyles(string documentState)
    {
        return GetStyleKeyAttributes(documentState)
            .Select(attribute => attribute.Value)
            .Distinct();
    }

    /// <summary>
    /// Gets a list of distinct colors used in the specified document state.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <returns>
    /// An enumeration of distinct colors.
    /// </returns>
    public static IEnumerable<Zaldaren.Model.Text.TextColor> GetColors(string documentState)
    {
        // The set keeps colours distinct; values that fail TryParseColor are skipped without
        // error.
        var colors = new HashSet<Zaldaren.Model.Text.TextColor>();
        var colorAttributes = GetColorAttributes(documentState)
            .Select(attribute => attribute.Value);
        foreach (var colorAttribute in colorAttributes)
        {
            if (colorAttribute.TryParseColor(out Zaldaren.Model.Text.TextColor color))
            {
                colors.Add(color);
            }
        }
        return colors;
    }

    /// <summary>
    /// Scales all font sizes by the specified factor.
    /// </summary>
    /// <param name="documentState">The document state.</param>
    /// <param name="scaleFactor">The scale factor.</param>
    /// <returns>
    /// The modified document state or the document state no match was found.
    /// </returns>
    public static string ScaleFontSizes(string documentState, float scaleFactor)
    {
        var attributes = GetFontSizeAttributes(documentState).ToList();
        if (attributes.Count == 0)
        {
            return documentState;
        }
        // Unparseable sizes stay as they are; parsed ones are written back in invariant form, e.g.
        // "12" with factor 1.5 gives "18".
        attributes
            .ForEach(attribute =>
            {
                if (!float.TryParse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out float fontSize))
                {
                    return;
                }
                attribute.Value = (fontSize * scaleFactor).ToString(CultureInfo.InvariantCulture);
            });

        return attributes.First().Document?.ToString() ?? documentState;
    }

    /// <summary>
    /// Determines whether the specified text is a RTF document.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>
    /// True if the specified text is a RTF document; otherwise, false.
    /// </returns>
    public static bool IsRtf(string? value)
    {
        return value?.StartsWith(PrefixRtf, StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// Determines whether the specified text is a <see cref="IDocument"/>.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns>
    /// True if the specified text is a <see cref="IDocument"/>true; otherwise, false.
    /// </returns>
    public static bool IsDocument(string? text)
    {
        return text?.StartsWith(PrefixDocument, StringComparison.OrdinalIgnoreCase) == true;
    }

    /// <summary>
    /// Determines whether the specified text is a <see cref="IContent"/>.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns>
    /// True if the specified text is a <see cref="IContent"/>; otherwise, false.
    /// </returns>
    public static bool IsContent(string? text)
    {
        return text?.StartsWith(PrefixContent, StringComparison.OrdinalIgnoreCase) == true;
    }

    static IEnumerable<XAttribute> GetFontFamilyAttributes(string documentState, bool replacePlaceholderConstants = false)
    {
        return GetAttributes(documentState, attribute => IsFontFamilyAttribute(attribute) && (replacePlaceholderConstants || !Zaldaren.Model.Text.TextStylePlaceholders.PlaceHolderFonts.Contains(attribute.Value, StringComparer.Ordinal)));
    }

    static IEnumerable<XAttribute> GetFontFamilyAttributes(XDocument document, bool includePlaceholderFonts)
    {
        return GetAttributes(document, attribute => IsFontFamilyAttribute(attribute) && (includePlaceholderFonts || !Zaldaren.Model.Text.TextStylePlaceholders.PlaceHolderFonts.Contains(attribute.Value, StringComparer.Ordinal)));
    }

    static IEnumerable<XAttribute> GetStyleKeyAttributes(string documentState)
    {
        return GetAttributes(documentState, IsStyleKeyAttribute);
    }

    static IEnumerable<XAttribute> GetColorAttributes(string documentState)
    {
        return GetAttributes(documentState, IsColorAttribute);
    }

    static IEnumerable<XAttribute> GetFontSizeAttributes(string documentState)
    {
        return GetAttributes(documentState, attribute => attribute.Name == FontSizeAttributeName);
    }

    static IEnumerable<XAttribute> GetAttributes(string documentState, Func<XAttribute, bool> predicate)
    {
        XDocument? document = ParseXDocument(documentState);
        if (document is null)
        {
            return [];
        }

        return GetAttributes(document, predicate);
    }

    static IEnumerable<XAttribute> GetAttributes(XDocument document, Func<XAttribute, bool> predicate)
    {
        // Everything under a ListStyle whose ListType is None is skipped, not just its own
        // attributes, because Descendants() is filtered before Attributes().
        return document.Descendants()
            .Where(e => !IsIgnoredListTypeElement(e))
            .Attributes()
            .Where(predicate);
    }

    static bool IsValidDocumentState(string text)
    {
        // Only markup that starts with <Document or <Content is parsed. Other text, including RTF,
        // yields null rather than an exception.
        return !string.IsNullOrEmpty(text) && (IsDocument(text) || IsContent(text));
    }

    static bool IsFontFamilyAttribute(XAttribute attribute)
    {
        return attribute.Name == FontFamilyAttributeName || attribute.Name == BulletFontAttributeName;
    }

    /// <summary>
    /// Determines whether the attribute contributes visible text styling.
    /// An attribute of an empty span only counts when no other span in its
    /// block has text; all other attributes always count.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <returns>
    /// <c>true</c> when the attribute should count as actively used.
    /// </returns>
    static bool AttributeHasVisibleUsage(XAttribute attribute)
    {
        // An attribute may sit on the span or on an element nested inside it, so the nearest Span
        // ancestor is also tried.
        XElement? owningElement =
            attribute.Parent?.Name == SpanElementName
                ? attribute.Parent
                : attribute.Parent?.Ancestors(SpanElementName).FirstOrDefault();
        string? spanText = owningElement?.Attribute(TextAttributeName)?.Value;

        // Attributes outside a span, or on a span without a Text attribute, always count. So does
        // a span whose text is not empty.
        if (spanText is null || spanText.Length > 0)
        {
            return true;
        }

        XElement? block = owningElement?.Parent?.Name == BlockElementName
            ? owningElement.Parent
            : owningElement?.Ancestors(BlockElementName).FirstOrDefault();
        if (block is null)
        {
            return true;
        }

        // An empty span's fonts count only when no sibling span in the same block has text. For
        // example, a block holding only an empty span still reports that span's font.
        return !block.Elements(SpanElementName).Any(candidate =>
            (candidate.Attribute(TextAttributeName)?.Value.Length ?? 0) > 0);
    }

    static bool IsStyleKeyAttribute(XAttribute attribute)
    {
        return attribute.Name == "StyleKey";
    }

    static bool IsColorAttribute(XAttribute attribute)
    {
        return attribute.Name == "BackgroundColor" || attribute.Name == "ForegroundColor" || attribute.Name == "UnderlineColor";
    }

    static bool IsIgnoredListTypeElement(XElement element)
    {
        if (element.Name == ListStyleElementName)
        {
            // Used by GetAttributes to hide the metadata of lists that are turned off.
            return element.Attributes().Any(a => a.Name == ListTypeAttributeName && a.Value == NoneListTypeValueName);
        }
        return false;
    }

    public static XDocument? ParseXDocument(string documentState)
    {
        try
        {
            if (IsValidDocumentState(documentState))
            {
                // Malformed XML turns into null through the catch below; callers then return the
                // input unchanged or an empty list.
                return XDocument.Parse(documentState);
            }
        }
        catch (XmlException)
        {
        }

        return null;
    }

    #endregion Methods
}
