/*
 * Wraps one string property of a parent object as a translation unit. The text stays as given at
 * construction. Source getters convert it between plain text, RTF and document state through a
 * short-lived text reader, but only when UseEditor is set and the stored format differs. Target
 * setters convert incoming values the same way. They then offer the value first to a parent that
 * implements ITranslatableStringParent, and otherwise write it to the parent's property of the
 * same name by reflection. Identity is ParentId, formed as "parentId.propertyName", plus a Guid
 * hashed from that same string.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public class TranslatableString : ITranslationTextUnit, IProjectNode
{
    private TranslationMetaData? metaData;
    private PropertyInfo? propertyToEdit;
    private string? sourceCheckSum;

    public TranslatableString(object? parent, string? parentId, string propertyName, string text,
        string parentDesc, string desc, bool useEditor = false, TranslationsPath? path = null,
        TranslationMetaData? metaData = null)
    {
        this.Parent = parent;
        // For parentId "Slide1" and propertyName "Title" the id is "Slide1.Title"; a null parentId
        // gives ".Title".
        this.ParentId = parentId + "." + propertyName;
        this.TranslationNodeGuid = DeeplyCursedGuidCreation(parentId + "." + propertyName);
        this.PropertyName = propertyName;
        // The format is inferred from the text content rather than passed in, and it decides every
        // later conversion.
        this.TranslationUnitFormat = TranslationUnitFormatHelper.FormatFromText(text);
        this.Text = text;
        this.ParentDisplayName = parentDesc;
        this.DisplayName = desc;
        this.UseEditor = useEditor;
        this.Path = path;
        this.MetaData = metaData!;
    }

    private bool UseEditor { get; }

    public TranslationsPath? Path { get; }

    public object? Parent { get; }

    public string ParentId { get; }

    private string PropertyName { get; }

    private string Text { get; }

    private PropertyInfo? PropertyToEdit
    {
        get
        {
            // The lookup uses the parent's runtime type and caches a property once found. A null
            // result, from no parent or no such public property, is looked up again on the next
            // access.
            if (this.propertyToEdit == null)
                this.propertyToEdit = this.Parent?.GetType().GetProperty(this.PropertyName);
            return this.propertyToEdit;
        }
    }

    private string ParentDisplayName { get; }

    private string DisplayName { get; }

    public Guid TranslationNodeGuid { get; }

    public bool ShouldBeTranslated => !string.IsNullOrEmpty(this.SourceText);

    public virtual IEnumerable<string> GroupIds => new List<string> { this.Path!.JumpToContextId };

    public TranslationMetaData MetaData
    {
        // When no metadata was given, each read builds a fresh instance for Parent, or for this
        // unit if Parent is null; that instance is not stored.
        get => this.metaData ?? new TranslationMetaData(this.Parent ?? this);
        set => this.metaData = value;
    }

    string ITranslationUnitIdentity.Id => this.ParentId;

    private static ITextReader CreateTextReader(string? stateOrRtf = null)
    {
        // One style factory serves both the reader and LoadRtfOrState. Without input the reader
        // starts empty, which is how font fallback uses it.
        var notesTextStyleFactory = new NotesTextStyleFactory();
        var result = new TextReader(new NotesTextBaseFormat(), notesTextStyleFactory);
        if (stateOrRtf != null)
            result.LoadRtfOrState(stateOrRtf, notesTextStyleFactory);
        return result;
    }

    public virtual bool ShouldBeTranslatedForLanguage(ILanguage language, string? sourceCheckSum)
    {
        // The parent's per-language decision is used only when the Localization feature is
        // available; otherwise any non-empty source text counts.
        if (FeatureExtensions.IsAvailable(Features.Localization, false) &&
            this.Parent is ITranslatableStringParent parent)
            return parent.ShouldBeTranslatedForLanguage(this.ParentId, language, sourceCheckSum);

        return this.ShouldBeTranslated;
    }

    public virtual string GetLocalizedTextForLanguage(ILanguage language) => this.Text;

    public virtual string GetLocalizedDocumentForLanguage(ILanguage language) => this.Text;

    public IEnumerable<IProjectNode> GetNodes()
    {
        yield break;
    }

    public static Guid DeeplyCursedGuidCreation(string id)
    {
        var md5 = MD5.Create();

        // MD5 yields 16 bytes, exactly the size of a Guid, so the same id under the same encoding
        // always gives the same Guid.
        var result = new Guid(md5.ComputeHash(Encoding.Default.GetBytes(id)));

        md5.Dispose();

        return result;
    }

    public string SourceRtf
    {
        get
        {
            // Captions cannot be expressed as RTF, so this getter throws for them.
            if (this.TranslationUnitFormat == TranslationUnitFormat.Captions)
                throw new NotImplementedException("Cannot convert captions to RTF");

            var text = this.Text;

            // Conversion needs both UseEditor and a non-RTF format; otherwise the stored text is
            // returned as is.
            if (this.TranslationUnitFormat != TranslationUnitFormat.Rtf && this.UseEditor)
                using (var textReader = CreateTextReader(text))
                {
                    return textReader.Rtf;
                }

            return text;
        }
    }

    public virtual string SourceDocument
    {
        get
        {
            var text = this.Text;

            // Document and Captions text is returned as stored, and so is any text when UseEditor
            // is off.
            if (this.TranslationUnitFormat != TranslationUnitFormat.Document &&
                this.TranslationUnitFormat != TranslationUnitFormat.Captions && this.UseEditor)
                using (var textReader = CreateTextReader(text))
                {
                    return textReader.Document.State;
                }

            return text;
        }
    }

    private string SourceString
    {
        get
        {
            // Picks the representation matching the stored format, so the checksum covers the form
            // the text is kept in.
            if (this.TranslationUnitFormat == TranslationUnitFormat.Document)
                return this.SourceDocument;

            if (this.TranslationUnitFormat == TranslationUnitFormat.Rtf)
                return this.SourceRtf;

            return this.SourceText;
        }
    }

    string ITranslationUnitIdentity.DisplayName => this.DisplayName;

    /// <summary>
    /// Computed on first read and then reused; the stored text is set only in the constructor.
    /// </summary>
    string? ITranslationTextUnit.SourceCheckSum
        => this.sourceCheckSum ?? (this.sourceCheckSum =
            LocalizedString.CalculateCheckSumForSourceText(this.SourceString));

    public string FlattenedSourceDocument => this.SourceDocument;

    public virtual string SourceText
    {
        get
        {
            var text = this.Text;

            // Only RTF or document text under UseEditor is flattened to plain text, and that
            // flattened text is what ShouldBeTranslated tests for emptiness.
            if (this.TranslationUnitFormat.IsRtfOrDocument() && this.UseEditor)
                using (var textReader = CreateTextReader(text))
                {
                    return textReader.Document.Text;
                }

            return text;
        }
    }

    string IWordTranslationUnit.TargetRtf
    {
        set
        {
            // Incoming non-RTF text is turned into RTF only under UseEditor, then stored through
            // TargetText.
            if (!DocumentStateHelper.IsRtf(value) && this.UseEditor)
                using (var textReader = CreateTextReader(value))
                {
                    value = textReader.Rtf;
                }

            ((IXliffTranslationUnit)this).TargetText = value;
        }
    }

    string IXliffTranslationUnit.TargetDocument
    {
        set
        {
            if (!DocumentStateHelper.IsDocument(value) && this.UseEditor)
                using (var textReader = CreateTextReader(value))
                {
                    value = textReader.Document.State;
                }

            ((IXliffTranslationUnit)this).TargetText = value;
        }
    }

    string IXliffTranslationUnit.TargetText
    {
        set
        {
            // A parent implementing ITranslatableStringParent gets the value first, with no
            // language or checksum. If it returns false, the value falls through to reflection.
            if (this.Parent is ITranslatableStringParent parent &&
                parent.ApplyTranslation(this.ParentId, this.PropertyName, value, null, null))
                return;

            // With no matching property, the value is dropped silently.
            if (this.PropertyToEdit == null)
                return;

            this.PropertyToEdit.SetValue(this.Parent, value);
        }
    }

    void ITranslationTextUnit.SetTargetDocumentForLanguage(TranslationArgs args)
    {
        // Conversion to document state comes first, so font fallback then runs on the converted
        // value. Fallback itself runs whether or not UseEditor is set.
        if (!DocumentStateHelper.IsDocument(args.Value) && this.UseEditor)
            using (var textReader = CreateTextReader(args.Value))
            {
                args.Value = textReader.Document.State;
            }

        using (var textReader = CreateTextReader())
        {
            args.Value = textReader.ProcessFontFallback(args.Value, args.FontFallbackAnalytics);
        }

        ((ITranslationTextUnit)this).SetTargetTextForLanguage(args);
    }

    public virtual void SetTargetTextForLanguage(TranslationArgs args)
    {
        // Follows the same order as TargetText but also passes the language and the source
        // checksum to the parent.
        if (this.Parent is ITranslatableStringParent parent &&
            parent.ApplyTranslation(this.ParentId, this.PropertyName, args.Value, args.Language,
                args.SourceChecksum))
            return;

        if (this.PropertyToEdit == null)
            return;

        this.PropertyToEdit.SetValue(this.Parent, args.Value);
    }

    public virtual void SetSourceCheckSumForAllLanguages()
    {
        // Without an ITranslatableStringParent parent there is nowhere to record the checksum, so
        // nothing happens.
        if (this.Parent is ITranslatableStringParent parent)
            parent.SetSourceCheckSumForAllLanguages(this.ParentId, this.PropertyName,
                ((ITranslationTextUnit)this).SourceCheckSum);
    }

    string IWordTranslationUnit.ParentDisplayName => this.ParentDisplayName;

    public virtual TranslationUnitFormat TranslationUnitFormat { get; }

    /// <summary>
    /// Renders as "ParentDisplayName \ DisplayName" with a single backslash.
    /// </summary>
    public override string ToString() => $"{this.ParentDisplayName} \\ {this.DisplayName}";

    void IWordTranslationUnit.FixHyperLinks(IList<WordHyperLink>? hyperlinks)
    {
    }

    /// <summary>
    /// This unit exposes no Word hyperlinks, so FixHyperLinks has nothing to adjust.
    /// </summary>
    IList<WordHyperLink>? IWordTranslationUnit.GetWordHyperlinks()
    {
        return null;
    }

    TranslationUnitLoadResult IXliffTranslationUnit.LoadResult { get; set; }
}
