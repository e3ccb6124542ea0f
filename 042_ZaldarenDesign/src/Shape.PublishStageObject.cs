/*
 * Turns a design shape into player objects for publishing. A stage object is created through a
 * chain of virtual factories. Object data is built once per design state: image or vector data,
 * HTML5 data, alt text and tagged shapes, plus extra adornment states derived from each one.
 * Default-state data goes back to the caller, while every other state is added to the stage
 * object. CreateStateGroup then wraps a finished stage object in its state group. It moves
 * variables, action groups, animations, events and geometry onto the group, makes the object's
 * position group-relative, and adds a "_show" group that runs first on transition in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

using Zaldaren.Player;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;

using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Win32;

using Zaldaren.Design.Publish;
namespace Zaldaren.Design
{
    public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback,
        IClipboardProjectDataProvider, IShape, IShapeStateInfo, IPlayerShape
    {
        /// <summary>
        /// Public entry point that forwards to AddPlayerEventsCore, the same call the explicit
        /// IPlayerShape implementation below makes.
        /// </summary>
        public virtual void AddPlayerEvents(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.IPlayerTimeline timeLine, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
        {
            AddPlayerEventsCore(service, timeLine, stageObj);
        }

        bool IPlayerShape.CanPublish
        {
            get { return CanPublish; }
        }

        /// <summary>
        /// Explicit interface member that forwards to GetStageObject, so player code holding only
        /// IPlayerShape gets the same stage object.
        /// </summary>
        bwStageObject IPlayerShape.GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            var stateObj = GetStageObject(service, slide);
            return stateObj;
        }


        /// <summary>
        /// Registers hot areas with dotted ids for an object and its nested children. For example,
        /// a group "g" holding "a" and "b" registers "g", "g.a" and "g.b". Because parentId is a
        /// string parameter, each sibling's recursive call builds on the same prefix and never on a
        /// sibling's path.
        /// </summary>
        private static void AddHotArea(bwActionState state, bwStageObject stageObj, string parentId = "")
        {
            // The separator is added only when a prefix exists, so top-level ids carry no leading
            // dot.
            if (!string.IsNullOrEmpty(parentId))
                parentId += ".";
            parentId += stageObj.Id;
            state.AddHotArea(parentId);


            // Recursion continues only into objects implementing bwIObjectList that hold a
            // non-empty nested list; anything else is a leaf.
            var objList = stageObj as bwIObjectList;
            if (objList != null && objList.Objects != null && objList.Objects.Objects != null &&
                objList.Objects.Objects.Count > 0)
            {
                foreach (var itm in objList.Objects.Objects)
                {
                    AddHotArea(state, itm, parentId);
                }
            }
        }

        /// <summary>
        /// stageObj.StateGroup must be non-null, because from the drag-property copy onward it is
        /// dereferenced without a check. The group gains one action state per state, "_default"
        /// first. Each action state sets the object's state and makes the object and all group
        /// children hot areas.
        /// </summary>
        protected static bwStateGroup CreateStateGroup(bwStageObject stageObj)
        {
            bwStateGroup stateGroup = null;

            var defaultActionState = new bwActionState("_default");
            defaultActionState.AddAction(new bwActSetObjectState(stageObj.Id, "_default"));
            defaultActionState.AddHotArea(stageObj.Id);

            stageObj.AddStateAction(defaultActionState);

            if (stageObj.StateGroup != null && stageObj.StateGroup.Objects != null &&
                stageObj.StateGroup.Objects.Objects != null)
            {
                foreach (var itm in stageObj.StateGroup.Objects.Objects)
                {
                    AddHotArea(defaultActionState, itm);
                }
            }
            
            // The same pattern repeats for each named state, so every state switch is clickable on
            // the object itself and on every child of the group.
            if (stageObj.States != null && stageObj.States.Count > 0)
            {
                foreach (bwObjectState state in stageObj.States)
                {
                    var actionState = new bwActionState(state.Name);
                    actionState.AddAction(new bwActSetObjectState(stageObj.Id, state.Name));
                    actionState.AddHotArea(stageObj.Id);
                    stageObj.AddStateAction(actionState);
                    if (stageObj.StateGroup != null && stageObj.StateGroup.Objects != null &&
                        stageObj.StateGroup.Objects.Objects != null)
                    {
                        foreach (var itm in stageObj.StateGroup.Objects.Objects)
                        {
                            AddHotArea(actionState, itm);
                        }
                    }
                }
            }

            // From here on, behaviour lists are appended to the group and then set to null on the
            // stage object, so each item ends up only on the group.
            stateGroup = stageObj.StateGroup;

            if (stageObj.Variables != null && stageObj.Variables.Count > 0)
            {
                if (stateGroup.Variables == null)
                    stateGroup.Variables = new List<bwVariable>();
                stateGroup.Variables.AddRange(stageObj.Variables);
                stageObj.Variables = null;
            }

            if (stageObj.ActionGroups != null && stageObj.ActionGroups.Count > 0)
            {
                if (stateGroup.ActionGroups == null)
                    stateGroup.ActionGroups = new List<bwActionGroup>();
                stateGroup.ActionGroups.AddRange(stageObj.ActionGroups);
                stageObj.ActionGroups = null;
            }

            if (stageObj.Animations != null && stageObj.Animations.Count > 0)
            {
                if (stateGroup.Animations == null)
                    stateGroup.Animations = new List<bwAnimation>();
                stateGroup.Animations.AddRange(stageObj.Animations);
                stageObj.Animations = null;
            }

            // All events except link-release events move to the group. FindAllEvents has to run
            // before Events is cleared because it reads that list. The release events are then
            // re-added, so they are the only events left on the stage object.
            if (stageObj.Events != null && stageObj.Events.Count > 0)
            {
                if (stateGroup.Events == null)
                    stateGroup.Events = new List<bwEvent>();
                foreach (var itm in stageObj.Events)
                {
                    if (!(itm is bwEvtLinkRelease))
                        stateGroup.AddEvent(itm);
                }

                List<bwEvtLinkRelease> releaseEvents = stageObj.FindAllEvents<bwEvtLinkRelease>();
                stageObj.Events = null;
                foreach (var itm in releaseEvents)
                {
                    stageObj.AddEvent(itm);
                }
            }

            // Drag properties are moved, since the source is nulled, while geometry is copied. The
            // group's Rotation is forced to 0 even though the rotation pivot is copied.
            stateGroup.DragDropProperties = stageObj.DragDropProperties;
            stageObj.DragDropProperties = null;
            stateGroup.DragRotationProperties = stageObj.DragRotationProperties;
            stageObj.DragRotationProperties = null;
            stateGroup.Id = stageObj.Id;
            stateGroup.XPos = stageObj.XPos;
            stateGroup.YPos = stageObj.YPos;
            stateGroup.XScale = stageObj.XScale;
            stateGroup.YScale = stageObj.YScale;
            stateGroup.XOffset = stageObj.XOffset;
            stateGroup.YOffset = stageObj.YOffset;
            stateGroup.Width = stageObj.Width;
            stateGroup.Height = stageObj.Height;
            stateGroup.ShuffleLock = stageObj.ShuffleLock;
            stateGroup.Scrolling = stageObj.Scrolling;
            stateGroup.Rotation = 0;
            stateGroup.RotateXPos = stageObj.RotateXPos;
            stateGroup.RotateYPos = stageObj.RotateYPos;
            stateGroup.Resume = stageObj.Resume;

            stateGroup.Depth = stageObj.Depth;

            // Data items are shifted by the negative position before the position is zeroed. For
            // example, an object at (100, 40) has its items offset by (-100, -40) and sits at (0,
            // 0), and the group now carries the (100, 40) placement.
            if (stageObj.Data != null)
            {
                stageObj.Data.OffsetItems(-stageObj.XPos, -stageObj.YPos);
            }
            stageObj.XPos = 0;
            stageObj.YPos = 0;

            // The stage object passes itself to AddStateObject only after its coordinates have
            // become group-relative.
            stageObj.AddStateObject(stageObj);

            // Actions in "_setstates" groups are rewritten by UpdateScope so that object
            // references resolve against this object rather than a parent scope.
            if (stateGroup.ActionGroups != null)
            {
                foreach (var itm in stateGroup.ActionGroups)
                {
                    if (itm.Name == "_setstates")
                        UpdateScope(itm.Actions, stageObj);
                }
            }
            // "_show" first shows the object by id and then, if a "_setstates" group exists, runs
            // it, so state setup follows visibility.
            var showActionGroup = stateGroup.AddActionGroup("_show");
            showActionGroup.AddAction(new bwActShow(stageObj.Id, eValueType.str));

            if (stateGroup.FindActionGroup("_setstates") != null)
            {
                showActionGroup.AddAction(new bwActExeActionGroup("_setstates"));
            }


            // An existing transition-in event is reused, or one is created. Inserting at index 0
            // makes "_show" run before any actions already on that event.
            var tevt = stateGroup.FindEvent<bwEvtTransitionIn>();
            if (tevt == null)
            {
                tevt = new bwEvtTransitionIn();
                stateGroup.AddEvent(tevt);
            }
            tevt.InsertAction(0, new bwActExeActionGroup(showActionGroup.Name));

            return stateGroup;
        }

        /// <summary>
        /// The child's accessibility type is overwritten with the primary's only when the primary
        /// is Repeat, Select or button and the child is Children or Decorative. A missing
        /// bwIAccType counts as default(eAccType), and a child without the interface is never
        /// changed. For example, a button primary turns a Decorative child into button.
        /// </summary>
        protected static void AssignStateGroupChildAccType(bwStageObject primaryStageObject, bwStageObject childStageObject)
        {
            var childAccType = childStageObject as bwIAccType;

            var primaryType = (primaryStageObject as bwIAccType)?.AccType ?? default(eAccType);
            var childType = childAccType?.AccType ?? default(eAccType);

            var updateType = primaryType is eAccType.Repeat or eAccType.Select or eAccType.button
                             &&
                             childType is eAccType.Children or eAccType.Decorative;

            if (updateType && childAccType != null)
            {
                childAccType.AccType = primaryType;
            }
        }


        /// <summary>
        /// Rewrites display-action references in place. Every "_parent." occurrence is removed, and
        /// a remaining "_this" becomes the stage object's id. So "_parent._parent.box" becomes
        /// "box", and "_parent._this" becomes stageObj.Id. Only if-then actions are descended into,
        /// through both branches; null lists end the walk.
        /// </summary>
        private static void UpdateScope(bwActionList actions, bwStageObject stageObj)
        {
            if (actions != null && actions.Actions != null)
            {
                foreach (bwAction action in actions.Actions)
                {
                    var displayAction = action as bwActDisplay;
                    if (displayAction != null)
                    {
                        string valueString = displayAction.ObjectRef.Value;
                        valueString = valueString.Replace("_parent.", "", StringComparison.Ordinal);
                        if (valueString == "_this")
                            valueString = stageObj.Id;
                        displayAction.ObjectRef.Value = valueString;
                    }

                    var ifAction = action as bwActIfThen;
                    if (ifAction != null)
                    {
                        UpdateScope(ifAction.ThenActions, stageObj);
                        UpdateScope(ifAction.ElseActions, stageObj);
                    }

                }
            }
        }

        IPlayerContainer IPlayerShape.GetParentContainer
        {
            get { return GetPlayerContainer; }
        }



        void IPlayerShape.AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            AddPlayerEventsCore(service, timeLine, stageObj);
        }

        /// <summary>
        /// Animations are added before motion paths on the same stage object.
        /// </summary>
        void IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
        {
            AddAnimations(service, stageObj);
            AddMotionPaths(stageObj);
        }



        public void OnWrite(IPlayerService service, bwStageObject stageObj)
        {
        }



        /// <summary>
        /// Combines the unique keys of the owning slide's guid and this shape's guid with "_", so
        /// Slide must be set. VisibleVarName appends "_showing" to form a per-shape, per-slide
        /// variable name.
        /// </summary>
        private string RestoreStateKeyBase
        {
            get { return CommonUtils.GetUniqueKey(this.Slide.Guid) + "_" + CommonUtils.GetUniqueKey(this.Guid); }
        }

        public string VisibleVarName
        {
            get { return RestoreStateKeyBase + "_showing"; }
        }

        /// <summary>
        /// The base stage object is a bwObjImage using the theme returned by OverrideDrawingTheme,
        /// with zoom disabled. Subclasses can replace it by overriding CreateStageObjectInstance,
        /// or the wrapper factory above it.
        /// </summary>
        protected bwStageObject CreateStageObjectInstanceCore(IPlayerService service, bwSlideBase slide)
        {
            var ret = new bwObjImage(OverrideDrawingTheme(slide.DrawingTheme)) { ZoomType = eImageZoomType.none };

            return ret;
        }

        protected virtual bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            return CreateStageObjectInstanceCore(service, slide);
        }

        protected virtual StageObjectWrapper CreateStageObjectInstanceWrapper(IPlayerService service, bwSlideBase slide)
        {
            var ret = CreateStageObjectInstance(service, slide);
            return new StageObjectWrapper() { StageObject = ret };
        }
        /// <summary>
        /// Keeps only the file name of the HTML5 data's URL and joins it to the HTML5 folder. For
        /// example, folder "h5" with URL "x/y/pic.png" gives "h5/pic.png".
        /// </summary>
        private static string GetHtml5Url(Zaldaren.Player.IPlayerService playerService, bwHtml5Data html5Data)
        {
            return playerService.Html5FolderName + "/" + System.IO.Path.GetFileName(html5Data.Url);
        }

        /// <summary>
        /// Builds one adornment state sized to the stage object, with the URL "&lt;content
        /// folder&gt;/&lt;stateName&gt;_&lt;filename&gt;". Vector shapes get vector data and no
        /// image data, which also skips the HTML5 asset block. Flags are ORed into AccState for
        /// Checked, Down and Disabled, so combined adornments set several bits. The state is added
        /// to the stage object and returned so the caller can tag shapes on it.
        /// </summary>
        private static bwObjectState AddAdornmentState(ObjectDataEventArgs2 e, string stateName, ShapeStateAdornment adornment)
        {
            var imgData = new bwImageData();
            imgData.FullAsset.Width = e.StageObj.Width;
            imgData.FullAsset.Height = e.StageObj.Height;
            var data = new bwObjectData
            {
                ImageData = imgData
            };

            var url = e.Service.ContentFolderName + "/" + stateName + "_" + e.Filename;
            imgData.FullAsset.Url = url;
            if (e.StageObj is bwVectorShape)
            {
                data.VectorData = e.StageObj.GetVectorData(() => new bwVectorData(), stateName);
                data.ImageData = null;
            }
            if (e.Service.Html5)
            {


                data.Html5Data = e.StageObj.GetHtml5Data(stateName);
                if (data.ImageData != null && data.Html5Data != null)
                {
                    var asset = data.ImageData.FullAsset;
                    asset.Html5Url = GetHtml5Url(e.Service, data.Html5Data);
                    asset.MobileXOffset = data.Html5Data.XPos;
                    asset.MobileYOffset = data.Html5Data.YPos;


                    // The asset size is read from e.Filename, and 0 is stored when GetFileSizeSafe
                    // yields null.
                    asset.FileSize = FileHelper.GetFileSizeSafe(e.Filename) ?? 0;
                }
            }

            var state = new bwObjectState
            {
                Name = stateName,
                Data = data
            };

            if ((adornment & ShapeStateAdornment.Checked) > 0)
                data.AccState |= STATE_LOCKED;
            if ((adornment & ShapeStateAdornment.Down) > 0)
                data.AccState |= 8;
            if ((adornment & ShapeStateAdornment.Disabled) > 0)
                data.AccState |= 1;

            e.StageObj.AddState(state);

            return state;
        }

        /// <summary>
        /// Looks up the shape's design state by name, ignoring case and taking the first match,
        /// then tags all of its shapes except its default shape. When no state matches, nothing is
        /// added.
        /// </summary>
        protected static void AddStateShapes(bwObjectState objState, IShape shape, string stateName)
        {
            var state = shape.States.FirstOrDefault(item => item.Name.Equals(stateName, StringComparison.OrdinalIgnoreCase));
            if (state != null)
            {
                objState.Tags.AddRange(((IShapeState)state).Shapes.Where(a => a != state.DefaultShape));
            }
        }

        /// <summary>
        /// For each adornment, a state name is built from the initial state, and the state is
        /// added. Then every flag set in that adornment pulls tag shapes from the matching design
        /// state. A Hover|Checked adornment, for example, tags shapes from both "Hover" and
        /// "Selected". A null or empty list adds nothing.
        /// </summary>
        private static void AddAdornmentStates(ObjectDataEventArgs2 e, string initialState, List<ShapeStateAdornment> adornments)
        {
            if (adornments != null && adornments.Count > 0)
            {
                var shape = e.StageObj.Tag as IShape;
                foreach (var adornment in adornments)
                {
                    string stateName = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString(initialState, adornment);
                    var state = AddAdornmentState(e, stateName, adornment);

                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                        AddStateShapes(state, shape, "Hover");
                    if ((adornment & ShapeStateAdornment.Checked) > 0)
                        AddStateShapes(state, shape, "Selected");
                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                        AddStateShapes(state, shape, "Visited");
                    if ((adornment & ShapeStateAdornment.Down) > 0)
                        AddStateShapes(state, shape, "Down");
                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                        AddStateShapes(state, shape, "Disabled");
                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                        AddStateShapes(state, shape, "Drag Over");
                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                        AddStateShapes(state, shape, "Drop Correct");
                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                        AddStateShapes(state, shape, "Drop Incorrect");
                }
            }
        }

        /// <summary>
        /// Handles one state, and is skipped for states ShouldExport rejects and for adornment
        /// states. stateUniqueName is used for vector and HTML5 lookups. A default shape state
        /// named "Normal" maps to "_default". A state that is not an IShapeState, meaning the shape
        /// itself, maps to UniqueKey. Any other state keeps its name.
        /// </summary>
        private void CreateObjectDataInstanceCore(ObjectDataEventArgs2 e, IShapeStateInfo state, ref bwObjectData defaultData)
        {

            if (ShouldExport(e.Service, e.StageObj, state) && !state.IsAdornment)
            {
                var data = new bwObjectData();

                string stateUniqueName = state.Name;
                if (state.IsDefault && state is IShapeState)
                {
                    if (stateUniqueName == "Normal") stateUniqueName = "_default";    //Match default render state
                }
                else if (state is not IShapeState)
                {
                    stateUniqueName = UniqueKey;
                }

                if (e.StageObj is bwVectorShape)
                {
                    data.VectorData = e.StageObj.GetVectorData(() => new bwVectorData(), stateUniqueName);
                }
                else
                {
                    var imgData = new bwImageData();
                    imgData.FullAsset.Width = e.StageObj.Width;
                    imgData.FullAsset.Height = e.StageObj.Height;
                    data.ImageData = imgData;

                    // "{empty}" gives an empty hotlink id, and any other non-empty index gives
                    // "@<UniqueKey>:<index>". For example, key "k" with index "3" gives "@k:3". An
                    // empty or null index falls back to the shape's HotLinkId.
                    var tmpHotSpriteIndex = e.StageObj.GetHotSpriteIndex(UniqueKey);
                    if (!string.IsNullOrEmpty(tmpHotSpriteIndex))
                    {
                        if (tmpHotSpriteIndex == "{empty}")
                        {
                            data.HotlinkId = string.Empty;
                        }
                        else
                        {
                            data.HotlinkId = $"@{UniqueKey}:{tmpHotSpriteIndex}";
                        }
                    }
                    else
                    {
                        data.HotlinkId = HotLinkId;
                    }

                    string url;
                    // The default state uses the bare file name. Other states are prefixed with
                    // "<state name>_", matching the names AddAdornmentState builds.
                    if (state.IsDefault)
                    {
                        url = e.Service.ContentFolderName + "/" + e.Filename;
                    }
                    else
                    {
                        url = e.Service.ContentFolderName + "/" + state.Name + "_" + e.Filename;
                    }

                    imgData.FullAsset.Url = url;

                    // Alt text starts from GetAltText. Combined-language output also attaches a
                    // reference built from each language's text. Separated-folder output
                    // overwrites the text with the publish language's version.
                    imgData.AltText = GetAltText(e.Service, out bool translated);
                    if (e.Service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        imgData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(e.Service, e.Slide.Slide, lang => JsonUtils.EncodeVarText(GetAltTextForLanguage(e.Service, lang)), null);
                    }
                    else if (e.Service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                    {
                        imgData.AltText = GetAltTextForLanguage(e.Service, e.Service.PublishSettings.Language);
                    }
                }


                // For vector shapes ImageData is null, so only Html5Data is set and the asset URL
                // and offsets are left out.
                if (e.Service.Html5)
                {
                    data.Html5Data = e.StageObj.GetHtml5Data(stateUniqueName);
                    if (data.ImageData != null && data.Html5Data != null)
                    {
                        var asset = data.ImageData.FullAsset;
                        asset.Html5Url = GetHtml5Url(e.Service, data.Html5Data);
                        asset.MobileXOffset = data.Html5Data.XPos;
                        asset.MobileYOffset = data.Html5Data.YPos;
                    }
                }


                var objState = new bwObjectState
                {
                    Name = state.Name,
                    Data = data
                };

                // Non-default shapes of the state are tagged on it, the same rule AddStateShapes
                // applies to adornment states.
                if (state is IShapeState shapeState)
                {
                    foreach (var itm in shapeState.Shapes.AsReadOnly())
                    {
                        if (itm != shapeState.DefaultShape)
                        {
                            objState.Tags.Add(itm);
                        }
                    }
                }
                // Default-state data is not added as a named state; it is handed back through the
                // ref parameter. If several states are default, the last one processed wins.
                if (state.IsDefault)
                {
                    defaultData = data;
                }
                else
                {
                    e.StageObj.AddState(objState);
                }

                // Adornments are generated for every exported non-adornment state. They are named
                // from state.Name, with "Normal" mapped to "_default" so they match the default
                // render state.
                var initialState = state.Name;
                if (initialState == "Normal") initialState = "_default";    //Match default render state

                var adornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                AddAdornmentStates(e, initialState, adornments);
            }

        }

        /// <summary>
        /// With design states, each one is processed and then ShapeStatePublisher publishes them.
        /// Without states, the shape itself is processed once as its own state info. The result is
        /// null when no default state was exported.
        /// </summary>
        protected virtual bwObjectData CreateObjectDataInstanceCore(ObjectDataEventArgs2 e)
        {
            bwObjectData defaultData = null;
            var states = States;
            var sharedStates = states.AsReadOnly();
            if (sharedStates.Count > 0)
            {
                foreach (var state in sharedStates)
                {
                    CreateObjectDataInstanceCore(e, (IShapeStateInfo)state, ref defaultData);
                }

                AssignObjectStates(states, e);
            }
            else
            {
                CreateObjectDataInstanceCore(e, this, ref defaultData);
            }
            return defaultData;
        }

        protected void AssignObjectStates(IShapeStates states, ObjectDataEventArgs2 e)
        {
            var statePublisher = new ShapeStatePublisher(this, states, e);
            statePublisher.PublishStates();
        }



        protected virtual bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            var data = CreateObjectDataInstanceCore(e);
            return data;
        }

        /// <summary>
        /// The outermost hook in the virtual chain CreateStageObjectDataInstance →
        /// CreateObjectDataInstance → CreateObjectDataInstanceCore; subclasses can override at any
        /// level.
        /// </summary>
        protected virtual bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            var data = CreateObjectDataInstance(e);
            return data;
        }
    }
}
