/*
 * Panel is a scrollable container shape that hides its text, has no states and is published as a
 * scroll-area stage object. When that stage object is initialised, the panel sizes it to its own
 * width and height. It then measures the content extent from the rotated bounds of each child and
 * records the HTML5 data. At playback, children go into the object list that the container lookup
 * returns for this panel on a slide, and are read back from it. Before the panel moves, every
 * shape on the slide is added to one undo group.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls;

using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.DataModel;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Model;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

[Serializable]
public abstract class Panel<TModel> : ScrollableControl<TModel>, IPlayerContainer, IPanelShape
    where TModel : PanelShapeModel, new()
{
    protected Panel(TModel model) : base(model)
    {
    }

    protected Panel(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    private static class SerializationConstants
    {
        public const string HScroll = "hscroll";
    }

    protected override void InitializeShape()
    {
        base.InitializeShape();

        // Set after base initialisation so this value overrides whatever the base assigns.
        HideText = true;
    }

    public override bool CanFormatText => false;

    protected override Type LayerType => typeof(PanelLayer);

    public override bool SupportsStates => false;

    public bool HScroll
    {
        get => Model.HScroll;
        set => Model.HScroll = value;
    }

    public override void OnMoving(MoveReason moveReason)
    {
        base.OnMoving(moveReason);
        // The children are repositioned after the move by ScrollableControl.OnMoved, so all shapes
        // on the slide are added to an undo group first.
        using (var group = UndoManager.BeginUndoGrouping(Resources.AdjustChildren))
        {
            group.Add(Slide.Shapes);
        }
    }

    /// <summary>
    /// Returns the slide duration when AlwaysShow or ShowUntilEnd is set. For example, EndTime 5000
    /// with ShowUntilEnd on a 12000 slide gives 12000.
    /// </summary>
    public int ActualEndTime
    {
        get
        {
            var endTime = EndTime;
            if (AlwaysShow || ShowUntilEnd)
            {
                endTime = Slide.Duration;
            }
            return endTime;
        }
    }

    /// <summary>
    /// Only AlwaysShow forces a start of 0; ShowUntilEnd alone keeps StartTime.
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

    #region IPlayerContainer Members

    protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        // The service and slide are not used; only the drawing theme is passed on.
        return new bwObjScrollArea(DrawingTheme);
    }

    internal static ArrayList GetTemplateColors()
    {
        return new ArrayList();
    }

    protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
    {
        // Returns no object data; the published data comes from CreateStageObjectDataInstance.
        return null;
    }

    public override System.Drawing.Drawing2D.PenAlignment PenAlignment => System.Drawing.Drawing2D.PenAlignment.Outset;

    /// <summary>
    /// Content size is taken from each child's normalised rectangle, rotated to its bounding box.
    /// For example, child bottoms of 300 and 450 with a margin height of 20 give ContentHeight 470.
    /// Widths are truncated to int as they are compared and start at 0, so children lying entirely
    /// to the left give a ContentWidth of 0.
    /// </summary>
    protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, IPlayerService service, bwSlideBase slide)
    {
        base.InitializeStageObject(stageobj, bounds, service, slide);
        bwObjScrollArea area = stageobj as bwObjScrollArea;
        var maxWidth = 0;
        area.Width = (int)(Width);
        area.Height = (int)(Height);
        var maxY = 0f;
        foreach (IShape child in Children.AsReadOnly())
        {
            var locInScrollParent = ImagingHelper.NormalizeRectangle(child.LocationInScrollableParent);
            locInScrollParent = ImagingHelper.RotateRectangle(locInScrollParent, child.Rotation);
            maxY = locInScrollParent.Bottom > maxY ? locInScrollParent.Bottom : maxY;
            maxWidth = (int)locInScrollParent.Right > maxWidth ? (int)locInScrollParent.Right : maxWidth;
        }
        var contentHeight = (int)(maxY + AutoScrollMargin.Height);
        area.ContentHeight = contentHeight;
        area.ContentWidth = maxWidth;
        AddHtml5Data(service, area, string.Empty, Rectangle.Round(area.Bounds), area.Id);
    }

    protected override void SetStageObjectOffsetsFromHtml5Bounds(bwStageObject stageObj, Rectangle html5Bounds)
    {
        // Both offsets are zeroed whatever html5Bounds holds.
        stageObj.XOffset = 0;
        stageObj.YOffset = 0;
    }

    protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
    {
        // In HTML5 mode the data holds only the stage object's own HTML5 data, looked up by its
        // id.
        if (e.Service.Html5)
        {
            return new bwObjectData { Html5Data = e.StageObj.GetHtml5Data(e.StageObj.Id) };
        }
        return base.CreateStageObjectDataInstance(e);
    }

    #endregion IPlayerContainer Members

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Base entries are tried first; only an unclaimed entry is checked against the hscroll
        // key.
        if (base.LegacySetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetBoolean(entry, c, SerializationConstants.HScroll, Model.HScroll))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The stage object is added only when the container found for this panel on the slide is a
    /// bwIObjectList; otherwise nothing happens.
    /// </summary>
    public virtual void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
        if (GetPlayerContainer.GetChild(slideObj, this) is bwIObjectList list)
        {
            list.AddObject(stageObj);
        }
    }

    public virtual bwStageObject GetChild(bwSlideBase slide, object tag)
    {
        // A null tag throws even when no list exists, and a missing list yields null rather than
        // an exception.
        if (tag == null)
        {
            throw new ArgumentNullException(nameof(tag));
        }

        if (!(GetPlayerContainer.GetChild(slide, this) is bwIObjectList list))
        {
            return null;
        }
        return list.GetObject(tag);
    }

    /// <summary>
    /// Explicit IShape implementation that forwards straight to the base AddHistory.
    /// </summary>
    void IShape.AddHistory(string actionName)
    {
        base.AddHistory(actionName);
    }
}
