/*
 * Drop area of a matching drag-and-drop question, the counterpart of the drag item inside a
 * drag-drop item shape. It reads start and end times from that parent and reports text changes and
 * resizes to it. It stores an editable flag through copying, XML and binary serialization, and
 * publishes as a resumable matching-style player drop area shown at the parent's start time.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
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
using HtmlAgilityPack;
using System;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public sealed class MatchingDDDropArea : ButtonBase,IMatchingDDDropAreaShape
{
    /// <summary>
    /// Hides the base element name so the area is written and read as matchDropArea.
    /// </summary>
    public new const string LocalName = "matchDropArea";

    protected override XName XName
    {
        get { return LocalName; }
    }

    private bool editable;

    /// <summary>
    /// Same setup as the drag item, except that the 20-unit text margin is on the right instead of
    /// the left.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        Layer.SizeHandles = Handles.Center;
        this.ShowInTimeline = false;
        Autofit = UseNewAutofitDefaults ? Enums.Autofit.Shape : Enums.Autofit.None;
        TextMarginRight = 20;
        this.Margins.Top = 5;
        this.Margins.Bottom = 5;
        TextMarginTop = 0;
        TextMarginBottom = 0;
        WrapText = true;
    }

    #region Constructors

    public MatchingDDDropArea()
    {
        
    }

    public MatchingDDDropArea(MatchingDDDropArea other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        editable = other.editable;
    }

    public MatchingDDDropArea(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion

    public override ThemeColor DefaultForeColor
    {
        get
        {
            return ThemeColor.FromColor(Zaldaren.Drawing.ZaldarenColors.ChoiceForeColor, 100000);
        }
        set { base.DefaultForeColor = value; }
    }

    protected override bool GetWrapTextCore()
    {
        return true;
    }
    protected override Type LayerType => typeof(MatchingDDDropAreaLayer);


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
    /// Null unless the parent is a drag-drop item; ActualStartTime and ActualEndTime then fall back
    /// to this shape's own times.
    /// </summary>
    private IMatchingDragDropItemShape DragDropItem => Parent as IMatchingDragDropItemShape;

    public int ActualStartTime
    {
        get { return DragDropItem?.ActualStartTime ?? StartTime; }
    }

    public int ActualEndTime
    {
        get { return DragDropItem?.ActualEndTime ?? EndTime; }
    }

    /// <summary>
    /// The parent is notified only after the base call has stored the text.
    /// </summary>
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

    protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
    {
        bwObjDropArea item = new bwObjDropArea(DrawingTheme) { Style = eDragDropStyle.matching, Resume = true};
        AddReviewColors(item);
        return item;
    }


    /// <summary>
    /// Unlike the drag item, this always adds the show action, using GetPublishPath, which falls
    /// back to the base path when there is no grandparent.
    /// </summary>
    protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
            timeLine.AddAction(ActualStartTime, PlayerUtils.GetShowAction(GetPublishPath(), ""), null);
    }

    /// <summary>
    /// With a grandparent, the path joins the grandparent's key and this key through
    /// PlayerUtils.BuildPath and skips the direct parent.
    /// </summary>
    public override string GetPublishPath()
    {
        if (Parent?.Parent == null) return base.GetPublishPath();
        return PlayerUtils.BuildPath(Parent.Parent.UniqueKey, UniqueKey);
    }


    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("edit", editable));
        return xelement;
    }
    /// <summary>
    /// Needs the edit attribute; a missing one makes the bool conversion throw.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        editable = (bool)xelement.Attribute("edit");
    }

    #region Serialization

    private MatchingDDDropArea(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <summary>
    /// Stored under the editable key, which SetObjectData reads back.
    /// </summary>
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
