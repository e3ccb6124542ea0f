/*
 * Defines the selection, visibility, lock, animation-capability and publish members of the generic
 * shape class. Hidden and Locked combine a shape's own state flag with its ancestors' flags.
 * Clearing either flag on a shape also clears it on each ancestor in turn. At publish time, a
 * stage object is created first; then each exportable state is turned into player object data. The
 * default state's data is returned, while every other state and each adornment combination is
 * attached to the stage object as a named state carrying the extra shapes that belong to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape
          where TModel : ShapeModel, new()
    {
        #region IShape Impl, States, Veneer

        /// <summary>
        /// Syncs timeline layer selection with this shape by matching layers whose context time is
        /// this shape. Thumbnail updates are suspended for the whole operation and resumed in a
        /// finally block. Each branch pairs BeginSelection with EndSelection in try/finally, so a
        /// selection batch is closed even if a predicate throws.
        /// </summary>
        private void SetSelectedTimeLayers(bool select, bool clear, ulong reason)
        {
            if (Shapes != null)
            {
                SuspendThumbnailUpdate();
                try
                {
                    // With clear set, matching layers are first passed to Select with its last
                    // argument true and then to ClearSelection, both inside one selection batch;
                    // this branch, like the select branch, only runs when TimeLayers is the
                    // concrete TimelineLayers type.
                    if (clear)
                    {
                        if (Shapes.TimeLayers is TimelineLayers timeineLayers)
                        {
                            timeineLayers.BeginSelection(reason);
                            try
                            {
                                if (select)
                                {
                                    timeineLayers.Select(item =>
                                    {
                                        return ((TimeLayer)item).TimeLayerContext.Time == this;
                                    }, reason, true);
                                }
                                timeineLayers.ClearSelection(item =>
                                {
                                    return ((TimeLayer)item).TimeLayerContext.Time == this;
                                }, reason);
                            }
                            finally
                            {
                                timeineLayers.EndSelection();
                            }
                        }
                    }
                    else if (select)
                    {
                        if (Shapes.TimeLayers is TimelineLayers timeineLayers)
                        {
                            timeineLayers.BeginSelection(reason);
                            try
                            {
                                timeineLayers.Select(item =>
                                {
                                    return ((TimeLayer)item).TimeLayerContext.Time == this;
                                }, reason, false);
                            }
                            finally
                            {
                                timeineLayers.EndSelection();
                            }
                        }
                    }
                    else
                    {
                        // The deselect branch works on any TimeLayers value, not only
                        // TimelineLayers, and skips the batch when it is null.
                        var timeineLayers = Shapes.TimeLayers;
                        if (timeineLayers != null)
                        {
                            timeineLayers.BeginSelection(reason);
                            try
                            {
                                timeineLayers.Deselect(item =>
                                {
                                    return ((TimeLayer)item).TimeLayerContext.Time == this;
                                }, reason);
                            }
                            finally
                            {
                                timeineLayers.EndSelection();
                            }
                        }
                    }

                    // The parent is repainted with its thumbnail suspended, so selection changes
                    // do not dirty the parent's thumbnail.
                    InvalidateParent(false);
                }
                finally
                {
                    ResumeThumbnailUpdate(false, true);
                }
            }
        }

        /// <summary>
        /// Checks only direct children; use GetAnyChildSelectedInHierarchy for deeper descendants.
        /// </summary>
        public bool ChildSelected
        {
            get
            {
                var count = Children.AsReadOnly();
                return IsAnyShapeSelected(count);
            }
        }

        /// <summary>
        /// Walks up the ancestor chain and returns true at the first selected ancestor; a root
        /// shape yields false.
        /// </summary>
        public bool ParentSelected
        {
            get
            {
                var parent = Parent;
                while (parent != null)
                {
                    if (parent.Selected)
                    {
                        return true;
                    }
                    parent = parent.Parent;
                }
                return false;
            }
        }

        internal bool IsAnyShapeSelected(IReadOnlyList<IShape> shapes)
        {
            foreach (var child in shapes)
            {
                if (child.Selected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first search: a child is tested before its own subtree, and the search stops at
        /// the first hit.
        /// </summary>
        public bool GetAnyChildSelectedInHierarchy()
        {
            foreach (var child in Children.AsReadOnly())
            {
                if (child.Selected)
                {
                    return true;
                }
                else if (child.GetAnyChildSelectedInHierarchy())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When dirtyThumbnail is false, the parent's thumbnail updates are suspended around
        /// Invalidate and resumed in finally, even if Invalidate throws.
        /// </summary>
        public void InvalidateParent(bool dirtyThumbnail = true)
        {
            var parent = Parent;
            if (parent != null)
            {
                if (!dirtyThumbnail)
                {
                    parent.SuspendThumbnailUpdate();
                }
                try
                {
                    Parent.Invalidate();
                }
                finally
                {
                    if (!dirtyThumbnail)
                    {
                        parent.ResumeThumbnailUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Requires the shape to be not hidden and interactive. When it belongs to a slide, the
        /// slide must also report it visible; without a slide, only the first two conditions apply.
        /// </summary>
        public bool Visible
        {
            get
            {
                var shouldBeVisible = !Hidden && Interactive;
                if (Slide != null)
                {
                    shouldBeVisible = shouldBeVisible && Slide.GetShapeVisible(this);
                }
                return shouldBeVisible;
            }
        }

        public bool IsEditing
        {
            get => GetState(ShapeStateFlags.Editing);
            set => SetState(ShapeStateFlags.Editing, value);
        }

        /// <summary>
        /// The raw Hidden flag ORed with every ancestor's, so hiding a group hides all its
        /// descendants. Unlike Hidden, this ignores the conditional-end-time override and the
        /// time-manager exception.
        /// </summary>
        public bool InternalHidden
        {
            get
            {
                var hidden = GetState(ShapeStateFlags.Hidden);
                if (Parent != null)
                {
                    return hidden || Parent.InternalHidden;
                }
                return hidden;
            }
        }

        public override bool CanShowDuringConditionalEndTime
        {
            get
            {
                return base.CanShowDuringConditionalEndTime && !InternalHidden && !IsNonVisual;
            }
        }

        public bool IsInitialized
        {
            get => GetState(ShapeStateFlags.IsInitialized);
            set => SetState(ShapeStateFlags.IsInitialized, value);
        }

        /// <summary>
        /// While the conditional end time is being edited, a separate flag is read and written
        /// instead of the normal hidden state. A shape that is the timeline service's time manager
        /// is never reported hidden.
        /// </summary>
        public override bool Hidden
        {
            get
            {
                if (EditingConditionalEndTime)
                {
                    return HiddenDuringConditionalEndTime;
                }
                if (ProjectFile.TimelineService.TimeManager == this)
                {
                    return false;
                }
                return InternalHidden;
            }
            set
            {
                // The stage may not be a Control; the null-conditional and null checks below cover
                // that case.
                var stage = Layer.StageContext as Control;
                if (EditingConditionalEndTime)
                {
                    // Changes are recorded in history and the root slide's background is marked
                    // dirty, because this flag affects how the slide is drawn while the
                    // conditional end time is shown.
                    if (HiddenDuringConditionalEndTime != value)
                    {
                        AddSimpleHistory(Properties.Resources.HiddenChange);
                        HiddenDuringConditionalEndTime = value;
                        Slide.RootSlide.MakeBackgroundDirty();
                        MakeDirty(true);
                        if (stage != null)
                        {
                            stage.Invalidate();
                        }
                    }
                }
                else
                {
                    // The flag, the layer's visibility and the dirty mark are changed inside one
                    // undo group, so a single undo reverts them together. Only shapes with
                    // children invalidate the stage here.
                    if (GetState(ShapeStateFlags.Hidden) != value)
                    {
                        using (UndoManager.BeginUndoGrouping(Properties.Resources.HiddenChange))
                        {
                            SetState(ShapeStateFlags.Hidden, value);
                            if (HasLayer)
                            {
                                Layer.Visible = !value;
                            }
                            if (HasChildren)
                            {
                                stage?.Invalidate();
                            }
                            MakeDirty(true);
                        }
                    }
                    // This runs even when the value did not change. Making a child visible
                    // recursively unhides each ancestor, so the shape can actually appear.
                    // Example: showing a shape inside a hidden group sets the group's Hidden to
                    // false, and that call in turn unhides the group's parent.
                    if (!GetState(ShapeStateFlags.Hidden) && Parent != null)
                    {
                        Parent.Hidden = false;
                    }
                }
            }
        }

        /// <summary>
        /// Locked is inherited: the shape counts as locked if its own flag or any ancestor's flag
        /// is set.
        /// </summary>
        public override bool Locked
        {
            get
            {
                var isLocked = GetState(ShapeStateFlags.Locked);
                if (Parent != null)
                {
                    return isLocked || Parent.Locked;
                }
                return isLocked;
            }
            set
            {
                // The layer's lock is kept in step with the flag. The stage is only repainted for
                // shapes with children that have a layer.
                if (GetState(ShapeStateFlags.Locked) != value)
                {
                    AddSimpleHistory(Properties.Resources.LockChange);
                    SetState(ShapeStateFlags.Locked, value);
                    if (HasLayer)
                    {
                        Layer.Locked = value;
                        if (HasChildren)
                        {
                            if (Layer.StageContext != null)
                            {
                                (Layer.StageContext as LayeredImage).Invalidate();
                            }
                        }
                    }
                }
                // Unlocking, or setting false when already unlocked, unlocks every ancestor up the
                // chain, mirroring the Hidden setter.
                if (!GetState(ShapeStateFlags.Locked) && Parent != null)
                {
                    Parent.Locked = false;
                }
            }
        }

        public virtual void AddSelection(IList<IShape> shapes)
        {
        }

        protected virtual void OnIsLayoutShapeSet() { }

        protected internal bool ResizingTextToFit
        {
            get => GetState(ShapeStateFlags.ResizingTextToFit);
            set => SetState(ShapeStateFlags.ResizingTextToFit, value);
        }

        public bool IsLayoutShape
        {
            get => GetState(ShapeStateFlags.IsLayoutShape);
            set => SetState(ShapeStateFlags.IsLayoutShape, value);
        }

        #endregion IShape Impl

        #region Animations

        #region Properties
        public string MorphKey { get; set; }

        /// <summary>
        /// Yields "Entrance" only when an entrance animation is active, otherwise an empty string;
        /// ExitAnimationId below follows the same pattern.
        /// </summary>
        string EntranceAnimationId
        {
            get
            {
                if (!HasEntranceAnimation) return string.Empty;
                return "Entrance";
            }
        }

        string ExitAnimationId
        {
            get
            {
                if (!HasExitAnimation) return string.Empty;
                return "Exit";
            }
        }

        #endregion Properties

        #region IShape Impl

        /// <summary>
        /// An entrance animation counts only if one other than none is set and the shape type
        /// supports entrances; overriding SupportsEntranceAnimation to false disables it regardless
        /// of the stored value.
        /// </summary>
        public bool HasEntranceAnimation => Animations.EntranceShapeAnimation != Zaldaren.DataModel.Design.Shapes.AnimationId.none && SupportsEntranceAnimation;

        /// <summary>
        /// True only when all three hold: an entrance animation exists, the shape can animate its
        /// first-level children, and the animation is configured to go by first-level children.
        /// </summary>
        public bool EntersByFirstLevel
        {
            get
            {
                return HasEntranceAnimation
                    && SupportsEntranceAnimationByFirstLevel
                    && Animations.EntranceLevel == AnimateByLevel.FirstLevelChildren;
            }
        }

        public bool HasExitAnimation => Animations.ExitShapeAnimation != Zaldaren.DataModel.Design.Shapes.AnimationId.none && SupportsExitAnimation;

        public bool ExitsByFirstLevel
        {
            get
            {
                return HasExitAnimation
                    && SupportsExitAnimationByFirstLevel
                    && Animations.ExitLevel == AnimateByLevel.FirstLevelChildren;
            }
        }

        /// <summary>
        /// First-level animation needs at least one child. Both properties defer to
        /// SupportsFirstLevelAnimation for the slide's verdict.
        /// </summary>
        public virtual bool SupportsEntranceAnimationByFirstLevel => Children != null && Children.Count > 0 && SupportsFirstLevelAnimation;

        public virtual bool SupportsExitAnimationByFirstLevel => Children != null && Children.Count > 0 && SupportsFirstLevelAnimation;

        /// <summary>
        /// With no slide the shape is assumed to support it; otherwise the slide decides per shape.
        /// </summary>
        public virtual bool SupportsFirstLevelAnimation => Slide == null || Slide.ShapeSupportsFirstLevelAnimation(this);

        public virtual bool SupportsEntranceAnimation => true;

        public virtual bool SupportsExitAnimation => true;

        public virtual bool SupportsMotionPathAnimation => true;

        public virtual bool SupportsEmphasisAnimation => true;

        #endregion IShape Impl

        #endregion Animations

        #region Publish

        /// <summary>
        /// Default stage object: an image stretched to the object's bounds, using the slide's
        /// drawing theme as adjusted by OverrideDrawingTheme.
        /// </summary>
        protected bwStageObject CreateStageObjectInstanceCore(IPlayerService service, bwSlideBase slide)
        {
            return new bwObjImage(OverrideDrawingTheme(slide.DrawingTheme))
            {
                ZoomType = eImageZoomType.Stretch
            };
        }

        /// <summary>
        /// Subclasses override this to publish a different stage object type; the base just
        /// delegates to the core image version.
        /// </summary>
        protected virtual bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            return CreateStageObjectInstanceCore(service, slide);
        }

        public virtual eAccType DefaultAccType => Zaldaren.Bridgewater.Player.Accessibility.eAccType.kNonInteracting;

        /// <summary>
        /// Accessibility defaults are delegated to a helper built around this shape, so overrides
        /// can replace or extend the assignment.
        /// </summary>
        public virtual void AssignAccessibility(bwIAccessibility accObj)
        {
            var assignment = new ShapeDefaultAccessibilityAssignment(this);
            assignment.AssignDefaultAccessibility(accObj);
        }

        /// <summary>
        /// Resolves which shape represents an adornment combination. Flags are tested in a fixed
        /// priority: Visited, Selected, Hover, Down, Drop Incorrect, Drop Correct, Drag Over,
        /// Disabled. The first flag that is set and has a matching named state wins. Example:
        /// Hover|Selected with both states present returns the Selected state's shape. If no flag
        /// matches an existing state, the shape itself is returned.
        /// </summary>
        public IShape GetShapeFromAdornment(ShapeStateAdornment adornment)
        {
            if ((adornment & ShapeStateAdornment.Visited) > 0)
            {
                if (States.Contains("Visited"))
                {
                    return States.GetState("Visited").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                if (States.Contains("Selected"))
                {
                    return States.GetState("Selected").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.Hover) > 0)
            {
                if (States.Contains("Hover"))
                {
                    return States.GetState("Hover").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                if (States.Contains("Down"))
                {
                    return States.GetState("Down").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
            {
                if (States.Contains("Drop Incorrect"))
                {
                    return States.GetState("Drop Incorrect").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
            {
                if (States.Contains("Drop Correct"))
                {
                    return States.GetState("Drop Correct").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.DragOver) > 0)
            {
                if (States.Contains("Drag Over"))
                {
                    return States.GetState("Drag Over").ShapeOnState;
                }
            }
            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                if (States.Contains("Disabled"))
                {
                    return States.GetState("Disabled").ShapeOnState;
                }
            }
            return this;
        }

        /// <summary>
        /// Builds one player state for an adornment combination and attaches it to the stage
        /// object. The image asset is sized to the stage object, and its URL is the content folder
        /// name, then the state name, an underscore and the published file name.
        /// </summary>
        static bwObjectState AddAdornmentState(ObjectDataEventArgs2 e, string stateName, ShapeStateAdornment adornment)
        {
            var imageData = new bwImageData();

            imageData.Asset.Width = e.StageObj.Width;
            imageData.Asset.Height = e.StageObj.Height;

            var stateObjectData = new bwObjectData();
            stateObjectData.ImageData = imageData;

            var relativeUri = e.Service.ContentFolderName + "/" + stateName + "_" + e.Filename;
            imageData.Asset.Url = relativeUri;

            // Vector shapes carry their state as vector data, so the image data is dropped; the
            // HTML5 URL, offsets and size below are then skipped, because they need image data.
            if (e.StageObj is bwVectorShape)
            {
                stateObjectData.VectorData = e.StageObj.GetVectorData(e.Service.Factory.CreateVectorData, stateName);
                stateObjectData.ImageData = null;
            }

            if (e.Service.Html5)
            {
                stateObjectData.Html5Data = e.StageObj.GetHtml5Data(stateName);
                if (stateObjectData.ImageData != null && stateObjectData.Html5Data != null)
                {
                    stateObjectData.ImageData.Asset.Html5Url = GetHtml5Url(e.Service, stateObjectData.Html5Data);
                    stateObjectData.ImageData.Asset.MobileXOffset = stateObjectData.Html5Data.XPos;
                    stateObjectData.ImageData.Asset.MobileYOffset = stateObjectData.Html5Data.YPos;
                    // The size is read from the base published file in the content folder. A
                    // missing size becomes 0 through GetValueOrDefault.
                    stateObjectData.ImageData.Asset.FileSize = FileHelper.GetFileSizeSafe(Path.Combine(e.Service.ContentFolder, e.Filename)).GetValueOrDefault();
                }
            }

            var state = new bwObjectState();
            state.Name = stateName;
            state.Data = stateObjectData;

            // Each adornment flag ORs its own bit into the accessibility state, so combined
            // adornments accumulate several bits.
            if ((adornment & ShapeStateAdornment.Selected) > 0)
            {
                stateObjectData.AccState |= 16;
            }
            if ((adornment & ShapeStateAdornment.Down) > 0)
            {
                stateObjectData.AccState |= 8;
            }
            if ((adornment & ShapeStateAdornment.Disabled) > 0)
            {
                stateObjectData.AccState |= 1;
            }

            e.StageObj.AddState(state);

            return state;
        }

        /// <summary>
        /// Keeps only the file name of the HTML5 data URL and places it under the HTML5 folder
        /// name. Example: folder "h5" and URL "a/b/pic.png" give "h5/pic.png".
        /// </summary>
        static string GetHtml5Url(IPlayerService playerService, bwHtml5Data html5Data)
        {
            return playerService.Html5FolderName + "/" + Path.GetFileName(html5Data.Url);
        }

        /// <summary>
        /// Swaps a shape for a new shape of type TNew built from the given asset, inside one undo
        /// group. The new shape takes over the old shape's states, dial data, triggers, animations,
        /// motion paths, parent, index, timing, alt text, name and type name; then the old shape is
        /// deleted. Non-default states whose default shape is another TOld using the same asset are
        /// converted recursively first, so those nested shapes end up with the new asset type too.
        /// </summary>
        protected static TNew ReplaceWithNewShapeType<TOld, TNew>(TOld oldShape, IAsset asset)
            where TOld : class, IShape
            where TNew : class, IShape, IShapeInitializesFromAsset
        {
            var slideShape = oldShape.EditingContextShape<TOld>();
            using (var undo = new UndoManagerProvider().UndoManager.BeginUndoGrouping("ReplaceWithNewShapeType"))
            {
                undo.Add(oldShape.Slide);
                var newShape = ShapeFactory.CreateShape<TNew>(picture =>
                    picture.Initialize(oldShape.Slide, asset)
                );
                newShape.SetLocation(slideShape.PrivateData.Location.Location);

                var oldAssetGuid = oldShape.Asset?.Guid ?? oldShape.AssetGuid;

                if (oldShape.HasStates)
                {
                    // The old default state's index is saved before states are moved and restored
                    // afterwards. This keeps the same state as the default after the non-default
                    // states are added.
                    var index = oldShape.States.Default.Index;

                    foreach (var state in oldShape.States.ToList().Where(state => !state.IsDefault))
                    {
                        if (state.DefaultShape is TOld defaultStateShape && defaultStateShape.AssetGuid == oldAssetGuid && defaultStateShape != oldShape)
                        {
                            ReplaceWithNewShapeType<TOld, TNew>(defaultStateShape, asset);
                        }

                        newShape.States.Add(state);
                    }

                    newShape.States.Default.Index = index;
                }

                newShape.DialData.CopyFrom(oldShape.DialData);

                foreach (var trigger in oldShape.Triggers)
                {
                    newShape.Triggers.Add(trigger);
                    // Triggers are moved as they are, and references to the old guid inside their
                    // data are rewritten to the new guid, so they target the replacement.
                    trigger.Data.ReplaceGuidFast(oldShape.Guid, newShape.Guid);
                }

                if (oldShape.HasEntranceAnimation)
                {
                    newShape.Animations.Entrance = oldShape.Animations.Entrance;
                }
                if (oldShape.HasExitAnimation)
                {
                    newShape.Animations.Exit = oldShape.Animations.Exit;
                }

                foreach (var path in oldShape.Animations.MotionPaths)
                {
                    path.Shape = newShape;
                }

                newShape.Parent = oldShape.Parent;
                newShape.Index = oldShape.Index;

                // Assignment order keeps start no later than end at each step, provided the old
                // shape's start is no later than its end. If the new start is at or before the old
                // one, end, duration and flags are copied first and the start is moved last.
                // Otherwise the start moves back first. Example: new start 0, old start 5, old end
                // 9 → end becomes 9, then start becomes 5.
                if (newShape.StartTime <= oldShape.StartTime)
                {
                    newShape.EndTime = oldShape.EndTime;
                    newShape.Duration = oldShape.Duration;
                    newShape.ShowInTimeline = oldShape.ShowInTimeline;
                    newShape.ShowUntilEnd = oldShape.ShowUntilEnd;
                    newShape.AlwaysShow = oldShape.AlwaysShow;

                    newShape.StartTime = oldShape.StartTime;
                }
                else
                {
                    newShape.StartTime = oldShape.StartTime;

                    newShape.EndTime = oldShape.EndTime;
                    newShape.Duration = oldShape.Duration;
                    newShape.ShowInTimeline = oldShape.ShowInTimeline;
                    newShape.ShowUntilEnd = oldShape.ShowUntilEnd;
                    newShape.AlwaysShow = oldShape.AlwaysShow;
                }
                // Name and type name are read before Delete is called and applied to the new shape
                // afterwards.
                string name = oldShape.Name;
                string typeName = oldShape.TypeName;
                oldShape.Delete();

                newShape.AltText = oldShape.AltText;
                // The new shape's size is scaled to fit within the old shape's size rather than
                // copied directly.
                newShape.Size = newShape.Size.ScaleToFit(oldShape.Size);

                newShape.Name = name;
                newShape.TypeName = typeName;

                // Guids are reset after everything else is copied; the triggers above were
                // rewritten with the new shape's guid as it stood before this reset.
                newShape.ResetGuids(newShape);

                return newShape;
            }
        }

        /// <summary>
        /// Tags the player state with the named state's shapes, skipping its default shape. A state
        /// name the shape doesn't have adds nothing.
        /// </summary>
        protected static void AddStateShapes(bwObjectState objState, IShape shape, string stateName)
        {
            var state = shape.States[stateName];

            if (state != null)
            {
                foreach (var childShape in state.Shapes.AsReadOnly())
                {
                    if (childShape != state.DefaultShape)
                    {
                        objState.Tags.Add(childShape);
                    }
                }
            }
        }

        /// <summary>
        /// For each adornment combination, adds one player state named by the name builder from the
        /// base state name. It then tags that state with the shapes of each named state whose flag
        /// is set, so a combination such as Hover|Selected collects shapes from both. A null or
        /// empty list adds nothing.
        /// </summary>
        static void AddAdornmentStates(ObjectDataEventArgs2 e, string initialState, List<ShapeStateAdornment> adornments)
        {
            if (adornments != null && adornments.Count > 0)
            {
                var shape = e.StageObj.Tag as IShape;
                foreach (var adornment in adornments)
                {
                    var adormentStateName = ShapeStateAdornmentNameBuilder.BuildStateAdornmentString(initialState, adornment);
                    var adornmentState = AddAdornmentState(e, adormentStateName, adornment);
                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Hover");
                    }
                    if ((adornment & ShapeStateAdornment.Selected) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Selected");
                    }
                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Visited");
                    }
                    if ((adornment & ShapeStateAdornment.Down) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Down");
                    }
                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Disabled");
                    }
                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Drag Over");
                    }
                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Drop Correct");
                    }
                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                    {
                        AddStateShapes(adornmentState, shape, "Drop Incorrect");
                    }
                }
            }
        }

        /// <summary>
        /// Exports one state into player object data. States that ShouldExport rejects, and
        /// adornment states, are skipped entirely. The default state's data goes out through
        /// defaultData and is not added to the stage object. Every other state is added as a named
        /// player state. Adornment states built on this state's name are then appended.
        /// </summary>
        void CreateObjectDataInstanceCore(ObjectDataEventArgs2 e, IShapeStateInfo state, ref bwObjectData defaultData)
        {
            if (ShouldExport(e.Service, e.StageObj, state) && !state.IsAdornment)
            {
                var stateObjectData = new bwObjectData();

                string stateName = state.Name;

                // Export key: the default "Normal" state maps to "_default". A state info that is
                // not an IShapeState, such as the shape itself, uses UniqueKey. Other names pass
                // through unchanged.
                if (state.IsDefault && state is IShapeState)
                {
                    if (stateName == "Normal")
                        stateName = "_default";
                }
                else if (!(state is IShapeState))
                {
                    stateName = UniqueKey;
                }

                if (e.StageObj is bwVectorShape)
                {
                    stateObjectData.VectorData = e.StageObj.GetVectorData(e.Service.Factory.CreateVectorData, stateName);
                }
                else
                {
                    var imageData = new bwImageData();

                    imageData.Asset.Width = e.StageObj.Width;
                    imageData.Asset.Height = e.StageObj.Height;

                    stateObjectData.ImageData = imageData;

                    // Hotlink id selection: the "{empty}" marker yields an empty id; any other
                    // non-empty sprite index yields "@", UniqueKey, ":" and the index, for example
                    // key "k1" and index "3" give "@k1:3". A null or empty index falls back to
                    // HotLinkId.
                    var hotSpriteIndex = e.StageObj.GetHotSpriteIndex(UniqueKey);
                    if (!string.IsNullOrEmpty(hotSpriteIndex))
                    {
                        if (hotSpriteIndex == "{empty}")
                        {
                            stateObjectData.HotlinkId = string.Empty;
                        }
                        else
                        {
                            stateObjectData.HotlinkId = "@" + UniqueKey + ":" + hotSpriteIndex;
                        }
                    }
                    else
                    {
                        stateObjectData.HotlinkId = HotLinkId;
                    }

                    string relativeUri = null;

                    if (state.IsDefault)
                    {
                        relativeUri = e.Service.ContentFolderName + "/" + e.Filename;
                    }
                    else
                    {
                        // The URL is built from state.Name, not the export key computed above, so
                        // a renamed "_default" never appears in file names.
                        relativeUri = e.Service.ContentFolderName + "/" + state.Name + "_" + e.Filename;
                    }

                    imageData.Asset.Url = relativeUri;

                    imageData.AltText = GetAltText(e.Service, out _);

                    var material = Path.Combine(e.Service.ContentFolder, e.Filename);
                    // For SWF output the base published file is registered, whatever the state.
                    if (e.Service.Swf)
                    {
                        e.Service.AddFile(material);
                    }
                }

                if (e.Service.Html5)
                {
                    // HTML5 data is looked up by the export key. The URL and offsets are only
                    // filled for image-based objects, because vector shapes have no image data.
                    stateObjectData.Html5Data = e.StageObj.GetHtml5Data(stateName);
                    if (stateObjectData.Html5Data != null)
                    {
                        if (stateObjectData.ImageData != null)
                        {
                            stateObjectData.ImageData.Asset.Html5Url = GetHtml5Url(e.Service, stateObjectData.Html5Data);
                            stateObjectData.ImageData.Asset.MobileXOffset = stateObjectData.Html5Data.XPos;
                            stateObjectData.ImageData.Asset.MobileYOffset = stateObjectData.Html5Data.YPos;
                        }
                    }
                }

                var stateObj = new bwObjectState();
                stateObj.Name = state.Name;
                stateObj.Data = stateObjectData;

                // Only real shape states contribute tagged child shapes, and their default shape
                // is excluded.
                if (state is IShapeState shapeState)
                {
                    foreach (var childShape in shapeState.Shapes.AsReadOnly())
                    {
                        if (childShape != shapeState.DefaultShape)
                        {
                            stateObj.Tags.Add(childShape);
                        }
                    }
                }

                if (state.IsDefault)
                {
                    defaultData = stateObjectData;
                }
                else
                {
                    e.StageObj.AddState(stateObj);
                }

                // Adornment names use state.Name with only "Normal" mapped to "_default". The
                // UniqueKey substitution above is not applied here. This step also runs for the
                // default state.
                var actualStateName = state.Name;
                if (actualStateName == "Normal")
                    actualStateName = "_default";
                var shapeStateAdornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);
                AddAdornmentStates(e, actualStateName, shapeStateAdornments);
            }
        }

        /// <summary>
        /// Publishes every state the shape has and then lets AssignObjectStates process the
        /// collection. A shape without states is exported as its own single state, using itself as
        /// the state info. The result is the default state's data, or null when no default state
        /// was exported.
        /// </summary>
        protected virtual bwObjectData CreateObjectDataInstanceCore(ObjectDataEventArgs2 e)
        {
            bwObjectData defaultData = null;

            var myState = States;

            var read = myState.AsReadOnly();
            if (read.Count > 0)
            {
                foreach (var rstate in read)
                {
                    CreateObjectDataInstanceCore(e, rstate, ref defaultData);
                }

                AssignObjectStates(myState, e);
            }
            else
            {
                CreateObjectDataInstanceCore(e, this, ref defaultData);
            }

            return defaultData;
        }

        #endregion Publish
    }
}
