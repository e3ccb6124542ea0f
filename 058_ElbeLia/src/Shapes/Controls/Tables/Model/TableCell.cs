/*
 * Models one table cell: its text and alt text, row and column spans, merge flags, shadow,
 * accessibility flag and style, with XML reading and writing. Text and alt text for the project's
 * primary language live in plain fields. Other languages go to LocalizedString objects that are
 * created only on first use. The public Text and AltText properties pass through private localized
 * properties that choose between these two stores. CreateXElement either writes every language or
 * flattens the cell to the single language the writer asks for.
 */
using Zaldaren;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal sealed class TableCell : CollectionItem, ITableCell
{
    private static class SerializationConstants
    {
        public const string AltText = "altText";
        public const string ColumnSpan = "columnSpan";
        public const string HorizontalMerge = "horizontalMerge";
        public const string IsAccessible = "isAccessible";
        public const string LocalizedAltText = "localizedAltText";
        public const string LocalizedText = "localizedText";
        public const string RowSpan = "rowSpan";
        public const string Style = "style";
        public const string TableCell = "tableCell";
        public const string Text = "text";
        public const string TextShadow = "textShadow";
        public const string VerticalMerge = "verticalMerge";
    }

    /// <summary>
    /// Both stay null until a lazy property below is used. Code that must not create them reads
    /// these fields directly, as HasTextForLanguage, ScaleText and the null checks in
    /// CreateXElement do.
    /// </summary>
    private LocalizedString? localizedAltTextString; // lazy
    private LocalizedString? localizedTextString; // lazy

    /// <summary>
    /// These fields hold the primary-language values, and they are also the fallback passed to
    /// every LocalizedString lookup.
    /// </summary>
    private string text = string.Empty;
    private string altText = string.Empty;
    /// <summary>
    /// Spans start at 1, so a new cell covers only its own row and column.
    /// </summary>
    private uint columnSpan = 1;
    private uint rowSpan = 1;

    public string AltText
    {
        get => LocalizedAltText;
        set => LocalizedAltText = value;
    }

    private LocalizedString LocalizedAltTextString => localizedAltTextString ??= new LocalizedString();

    LocalizedString ITableCell.LocalizedAltTextString => LocalizedAltTextString;

    private string LocalizedAltText
    {
        // Looks the value up for the current project's languages, with altText as the fallback.
        // The languages argument is null when no project is current.
        get => LocalizedAltTextString[ProjectProvider.Current?.Languages, altText];
        set
        {
            // While altText is blank, the value is stored straight into the field. Once it has
            // content, LocalizedString.Set gets the field by ref and may write it back.
            if (!string.IsNullOrWhiteSpace(altText))
            {
                LocalizedAltTextString.Set(ProjectProvider.Current?.Languages, value, ref altText);
            }
            else
            {
                altText = value;
            }
        }
    }

    public bool HasTextForLanguage(ILanguage language)
    {
        // For the primary language this asks whether the plain field is non-empty. For any other
        // language it asks the localized store, and a store that was never created gives false
        // without being created here.
        return object.Equals(ProjectProvider.Current?.Languages.PrimaryLanguage, language)
            ? !string.IsNullOrEmpty(text)
            : localizedTextString?.Contains(language) == true;
    }

    public string GetAltTextForLanguage(ILanguage language)
    {
        // Unlike HasTextForLanguage, this goes through the lazy property and so creates the store.
        // A null result becomes an empty string.
        var altTextForLanguage = LocalizedAltTextString.Get(ProjectProvider.Current?.Languages, language, altText);
        return string.IsNullOrEmpty(altTextForLanguage) ? string.Empty : altTextForLanguage;
    }

    public uint ColumnSpan
    {
        get => columnSpan;
        set => columnSpan = value;
    }

    public bool Editing { get; set; }

    public bool HorizontalMerge { get; set; }
    protected override bool PreserveGuid => false;

    public uint RowSpan
    {
        get => rowSpan;
        set => rowSpan = value;
    }

    public bool Selected { get; set; }

    public string Text
    {
        get => LocalizedText;
        set => LocalizedText = value;
    }

    private LocalizedString LocalizedTextString => localizedTextString ??= new LocalizedString();

    private string LocalizedText
    {
        get => LocalizedTextString[ProjectProvider.Current?.Languages, text];
        set
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                LocalizedTextString.Set(ProjectProvider.Current?.Languages, value, ref text);
            }
            else
            {
                text = value;
            }
        }
    }

    public string GetTextForLanguage(ILanguage language)
    {
        var textForLanguage = LocalizedTextString.Get(ProjectProvider.Current?.Languages, language, text);
        return string.IsNullOrEmpty(textForLanguage) ? string.Empty : textForLanguage;
    }

    public void SetTextForLanguage(ILanguage language, string value, string sourceCheckSum)
    {
        var projectLanguages = ProjectProvider.Current?.Languages;
        // A null language, no current project, or the primary language all write the plain field
        // and ignore sourceCheckSum. Only other languages are recorded in the localized store
        // together with the checksum.
        if (language == null || projectLanguages == null ||
            object.Equals(language, projectLanguages.PrimaryLanguage))
        {
            text = value;
            return;
        }

        LocalizedTextString.Set(language, value, sourceCheckSum);
    }

    public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        // Goes through the lazy property, so calling this creates the localized store if it is
        // missing.
        return LocalizedTextString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
    }

    public void ScaleText(float scale, IBlockStyle themeStyle)
    {
        // Empty text is skipped rather than passed to TextDocument.ScaleText.
        if (!string.IsNullOrEmpty(text))
        {
            text = TextDocument.ScaleText(text, scale, themeStyle);
        }

        // Localized copies are scaled only when the localization feature is available and the
        // store already exists. This method leaves alt text unscaled.
        if (Features.Localization.IsAvailable(false))
        {
            localizedTextString?.ScaleText(scale, themeStyle);
        }
    }

    /// <summary>
    /// Each new cell gets its own style object. The copy constructor clones the source's style.
    /// </summary>
    public ITableCellStyle Style { get; set; } = new TableCellStyle();

    public bool VerticalMerge { get; set; }

    public bool TextShadow { get; set; }
    /// <summary>
    /// ReadXElement keeps this value when the isAccessible attribute is absent.
    /// </summary>
    public bool IsAccessible { get; set; } = true;
    protected override XName XName => SerializationConstants.TableCell;

    public TableCell()
    {
    }

    /// <summary>
    /// Copies the backing fields directly, bypassing the localized setters, so no LocalizedString
    /// is created or changed. Editing is not copied and starts as false.
    /// </summary>
    public TableCell(TableCell other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        altText = other.altText;
        RowSpan = other.RowSpan;
        ColumnSpan = other.ColumnSpan;
        VerticalMerge = other.VerticalMerge;
        HorizontalMerge = other.HorizontalMerge;
        IsAccessible = other.IsAccessible;
        Selected = other.Selected;
        Style = other.Style.CloneMember(copyOptions);
        text = other.text;
        TextShadow = other.TextShadow;
        localizedTextString = other.localizedTextString.CloneMember(copyOptions);
        localizedAltTextString = other.localizedAltTextString.CloneMember(copyOptions);
    }

    /// <summary>
    /// C# runs field initializers before the base constructor, so defaults such as spans of 1 and
    /// IsAccessible = true are already set while the base constructor runs.
    /// </summary>
    public TableCell(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var cellElement = base.CreateXElement(writer);
        // These attributes are always written, even at their defaults. The text attribute holds
        // the raw primary text when the writer has no language. Otherwise it holds that language's
        // text, which is empty if none is stored.
        cellElement.Add(
            new XAttribute(SerializationConstants.RowSpan, RowSpan),
            new XAttribute(SerializationConstants.ColumnSpan, ColumnSpan),
            new XAttribute(SerializationConstants.VerticalMerge, VerticalMerge),
            new XAttribute(SerializationConstants.HorizontalMerge, HorizontalMerge),
            new XAttribute(SerializationConstants.IsAccessible, IsAccessible),
            new XAttribute(SerializationConstants.Text, writer.Language == null ? text : GetTextForLanguage(writer.Language)),
            new XAttribute(SerializationConstants.TextShadow, TextShadow));
        // Alt text follows the same language choice but is written only when non-empty, so reading
        // treats it as optional.
        var altTextForLanguage = writer.Language == null ? altText : GetAltTextForLanguage(writer.Language);
        if (!string.IsNullOrEmpty(altTextForLanguage))
        {
            cellElement.Add(new XAttribute(SerializationConstants.AltText, altTextForLanguage));
        }

        cellElement.Add(Style.CreateXElement(writer, SerializationConstants.Style));

        // The localized stores are written only in the language-neutral form. Single-language
        // output carries just the flattened text.
        if (writer.Language is null)
        {
            if (localizedTextString is not null)
            {
                cellElement.Add(localizedTextString.CreateXElement(writer, SerializationConstants.LocalizedText));
            }
            if (localizedAltTextString is not null)
            {
                cellElement.Add(localizedAltTextString.CreateXElement(writer, SerializationConstants.LocalizedAltText));
            }
        }

        return cellElement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // These conversions throw when the attribute is missing, so rowSpan, columnSpan and both
        // merge flags are required.
        RowSpan = (uint)xelement.Attribute(SerializationConstants.RowSpan)!;
        ColumnSpan = (uint)xelement.Attribute(SerializationConstants.ColumnSpan)!;
        VerticalMerge = (bool)xelement.Attribute(SerializationConstants.VerticalMerge)!;
        HorizontalMerge = (bool)xelement.Attribute(SerializationConstants.HorizontalMerge)!;

        // The merge flags are read first because a cell merged into a neighbour gets empty text,
        // whatever the text attribute holds.
        text = (HorizontalMerge || VerticalMerge)
            ? string.Empty
            : (string)xelement.Attribute(SerializationConstants.Text)!;

        TextShadow = (bool)xelement.Attribute(SerializationConstants.TextShadow)!;
        Style = new TableCellStyle(xelement.Element(SerializationConstants.Style)!, context);
        // When absent, the current values stay; for a new cell these are empty alt text and true.
        if (xelement.HasAttribute(SerializationConstants.AltText))
        {
            altText = (string)xelement.Attribute(SerializationConstants.AltText)!;
        }
        if (xelement.HasAttribute(SerializationConstants.IsAccessible))
        {
            IsAccessible = (bool)xelement.Attribute(SerializationConstants.IsAccessible)!;
        }
        // Each localized store is replaced only when its element is present; otherwise any
        // existing store is kept.
        var localizedTextElement = xelement.Element(SerializationConstants.LocalizedText);
        if (localizedTextElement is not null)
        {
            localizedTextString = new LocalizedString(localizedTextElement, context);
        }
        var localizedAltTextElement = xelement.Element(SerializationConstants.LocalizedAltText);
        if (localizedAltTextElement is not null)
        {
            localizedAltTextString = new LocalizedString(localizedAltTextElement, context);
        }
    }
}
