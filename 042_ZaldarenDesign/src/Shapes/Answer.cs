/*
 * Represents one answer choice as an undoable, serializable item that holds whether it is correct,
 * its points, whether it joins the shuffle, its rich text, and the guid of the slide it belongs
 * to. The primary-language text lives in the text field, and other languages live in a
 * LocalizedString that is created when first needed. Text reads and writes through LocalizedText,
 * which uses the current project's languages to pick between the two stores. The public property
 * setters record a history entry on a real change. State is persisted both as XML and through
 * runtime serialization. The translation interfaces read the source from the text field and write
 * targets back through Text or per language.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.DataModel.History;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Shapes;

[Serializable]
public sealed class Answer : HistoryCollectionItem, IAnswerItem, IAnswer, IChoice, ITranslationNode, IProjectNode,
    IComparable, IGenericTextBlockClient, ITranslationTextUnit, ITranslationUnit, ITranslationUnitIdentity,
    ITranslatableUnit, IWordTranslationUnit, IXliffTranslationUnit
{
    /// <summary>
    /// Holds the primary-language text as RTF, editor document state or plain text. It starts empty
    /// rather than null.
    /// </summary>
    private string text = string.Empty;
    /// <summary>
    /// Used later to find the owning slide when building the translation path and parent id.
    /// </summary>
    private Guid slideGuid;
    private bool correct;
    private int points;
    /// <summary>
    /// New answers take part in shuffling until this is turned off.
    /// </summary>
    private bool includeInShuffle = true;
    /// <summary>
    /// Stays null until LocalizedTextString is first read. While it is null, CreateXElement writes
    /// no localizedText element and GetObjectData stores null.
    /// </summary>
    private LocalizedString localizedTextString;

    public Answer()
    {
        // The answer is bound to a slide only when one is current at construction. Otherwise
        // slideGuid stays Guid.Empty unless UpdateSlideGuid, XML reading or deserialization sets
        // it.
        if (ProjectProvider.CurrentSlide != null)
        {
            slideGuid = ProjectProvider.CurrentSlide.Guid;
        }
    }

    protected override XName XName => "answer";

    /// <summary>
    ///     Creates a copy of a given HistoryCollectionItem.
    /// </summary>
    /// <param name="other">The <see cref="HistoryCollectionItem" /> to clone.</param>
    /// <param name="copyOptions">Specifies the <see cref="CopyOptions" /> used when making the clone</param>
    public Answer(Answer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        slideGuid = other.slideGuid;
        correct = other.correct;
        points = other.points;
        text = other.text;
        includeInShuffle = other.includeInShuffle;
        // Translations are cloned with the same copy options passed to the base, while the other
        // fields are copied as values and string references.
        localizedTextString = ObjectCloner.CloneMember(other.localizedTextString, copyOptions);
    }

    public Answer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// Re-points the answer to another slide without recording history.
    /// </summary>
    public void UpdateSlideGuid(Guid newGuid)
    {
        slideGuid = newGuid;
    }

    /// <summary>
    /// Turns input into editor document state. Plain text is loaded, fully selected and given the
    /// supplied font and color. Input that is already RTF or document state comes back unchanged
    /// unless forceColor or forceFont overwrite the color, or the font name and size, across the
    /// whole text. Example: plain "Yes" with a red colour comes back as state whose single run
    /// carries that font and red.
    /// </summary>
    public static string GetRTF(string textOrRtf, GdiFont plainTextFont, Color color, bool forceColor = false,
        bool forceFont = false)
    {
        if (!DocumentStateHelper.IsRtf(textOrRtf) && !DocumentStateHelper.IsDocument(textOrRtf))
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(textOrRtf);
                editor.Control.SelectAll();
                editor.Control.Document.Selection.Font.SetGdiFont(plainTextFont);
                editor.Control.Document.Selection.Font.ForeColor = color;
                textOrRtf = editor.Control.Document.State;
            }
        }
        else if (forceColor || forceFont)
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(textOrRtf);
                editor.Control.SelectAll();
                var font = editor.Control.Document.Selection.Font;
                if (forceColor)
                {
                    font.ForeColor = color;
                }

                if (forceFont)
                {
                    // Only the name and size are forced here, unlike SetGdiFont in the plain-text
                    // branch.
                    font.Name = plainTextFont.Name;
                    font.Size = plainTextFont.SizeInPoints;
                }

                // The state is read inside the using block, before the editor is disposed.
                textOrRtf = editor.Control.Document.State;
            }
        }

        return textOrRtf;
    }

    public static string GetPlainText(string rtf)
    {
        return TextEditor.GetPlainText(rtf);
    }

    /// <summary>
    ///     Gets or sets the answer's correct state
    /// </summary>
    public bool Correct
    {
        get => correct;
        set
        {
            // History is added before the field changes, and only when the value differs.
            if (correct != value)
            {
                AddHistory(Zaldaren.Design.Properties.Resources.ChangeCorrectTransactionName);
            }

            correct = value;
        }
    }

    /// <summary>
    ///     Gets or sets the answer's points
    /// </summary>
    public int Points
    {
        get => points;
        set
        {
            if (points != value)
            {
                AddHistory(Zaldaren.Design.Properties.Resources.ChangePointsTransactionName);
            }

            points = value;
        }
    }

    /// <summary>
    ///     Gets or sets the answer text.
    /// </summary>
    public string Text
    {
        // Reads through LocalizedText, so the result depends on the current project's languages,
        // not only on the text field.
        get => LocalizedText;
        set
        {
            // Compares against the localized value, so assigning the text already shown records no
            // history and writes nothing.
            if (Text != value)
            {
                AddHistory(Zaldaren.Design.Properties.Resources.ChangeTextTransactionName);
                LocalizedText = value;
            }
        }
    }

    private LocalizedString LocalizedTextString => localizedTextString ??= new LocalizedString();

    private string LocalizedText
    {
        // When no project is current, null languages are passed to the indexer along with the
        // primary text.
        get => LocalizedTextString[ProjectProvider.Current?.Languages, text];
        set
        {
            // While the primary text is blank, the value becomes the primary text directly. Once
            // it is set, LocalizedString.Set receives the project languages and the text field by
            // reference and stores the value through them.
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

    /// <summary>
    /// Strips formatting from the current-language text.
    /// </summary>
    public string PlainText => GetPlainText(Text);

    public AnswerCollection Answers => null;

    /// <summary>
    ///     Gets or sets if the answer should be included in the shuffle
    /// </summary>
    public bool IncludeInShuffle
    {
        get => includeInShuffle;
        set
        {
            if (includeInShuffle != value)
            {
                AddHistory(Zaldaren.Design.Properties.Resources.ChangeShuffleTransactionName);
            }

            includeInShuffle = value;
        }
    }

    public string GetPlainTextForLanguage(ILanguage language)
    {
        return GetPlainText(GetTextForLanguage(language));
    }

    /// <summary>
    /// Looks the language up in LocalizedTextString and falls back to the primary text when the
    /// result is null or empty. Example: with no entry for a language, the primary text is
    /// returned.
    /// </summary>
    public string GetTextForLanguage(ILanguage language)
    {
        var languages = ProjectProvider.Current?.Languages;
        var result = this.LocalizedTextString.Get(languages, language, this.text);
        if (!string.IsNullOrEmpty(result))
        {
            return result;
        }

        return this.text;
    }

    /// <summary>
    /// The block reuses the item's own guid.
    /// </summary>
    public Guid BlockGuid => Guid;

    /// <summary>The guid the answer's unique key is made from: its own.</summary>
    private Guid UniqueKeyGuid => Guid;

    /// <summary>
    /// Passes spelling link clicks to the current project, with this answer as the source.
    /// </summary>
    public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
    {
        ProjectProvider.Current.SpellingLinkClicked(this, e);
    }

    public string SpellingLink => Text;

    #region XAMLHelpers

    public override XElement CreateXElement(IXWriter writer)
    {
        var result = base.CreateXElement(writer);
        // The scalar fields become attributes. When the writer targets one language, the text
        // element holds that language's text and the localizedText element is left out. Without a
        // target language, the primary text and all translations are written.
        result.Add(new XAttribute("slideG", slideGuid),
            new XAttribute("correct", correct),
            new XAttribute("points", points),
            new XAttribute("shuffle", includeInShuffle),
            new XElement("text", writer.Language == null ? text : GetTextForLanguage(writer.Language))
        );
        if (localizedTextString != null && writer.Language == null)
        {
            result.Add(localizedTextString.CreateXElement(writer, "localizedText"));
        }

        return result;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit XAttribute casts throw when an attribute is missing. The string cast for
        // text yields null when the element is absent.
        slideGuid = (Guid)xelement.Attribute("slideG");
        correct = (bool)xelement.Attribute("correct");
        points = (int)xelement.Attribute("points");
        includeInShuffle = (bool)xelement.Attribute("shuffle");
        text = (string)xelement.Element("text");

        // When there is no localizedText element, any existing translations are kept.
        var local = xelement.Element("localizedText");
        if (local != null)
        {
            this.localizedTextString = new LocalizedString(local, context);
        }
    }

    #endregion

    #region Runtime Serialization

    //Deserialization Constructor.
    private Answer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// These keys must match the names that SetObjectData reads back.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("slideGuid", slideGuid);
        info.AddValue("correct", correct);
        info.AddValue("points", points);
        info.AddValue("text", text);
        info.AddValue("includeInShuffle", includeInShuffle);
        info.AddValue("localizedText", localizedTextString);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Each entry goes to the base first and then to each field reader in turn. The first
        // reader that recognizes the key claims the entry.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetGuid(entry, c, "slideGuid", ref slideGuid))
        {
            return true;
        }

        if (Serialization.GetBoolean(entry, c, "correct", ref correct))
        {
            return true;
        }

        if (Serialization.GetInt32(entry, c, "points", ref points))
        {
            return true;
        }

        if (Serialization.GetString(entry, c, "text", ref text))
        {
            return true;
        }

        if (Serialization.GetBoolean(entry, c, "includeInShuffle", ref includeInShuffle))
        {
            return true;
        }

        // Any remaining entry is tried as localizedText, and a null value leaves the current
        // translations in place. This path returns false either way.
        var x = (LocalizedString)Serialization.GetValue(entry, "localizedText");
        if (x != null)
        {
            localizedTextString = x;
        }

        return false;
    }

    #endregion

    #region IComparable Members

    /// <summary>
    /// Orders by ascending Index. Example: this at 2 against another at 5 gives -1. Equal indexes
    /// and objects that are not IAnswerItem compare as 0.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is IAnswerItem answer)
        {
            if (answer.Index > Index)
            {
                return -1;
            }

            if (answer.Index < Index)
            {
                return 1;
            }
        }

        return 0;
    }

    #endregion

    #region ITranslationTextUnit,ITranslationNode Members

    string ITranslationUnitIdentity.Id => UniqueKey;

    /// <summary>
    /// Converts the primary-language source to RTF through a temporary editor.
    /// </summary>
    string IWordTranslationUnit.SourceRtf
    {
        get
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(((ITranslationTextUnit)this).SourceDocument);
                return editor.Control.Rtf;
            }
        }
    }

    /// <summary>
    /// The translation source is always the primary text field, never the current-language Text.
    /// </summary>
    string ITranslationTextUnit.SourceDocument => text;

    public string FlattenedSourceDocument
    {
        get
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(((ITranslationTextUnit)this).SourceDocument);
                // Loads the source and flattens its inline and paragraph formatting with the
                // shared style factory.
                return editor.Control.Document.FlattenState(FlattenStateOptions.FlattenInline | FlattenStateOptions.FlattenParagraph, TextStyleFactoryProvider.Instance);
            }
        }
    }

    /// <summary>
    /// The checksum covers only the primary text, so changing a translation does not change it.
    /// </summary>
    string ITranslationTextUnit.SourceCheckSum => LocalizedString.CalculateCheckSumForSourceText(text);

    string ITranslationTextUnit.SourceText => GetPlainText(((ITranslationTextUnit)this).SourceDocument);

    /// <summary>
    /// Converts incoming RTF to document state before handing it to TargetDocument.
    /// </summary>
    string IWordTranslationUnit.TargetRtf
    {
        set
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(value);
                ((IXliffTranslationUnit)this).TargetDocument = editor.Control.Document.State;
            }
        }
    }

    string IXliffTranslationUnit.TargetDocument
    {
        // Assigns through Text, so a target write records history and is stored by LocalizedText
        // according to the current project languages.
        set => Text = value;
    }

    /// <summary>
    /// Loads the incoming text into an editor so that TargetDocument receives document state.
    /// </summary>
    string IXliffTranslationUnit.TargetText
    {
        set
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(value);
                ((IXliffTranslationUnit)this).TargetDocument = editor.Control.Document.State;
            }
        }
    }

    void ITranslationTextUnit.SetTargetDocumentForLanguage(TranslationArgs args)
    {
        var languages = ProjectProvider.Current.Languages;
        // A value for the primary language overwrites the text field. Any other language goes into
        // LocalizedTextString. Neither path records history.
        if (Equals(args.Language, languages.PrimaryLanguage))
        {
            text = args.Value;
        }
        else
        {
            LocalizedTextString[args.Language] = args.Value;
        }
    }

    void ITranslationTextUnit.SetTargetTextForLanguage(TranslationArgs args)
    {
        using (var editor = new TextEditor())
        {
            // The normalized state is written back into args before delegating, so the caller's
            // args also hold the converted value.
            editor.LoadRtfOrState(args.Value);
            args.Value = editor.Control.Document.State;
            ((ITranslationTextUnit)this).SetTargetDocumentForLanguage(args);
        }
    }

    void ITranslationTextUnit.SetSourceCheckSumForAllLanguages()
    {
        // Stamps every language's entry with the current source checksum.
        LocalizedTextString.SetSourceCheckSumForAllLanguages(((ITranslationTextUnit)this).SourceCheckSum);
    }

    TranslationsPath ITranslationUnitIdentity.Path
    {
        get
        {
            // Finds the owning slide by slideGuid and builds a text-library-item path keyed by the
            // answer's own guid.
            var slide = ProjectProvider.Current.GetSlide(slideGuid);
            return Zaldaren.Design.Localization.TranslationsPathFactory.Create(
                PlayerObjectType.TextLibItem, slide,
                CommonUtils.GetUniqueKey(UniqueKeyGuid), null);
        }
    }

    string ITranslationUnitIdentity.ParentId =>
        Zaldaren.Design.Localization.TranslationUnitHelper.GetParentId(ProjectProvider.Current.GetSlide(slideGuid));

    string IWordTranslationUnit.ParentDisplayName => string.Empty;

    string ITranslationUnitIdentity.DisplayName => Zaldaren.Design.Properties.Resources.Answer;

    public TranslationUnitFormat TranslationUnitFormat =>
        TranslationUnitFormatHelper.FormatFromText(this.Text);

    /// <summary>
    /// Answers whose plain source text is empty are not offered for translation.
    /// </summary>
    bool ITranslationUnitIdentity.ShouldBeTranslated => !string.IsNullOrEmpty(((ITranslationTextUnit)this).SourceText);

    /// <summary>
    /// CorrectAnswer is filled only for correct answers and is null otherwise.
    /// </summary>
    public TranslationMetaData MetaData => new(this)
    {
        CorrectAnswer = Correct ? new TranslationMetaData.CorrectAnswerData() : null
    };

    /// <summary>
    /// Yields a single group id, the path's jump-to context id. The path is rebuilt on each read.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> GroupIds => new System.Collections.Generic.List<string>
    {
        ((ITranslationUnitIdentity)this).Path.JumpToContextId
    };

    bool ITranslationTextUnit.ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        // Every language is offered, whatever the checksum.
        return true;
    }

    public string GetLocalizedTextForLanguage(ILanguage language)
    {
        return GetTextForLanguage(language);
    }

    public string GetLocalizedDocumentForLanguage(ILanguage language)
    {
        return GetTextForLanguage(language);
    }

    TranslationUnitLoadResult IXliffTranslationUnit.LoadResult { get; set; }

    void IWordTranslationUnit.FixHyperLinks(System.Collections.Generic.IList<WordHyperLink> hyperlinks)
    {
    }

    System.Collections.Generic.IList<WordHyperLink> IWordTranslationUnit.GetWordHyperlinks()
    {
        return null;
    }

    #endregion

    #region IProjectNode Members

    /// <summary>
    /// An answer is a leaf with no child nodes.
    /// </summary>
    public System.Collections.Generic.IEnumerable<IProjectNode> GetNodes()
    {
        yield break;
    }

    /// <summary>
    /// Matches the guid that the unique key and translation path are built from.
    /// </summary>
    public Guid TranslationNodeGuid => UniqueKeyGuid;

    #endregion

    public void AddBlocksToSpellCheck(BlockCollection blocks)
    {
        // Registers the Text property, by name, for spell checking.
        blocks.Add(new GenericTextBlock(this, "Text"));
    }
}
