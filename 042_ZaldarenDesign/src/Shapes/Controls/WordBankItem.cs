using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Timeline;
#if DESIGN
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
#endif
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Design.Properties;
using Zaldaren.Translation;
using Zaldaren.Design.Publish;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Collections;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
#if DESIGN
using Zaldaren.Ribbon;
#endif
using Zaldaren.Text;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public class WordBankItem : ButtonBase, IWordBankItemShape, IComparable
{
    public const string LocalName = "wordBankItem";
    public const int MaxSmallMarginHeight = 28;
    public const int SmallMargin = 10;
    public const int LargeMargin = 20;

    private bool textchanging = false;
    private bool editable = false;

    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        ShowInTimeline = false;
        Layer.SizeHandles = Handles.None;
        Autofit = Autofit.None;
        Margins.Top = 3;
        Margins.Bottom = 3;

        //zero by default.
        TextMarginTop = 0;
        TextMarginBottom = 0;
    }

    public WordBankItem()
    { }

    public WordBankItem(WordBankItem other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        this.editable = other.editable;
    }

    public WordBankItem(XElement xelement, IXContext context)
        : base(xelement, context)
    { }

    public override bool CanMove => false;

    protected override Autofit LegacyDefaultAutofit
    {
        get
        {
            if (!IsEditing || textchanging)
                return Autofit.Vertical;
            return Autofit.Resize;
        }
    }

    /// <summary>
    /// Width by default.
    /// </summary>
    protected override Autofit DefaultAutofit => Autofit.Horizontal;

    protected override bool GetWrapTextCore() => true;

    public override ThemeColor DefaultForeColor
    {
        get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);

        set => base.DefaultForeColor = value;
    }

    public override bool CanPublish => true;

    protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
    {
        bwObjDragItem stageObject = new bwObjDragItem(DrawingTheme);

        var playerColors = new Zaldaren.Design.Publish.Player.PlayerColors(ThemeColors);
        var hoverFill = new bwFill();
        hoverFill.AddColorStop(playerColors.DragItemHover1, 0);
        hoverFill.AddColorStop(playerColors.DragItemHover2, 100);
        stageObject.AddColor("hover", hoverFill);
        
        var scoringData = GetScoringDataInstance();
        stageObject.ReviewData = scoringData.Correct ? 1 : 0;
        
        AddReviewColors(stageObject);
        return stageObject;
    }

    protected override bool ExportText => false;

    protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
    {
        bwObjectData instance = base.CreateStageObjectDataInstance(e);
        instance.HotlinkId = string.Empty;
        return instance;
    }

    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        int objStart = parent.GetActualStartTime();
        int objEnd = parent.GetActualEndTime();
        string id = PlayerUtils.BuildPath(parent.UniqueKey, UniqueKey);

        timeLine.AddAction(objStart, PlayerUtils.GetShowAction(id));
        if (objEnd != Slide.Duration)
            timeLine.AddAction(objEnd, PlayerUtils.GetHideAction(id));
    }

    /// <summary>
    /// Return given alignment by default.
    /// </summary>
    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    /// <summary>
    /// Override vertical align by default to middle.
    /// </summary>
    public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Middle;

    /// <summary>
    /// Get the width of this item if it were adjusted to a single line.
    /// </summary>
    public int OneLineWidth
    {
        get
        {
            using var tfe = new TextEditor(this);
            tfe.LoadRtfOrState(DisplayText);
            tfe.Control.Document.Scale = DocumentScaleFactor;
            int textheight = tfe.Control.GetNaturalWidth(1);

            Rectangle evalLocation = Rectangle.Round(this.Location);
            IMargins margins = GetMargins(evalLocation);
            IMargins textMargins = GetTextMargins();

            return textheight + margins.Width + textMargins.Width;
        }       
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        if (Parent is IWordBankList wbl)
        {
            textchanging = true;
            try
            {
                wbl.NotifyItemTextChanged();
            }
            finally
            {
                textchanging = false;
            }
        }
    }

    public bool Editable
    {
        get => editable;
        set
        {
            if (editable != value)
            {
                editable = value;
                FixHandles();
                ShowInTimeline = editable;
            }
        }
    }

    void FixHandles()
    {
        if (Editable)
            Layer.SizeHandles = Handles.Resize | Handles.ShowAlternateHandles | Handles.Inline;
        else
            Layer.SizeHandles = Handles.None;
    }
        

    protected override Type LayerType => typeof(WordBankItemLayer);

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement el = base.CreateXElement(writer);
        el.Add(new XAttribute("edit", editable));
        return el;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        editable = (bool)xelement.Attribute("edit");
    }

    protected WordBankItem(SerializationInfo info, StreamingContext context)
        : base(info, context)
    { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("editable", editable);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;
        if (Serialization.GetBoolean(entry, c, "editable", ref editable))
            return true;
        return false;
    }

    public int CompareTo(object obj)
    {
        int val = 0;
        IWordBankItemShape src = obj as IWordBankItemShape;
        IWordBankItemShape dest = this;
        if (dest.Top < src.Top)
            val = -1;
        else if (dest.Top > src.Top)
            val = 1;
        /*stay horizontal*/
        else if (dest.Left < src.Left)
            val = -1;
        else if (dest.Left > src.Left)
            val = 1;
        return val;
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        if (HasLayer)
            FixHandles();
    }
}
