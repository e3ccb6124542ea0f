/*
 * Drag item of a matching drag-and-drop question: a button-like shape whose timing, text changes
 * and resizes are tied to a parent drag-drop item shape. Start and end times are read from that
 * parent, and text edits and resizes are reported back to it. The editable flag is carried through
 * copying, XML (edit attribute) and binary serialization (editable entry). Publishing turns the
 * shape into a matching-style player drag item that is shown at the parent's start time.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Text;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using DocumentFormat.OpenXml.Bibliography;
using System;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public sealed class MatchingDDDragItem : ButtonBase, IMatchingDDDragItemShape
{
    /// <summary>
    /// Hides the base element name so the shape is written and read as matchDragItem.
    /// </summary>
    public new const string LocalName = "matchDragItem";

    protected override XName XName
    {
        get { return LocalName; }
    }

    private bool editable;

    /// <summary>
    /// Sets center-only size handles, hides the item from the timeline and fixes margins: 5 above
    /// and below the shape, no top or bottom text margin and 20 on the left, with wrapping on.
    /// Autofit is Shape only under the new autofit defaults.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        Layer.SizeHandles = Handles.Center;
        this.ShowInTimeline = false;
        Autofit = UseNewAutofitDefaults ? Enums.Autofit.Shape : Enums.Autofit.None;
        this.Margins.Top = 5;
        this.Margins.Bottom = 5;
        TextMarginTop = 0;
        TextMarginBottom = 0;
        TextMarginLeft = 20;
        WrapText = true;
    }

    #region Constructors

    public MatchingDDDragItem()
    {
    }

    public MatchingDDDragItem(MatchingDDDragItem other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        editable = other.editable;
    }
    public MatchingDDDragItem(XElement xelement, IXContext context) : base(xelement, context)
    {
    }
    #endregion

    /// <summary>
    /// Wrapping is always reported as on, whatever WrapText holds.
    /// </summary>
    protected override bool GetWrapTextCore()
    {
        return true;
    }

    public override ThemeColor DefaultForeColor
    {
        get
        {
            return ThemeColor.FromColor(Zaldaren.Drawing.ZaldarenColors.ChoiceForeColor, 100000);
        }
        set { base.DefaultForeColor = value; }
    }


    protected override Type LayerType => typeof(MatchingDDDragItemLayer);


    // use left/center alignment
    public override HorizontalAlign DefaultHorizontalAlign
    {
        get { return HorizontalAlign.Left; }
    }

    public override VerticalAlign DefaultVerticalAlign
    {
        get { return VerticalAlign.Middle; }
    }

    /// <summary>
    /// Null when the parent is missing or is not a drag-drop item; the members below then fall back
    /// to this shape's own values.
    /// </summary>
    private IMatchingDragDropItemShape DragDropItem => Parent as IMatchingDragDropItemShape;

    /// <summary>
    /// For example, inside a parent whose ActualStartTime is 2000 this returns 2000 even if
    /// StartTime is 0.
    /// </summary>
    public int ActualStartTime
    {
        get { return DragDropItem?.ActualStartTime ?? StartTime;}
    }

    public int ActualEndTime
    {
        get { return DragDropItem?.ActualEndTime ?? EndTime; }
    }

    protected override void SetTextCore(string value)
    {
        base.SetTextCore(value);
        DragDropItem?.NotifyTextChanged(this);
    }

    public bool Editable
    {
        get { return editable; }
        set
        {
            if (editable != value)
            {
                editable = value;
            }
        }
    }
    public override bool CanFormat => false;

    protected override bool UsesTimeline => false;

    public override void Resize(System.Drawing.Size oldSize, System.Drawing.Size newSize)
    {
        base.Resize(oldSize, newSize);
        DragDropItem?.NotifyChildResized();
    }

    protected override bool ExportText => false;

    /// <summary>
    /// Publishes as a resumable matching-style drag item whose hover fill runs from the first hover
    /// color at 0 to the second at 100, plus the review colors.
    /// </summary>
    protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
    {
        bwObjDragItem obj = new bwObjDragItem(DrawingTheme) {Resume = true};
        var colors = new PlayerColors(ThemeColors);
        bwFill f = new bwFill();
        f.AddColorStop(colors.DragItemHover1, 0);
        f.AddColorStop(colors.DragItemHover2, 100);
        obj.AddColor("hover", f);
        AddReviewColors(obj);
        obj.Style = eDragDropStyle.matching;
        return obj;
    }

    protected override Bridgewater.Player.Objects.Data.bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
    {
        var data = base.CreateStageObjectDataInstance(e);
        // Drag items carry no hotlink in the player data.
        data.HotlinkId = string.Empty;
        return data;
    }

    /// <summary>
    /// Inside a drag-drop item the key is the slide key, then every ancestor above that item from
    /// outermost down, then this key, joined by dots; the direct parent is skipped. For slide S,
    /// parent P and grandparent G with no parent, the builder holds "S.", G is inserted at position
    /// 2 to give "S.G.", and appending item D gives "S.G.D".
    /// </summary>
    public override string GetAbsoluteKey(object context)
    {
        if (Parent is IMatchingDragDropItemShape)
        {
            var sb = new StringBuilder();
            sb.Append(Slide.GetAbsoluteKey(context));
            sb.Append(".");
            if (HasParent)
            {
                int start = sb.Length;
                var last = Parent;
                if (last is IMatchingDragDropItemShape m)
                {
                    last = last.Parent;
                }
                while (last != null)
                {
                    sb.Insert(start, ".");
                    sb.Insert(start, last.UniqueKey);
                    last = last.Parent;
                }
            }
            sb.Append(UniqueKey);
            return sb.ToString();
        }
        return base.GetAbsoluteKey(context);
    }

    /// <summary>
    /// The show action is added only when there is a grandparent, because the path is built from
    /// its key and this item's key; it fires at ActualStartTime.
    /// </summary>
    protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        if (Parent?.Parent != null)
        {
            var path = PlayerUtils.BuildPath(Parent.Parent.UniqueKey, UniqueKey);
            timeLine.AddAction(ActualStartTime, PlayerUtils.GetShowAction(path, ""), null);
        }
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("edit", editable));
        return xelement;
    }

    /// <summary>
    /// The element must carry an edit attribute, since converting a missing attribute to bool
    /// throws.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        editable = (bool)xelement.Attribute("edit");
    }


#region Serialization

    private MatchingDDDragItem(SerializationInfo info, StreamingContext context)
        : base(info, context){}

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("editable", editable);
    }

    /// <summary>
    /// Returns true when the base or the editable entry consumed the entry, and false for any other
    /// entry.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;
        if (Serialization.GetBoolean(entry, c, "editable", ref editable)) return true;
        return false;
    }

    #endregion

}
