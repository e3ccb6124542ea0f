/*
 * A combo box used as the answer slot of a labeled drop-down parent. When not editable it displays
 * the player's template text in its own formatting and keeps a separate correct-answer text, with
 * per-language versions. When editable its own text is the answer and it gets resize handles. Text
 * changes and resizes are reported to an ILabeledDropDownShape parent. On publish it is shown at
 * the parent's start time, its path is nested under its grandparent, and it is drawn one depth
 * above its parent's band.
 */
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Controls;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
public sealed class ComboBoxMatching : ComboBox, IComboBoxMatchingShape, IGenericTextBlockClient, IChoice
{
    public new const string LocalName = "comboMatch";

    protected override XName XName => LocalName;

    public override ThemeColor DefaultForeColor
    {
        get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
        set => base.DefaultForeColor = value;
    }

    /// <summary>
    /// Zeroes top and bottom outer and text margins; called from Initialize.
    /// </summary>
    private void RemoveMargins()
    {
        Margins.Top = 0;
        Margins.Bottom = 0;
        TextMarginTop = 0;
        TextMarginBottom = 0;
    }

    protected override void OnRightToLeftChanged(EventArgs e)
    {
        base.OnRightToLeftChanged(e);
        // Clearing the cache makes the next non-editable GetTextCore rebuild the template text for
        // the new direction, unless the template itself is empty.
        cachedtext = string.Empty;
    }

    /// <summary>
    /// Does nothing while Paragraphs is null, leaving cachedtext unchanged so the rebuild is tried
    /// again on the next call.
    /// </summary>
    private void UpdateRtf(string plainText, string richText)
    {
        if (Paragraphs is not null)
        {
            var rtf = GetRtf(plainText, richText);
            cachedtext = plainText;
            Text = rtf;
        }
    }

    /// <summary>
    /// Print gets the template in the current formatting without changing the shape; editable
    /// shapes show their own text. Otherwise, when the template differs from cachedtext, Text is
    /// rewritten to the template. For example, with template "Select" and an empty cache, UpdateRtf
    /// stores "Select", the cache then matches, and text is replaced by EditingContextText.
    /// </summary>
    protected override string GetTextCore(string text, DrawingTheme drawingTheme)
    {
        if (PaintingForPrint) return GetRtf(PlayerTemplateString, base.GetTextCore(text, drawingTheme));

        if (Editable) return base.GetTextCore(text, drawingTheme);

        var pt = PlayerTemplateString;
        if (pt != cachedtext)
        {
            UpdateRtf(pt, base.GetTextCore(text, drawingTheme));
            if (pt == cachedtext) text = EditingContextText;
        }

        return base.GetTextCore(text, drawingTheme);
    }

    public override string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null)
    {
        // Multi-language projects take the text for the given language, or the display language
        // when none is given; others use the state's text.
        return GetTextCore((Project?.IsMultiLanguageProject == true) ? shapeState.GetTextForLanguage(language ?? Project.Languages.DisplayLanguage, drawingTheme) : shapeState.Text, drawingTheme);
    }

    public override float GetDefaultFontSize()
    {
        return 12f;
    }

    /// <summary>
    /// Lays out CorrectAnswerText at the given height and document scale, then adds outer and inner
    /// margin widths; a text width of 80 with margins of 10 and 6 gives 96.
    /// </summary>
    public int GetNaturalWidth(float height)
    {
        using var ed = new TextEditor(this);
        ed.LoadRtfOrState(CorrectAnswerText);
        ed.Control.Document.Scale = DocumentScaleFactor;
        var w = ed.Control.GetNaturalWidth((int)height);
        var bounds = Rectangle.Round(Location);
        var textMargins = GetMargins(bounds);
        var innerMargins = GetTextMargins();
        return w + (textMargins.Width + innerMargins.Width);
    }

    /// <summary>
    /// A non-editable shape displays template text, so its correct answer is spell-checked as a
    /// separate block, and only when it is not empty.
    /// </summary>
    public override void AddBlocksToSpellCheck(BlockCollection blocks)
    {
        if (Editable) base.AddBlocksToSpellCheck(blocks);
        else
        {
            if (!string.IsNullOrEmpty(CorrectAnswerText))
            {
                var block = new GenericTextBlock(this, nameof(CorrectAnswerText));
                blocks.Add(block);
            }
        }
    }

    /// <summary>
    /// cachedtext holds the template text last written into Text; correctanswertext is the
    /// base-language answer as RTF.
    /// </summary>
    private string cachedtext = string.Empty;
    private string correctanswertext = string.Empty;
    private bool editable;
    private LocalizedString localizedCorrectAnswerTextString;

    public bool Editable
    {
        get => editable;
        set
        {
            // Work happens only on a real change; becoming editable refreshes handles and sets a
            // right text margin of 25, while turning editing off changes only the handles.
            if (editable != value)
            {
                this.editable = value;
                FixHandles();
                if (editable)
                {
                    this.TextMarginRight = 25;
                }
            }
        }
    }

    public ComboBoxMatching()
    {
    }

    /// <summary>
    /// The localized answers are cloned through ObjectCloner, while the plain fields are assigned
    /// directly.
    /// </summary>
    public ComboBoxMatching(ComboBoxMatching other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.correctanswertext = other.correctanswertext;
        this.cachedtext = other.cachedtext;
        this.editable = other.editable;
        this.localizedCorrectAnswerTextString = ObjectCloner.CloneMember(other.localizedCorrectAnswerTextString, copyOptions, null);
    }

    public ComboBoxMatching(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        // The parent is told after the base has handled the change.
        NotifyParentTextChanged();
    }

    private void NotifyParentTextChanged()
    {
        if (Parent is ILabeledDropDownShape dropDownShape)
        {
            dropDownShape.NotifyComboTextChanged();
        }
    }

    public override void Resize(Size oldSize, Size newSize)
    {
        base.Resize(oldSize, newSize);

        // The parent is laid out again at its current location before being notified, so it sees
        // the new size.
        if (Parent is ILabeledDropDownShape dropDownShape)
        {
            dropDownShape.PerformLayout(dropDownShape.Location);
            dropDownShape.NotifyComboTextChanged();
        }
    }

    /// <summary>
    /// Editable shapes can be resized from the right side and center; others get no handles. Layer
    /// must exist, which OnDeserialization checks first.
    /// </summary>
    private void FixHandles()
    {
        if (Editable)
            Layer.SizeHandles = Handles.SideR | Handles.Center;
        else
            Layer.SizeHandles = Handles.None;
    }

    protected override Type LayerType => typeof(ComboBoxMatchingLayer);


    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Runs after base initialization so these settings replace the base defaults.
        FixHandles();
        RemoveMargins();
        Autofit = Autofit.None;
        WrapText = true;
    }

    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        // Casts the parent to ILabeledDropDownShape, so the parent must be one; the show action
        // uses the parent's start time because UsesTimeline is false.
        timeLine.AddAction(((ILabeledDropDownShape)Parent).ActualStartTime, PlayerUtils.GetShowAction(GetPublishPath(), ""), null);
    }

    /// <summary>
    /// For example, with grandparent key "g1" and own key "c5", the path is BuildPath("g1", "c5");
    /// with no grandparent it is just "c5".
    /// </summary>
    public override string GetPublishPath()
    {
        var path = UniqueKey;
        if(Parent?.Parent is not null)
        {
            path = PlayerUtils.BuildPath(Parent.Parent.UniqueKey, path);
        }
        return path;
    }

    protected override void InitializeStageObject(InitializeStageObjectArgs args)
    {
        base.InitializeStageObject(args);

        var obj = (bwObjDroplist)args.StageObject;
        obj.Resume = true;
        // Adds a "review_text" color from the scheme's Dark2 with a second value of 0.
        var pc = new bwColor("review_text", new bwFill(ThemeColors.GetColor(ThemeColorType.Dark2, ColorScheme), 0));

        // Colors may be null on the stage object, so a list is created before adding.
        obj.Colors ??= new List<bwColor>();
        obj.Colors.Add(pc);

        if(Parent is IShape parent)
        {
            // For example, a starting depth of 1000 and a parent layer index of 3 give depth 1301.
            obj.Depth = Slide.StartingDepth + (parent.LayerIndex * 100) + 1;
        }
    }


    public override XElement CreateXElement(IXWriter writer)
    {
        var e = base.CreateXElement(writer);
        // When the writer targets one language, correctText holds that language's answer and the
        // localized set is left out.
        e.Add(new XElement("correctText", writer.Language == null? this.correctanswertext: GetCorrectAnswerTextForLanguage(writer.Language)));
        e.Add(new XElement("cachedText", this.cachedtext));
        e.Add(new XAttribute("editable", this.editable));

        if(localizedCorrectAnswerTextString is not null && writer.Language is null)
        {
            e.Add(localizedCorrectAnswerTextString.CreateXElement(writer, "localizedCorrectAnswerText"));
        }

        return e;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // The string casts give null for missing elements, but the editable attribute is required:
        // the bool cast throws when it is missing.
        this.correctanswertext = (string)xelement.Element("correctText");
        this.cachedtext = (string)xelement.Element("cachedText");
        this.editable = (bool)xelement.Attribute("editable");
        var lucas = xelement.Element("localizedCorrectAnswerText");
        if (lucas is not null)
        {
            localizedCorrectAnswerTextString = new LocalizedString(lucas, context);
        }
    }

    private ComboBoxMatching(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("correctanswertext", this.correctanswertext);
        info.AddValue("cachedtext", this.cachedtext);
        info.AddValue("editable", this.editable);
        info.AddValue("localizedCorrectAnswerText", this.localizedCorrectAnswerTextString);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        if(Layer is not null)
        {
            FixHandles();
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;

        if (Serialization.GetString(entry, c, "correctanswertext", ref this.correctanswertext)) return true;

        if (Serialization.GetString(entry, c, "cachedtext", ref this.cachedtext)) return true;

        if (Serialization.GetBoolean(entry, c, "editable", ref this.editable)) return true;

        // The localized answers are taken whenever the entry holds a LocalizedString.
        if(Serialization.GetValue(entry, "localizedCorrectAnswerText") is LocalizedString lucas)
        {
            this.localizedCorrectAnswerTextString = lucas;
        }

        return false;
    }

    /// <summary>
    /// Reads return Text when editable, otherwise the localized answer. Writes turn plain text into
    /// RTF with the default font and choice color, and only an actual change records history and
    /// marks the shape dirty.
    /// </summary>
    public string CorrectAnswerText {
        get
        {
            if (Editable)
            {
                return Text;
            }
            return LocalizedCorrectAnswer;
        }
        set
        {
            if (!DocumentStateHelper.IsRtf(value))
            {
                value = Answer.GetRTF(value, this.DefaultFont, ZaldarenColors.ChoiceForeColor);
            }

            if (LocalizedCorrectAnswer != value)
            {
                this.AddHistory(Resources.ChangeChoiceTextTransactionName);
                LocalizedCorrectAnswer = value;
                this.MakeDirty();
            }
        }
    }

    /// <summary>
    /// Created on first use, so callers never see null.
    /// </summary>
    private LocalizedString LocalizedCorrectAnswerTextString => (localizedCorrectAnswerTextString ??= new LocalizedString());

    /// <summary>
    /// Reads pick the current language's text with the base answer as fallback. Writes go straight
    /// to the base answer while it is blank; after that they go through the localized string, which
    /// receives the base answer by reference.
    /// </summary>
    private string LocalizedCorrectAnswer {
        get
        {
            return LocalizedCorrectAnswerTextString[ProjectProvider.Current?.Languages, correctanswertext];
        }
        set
        {
            if(!string.IsNullOrWhiteSpace(correctanswertext))
            {
                LocalizedCorrectAnswerTextString.Set(ProjectProvider.Current?.Languages, value, ref correctanswertext);
            }
            else
            {
                correctanswertext = value;
            }
        }
    }

    /// <summary>
    /// Falls back to the base answer when the language has no text or an empty one.
    /// </summary>
    public string GetCorrectAnswerTextForLanguage(ILanguage language)
    {
        var languages = ProjectProvider.Current?.Languages;
        var ltxt = this.LocalizedCorrectAnswerTextString.Get(languages, language, correctanswertext);
        if(!string.IsNullOrEmpty(ltxt))
        {
            return ltxt;
        }

        return correctanswertext;
    }

    string IChoice.Text { get => CorrectAnswerText;
        set => CorrectAnswerText = value;
    }

    /// <summary>
    /// Uses the base-language answer, while GetPlainTextForLanguage uses the chosen language's
    /// answer.
    /// </summary>
    string IChoice.PlainText => Answer.GetPlainText(this.correctanswertext);

    string IChoice.GetPlainTextForLanguage(ILanguage language) => Answer.GetPlainText(GetCorrectAnswerTextForLanguage(language));

    protected override bool UsesTimeline => false;

    public Guid BlockGuid => Guid;

    string IGenericTextBlockClient.SpellingLink => Slide.SpellingContextLinkText;

    /// <summary>
    /// Forwards spelling link clicks to the base shape's handler.
    /// </summary>
    void IGenericTextBlockClient.SpellingLinkClicked(SpellingLinkClickedEventArgs e)
    {
        base.SpellingLinkClicked(e);
    }
}
