using Drawing = Zaldaren.Drawing;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace ElbeLia.Shapes.Controls.Dials
{
    using Zaldaren.Bridgewater.Player.Conditions;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.Design;
    using Zaldaren.Design.Publish.Player;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Player;
    using Zaldaren.Timeline.Model;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal sealed class DialShapePublisher
    {
        #region Constants

        private const string DialFaceChildObjectIdSuffix = "_face";
        private const string DialPointerOverlayIdSuffix = "_pointerOverlay";

        private const string DialPointerIdSuffix = "_pointer";

        #endregion
        #region Fields

        private readonly IDialFaceBevelBuilder bevelBuilder;
        private readonly IDialShape dialShape;
        private readonly IStateAppearanceBuilder faceStateAppearanceBuilder;
        private readonly IShapeStateAdornmentsFactory shapeStateAdornmentsFactory;
        #endregion
        #region Constructors

        internal DialShapePublisher(IDialShape dialShape, IShapeStateAdornmentsFactory shapeStateAdornmentsFactory,
            IStateAppearanceBuilder faceStateAppearanceBuilder, IDialFaceBevelBuilder bevelBuilder)
        {
            this.dialShape = dialShape;
            this.shapeStateAdornmentsFactory = shapeStateAdornmentsFactory;
            this.faceStateAppearanceBuilder = faceStateAppearanceBuilder;
            this.bevelBuilder = bevelBuilder;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Replaces the dial in its state group with a pointer group that wraps it, adds a separate
        /// face, and then rewires show, set-state and hot-area actions so every new part follows
        /// the dial. The steps depend on each other: the ids gathered below must be final before
        /// the fix-ups run.
        /// </summary>
        internal void BuildDialShapeStageObject(bwStateGroup dialShapeStateGroup,
            bwStageObject dialShapeStageObject, IPlayerService service)
        {
            // so it doesnt feel natural.. but these order of events work

            // dial face is ALWAYS the shape
            bwStageObject dialFace = this.CreateDialFace(service, dialShapeStageObject);
            
            // create a small vector shape that HOLDS the face and the pointer
            // so we can iontercept hit testing for the pointer
            bwObjGroup dialPointer = this.CreateDialPointerGroup(service, dialShapeStageObject);
            // The pointer group takes the tab order, alt text and drag rotation from the dial, and
            // later code clears those on the dial itself. The pointer group becomes the single
            // interactive part.
            dialPointer.DragRotationProperties = dialShapeStateGroup.DragRotationProperties;
            dialPointer.TabEnabled = dialShapeStageObject.TabEnabled;
            dialPointer.TabIndex = dialShapeStageObject.TabIndex;
            // This reads the alt text and also clears it on the dial, so only the pointer group
            // carries it.
            dialPointer.AltText = this.GetPointerAltText(dialShapeStageObject);
            dialPointer.AccType = Zaldaren.Bridgewater.Player.Accessibility.eAccType.button;

            // find the index of where we previously had the dial inside 
            // the state group
            int index = dialShapeStateGroup.Objects.Objects.FindIndex
                (obj => obj.Id == dialShapeStageObject.Id);
            
            // repoint the dial to the HIT TEST grouping 
            // shape
            dialShapeStateGroup.Objects.Objects[index] = dialPointer;
            
            // we need to coorect SOME of the coordinate systems
            List<string> additionalShapeIds = new List<string>();

            // ok.. we need pointer overlay as first object
            // as we do not rotate or do anything because the actual face
            // is a rectangle at shape size
            additionalShapeIds.Add(dialPointer.Id);

            // if the face moves.. or is on a child object
            // we add some additional scoping
            // otherwise we add some direct shape ID's to the dial face
            // and the pointer and the pointer overlay
            if (this.ShouldFaceRotate())
            {
                // this face state might only be .. simple path data
                // so not even accurate to call it a shape
                dialPointer.AddObject(dialFace);

                // we need the shape for visibilty purposes
                // and ofcourse the state tree
                dialPointer.AddObject(dialShapeStageObject);

                // ok.. we need to fix some set state references to the dial face state
                additionalShapeIds.Add(PlayerUtils.BuildPath(dialPointer.Id, dialFace.Id));
            }
            else
            {
                // If the face does not rotate it sits beside the pointer group in the state group
                // and is addressed by its bare id.
                dialShapeStateGroup.AddObject(dialFace);

                // The overlay is only needed when a bevel is painted, which is also the only case
                // where the face is kept out of the rotating group.
                if (this.ShouldPublishPointerOverlay())
                {
                    bwStageObject dialPointerOverlay = this.CreateDialPointerOverlay(service, dialShapeStageObject);
                    dialPointer.AddObject(dialPointerOverlay);
                    additionalShapeIds.Add(PlayerUtils.BuildPath(dialPointer.Id, dialPointerOverlay.Id));
                }

                // we need the shape for handling setstates way down in the state tree
                // this includes the pointer
                dialPointer.AddObject(dialShapeStageObject);

                // ok.. we need to fix some set state references to the dial face state
                additionalShapeIds.Add(dialFace.Id);
            }

            // rename so we can find the shape again with fixups
            dialShapeStageObject.Id = dialShapeStageObject.Id + DialPointerIdSuffix;
            
            // ok we always need to assume some weird hand-plugged stateting on the actual
            // pointer :-/
            additionalShapeIds.Add(PlayerUtils.BuildPath(dialPointer.Id, dialShapeStageObject.Id));

            // no single hits on the groups
            dialShapeStateGroup.TabEnabled = false;
            // Tabbing and drag rotation now belong only to the pointer group, so the state group
            // and the dial give them up.
            dialShapeStageObject.TabEnabled = false;

            // no drag rotation
            dialShapeStageObject.DragRotationProperties = null;
            dialShapeStateGroup.DragRotationProperties = null;
            
            // we want to hoist value to the root state group
            dialShapeStateGroup.Tag = dialShapeStageObject.Tag;

            // Rotation moves from the dial up to the state group. The dial is then reset to local
            // coordinates at the group origin, with its pivot at its centre.
            dialShapeStateGroup.Rotation = dialShapeStageObject.Rotation;

            // Bounds are rounded before they are written back because width and height are
            // integers.
            Rectangle bounds = Rectangle.Round(dialShapeStageObject.Bounds);

            dialShapeStageObject.XPos = 0;
            dialShapeStageObject.YPos = 0;

            dialShapeStageObject.Width = bounds.Width;
            dialShapeStageObject.Height = bounds.Height;
            
            dialShapeStageObject.Rotation = 0f;
            
            // Example: a 200 x 100 dial gets its pivot at 100, 50.
            dialShapeStageObject.RotateXPos = dialShapeStageObject.Width / 2.0f;
            dialShapeStageObject.RotateYPos = dialShapeStageObject.Height / 2.0f;

            // ok.. so we need to FIX UP the state references so they show / hide OUR DIAL
            // as part of the _show/_setstates
            
            // fix up all the show actions that refer to this shape
            // we need to ensure that we also show / hide the other shape (the face bitmap)
            FixUpShowActionShapeReferences(dialShapeStateGroup, additionalShapeIds);

            // fix up all the set state actions that refer to this shape
            // we need to ensure that we also set state the other shape (the face bitmap)
            FixUpSetStatesShapeReferences(dialShapeStateGroup, additionalShapeIds);

            // fix up all the action states that refer to this shape
            // we need to ensure that we also set state the other shape (the face bitmap)
            FixUpActionStatesShapeReferences(dialShapeStateGroup, additionalShapeIds);
        }

        
        private bool ShouldFaceRotate()
        {
            // The face rotates as its own shape only when no bevel is painted and the style is not
            // Foreground.
            DialFaceType dialFaceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(this.dialShape.Style);

            // if we ddnt need as to publish a bevel
            // then we can probably publish as a attached shape state of the dial pointer
            // with anchoring
            if (this.bevelBuilder.ShouldPaintBevel(this.dialShape.FaceAppearance, dialFaceType))
            {
                return false;
            }

            // we dont want to rotate the foregorund style at all
            if (dialFaceType == DialFaceType.Foreground)
            {
                return false;
            }

            // we want to run it as a separate shape to get alpha and whatnot
            return true;
        }

        private bool ShouldPublishPointerOverlay()
        {
            DialFaceType dialFaceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(this.dialShape.Style);
            return this.bevelBuilder.ShouldPaintBevel(this.dialShape.FaceAppearance, dialFaceType);
        }

        private string GetPointerAltText(bwStageObject dialShapeStageObject)
        {
            // If there is no vector data, the alt text is empty and nothing is cleared.
            if (dialShapeStageObject == null || dialShapeStageObject.Data == null || dialShapeStageObject.Data.VectorData == null)
            {
                return string.Empty;
            }

            string altText = dialShapeStageObject.Data.VectorData.AltText;
            dialShapeStageObject.Data.VectorData.AltText = string.Empty;
            return altText;
        }

        private bwStageObject CreateDialFace(IPlayerService service, bwStageObject dialShapeStageObject)
        {
            // A Background face is placed one depth level under the dial and any other face one
            // level over it.
            int depthIncrement = DialPainterFactory.GetDialFaceTypeFromDialStyle(this.dialShape.Style) == DialFaceType.Background ? -1: 1;
            bwVectorShape dialFace = CopyStageObject<bwVectorShape>(
                dialShapeStageObject, drawingTheme => new bwVectorShape(drawingTheme),
                DialFaceChildObjectIdSuffix, depthIncrement);

            // No rotation of the child shape allowed
            bwStageObject faceChildShape = dialFace;
            RectangleF faceBounds = this.GetFaceBoundsForPublish(dialShapeStageObject, ref faceChildShape);

            // An empty rectangle means the shape has no dial renderer. In that case the face keeps
            // no data and no states.
            if (!faceBounds.IsEmpty)
            {
                // ok basic data on the states of this particular shape
                dialFace.RotateXPos = dialFace.XPos + dialFace.Width / 2.0f;
                dialFace.RotateYPos = dialFace.YPos + dialFace.Height / 2.0f;
                dialFace.Data = this.CreateDialFaceObjectData(
                    service, this.dialShape.GetDefaultState(), 
                    ShapeStateAdornment.None, dialFace, faceBounds);

                this.CreateChildObjectStates(service, dialFace, faceBounds, this.CreateDialFaceObjectData);
            }

            // no anchoring events or variables required.. these should all be embedded
            // our the percomputed states.. no interacitivity allowed
            dialFace.Variables = null;
            
            dialFace.Events = null;
            
            dialFace.ActionGroups = null;
            
            return dialFace;
        }

        bwObjectData CreateDialFaceObjectData(IPlayerService service, IShapeStateInfo shapeState, 
            ShapeStateAdornment adornment,
            bwVectorShape dialFace, RectangleF faceBounds)
        {
            bwObjectData objectData = new bwObjectData
            {
                VectorData = new bwVectorData()
            };
            objectData.VectorData.CreateShape();
            // ok this is a normal data of vector data.. in the end :D
            IAppearance appearance = this.faceStateAppearanceBuilder.BuildAppearance(shapeState, adornment);

            this.dialShape.StylePainter.AddFaceVectorData(service, dialFace, objectData.VectorData,
                this.dialShape.Rotation, Rectangle.Round(faceBounds), appearance);
            return objectData;
        }

        private void CreateChildObjectStates<T>(IPlayerService service, T childObject, RectangleF shapeBounds,  BuildObjectData<T> buildObjectData) 
        where T : bwStageObject
        {
            List<ShapeStateAdornment> adornments = this.shapeStateAdornmentsFactory.GetShapeStateAdornments(this.dialShape);

            // Adornment states are skipped because they are produced below as combinations of each
            // base state with each adornment.
            foreach (IShapeState shapeState in this.dialShape.States)
            {
                if (shapeState.IsAdornment)
                {
                    continue;
                }

                string stateName = shapeState.Name;
                // Normal is renamed _default and gets no plain state of its own, since the
                // object's Data already holds the default look. Its adornment combinations are
                // still built under the _default name.
                if (stateName == "Normal")
                {
                    stateName = "_default";
                }
                else
                {
                    this.CreateChildObjectState(service, childObject, shapeState as IShapeStateInfo, ShapeStateAdornment.None, stateName, shapeBounds, buildObjectData);
                }

                foreach (ShapeStateAdornment adornment in adornments)
                {
                    var adornmentStateName = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString(stateName, adornment);
                    this.CreateChildObjectState(service, childObject, shapeState as IShapeStateInfo, adornment, adornmentStateName,
                        shapeBounds, buildObjectData);
                }
            }
        }
        
        private void CreateChildObjectState<T>(IPlayerService service, T childObject, 
            IShapeStateInfo state, ShapeStateAdornment adornment,
            string stateName, RectangleF shapeBounds, BuildObjectData<T> buildObjectData) 
        where T : bwStageObject
        {
            childObject.AddState(new bwObjectState
            {
                Name = stateName,
                Data = buildObjectData(service, state, adornment, childObject, shapeBounds)
            });
        }
        
        private bwObjGroup CreateDialPointerGroup(IPlayerService service, bwStageObject dialShapeStageObject)
        {
            bwObjGroup pointerGroup = CopyStageObject<bwObjGroup>(
                dialShapeStageObject, drawingTheme => new bwObjGroup(drawingTheme));
            

            // No rotation of the child shape allowed
            bwStageObject childShape = pointerGroup;
            RectangleF pointerOverlayBounds = this.GetPointerOverlayBoundsForPublish(dialShapeStageObject, ref childShape);

            if (!pointerOverlayBounds.IsEmpty)
            {
                // no states for the actual dial pointer group asside from any possible
                // adornment states on the face.. if we need those
                this.CreateChildObjectStates(service, pointerGroup, pointerOverlayBounds,
                    this.CreateDialPointerOverlayGroupObjectData);
            }

            return pointerGroup;
        }
        
        private bwStageObject CreateDialPointerOverlay(IPlayerService service, bwStageObject dialShapeStageObject)
        {
            bwVectorShape pointerOverlay = CopyStageObject<bwVectorShape>(
                dialShapeStageObject, drawingTheme => new bwVectorShape(drawingTheme),
                DialPointerOverlayIdSuffix, -1); // this has to go BEFORE the pointer... because the pointer has a drop shadow normally

            // No rotation of the child shape allowed
            bwStageObject faceChildShape = pointerOverlay;
            RectangleF faceBounds = this.GetFaceBoundsForPublish(dialShapeStageObject, ref faceChildShape);

            if (!faceBounds.IsEmpty)
            {
                // ok basic data on the states of this particular shape
                pointerOverlay.Data = this.CreateDialPointerOverlayObjectData(
                    service, this.dialShape.GetDefaultState(), ShapeStateAdornment.None, 
                    pointerOverlay, faceBounds);

                this.CreateChildObjectStates(service, pointerOverlay, faceBounds, 
                    this.CreateDialPointerOverlayObjectData);
            }

            return pointerOverlay;
        }

        bwObjectData CreateDialPointerOverlayGroupObjectData(IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, bwObjGroup dialFaceOverlayGroup, RectangleF faceBounds)
        {
            // nothing needed here because this is JUST a wrapper
            return new bwObjectData();
        }
        
        bwObjectData CreateDialPointerOverlayObjectData(IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, bwVectorShape dialFaceOverlay, RectangleF faceBounds)
        {
            bwObjectData objectData = new bwObjectData
            {
                VectorData = new bwVectorData()
            };
            objectData.VectorData.CreateShape();
            
            // first.. just lets get the bevel out..
            // in the end
            this.dialShape.StylePainter.AddPointerOverlayVectorData(service, dialFaceOverlay, objectData.VectorData, Rectangle.Round(faceBounds));
            return objectData;
        }


        private RectangleF GetFaceBoundsForPublish(bwStageObject dialShapeStageObject, ref bwStageObject faceVectorShape)
        {
            if (this.dialShape.DialShapeRenderer == null)
            {
                return RectangleF.Empty;
            }

            // The face rectangle is measured in the dial's own local space, starting at 0, 0, not
            // at its stage position.
            RectangleF faceRect = this.dialShape.DialShapeRenderer.GetFaceRectangle(new Rectangle(0, 0, dialShapeStageObject.Width,
                    dialShapeStageObject.Height));

            // ok FACT is.. we need to update face width and height
            // because for some reason when we get the face rectangle
            // we are assuming we need it for the drawing location
            // UGH

            faceVectorShape.YPos = (int)faceRect.Top;
            faceVectorShape.Height = (int)faceRect.Height;

            // and now.. just make it LOCAL
            // CON.. this assume there is NO rotation
            RectangleF ret = faceRect;
            // The returned rectangle is moved to the origin so it is local to the target shape.
            // Rotation is not taken into account.
            ret.X = 0;
            ret.Y = 0;

            return ret;
        }

        private RectangleF GetPointerOverlayBoundsForPublish(bwStageObject dialShapeStageObject, ref bwStageObject pointerOverlayGroupVectorShape)
        {
            // default empty
            RectangleF overlayRect = RectangleF.Empty;
            if (this.dialShape.DialShapeRenderer == null)
            {
                return overlayRect;
            }

            DialFaceType dialFaceType = DialPainterFactory.GetDialFaceTypeFromDialStyle(this.dialShape.Style);

            // default, always the entire shape size
            Rectangle boundsRect = new Rectangle(0, 0, dialShapeStageObject.Width, dialShapeStageObject.Height);

            // override with face rect if style allows
            if (dialFaceType == DialFaceType.Background)
            {
                overlayRect = this.dialShape.DialShapeRenderer.GetFaceRectangle(boundsRect);
            }
            else
            {
                overlayRect = boundsRect;
            }

            return overlayRect;
        }

        private static void FixUpActionStatesShapeReferences(bwStateGroup dialShapeStateGroup,
            List<string> additionalShapeIds)
        {
            foreach(bwActionState actionState in dialShapeStateGroup.ActionStates)
            {
                // The list is copied because new actions are added to the same action state during
                // the loop.
                foreach (bwAction action in actionState.Actions.Actions.ToList())
                {
                    if (action is bwActSetObjectState actSetObjectState)
                    {
                        // for each ADDITIONAL shape id, we want to add a set object state
                        // for the first app sliger.. we only want to fix up set state requests
                        foreach (string shapeId in additionalShapeIds)
                        {
                            // we want a clone for each additional shape.. so just re-use the object
                            // data we have
                            actionState.AddAction(new bwActSetObjectState
                            {
                                StateRef = actSetObjectState.StateRef,
                                ObjectRef = new bwValueRef(actSetObjectState.ObjectRef.Type, shapeId)
                            });
                        }
                    }
                }

                // Every extra id also becomes a hot area, so hits on the new parts trigger the
                // dial's action states.
                foreach (string shapeId in additionalShapeIds)
                {
                    actionState.AddHotArea(shapeId);
                }
            }
        }
        
        /// <summary>
        /// Show and Hide the shapeId on the _setstates action
        /// </summary>
        /// <param name="dialShapeStateGroup"></param>
        /// <param name="additionalShapeIds"></param>
        private static void FixUpSetStatesShapeReferences(bwStateGroup dialShapeStateGroup, List<string> additionalShapeIds)
        {
            bwActionGroup setStatesActionGroup = dialShapeStateGroup.FindActionGroup("_setstates");
            if (setStatesActionGroup != null)
            {
                // One if/then block shows all extra parts while OnStage is true and hides them
                // otherwise. Nothing is added when the group has no _setstates action.
                bwActIfThen showHideShapeIfThen = new bwActIfThen(
                    new bwCompare(eCompareOp.eq, "OnStage", eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.str));
                foreach (string shapeId in additionalShapeIds)
                {
                    showHideShapeIfThen.AddThenAction(new bwActShow(shapeId, eValueType.str));
                    showHideShapeIfThen.AddElseAction(new bwActHide(shapeId, eValueType.str));
                }

                setStatesActionGroup.AddAction(showHideShapeIfThen);
            }
        }

        /// <summary>
        /// Show and Hide the shapeId on the _show action
        /// </summary>
        /// <param name="dialShapeStateGroup"></param>
        /// <param name="additionalShapeIds"></param>
        private static void FixUpShowActionShapeReferences(bwStateGroup dialShapeStateGroup, List<string> additionalShapeIds)
        {
            bwActionGroup showActionGroup = dialShapeStateGroup.FindActionGroup("_show");
            if (showActionGroup != null)
            {
                foreach (string shapeId in additionalShapeIds)
                {
                    // Show actions are only added, never hide actions. Nothing is added when the
                    // group has no _show action.
                    showActionGroup.AddAction(new bwActShow(shapeId, eValueType.str));
                }
            }
        }

        private static T CopyStageObject<T>(bwStageObject stageObject,
            System.Func<Drawing.Theme.DrawingTheme, T> stageObjectFactory,  string idSuffix = "", int depthIncrement = 0)
            where T : bwStageObject
        {
            var pointerStateGroup = stageObjectFactory.Invoke(stageObject.DrawingTheme);

            // We need a new ID for the pointerStateGroup, but also need to point to the
            // ID for the shape as the pointer state group is just a wrapper for the shape
            pointerStateGroup.Id = stageObject.Id + idSuffix;
            
            // Only X is reset here; YPos is left at the factory default unless
            // GetFaceBoundsForPublish sets it.
            pointerStateGroup.XPos = 0;

            // ok.. this will never be supported.. but inherit from the normal
            pointerStateGroup.XScale = stageObject.XScale;
            pointerStateGroup.YScale = stageObject.YScale;
            pointerStateGroup.XOffset = stageObject.XOffset;
            pointerStateGroup.YOffset = stageObject.YOffset;

            pointerStateGroup.Width = stageObject.Width;
            pointerStateGroup.Height = stageObject.Height;

            pointerStateGroup.ShuffleLock = stageObject.ShuffleLock;
            pointerStateGroup.Scrolling = stageObject.Scrolling;

            // and no rotation
            pointerStateGroup.Rotation = 0f;

            pointerStateGroup.Resume = stageObject.Resume;
            pointerStateGroup.Depth = stageObject.Depth + depthIncrement;

            // dont add to tabbing
            pointerStateGroup.TabEnabled = false;

            return pointerStateGroup;
        }

        private delegate bwObjectData BuildObjectData<in T> (IPlayerService service, IShapeStateInfo state, ShapeStateAdornment adornment, T shape, RectangleF bounds) where T: bwStageObject;
        #endregion
    }
}
