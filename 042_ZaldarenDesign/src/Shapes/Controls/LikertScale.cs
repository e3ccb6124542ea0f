/*
 * Models a Likert rating scale: a parent shape that holds a list of answer items and a pool of ten
 * label child shapes. Initialize fills five default agree-to-disagree items. UpdateScale then
 * writes each used label's text, tooltip and ScaleIndex, and OnScaleResize positions the labels,
 * either as evenly spaced numbers or as two wide end captions. Moves, additions and layout passes
 * run OnScaleResize again, and changes are reported to an owner shape found through a stored Guid.
 * The scale itself publishes nothing to the player; its labels do.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public sealed class LikertScale : Shape, ILikertScaleShape
{
    #region ·  Constants  ·

    public new const string LocalName = "likertScale";

    #endregion

    #region ·  Variables  ·

    /// <summary>
    /// Each entry is one point on the scale. Its rich text becomes a label's tooltip, or the
    /// caption at either end.
    /// </summary>
    private IAnswers scaleItems;
    
    #endregion

    #region ·  Properties  ·

    protected override XName XName => LocalName;

    protected override Type LayerType => typeof(LikertScaleLayer);

    public override string PluralTriggerDescription => Design.Properties.Resources.TheLikertScales;

    protected override string DefaultTypeName => Design.Properties.Resources.LikertScale;

    #endregion

    #region ·  Methods  ·

    /// <summary>
    /// Order matters here: the children must exist before InitScale labels them. Width is set from
    /// the item count; with five items that is 5 × 40 + 50 × 2 = 300. The final UpdateScale lays
    /// the labels out again at that width.
    /// </summary>
    public override void Initialize( ISlideBase slide)
    {
        base.Initialize(slide);
        
        Name = Design.Properties.Resources.LikertScale;

        CreateChildren();

        InitScale();

        Width = ScaleItems.Count * radiowidth + OverflowMargins * 2;

        UpdateScale();
    }

    /// <summary>
    /// Initializes the scale on the parent's slide and then adds it to the parent's children. A
    /// null parent throws before anything changes.
    /// </summary>
    private void Initialize(IShape parentShape)
    {
        if( parentShape == null)
        {
            throw new ArgumentNullException(nameof(parentShape));
        }

        ((Shape)this).Initialize(parentShape.Slide);

        parentShape.Children.Add(this);
    }

    #endregion
    
    #region ·  Constructors  ·

    /// <summary>
    /// Starts with an empty answer list. The item set comes from InitScale or from loaded data.
    /// </summary>
    public LikertScale()
    {
        scaleItems = new Answers();

    }
    
    /// <summary>
    /// Scale items are cloned under the given copy options. The display mode and owner link are
    /// copied as plain values.
    /// </summary>
    public LikertScale(LikertScale other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        scaleItems = ObjectCloner.CloneMember(other.scaleItems, copyOptions);
        showNumbers = other.showNumbers;
        ownerguid = other.ownerguid;
    }

    public LikertScale( XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion
    
    #region ·  Additional/Overridden  Methods  ·

    /// <summary>
    /// Builds five default items from the localized texts, rendered as RTF in the 8-point tooltip
    /// font. Any existing items are replaced. Setting the field directly turns numbers on without
    /// adding a history entry or marking the shape dirty.
    /// </summary>
    public void InitScale()
    {
        var items = new ArrayList();

        var texts = new string[] { Design.Properties.Resources.LikertScaleStronglyDisagree, Design.Properties.Resources.LikertScaleDisagree, Design.Properties.Resources.LikertScaleNeutral,
                                 Design.Properties.Resources.LikertScaleAgree, Design.Properties.Resources.LikertScaleStronglyAgree };
        // DefaultTooltipFont creates a new font on each read, so disposing it here does not affect
        // other callers.
        using (var font = this.DefaultTooltipFont)
        {
            foreach (var text in texts)
            {
                items.Add(Answer.GetRTF(text, font, ZaldarenColors.ChoiceForeColor, false, false));
            }
        }

        ScaleItems.Clear();

        foreach (string text in items)
        {
            var item = new Answer();
            item.Text = text;
            ScaleItems.Add(item);
        }

        showNumbers = true;

        UpdateScale();

    }
    
    /// <summary>
    /// After a copy, the owner shape is told that its child changed.
    /// </summary>
    public override void UpdateAfterCopy()
    {
        base.UpdateAfterCopy();

        NotifyChildChanged();

    }

    /// <summary>
    /// Returns a new 8-point regular font in the default font's family on every access, so each
    /// caller must dispose its own instance.
    /// </summary>
    public GdiFont DefaultTooltipFont
    {
        get { return new GdiFont(DefaultFont.Name, 8f, System.Drawing.FontStyle.Regular); }
    }

    public override void GetSizeHandles( ref Handles handles)
    {
        base.GetSizeHandles(ref handles);
        // The rotation handle is taken away from the set of size handles.
        handles &= ~Handles.Rotation;
    }

    /// <summary>
    /// Each item is re-pointed to the current slide's Guid and given a newly generated Guid of its
    /// own.
    /// </summary>
    protected override void OnGuidChanged(GuidChangedEventArgs e)
    {
        base.OnGuidChanged(e);
        
        foreach( var item in ScaleItems)
        {
            item.UpdateSlideGuid(Slide.Guid);
            item.Guid = Guid.NewGuid();
        }
    }

    public override bool CanCopy => false;
    
    public override bool CanDelete
    {
        get { return false; }
    }

    /// <summary>
    /// Reads always return the localized type name; an assignment reaches the base but does not
    /// change what this getter returns.
    /// </summary>
    public override string Name
    {
        get { return Design.Properties.Resources.LikertScale; }
        set { base.Name = value; }
    }

    public IAnswers ScaleItems
    {
        get { return scaleItems; }
    }

    /// <summary>
    /// Setting the same value does nothing. A change is recorded for undo first and then marks the
    /// shape dirty. The labels are rebuilt only when UpdateScale runs.
    /// </summary>
    public bool ShowNumbers
    {
        get { return showNumbers; }
        set
        {
            if( showNumbers != value)
            {
                AddHistory( Design.Properties.Resources.ShowNumbersTransactionName);
                showNumbers = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// The owner is resolved by Guid through the shape collection each time. It is null when that
    /// collection is missing or the Guid is not found; assigning null stores Guid.Empty.
    /// </summary>
    public IShape OwnerShape
    {
        get { return this.Shapes?.GetShape(this.ownerguid); }
        set { this.ownerguid = value == null ? Guid.Empty : value.Guid; }
    }

    private bool showNumbers = true;

    private Guid ownerguid = Guid.Empty;

    private float radiowidth = 40f;

    private float widelabelwidth = 140;


    /// <summary>
    /// Half the difference between a wide caption and a number slot: (140 − 40) / 2 = 50. This is
    /// the room each end caption needs beyond the outermost slot.
    /// </summary>
    public float OverflowMargins
    {
        get { return (widelabelwidth - radiowidth) / 2; }
    }

    /// <summary>
    /// The bounds shifted right by one margin and narrowed by both margins plus 19. For a width of
    /// 300 the result is 300 − (100 + 19) = 181 wide.
    /// </summary>
    public RectangleF CalcLocation
    {
        get
        {
            var rec = Location;
            rec.X += OverflowMargins;
            rec.Width -= ((OverflowMargins * 2) + 19);
            return rec;
        }
    }

    /// <summary>
    /// Ten labels are created up front. Only the first ScaleItems.Count of them are shown; the rest
    /// stay hidden.
    /// </summary>
    private const int maxBuffer = 10;
    
    private void CreateChildren()
    {
        for( int i = 0; i < maxBuffer; ++i)
        {
            var texshape = ShapeFactory.Create<LikertScaleLabel>(Slide);

            Children.Add(texshape);
        }
    }

    public void NotifyRightToLeftChanged()
    {
        UpdateScale();
    }

    /// <summary>
    /// Takes the flag from the first text-box child. With no such child, the scale is
    /// left-to-right.
    /// </summary>
    public bool RightToLeft
    {
        get
        {
            foreach (var shape in Children.AsReadOnly())
            {
                if (shape is ITextBoxBase sttext)
                {
                    return sttext.RightToLeft;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Rewrites every label child inside one undo group. Each label is first hidden and given
    /// ScaleIndex −1, then shown again only if its position holds a displayed item. The editor
    /// reloads the first label's text for every label, so each new caption keeps that label's
    /// formatting and has only its characters replaced.
    /// </summary>
    public void UpdateScale()
    {
        int i = 0;

        var cs = Children.AsReadOnly();
        var scaleitems = ScaleItems.AsReadOnly();
        using (var editor = new TextEditor())
        {
            using (var group = UndoManager.BeginUndoGrouping(Design.Properties.Resources.UpdateScale))
            {
                group.Add(this);

                var rightleft = RightToLeft;

                // Ensure each text shape has the same alignment/font
                string align = String.Empty;
                foreach (var shape in cs)
                {
                    if (shape is ILikertScaleLabelShape label)
                    {
                        group.Add(label);

                        if (String.IsNullOrEmpty(align))
                        {
                            align = label.Text;
                        }

                        editor.LoadRtfOrState(align);

                        editor.Control.SelectAll();

                        label.Hidden = true;
                        label.ScaleIndex = -1;

                        if (i < scaleitems.Count)
                        {
                            int index = i;


                            // Right-to-left reverses the item order: with five items, position 0
                            // shows item 4, labelled "5".
                            if (rightleft)
                            {
                                index = scaleitems.Count - i - 1;
                            }

                            // In number mode every used slot shows its number. ScaleIndex stores
                            // the position, not the item index, so reversed scales still lay out
                            // from left to right.
                            if (ShowNumbers)
                            {
                                label.Hidden = false;
                                label.SetDefaultFontSize(-1f);
                                label.Height = Height;
                                label.Width = radiowidth;
                                label.Autofit = Autofit.WrapHeight;
                                label.TextMarginLeft = 0;
                                label.TextMarginRight = 0;
                                editor.Control.Document.Selection.Text = (index + 1).ToString();
                                label.Text = editor.Control.Document.State;
                                label.TipText = scaleitems[index].Text;
                                label.ScaleIndex = i;
                            }
                            else
                            {
                                // Without numbers, only the first and last positions get a
                                // caption: the item's plain text at 10 points, centered. The
                                // middle labels stay hidden with ScaleIndex −1.
                                if (i == 0 || i == scaleitems.Count - 1)
                                {
                                    label.Hidden = false;
                                    label.SetDefaultFontSize(10f);
                                    var text = Answer.GetPlainText(scaleitems[index].Text);

                                    editor.Control.Document.Selection.Text = text;

                                    label.Text = CenterDocument(editor.Control.Document.State);

                                    label.TipText = scaleitems[index].Text;
                                    label.ScaleIndex = i;
                                }
                            }
                        }

                        i++;
                    }


                }
            }
        }

        OnScaleResize();
    }

    /// <summary>
    /// The label children are deleted with the scale, except while an undo or redo is being
    /// applied.
    /// </summary>
    protected override void OnRemoved(EventArgs e)
    {
        base.OnRemoved(e);

        if (!UndoManager.IsUndoingOrRedoing)
        {
            foreach (var shape in Children.AsReadOnly())
            {
                shape.Delete();
            }
        }
    }

    /// <summary>
    /// Plain text is first turned into RTF in the tooltip font, so the editor always loads
    /// formatted content. Every paragraph is then center aligned.
    /// </summary>
    private string CenterDocument(string documentState)
    {
        using (var editor = new TextEditor())
        {
            if (!DocumentStateHelper.IsRtf(documentState) && !DocumentStateHelper.IsDocument(documentState))
            {
                using (var font = DefaultTooltipFont)
                {
                    documentState = Answer.GetRTF(documentState, font, ZaldarenColors.ChoiceForeColor, false, false);
                }
            }


            editor.LoadRtfOrState(documentState);
            editor.Control.SelectAll();
            editor.Control.Document.Selection.Paragraph.Alignment = TextAlign.Center;


            return editor.Control.Document.State;
        }
    }

    public void DoLayout()
    {
        OnScaleResize();
    }

    /// <summary>
    /// In number mode, each label gets the scale's height and an equal share of the inner width,
    /// placed by ScaleIndex. For example, 181 / 5 = 36.2 wide; with Left 0, slot 2 starts at 50 + 2
    /// × 36.2 = 122.4.
    /// </summary>
    private void OnScaleResize()
    {
        if (ShowNumbers)
        {
            float left = Left + OverflowMargins;

            foreach (var shape in Children.AsReadOnly())
            {
                if (shape is ILikertScaleLabelShape)
                {
                    shape.Height = Height;
                    shape.Width = CalcLocation.Width / ScaleItems.Count;
                    shape.Top = Top;
                    shape.Left = left + ((ILikertScaleLabelShape)shape).ScaleIndex * shape.Width;
                }
            }
        }
        else
        {
            // Caption mode gives each label the wide width and fits its height to the text. It
            // tracks the tallest label, pins the first caption to the left edge and the last to
            // the right edge. With a single item, its label matches only the first test, so max
            // stays null and no label is moved horizontally.
            var height = Height;
            ILikertScaleLabelShape min = null;
            ILikertScaleLabelShape max = null;
            foreach (var shape in Children.AsReadOnly())
            {
                if (shape is ILikertScaleLabelShape label)
                {
                    if (label.ScaleIndex == 0)
                    {
                        min = label;
                    }
                    else if (label.ScaleIndex == ScaleItems.Count - 1)
                    {
                        max = label;
                    }

                    label.Width = widelabelwidth;
                    label.ResizeToFitText();
                    if (label.Height > height)
                    {
                        height = label.Height;
                    }

                    label.Top = Top;
                }
            }

            if (min != null && max != null)
            {
                min.Left = Left;
                max.Left = (Right) - max.Width;
            }

            // The scale only grows here, to fit its tallest caption; it never shrinks.
            if (height > Height)
            {
                Height = height;
            }
        }
    }


    /// <summary>
    /// Labels are placed again only when an undo manager exists and no undo or redo is running.
    /// </summary>
    public override void PerformLayout(RectangleF layoutRectangle)
    {
        base.PerformLayout(layoutRectangle);

        var undomanager = UndoManager;
        if (undomanager != null && !undomanager.IsUndoingOrRedoing)
        {
            OnScaleResize();
        }
    }

    public override void OnMoved(MoveReason moveReason)
    {
        base.OnMoved(moveReason);
        OnScaleResize();
    }

    protected override void OnAdded(EventArgs e)
    {
        base.OnAdded(e);
        OnScaleResize();
    }

    /// <summary>
    /// Each item is bound to the spell checker by its Text property. The item is cast with "as", so
    /// an item that does not implement the client interface gives a block with a null client.
    /// </summary>
    public override void AddBlocksToSpellCheck( BlockCollection blocks)
    {
        foreach( var item in ScaleItems)
        {
            var block = new GenericTextBlock(item as IGenericTextBlockClient, nameof(item.Text));
            blocks.Add(block);
        }
    }
    
    protected override StockImages TimeLayerIconType => StockImages.LikertScale;

    #endregion

    #region  ·  IDeserializationCallback Members  ·

    public override void OnDeserialization( object sender)
    {
        base.OnDeserialization(sender);
        NotifyChildChanged();
    }
    /// <summary>
    /// Makes the owner shape refresh, if the stored Guid still resolves to one.
    /// </summary>
    public void NotifyChildChanged()
    {
        OwnerShape?.Change(true);
    }

    
    /// <summary>
    /// The scale produces no stage object, player events or publish path of its own. Each label
    /// publishes itself and reads the parent's timing and alt text.
    /// </summary>
    public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service,  bwSlideBase slide)
    {
        return null;
    }

    public override void AddPlayerEvents(Zaldaren.Player.IPlayerService service,  IPlayerTimeline timeLine,  bwStageObject stageObj)
    {
    }


    protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
    }

    public override string GetPublishPath()
    {
        return string.Empty;
    }

    /// <summary>
    /// When the scale is always shown or shown until the end, it stays to the slide's full
    /// duration.
    /// </summary>
    public int ActualEndTime
    {
        get
        {
           
            var endTime = EndTime;
            if (AlwaysShow || ShowUntilEnd)
            {
                endTime = this.Slide.Duration;
            }

            return endTime;
        }
    }

    /// <summary>
    /// Always-shown scales start at time 0, whatever their StartTime is.
    /// </summary>
    public int ActualStartTime
    {
        get
        {
            var startTime = StartTime;
            if (AlwaysShow)
            {
                startTime = 0;
            }

            return startTime;
        }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Creates an <see cref="XElement"/> from this <see cref="Element"/>.
    /// </summary>
    /// <param name="writer">
    /// A writer than can can create a member <see cref="XElement"/> from this
    /// instance.
    /// </param>
    /// <returns>
    /// An <see cref="XElement"/> representing the current state of
    /// this instance.
    /// </returns>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);

        // Saves showNum, ownerG and the item list under scaleLst.
        xelement.Add(new XAttribute("showNum", this.showNumbers), new XAttribute("ownerG", this.ownerguid),
                     this.scaleItems.CreateXElement(writer, "scaleLst"));
        return xelement;
    }

    /// <summary>
    /// Reads an <see cref="XElement"/> into this <see cref="Element"/>.
    /// </summary>
    /// <param name="xelement">
    /// An <see cref="XElement"/> containing the data from which this instance
    /// can load its state.
    /// </param>
    /// <param name="context">
    /// Provides access to additional information about this instance,
    /// provided by the <see cref="IXReader"/> that called this method.
    /// </param>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit XAttribute casts throw if showNum or ownerG is missing, so the element must
        // carry both.
        this.showNumbers = (bool) xelement.Attribute("showNum");
        this.ownerguid = (Guid) xelement.Attribute("ownerG");
        this.scaleItems = new Answers(xelement.Element("scaleLst"), context);
    }

    #endregion

    #region Serialization

    private LikertScale(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The entry names match the field names; SetObjectData looks them up by the same names
        // when reading back.
        info.AddValue(nameof(scaleItems), this.scaleItems);
        info.AddValue(nameof(showNumbers), this.showNumbers);
        info.AddValue(nameof(ownerguid), this.ownerguid);
    }

    /// <summary>
    /// Performs the work necessary to get an value from a <see cref="SerializationEntry"/>
    /// </summary>
    /// <param name="entry">The <see cref="SerializationEntry"/> to consider.</param>
    /// <param name="c">A converting object used to convert Types.</param>
    /// <param name="context">An ambient object that can be inspected for information about the current serialization operation</param>
    /// <returns><see langword="true"/> if <paramref name="entry"/> is handled; otherwise, <see langword="false"/>.</returns>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Each entry is offered first to the base class and then to each field in turn. False
        // means no member here claimed it.
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetBoolean(entry, c, nameof(showNumbers), ref this.showNumbers))
        {
            return true;
        }

        if (Serialization.GetGuid(entry, c, nameof(ownerguid), ref this.ownerguid))
        {
            return true;
        }

        object value;
        if ((value = Serialization.GetValue(entry, "scaleItems")) != null)
        {
            this.scaleItems = (IAnswers) value;
            return true;
        }

        return false;
    }

    #endregion
}
