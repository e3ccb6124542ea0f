/*
 * Answer wraps an AnswerModel and exposes its correctness flag, points, feedback, text and shuffle
 * flag. Each setter compares first and registers an undo step only when the value actually
 * changes. Rich content is handled by loading it into a short-lived TextEditor and reading back
 * the editor's document state. The explicit ITranslationUnit members let translation code read the
 * answer text as source and write translated content back. RTF or plain input is converted to
 * document state first, and every such write ends in the Text setter with its undo registration.
 * Legacy deserialization tries the base class first, then each known key in turn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.History;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class Answer : HistoryCollectionItem<AnswerModel>, IAnswerItem, IComparable, IGenericTextBlockClient, ITranslationUnit, ITranslationNode
    {
        /// <summary>
        /// A new answer is tied to the slide that is current when it is created. With no current
        /// slide, SlideGuid keeps the model's default.
        /// </summary>
        public Answer()
            : base(new AnswerModel())
        {
            if (ProjectProvider.CurrentSlide != null)
            {
                Model.SlideGuid = ProjectProvider.CurrentSlide.Guid;
            }
        }

        public Answer(AnswerModel model)
            : base(model)
        {
        }

        private Answer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Unlike the property setters, this writes the model directly and registers no undo step.
        /// </summary>
        public void UpdateSlideGuid(Guid newGuid)
        {
            Model.SlideGuid = newGuid;
        }

        /// <summary>
        /// The block refers to the Text property by name, so the spell checker reads and writes
        /// through that property.
        /// </summary>
        public void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            blocks.Add(new GenericTextBlock(this, nameof(Text)));
        }

        /// <summary>
        /// Input that neither starts with "{\rtf" nor is a document state is treated as plain text
        /// and always gets the font and colour. For example, "Yes" is loaded, fully selected,
        /// styled, and returned as document state. RTF or state input is only re-styled when a
        /// force flag is set. With neither flag set, it is returned unchanged, even if it is RTF
        /// rather than state.
        /// </summary>
        public static string GetRTF(string textOrRtf, GdiFont plainTextFont, Color color, bool forceColor = false, bool forceFont = false)
        {
            //Have to load in context to set selection
            if (!textOrRtf.StartsWith("{\\rtf") && !DocumentStateHelper.IsDocument(textOrRtf))
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(textOrRtf, null, null);
                    t.Control.SelectAll();
                    t.Control.Document.Selection.Font.SetGdiFont(plainTextFont);
                    t.Control.Document.Selection.Font.ForeColor = color;
                    textOrRtf = t.Control.Document.State;
                }
            }
            else if (forceColor || forceFont)
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(textOrRtf, null, null);
                    t.Control.SelectAll();
                    var font = t.Control.Document.Selection.Font;
                    if (forceColor)
                    {
                        font.ForeColor = color;
                    }
                    if (forceFont)
                    {
                        // Only the name and point size are copied from the GdiFont, so other font
                        // attributes already in the content are kept.
                        font.Name = plainTextFont.Name;
                        font.Size = plainTextFont.SizeInPoints;
                    }
                    textOrRtf = t.Control.Document.State;
                }
            }

            return textOrRtf;
        }

        public static string GetPlainText(string rtf)
        {
            return TextEditor.GetPlainText(rtf);
        }

        /// <summary>
        /// Comparing first keeps unchanged assignments out of the undo history. The undo step is
        /// registered while the model still holds the old value.
        /// </summary>
        public bool Correct
        {
            get => Model.IsCorrect;
            set
            {
                if (Model.IsCorrect != value)
                {
                    this.RegisterUndo(Resources.ChangeCorrectTransactionName, nameof(Correct));
                    Model.IsCorrect = value;
                }
            }
        }

        public int Points
        {
            get => Model.Points;
            set
            {
                if (Model.Points != value)
                {
                    this.RegisterUndo(Resources.ChangePointsTransactionName, nameof(Points));
                    Model.Points = value;
                }
            }
        }

        /// <summary>
        /// The getter returns the model member and the setter compares against it. The assignment
        /// writes into that member's Text, so the model keeps the same object rather than receiving
        /// a new one.
        /// </summary>
        public string FeedbackText
        {
            get => Model.FeedbackText;
            set
            {
                if (Model.FeedbackText != value)
                {
                    this.RegisterUndo(Resources.ChangeFeedbackTransactionName, nameof(FeedbackText));
                    Model.FeedbackText.Text = value;
                }
            }
        }

        public string Text
        {
            get => Model.Text;
            set
            {
                if (Model.Text != value)
                {
                    this.RegisterUndo(Resources.ChangeTextTransactionName, nameof(Text));
                    Model.Text.Text = value;
                }
            }
        }

        /// <summary>
        /// Recomputed from Text on every read by parsing it, so repeated reads each cost a
        /// conversion.
        /// </summary>
        public string PlainText => GetPlainText(Text);

        public string GetPlainTextForLanguage(Zaldaren.Translation.ILanguage language)
        {
            throw new NotImplementedException();
        }

        public bool IncludeInShuffle
        {
            get => Model.IncludeInShuffle;
            set
            {
                if (Model.IncludeInShuffle != value)
                {
                    this.RegisterUndo(Resources.ChangeShuffleTransactionName, nameof(IncludeInShuffle));
                    Model.IncludeInShuffle = value;
                }
            }
        }

        /// <summary>
        /// Always null, because an answer holds no nested answers.
        /// </summary>
        public AnswerCollection Answers => null;

        /// <summary>
        /// The spell-check block is identified by the item's Guid, while TranslationNodeGuid below
        /// uses UniqueKeyGuid.
        /// </summary>
        public Guid BlockGuid => Guid;

        public string SpellingLink => Text;

        public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            ProjectProvider.Current.SpellingLinkClicked(this, e);
        }

        /// <summary>
        /// The base class gets the first chance at each entry. After that, each helper is given the
        /// entry and one key, and the first one that reports true ends the search. False means no
        /// known key matched the entry.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, SerializationConstants.SlideGuid, Model.SlideGuid))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.Correct, Model.IsCorrect))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, SerializationConstants.Points, Model.Points))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, SerializationConstants.FeedbackText, Model.FeedbackText))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, SerializationConstants.Text, Model.Text))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.IncludeInShuffle, Model.IncludeInShuffle))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders by Index ascending. For example, this Index 2 against another at 5 gives -1. Null
        /// or anything that is not an IAnswerItem compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as IAnswerItem;
            if (other != null)
            {
                if (other.Index > Index)
                    return -1;
                if (other.Index < Index)
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// These names must match the entry names found in stored data. Renaming one stops
        /// LegacySetObjectData from recognising that entry.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SlideGuid = "slideGuid";
            public const string Correct = "correct";
            public const string Points = "points";
            public const string FeedbackText = "feedbackText";
            public const string Text = "text";
            public const string IncludeInShuffle = "includeInShuffle";
        }

        #region ITranslationUnit

        TranslationsPath ITranslationUnit.Path => throw new NotImplementedException();

        string ITranslationUnit.ParentId
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Translation identity is the item's UniqueKey.
        /// </summary>
        string ITranslationUnit.Id => UniqueKey;

        /// <summary>
        /// Text may be RTF or document state, so it is loaded into an editor and the control's RTF
        /// is returned, giving one consistent format.
        /// </summary>
        string ITranslationUnit.SourceRtf
        {
            get
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(((ITranslationUnit)this).SourceDocument, null, null);
                    return t.Control.Rtf;
                }
            }
        }

        string ITranslationUnit.SourceDocument => Text;

        /// <summary>
        /// Flattens the loaded text with the Answer-specific options and the shared text style
        /// factory.
        /// </summary>
        public string FlattenedSourceDocument
        {
            get
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(Text, null, null);
                    return t.Control.Document.FlattenState(FlattenStateOptions.Answer, TextStyleFactoryProvider.Instance, false);
                }
            }
        }

        string ITranslationUnit.SourceCheckSum => throw new NotImplementedException();

        /// <summary>
        /// Derived from SourceDocument, which is Text, so the source is always the answer's current
        /// text.
        /// </summary>
        string ITranslationUnit.SourceText => GetPlainText(((ITranslationUnit)this).SourceDocument);

        /// <summary>
        /// Both TargetRtf and TargetText load the value, convert it to document state, and assign
        /// it through TargetDocument. That ends in the Text setter, so the two paths behave the
        /// same.
        /// </summary>
        string ITranslationUnit.TargetRtf
        {
            set
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(value, null, null);
                    ((ITranslationUnit)this).TargetDocument = t.Control.Document.State;
                }
            }
        }

        /// <summary>
        /// Writing the target replaces the answer's own Text, with undo registered when it differs.
        /// </summary>
        string ITranslationUnit.TargetDocument
        {
            set
            {
                Text = value;
            }
        }

        string ITranslationUnit.TargetText
        {
            set
            {
                using (var t = new TextEditor())
                {
                    t.LoadRtfOrState(value, null, null);
                    ((ITranslationUnit)this).TargetDocument = t.Control.Document.State;
                }
            }
        }

        /// <summary>
        /// Forwards to the text variant, which converts the value and then calls
        /// SetTargetDocumentForCulture.
        /// </summary>
        void ITranslationUnit.SetTargetRtfForCulture(System.Globalization.CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            ((ITranslationUnit)this).SetTargetTextForCulture(cultureInfo, value, sourceCheckSum);
        }

        /// <summary>
        /// The culture and checksum are not used. Every culture's target overwrites the same Text.
        /// </summary>
        void ITranslationUnit.SetTargetDocumentForCulture(System.Globalization.CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            Text = value;
        }

        /// <summary>
        /// Loading first lets RTF, state or plain text all become document state before it is
        /// stored.
        /// </summary>
        void ITranslationUnit.SetTargetTextForCulture(System.Globalization.CultureInfo cultureInfo, string value, string sourceCheckSum)
        {
            using (var t = new TextEditor())
            {
                t.LoadRtfOrState(value, null, null);
                ((ITranslationUnit)this).SetTargetDocumentForCulture(cultureInfo, t.Control.Document.State, sourceCheckSum);
            }
        }

        void ITranslationUnit.SetSourceCheckSumForAllCultures()
        {
            throw new NotImplementedException();
        }

        string ITranslationUnit.ParentDisplayName => string.Empty;

        string ITranslationUnit.DisplayName => Resources.Answer;
        /// <summary>
        /// The format is derived from the current Text on every read.
        /// </summary>
        public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormatHelper.FormatFromText(Text);

        /// <summary>
        /// True only when the plain text is non-empty. An answer that contains formatting but no
        /// characters is skipped.
        /// </summary>
        bool ITranslationUnit.ShouldBeTranslated => !string.IsNullOrEmpty(((ITranslationUnit)this).SourceText);

        /// <summary>
        /// Built fresh on each read. CorrectAnswer is non-null only for correct answers, which lets
        /// translation code tell them apart.
        /// </summary>
        public TranslationMetaData MetaData => new TranslationMetaData()
        {
            CorrectAnswer = Correct ? new TranslationMetaData.CorrectAnswerData() : null
        };

        public IEnumerable<string> GroupIds
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Always true for any culture or checksum, unlike the general ShouldBeTranslated check.
        /// </summary>
        bool ITranslationUnit.ShouldBeTranslatedForCulture(System.Globalization.CultureInfo culture, string sourceCheckSum)
        {
            return true;
        }

        public string GetLocalizedTextForCulture(System.Globalization.CultureInfo cultureInfo)
        {
            throw new NotImplementedException();
        }

        public string GetLocalizedDocumentForCulture(System.Globalization.CultureInfo cultureInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds whatever load result the translation code assigns. Nothing in this class reads it.
        /// </summary>
        private TranslationUnitLoadResult loadresult;
        TranslationUnitLoadResult ITranslationUnit.LoadResult { get => loadresult; set => loadresult = value; }

        void ITranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks)
        {
        }

        /// <summary>
        /// Answers report no hyperlinks by returning null rather than an empty list.
        /// </summary>
        IList<WordHyperLink> ITranslationUnit.GetWordHyperlinks()
        {
            return null;
        }

        #endregion

        #region ITranslationNode

        /// <summary>
        /// An answer is a leaf in the translation tree, so it yields no child nodes.
        /// </summary>
        public IEnumerable<ITranslationNode> GetNodes()
        {
            yield break;
        }

        /// <summary>
        /// The node identity uses UniqueKeyGuid, which matches the UniqueKey used as the
        /// translation Id.
        /// </summary>
        public Guid TranslationNodeGuid => UniqueKeyGuid;

        #endregion
    }
}
