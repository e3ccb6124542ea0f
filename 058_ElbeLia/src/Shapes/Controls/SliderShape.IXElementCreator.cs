/*
 * Publishes the slider to the player and supports its editor integration. The stage object gets
 * drag-path properties built from the range, tick frequency, update action and bound variable,
 * with one straight segment along the track. The parent becomes a state group that
 * SliderShapePublisher fills. Meta info is gathered with the thumb moved to position 0. The track
 * appearance takes part in asset replacement, asset counting and disposal alongside the thumb
 * appearance.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Text.Platform.DirectWrite;
using System;
using System.Collections.Generic;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // IXElementCreator
{
    protected override StockImages TimeLayerIconType => StockImages.SliderShape16x16;

    protected override Type LayerType => typeof(SliderShapeLayer);

    public override Type RendererType => typeof(SliderShapeRenderer);

    private bwDragPathProperties CreateDragPathProperties()
    {
        // The player snaps to multiples of TickFrequency, starts from the variable's parsed value,
        // binds to the variable under the player path, and updates live only when the update
        // action is Drag.
        var dragPathProperties = new bwDragPathProperties
        {
            StartValue = StartValue,
            EndValue = EndValue,
            Increment = TickFrequency,
            InitialValue = Variable.ParseToFloat(),
            Snap = true,
            LiveUpdating = UpdateAction == Zaldaren.Enums.DraggableControlUpdateAction.Drag,
            BindToVar = PlayerUtils.BuildPath("_player", Variable.Name),
            Segments = CreatePathSegments()
        };
        return dragPathProperties;
    }

    private List<bwPositionSegment> CreatePathSegments()
    {
        if (Renderer is ISliderShapeRenderer sliderShapeRenderer)
        {
            // The thumb is dragged along the x axis of the track.
            var dragBounds = sliderShapeRenderer.GetTrackDragBounds(new RectangleF(0, 0, Math.Abs(Width), Math.Abs(Height)));
            
            // One straight segment along x from 0 to the drag width; e.g. drag bounds 80 wide give
            // a segment from (0,0) to (80,0). Absolute width and height keep the bounds positive
            // for negative sizes.
            List<bwPositionSegment> arrSegments =
            [
                new bwPositionSegment(new bwVarPoint(0,0, 0,0,1,1), new bwVarPoint(dragBounds.Width, 0, 0,0,1,1), eSegmentType.line)
            ];
            return arrSegments;
        }

        // A renderer that is not a slider renderer gives no segments.
        return null;
    }

    protected override StageObjectWrapper CreateStageObjectWrapper(IPlayerService service, bwSlideBase slide)
    {
        var stageObjWrapper = base.CreateStageObjectWrapper(service, slide);

        var dragPathProperties = CreateDragPathProperties();
        stageObjWrapper.StageObject.DragPathProperties = dragPathProperties; 

        return stageObjWrapper;
    }

    protected override bwStageObject CreateParentStageObject(IPlayerService service, bwStageObject childStageObject, bwSlideBase slide)
    {
        var baseStageObject = base.CreateParentStageObject(service, childStageObject, slide);
        // The base parent is wrapped in a state group when it is not one already, so the publisher
        // always receives a group.
        var parentStageObject = baseStageObject as bwStateGroup ?? CreateStateGroup(baseStageObject);

        var publisher = new SliderShapePublisher(this, new ShapeStateAdornmentsFactoryWrapper(), new SliderTrackStateAppearanceBuilder());
        publisher.BuildSliderShapeStageObject(parentStageObject, childStageObject, service);

        return parentStageObject;
    }

    protected override MetaInfo GetMetaInfo(MetaInfoArgs e)
    {
        var sliderShapeRenderer = Renderer as ISliderShapeRenderer;
        var thumbTestPosition = sliderShapeRenderer.Position;
        // The meta info is about the whole shape, so the thumb position is set to 0.
        sliderShapeRenderer.Position = 0;
        // The finally block restores the thumb position even when the base throws.
        try
        {
            return base.GetMetaInfo(e);
        }
        finally
        {
            // Reset the position back to its original location.
            sliderShapeRenderer.Position = thumbTestPosition;
        }
    }

    protected override void CreateStageObjectDataInstance(IPlayerService service, StageObjectWrapper stageObjWrapper, bwSlideBase slide)
    {
        // When the stage object is a bwStateGroup, the data instance is created for its first object,
        // which is the default state target.
        if (stageObjWrapper.StageObject is bwStateGroup parentStageObject)
        {
            stageObjWrapper = new StageObjectWrapper
            {
                StageObject = parentStageObject.Objects.Objects[0] // default shape target.
            };
        }

        base.CreateStageObjectDataInstance(service, stageObjWrapper, slide);
    }

    public override eAccType DefaultAccType => eAccType.slider;

    public override void AssignAccessibility(bwIAccessibility accObj)
    {
        base.AssignAccessibility(accObj);

        // Assistive technology triggers the slider's default action through onrelease.
        accObj.AssignDefaultAction("onrelease");
    }

    protected override ShapeAltTextBuilder GetAltTextBuilder()
    {
        return new SliderShapeAltTextBuilder(this, Project.Variables, this);
    }

    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();

        // Disposed after the base resources and set to null, so a repeated dispose skips it.
        if (trackAppearance != null)
        {
            trackAppearance.Dispose();
            trackAppearance = null;
        }
    }

    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        // The track's assets are replaced along with the thumb's.
        base.ReplaceAsset(replacementAssetInfo);
        (TrackAppearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);
    }

    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);
        (TrackAppearance as IAssetUser)?.AddAssetReference(calculator);
    }
}
