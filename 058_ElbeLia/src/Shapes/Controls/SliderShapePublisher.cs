/*
 * Turns a slider into player stage objects. The existing stage object becomes the thumb, and a
 * separate vector shape one depth below it is built as the track and added to the same state
 * group. The thumb is shrunk to the renderer's thumb bounds and unrotated, and the group takes
 * over the slider's tag and rotation. The group's show and set-states action groups are extended
 * so the track appears and disappears with the thumb. Every set-object-state action is mirrored
 * onto the track, and the track is registered as a hot area of each action state. Track states are
 * generated per shape state and adornment, each with its own vector data.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Player;
using System.Drawing;
using System.Linq;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// Needs the slider shape being published, a factory for the state adornments to reproduce on the
/// track, and a builder that turns a shape state and adornment into the track's appearance.
/// </summary>
internal sealed class SliderShapePublisher(
        ISliderShape sliderShape,
        IShapeStateAdornmentsFactory shapeStateAdornmentsFactory,
        IStateAppearanceBuilder trackStateAppearanceBuilder)
{
    /// <summary>
    /// Appended to the thumb's Id to form the track's Id, e.g. an Id of "s1" gives "s1_track".
    /// </summary>
    private const string TrackIdSuffix = "_track";

    /// <summary>
    /// The track is created first, from the stage object's full width and height. After that the
    /// stage object is shrunk to the thumb bounds, so reordering these steps would size the track
    /// to the thumb.
    /// </summary>
    internal void BuildSliderShapeStageObject(bwStateGroup sliderShapeStateGroup, bwStageObject sliderShapeStageObject, IPlayerService service)
    {
        var sliderShapeStageObjectTrack = this.CreateSliderTrack(service, sliderShapeStageObject);

        sliderShapeStateGroup.AddObject(sliderShapeStageObjectTrack);

        // Tag and rotation move to the group, so the thumb and track rotate together as one unit.
        sliderShapeStateGroup.Tag = sliderShapeStageObject.Tag;
        sliderShapeStateGroup.Rotation = sliderShapeStageObject.Rotation;

        // Resize the thumb to match the vector bounds

        if (sliderShape.SliderShapeRenderer != null)
        {
            // Thumb bounds are measured inside a rectangle at the origin with the stage object's
            // full size, so the result is relative to the slider itself.
            var thumbBounds = Rectangle.Round(sliderShape.SliderShapeRenderer
                .GetThumbBounds(new Rectangle(0, 0, sliderShapeStageObject.Width, sliderShapeStageObject.Height)));

            // The thumb's X is reset to 0, and its Y is kept only for vectored shapes.
            var publishThumbBounds = GetPublishThumbLocation(thumbBounds);

            sliderShapeStageObject.XPos = publishThumbBounds.X;
            sliderShapeStageObject.YPos = publishThumbBounds.Y;
            sliderShapeStageObject.Width = publishThumbBounds.Width;
            sliderShapeStageObject.Height = publishThumbBounds.Height;
        }

        // Reset parent rotation as an action can't be performed on the track (drag x and y do not match)

        sliderShapeStageObject.Rotation = 0;
        // The pivot is set to the centre of the resized thumb, e.g. a 20 by 12 thumb pivots at
        // (10, 6).
        sliderShapeStageObject.RotateXPos = sliderShapeStageObject.Width / 2f;
        sliderShapeStageObject.RotateYPos = sliderShapeStageObject.Height / 2f;

        var showActionGroup = sliderShapeStateGroup.FindActionGroup("_show");

        // Inserting at index 0 places the track's show before the existing actions of the _show
        // group. Nothing is added when the group does not exist.
        showActionGroup?.InsertAction(0, new bwActShow(sliderShapeStageObjectTrack.Id, eValueType.str));

        // Show and hide the thumb and track as a modifier

        var setStatesActionGroup = sliderShapeStateGroup.FindActionGroup("_setstates");

        if (setStatesActionGroup is not null)
        {
            // When sliderShapeStageObject.OnStage is "on" show this modifier includes both sliderShapeStageObject and sliderShapeStageObjectTrack otherwise both are hidden(with the else clause)
            // This trigger is to hide and show sliders when a reset slider - proper setting of slider related variables must be maintained 

            var sliderOnStageModifier = new bwActIfThen(new bwCompare(
                eCompareOp.eq,
                "OnStage",
                eValueType.boolean,
                BridgeWaterValueHelper.GetBooleanString(true),
                eValueType.str));

            // When OnStage is true both objects are shown, and otherwise both are hidden, so the
            // track never remains visible without its thumb.
            sliderOnStageModifier.AddThenAction(new bwActShow(sliderShapeStageObject.Id, eValueType.str));
            sliderOnStageModifier.AddThenAction(new bwActShow(sliderShapeStageObjectTrack.Id, eValueType.str));
            sliderOnStageModifier.AddElseAction(new bwActHide(sliderShapeStageObject.Id, eValueType.str));
            sliderOnStageModifier.AddElseAction(new bwActHide(sliderShapeStageObjectTrack.Id, eValueType.str));

            setStatesActionGroup.AddAction(sliderOnStageModifier);
        }

        // Update the SetStates actions so that the track state also shows

        foreach (var actionState in sliderShapeStateGroup.ActionStates)
        {
            // ToList takes a snapshot, so the loop walks only the original actions and not the
            // mirrored ones added inside it.
            foreach (var action in actionState.Actions.Actions.ToList())
            {
                if (action is bwActSetObjectState thumbSetState)
                {
                    // The mirror keeps the thumb's state reference and the type of its object
                    // reference, but targets the track's Id.
                    actionState.AddAction(new bwActSetObjectState()
                    {
                        StateRef = thumbSetState.StateRef,
                        ObjectRef = new bwValueRef(thumbSetState.ObjectRef.Type, sliderShapeStageObjectTrack.Id)
                    });
                }
            }

            // To prevent extra actions from being processed, when a slider track is clicked
            // the thumb should not respond to this (this is also the support of keyboard events)

            actionState.AddHotArea(sliderShapeStageObjectTrack.Id);
        }
    }

    private Rectangle GetPublishThumbLocation(Rectangle thumbBounds)
    {
        // Example: thumb bounds (10, 4, 20, 12) give (0, 4, 20, 12) when vectored and (0, 0, 20,
        // 12) otherwise.
        if (((IShapeItem)sliderShape).IsVectored)
        {
            return new Rectangle(
                x: 0,
                y: thumbBounds.Y,
                width: thumbBounds.Width,
                height: thumbBounds.Height);
        }

        return new Rectangle(0, 0, thumbBounds.Width, thumbBounds.Height);
    }

    private bwStageObject CreateSliderTrack(IPlayerService service, bwStageObject sliderShapeStageObject)
    {
        // The track copies the slider's scale, offset, size, lock, scrolling and resume settings.
        // It is unrotated because the group carries the rotation, and one depth below the thumb so
        // the thumb draws over it.
        var sliderStageObjectTrack = new bwVectorShape(sliderShapeStageObject.DrawingTheme)
        {
            Id = sliderShapeStageObject.Id + TrackIdSuffix,
            XPos = 0,
            XScale = sliderShapeStageObject.XScale,
            YScale = sliderShapeStageObject.YScale,
            XOffset = sliderShapeStageObject.XOffset,
            YOffset = sliderShapeStageObject.YOffset,
            Width = sliderShapeStageObject.Width,
            Height = sliderShapeStageObject.Height,
            ShuffleLock = sliderShapeStageObject.ShuffleLock,
            Scrolling = sliderShapeStageObject.Scrolling,
            Rotation = 0,
            Resume = sliderShapeStageObject.Resume,
            Depth = sliderShapeStageObject.Depth - 1,
        };

        if (sliderShape.SliderShapeRenderer != null)
        {
            // Only the track rectangle's top and height are applied, so the track keeps X 0 and
            // the slider's full width.
            var trackBounds = sliderShape.SliderShapeRenderer.GetTrackRectangle(new Rectangle(0, 0, sliderStageObjectTrack.Width, sliderStageObjectTrack.Height));

            sliderStageObjectTrack.YPos = (int)trackBounds.Top;
            sliderStageObjectTrack.Height = (int)trackBounds.Height;
            // The pivot is the track's centre, e.g. width 200 with top 8 and height 4 gives
            // RotateXPos 100 and RotateYPos 10.
            sliderStageObjectTrack.RotateXPos = sliderStageObjectTrack.XPos + (sliderStageObjectTrack.Width / 2f);
            sliderStageObjectTrack.RotateYPos = sliderStageObjectTrack.YPos + (sliderStageObjectTrack.Height / 2f);

            // The vector data is drawn in the track's own coordinates, so the bounds are moved to
            // the origin while keeping their size.
            var localTrackBounds = trackBounds;

            localTrackBounds.X = 0;
            localTrackBounds.Y = 0;

            // Create the default object data

            sliderStageObjectTrack.Data = CreateSliderTrackObjectData(service, sliderShape.GetDefaultState(), ShapeStateAdornment.None, sliderStageObjectTrack, localTrackBounds);

            // For each shape state add a slider track state

            CreateSliderTrackStates(service, sliderStageObjectTrack, localTrackBounds);
        }

        // Track does not need these

        sliderStageObjectTrack.Variables = null;
        sliderStageObjectTrack.Events = null;
        sliderStageObjectTrack.ActionGroups = null;

        return sliderStageObjectTrack;
    }

    private void CreateSliderTrackState(IPlayerService service, bwVectorShape sliderTrack, IShapeStateInfo state, ShapeStateAdornment adornment, string stateName, RectangleF trackBounds)
    {
        sliderTrack.AddState(new bwObjectState()
        {
            Name = stateName,
            Data = this.CreateSliderTrackObjectData(service, state, adornment, sliderTrack, trackBounds)
        });
    }

    private void CreateSliderTrackStates(IPlayerService service, bwVectorShape sliderTrack, RectangleF trackBounds)
    {
        // The adornment list is fetched once and applied to every non-adornment state.
        var adornments = shapeStateAdornmentsFactory.GetShapeStateAdornments(sliderShape);

        // Create a set of states for the track that match both the main shape and any occlusion effects

        foreach (var state in sliderShape.States)
        {
            // Adornment states are skipped here, because their variants come from the inner
            // adornment loop.
            if (!state.IsAdornment)
            {
                var stateName = state.Name;

                // The "Normal" state does not work on the player
                // Need to play the "_default" State

                if (stateName == "Normal")
                {
                    // No plain track state is added for "Normal", because the track's default data
                    // already comes from the shape's default state. Only its adornment variants
                    // are added, named from "_default".
                    stateName = "_default";
                }
                else
                {
                    this.CreateSliderTrackState(service, sliderTrack, state as IShapeStateInfo, ShapeStateAdornment.None, stateName, trackBounds);
                }

                foreach (var adornment in adornments)
                {
                    // The adornment state name is built from the possibly renamed state name, so
                    // the track's names line up with the ones the player uses.
                    var adornmentState = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString(stateName, adornment);

                    this.CreateSliderTrackState(service, sliderTrack, state as IShapeStateInfo, adornment, adornmentState, trackBounds);
                }
            }
        }
    }

    private bwObjectData CreateSliderTrackObjectData(IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, bwVectorShape sliderTrack, RectangleF trackBounds)
    {
        var objectData = new bwObjectData()
        {
            VectorData = new bwVectorData()
        };

        objectData.VectorData.CreateShape(true, 1);

        // The appearance is built separately for each state and adornment pair, and the style
        // painter writes the track's vector data at the rounded bounds using that appearance.
        var appearance = trackStateAppearanceBuilder.BuildAppearance(shapeState, adornment);

        sliderShape.StylePainter.AddTrackVectorData(service, sliderTrack, objectData.VectorData, Rectangle.Round(trackBounds), appearance);

        return objectData;
    }
}
