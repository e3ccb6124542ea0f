/*
 * A combo-box shape whose behaviour turns on an editable flag. When it is not editable, it
 * rebuilds its text from the player template string and records that string in cachedtext, so the
 * rebuild runs again only after the template changes. In that state spell checking also covers the
 * stored correct answer instead of the box text. The correct answer is kept as RTF: it is filled
 * lazily with an empty default, and plain text is wrapped into RTF when assigned. The answer, the
 * cache and the flag are carried by the copy constructor, the XML elements and binary
 * serialization alike. On publish, the stage droplist gets an extra colour taken from the theme's
 * hyperlink colour.
 */
namespace Zaldaren.Design.Shapes.Controls;

using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Spelling;

[Serializable]
public sealed class ComboBoxSequence : ComboBox, IComboBoxSequenceShape, IChoice, IGenericTextBlockClient
    {
        /// <summary>
        /// Element name returned through XName for this shape's XML.
        /// </summary>
        public const string LocalName = "comboSeq";

        /// <summary>
        /// When true the box wraps text, offers resize handles on all four sides through its layer,
        /// and is spell-checked on its own text.
        /// </summary>
        private bool editable;

        /// <summary>
        /// Last template string turned into Text by UpdateRtf; GetTextCore compares it with
        /// PlayerTemplateString to skip rebuilding when nothing changed.
        /// </summary>
        private string cachedtext = string.Empty;
        /// <summary>
        /// RTF of the correct answer; reading XML without a correctText element leaves it null,
        /// which the CorrectAnswerText getter treats the same as empty.
        /// </summary>
        private string correctanswertext = string.Empty;

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            // Base initialization runs first, so no autofit and the zeroed margins replace
            // whatever the base set.
            base.Initialize(slide);

            this.Autofit = Autofit.None;
            this.RemoveMargins();
        }

        public ComboBoxSequence()
        {
        }

        public ComboBoxSequence(ComboBoxSequence other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.correctanswertext = other.correctanswertext;
            this.cachedtext = other.cachedtext;
            this.editable = other.editable;
        }

        public ComboBoxSequence(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Clears the top and bottom outer margins and text margins only; left and right stay as
        /// they are.
        /// </summary>
        private void RemoveMargins()
        {
            this.Margins.Top = 0;
            this.Margins.Bottom = 0;

            this.TextMarginTop = 0;
            this.TextMarginBottom = 0;
        }

        protected override Type LayerType => typeof(ComboBoxSequenceLayer);

        /// <summary>
        /// Three cases: printing builds RTF fresh each time, editable boxes format the given text
        /// as is, and otherwise the text is rebuilt from the template only when the template
        /// differs from cachedtext.
        /// </summary>
        protected override string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            if (this.PaintingForPrint)
            {
                return GetRtf(this.PlayerTemplateString, base.GetTextCore(text, drawingTheme));
            }

            if (Editable)
            {
                return base.GetTextCore(text, drawingTheme);
            }
            else
            {
                if (this.PlayerTemplateString != this.cachedtext)
                {
                    // UpdateRtf updates cachedtext only when Paragraphs exists, so the equality
                    // check below tells whether the rebuild actually happened.
                    UpdateRtf(this.PlayerTemplateString, base.GetTextCore(text, drawingTheme));
                    if (this.PlayerTemplateString == this.cachedtext)
                    {
                        // After a successful rebuild the passed-in text is replaced by
                        // EditingContextText before it is formatted.
                        text = this.EditingContextText;
                    }
                }
                return base.GetTextCore(text, drawingTheme);
            }
        }

        /// <summary>
        /// Does nothing when Paragraphs is null, which leaves cachedtext unchanged so the next
        /// GetTextCore call tries the rebuild again.
        /// </summary>
        private void UpdateRtf(string plainText, string richText)
        {
            if (Paragraphs != null)
            {
                string richText2 = GetRtf(plainText, richText);
                this.cachedtext = plainText;
                this.Text = richText2;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // After any text change the parent, if there is one, is notified as for a moved child,
            // with an unknown reason.
            this.Parent?.NotifyChildMoved(this, MoveReason.Unknown);
        }

        public bool Editable
        {
            get => this.editable;
            // Nothing happens when the value is unchanged. WrapText follows the flag; turning it
            // on also sets a right text margin of 25, and turning it off leaves that margin as it
            // is.
            set
            {
                if (this.editable != value)
                {
                    this.editable = value;

                    this.WrapText = value;
                    if (this.editable)
                    {
                        this.TextMarginRight = 25;
                    }
                }
            }
        }

        /// <summary>
        /// In a multi-language project the state's text for the requested language is used, or for
        /// the project's display language when none is given; otherwise the state's Text is used.
        /// Either way the result goes through GetTextCore, so the non-editable template rebuild
        /// applies here too.
        /// </summary>
        public override string GetDisplayText(
            IShapeStateInfo shapeState,
            DrawingTheme drawingTheme,
            Zaldaren.Translation.ILanguage language = null)
        {
            return this.GetTextCore(this.Project?.IsMultiLanguageProject == true
                ? shapeState.GetTextForLanguage(
                    language ?? this.Project.Languages.DisplayLanguage,
                    drawingTheme)
                : shapeState.Text, drawingTheme);
        }

        public override float GetDefaultFontSize()
        {
            return 12;
        }

        protected override StockImages TimeLayerIconType => StockImages.IconComboBox16;

        protected override void InitializeStageObject(InitializeStageObjectArgs args)
        {
            base.InitializeStageObject(args);

            // The cast throws if the stage object is not a droplist.
            var comboBox = (bwObjDroplist)args.StageObject;

            var cscolor = new Zaldaren.Bridgewater.Common.Drawing.bwColor(
                "review_text",
                new Zaldaren.Bridgewater.Common.Drawing.bwFill(
                    this.ThemeColors.GetColor(ThemeColorType.Hyperlink, ColorScheme),
                    0,
                    Zaldaren.Bridgewater.Common.Drawing.eFillType.linear));
            // Creates the colour list only when it is absent, so existing entries are kept and the
            // review_text colour is appended after them.
            comboBox.Colors ??= [];
            comboBox.Colors.Add(cscolor);
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            // The answer and the cache become child elements and the flag becomes an attribute;
            // ReadXElement reads back the same names.
            XElement element = base.CreateXElement(writer);
            element.Add(
                new XElement(
                    "correctText",
                    this.correctanswertext),
                new XElement(
                    "cachedText",
                    this.cachedtext),
                new XAttribute(
                    "editable",
                    this.editable));
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // A missing element casts to a null string, but a missing editable attribute makes the
            // bool cast throw.
            this.correctanswertext = (string)xelement.Element("correctText");
            this.cachedtext = (string)xelement.Element("cachedText");
            this.editable = (bool)xelement.Attribute("editable");
        }

        #region SERIALIZATION

        private ComboBoxSequence(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Writes the three fields under their field names, which are the keys SetObjectData
        /// matches.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(
                nameof(this.correctanswertext),
                this.correctanswertext);
            info.AddValue(
                nameof(this.cachedtext),
                this.cachedtext);
            info.AddValue(
                nameof(this.editable),
                this.editable);
        }

        /// <summary>
        /// Each entry is offered to the base first, then matched against the three field names in
        /// turn; true means the entry was consumed, false leaves it unclaimed.
        /// </summary>
        protected override bool SetObjectData(
            SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, nameof(this.correctanswertext), ref this.correctanswertext))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, nameof(this.cachedtext), ref this.cachedtext))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, nameof(this.editable), ref this.editable))
            {
                return true;
            }

            return false;
        }

        #endregion

        public string CorrectAnswerText
        {
            // A null or empty answer is replaced and stored as the RTF of an empty string in the
            // default font and choice fore colour, so merely reading the property can change the
            // field.
            get
            {
                if (string.IsNullOrEmpty(this.correctanswertext))
                {
                    this.correctanswertext = Answer.GetRTF(
                        string.Empty,
                        this.DefaultFont,
                        ZaldarenColors.ChoiceForeColor);
                }

                return this.correctanswertext;
            }
            // Plain text such as "Paris" is wrapped into RTF with the default font and the theme
            // colour of the default fore colour. Only a value that differs from the stored RTF
            // records an undo step and marks the shape dirty, so assigning the same text twice
            // adds one history entry.
            set
            {
                if (!DocumentStateHelper.IsRtf(value))
                {
                    value = Answer.GetRTF(
                        value,
                        this.DefaultFont,
                        this.ThemeColors.GetColor(
                            this.DefaultForeColor.ThemeColorType,
                            this.ColorScheme));
                }

                if (this.correctanswertext != value)
                {
                    this.AddHistory(Properties.Resources.ChangeChoiceTextTransactionName);
                    this.correctanswertext = value;
                    this.MakeDirty();
                }
            }
        }

        string IChoice.Text
        {
            get => this.CorrectAnswerText;
            set => this.CorrectAnswerText = value;
        }

        /// <summary>
        /// Reads the field directly, so this bypasses the getter's lazy empty default.
        /// </summary>
        string IChoice.PlainText => Answer.GetPlainText(this.correctanswertext);

        /// <summary>
        /// Editable boxes spell-check their own text through the base. Otherwise, when
        /// CorrectAnswerText is not empty, a single block bound by name to that property is added.
        /// </summary>
        public override void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            if (this.Editable)
            {
                base.AddBlocksToSpellCheck(blocks);
            }
            else if (!string.IsNullOrEmpty(this.CorrectAnswerText))
            {
                var block = new GenericTextBlock(this, nameof(this.CorrectAnswerText));
                blocks.Add(block);
            }
        }

        public Guid BlockGuid  => this.Guid;

        string IGenericTextBlockClient.SpellingLink => this.Slide.SpellingContextLinkText;

        /// <summary>
        /// Explicit interface member that forwards to the inherited link handler.
        /// </summary>
        void IGenericTextBlockClient.SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            base.SpellingLinkClicked(e);
        }
    }
