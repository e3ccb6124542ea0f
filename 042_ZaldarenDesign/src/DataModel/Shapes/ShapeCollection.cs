/*
 * Keeps one slide's shapes as an undo-aware collection. The insert, remove, move and clear hooks
 * keep layers, time layers, default ids, timing and slide state in step, and they raise adding,
 * added, removing, removed and z-order events on the collection and then on the slide. Copy packs
 * the selected shapes and their descendants into clipboard data. Paste restores project data,
 * pastes each shape, then maps old Guids to new ones so that parents, motion-path targets,
 * triggers and group children point at the pasted copies. Z-order commands, grouping, ungrouping,
 * metafile conversion and regrouping all run inside undo groupings and slide update brackets, and
 * regrouping relies on the child-to-former-group map that Ungroup fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.DataModel.Clipboard;
using static Zaldaren.Design.Instances;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Shapes;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Parsers;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using Zaldaren.Drawing.Imaging.Text.Metafiles;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

namespace Zaldaren.Design.DataModel.Shapes
{
    /// <summary>
    /// The private constructor taking SerializationInfo and StreamingContext near the end of the
    /// class is what lets this serializable collection be rebuilt during deserialization.
    /// </summary>
    [Serializable()]
    public sealed class ShapeCollection : ModelReferenceCollectionBase<ShapesModel, ShapeModel, IShape>, IShapeCollection
    {
        /// <summary>
        /// UndoConvert-style metafile conversion asks the user to confirm with OK/Cancel when it
        /// yields more basic shapes than this. For example, 201 shapes shows the prompt and 200
        /// does not.
        /// </summary>
        private const int EmfImportCountWarningThreshold = 200;

        /// <summary>
        /// Maps each child shape's Guid to the Guid of the group it was in when Ungroup dissolved
        /// that group. Entries are overwritten and never removed, so a shape ungrouped twice points
        /// at its most recent former group.
        /// </summary>
        private readonly Dictionary<Guid, Guid> regrouplist =
            new System.Collections.Generic.Dictionary<Guid, Guid>();

        /// <summary>
        /// The owning slide. When it is null, Project falls back to ProjectProvider.Current, but
        /// most other members dereference Slide directly.
        /// </summary>
        private ISlideBase slide;
        /// <summary>
        /// Created in the constructor. The Layers getter recreates it if it is ever null.
        /// </summary>
        private Layers layers;

        /// <summary>
        /// Stays null until the TimeLayers getter first runs. HasTimeLayers reports this state, and
        /// OnRemoveComplete checks it before removing time layers.
        /// </summary>
        private Layers timeLayers;

        /// <summary>
        /// Holds the last data built by Copy. It is disposed before the next copy and again in
        /// DisposeManagedResources, so at most one instance stays alive.
        /// </summary>
        private IShapeClipboardData lastCopiedShapeClipboardData;

        protected override bool IsUndoManagerAvailable
        {
            get { return true; }
        }

        #region Public Constructors

        /// <summary>
        /// Shape layers are created at once, while time layers are left for later creation by the
        /// TimeLayers getter.
        /// </summary>
        public ShapeCollection(ISlideBase slide, ShapesModel model) : base(model)
        {
            this.slide = slide;
            layers = new ShapeLayers(this);
        }

        #endregion

        #region OnCollection

        protected override void OnInsert(int index, IShape value)
        {
            // The adding notifications run after the base insert handling and before
            // OnInsertComplete.
            base.OnInsert(index, value);
            NotifyShapeAdding(value);
        }

        protected override void OnInsertComplete(int index, IShape value)
        {
            // Every side effect in this block follows from the insert: adding layers, assigning
            // ids, initializing timing, extending the duration and giving focus. Disabling undo
            // registration here keeps them from being recorded as separate undo steps.
            using (UndoManager?.DisableUndoRegistration())
            {
                base.OnInsertComplete(index, value);

                var shape = value;

                var layer = shape.Layer;
                // The Contains check keeps a layer from being registered twice when a shape is
                // inserted again.
                if (layer != null && !Layers.Contains(layer))
                {
                    Layers.Add(layer);
                }

                // Reading TimeLayers creates the time layers on first use and binds every current
                // shape to them.
                shape.BindTimeLayers(TimeLayers);

                // registers immediately, don't call if should not register

                if (shape.Id == 0)
                {
                    // An Id of 0 means the shape has no number yet. SetDefaultID picks the next
                    // number for its type.
                    SetDefaultID(shape);
                }

                // history events (may have dispose issues when disposing undos in it)

                if (UndoManager == null || !UndoManager.IsUndoingOrRedoing)
                {
                    // totally re-initializes settings

                    Slide.InitializeShapeTiming(shape);

                    // handles case where entire time manager is pasted instead

                    if (ProjectFile.TimelineService.TimeManager != Slide)
                    {
                        // or add to sub
                        if (ProjectFile.TimelineService.TimeManager is ISubSlide timeManager &&
                            timeManager.Slide == Slide)
                        {
                            // When the active time manager is a sub-slide of this slide rather
                            // than the slide itself, the new shape is also added to that
                            // sub-slide's shape list.
                            timeManager.Shapes.Add(shape);
                        }
                    }

                    // This call, the timing initialization and the sub-slide handling are all
                    // skipped while undo or redo is running, so a restored shape keeps its
                    // recorded state.
                    shape.UpdateTopBottomShapes();
                }

                // The slide duration only grows to fit the shape and never shrinks. For example, a
                // duration of 10 with a shape ending at 12 becomes 12.
                if (Slide != null && shape.EndTime > Slide.TotalDuration)
                {
                    Slide.TotalDuration = shape.EndTime;
                }

                // Focus hooks run only while the slide is focused. OnRemoveComplete mirrors this
                // with OnLostFocus.
                if (Slide != null && Slide.Focused)
                {
                    if (shape is IFocus shapeWithFocus)
                    {
                        shapeWithFocus.OnGotFocus();
                    }
                }

                // The added notification fires last, after ids, layers and timing are set, and
                // still inside the block where undo registration is disabled.
                NotifyShapeAdded(shape);
            }
        }

        /// <summary>
        /// Picks one more than the highest Id among shapes with the same TypeNameWithoutId. With
        /// same-type ids 1 and 3 the result is 4, with none it is 1, and gaps are not reused. The
        /// new shape, still at Id 0, never raises the result because id starts at 1.
        /// </summary>
        public void SetDefaultID(IShape shape)
        {
            var id = 1;
            foreach (var existingShape in AsReadOnly())
            {
                if (existingShape.TypeNameWithoutId.Equals(shape.TypeNameWithoutId) && id <= existingShape.Id)
                {
                    id = existingShape.Id + 1;
                }
            }

            shape.SetDefaultId(id);
        }

        protected override void OnRemove(int index, IShape value)
        {
            base.OnRemove(index, value);
            // The shape is deselected before the removing notifications, so handlers see it
            // already deselected.
            value.Deselect(ShapeSelectionReason.Removed);
            NotifyShapeRemoving(value);
        }

        protected override void OnRemoveComplete(int index, IShape value)
        {
            using (UndoManager?.DisableUndoRegistration())
            {
                var shape = value;

                // for ungroup, must set parent to null first (in order to remove children)
                if (shape.Shapes == this)
                {
                    // The detaching and layer cleanup run only when the shape still points at this
                    // collection. A shape already moved to another collection keeps its layers.
                    shape.Shapes = null;

                    if (shape.HasLayer)
                    {
                        Layers.Remove(shape.Layer);
                    }

                    // The shape's time layer contexts are removed only if this collection has
                    // created time layers at all.
                    var timeLayers = shape.TimeLayerContexts.Layers;
                    if (this.timeLayers != null)
                    {
                        foreach (var timeLayer in timeLayers)
                        {
                            this.timeLayers.Remove(timeLayer);
                        }
                    }
                }

                // Base completion runs after the shape is detached from this collection and its
                // layers.
                base.OnRemoveComplete(index, value);

                // Owned children are removed through Remove, so each one passes through these same
                // hooks and its own children follow in turn. This is skipped during undo or redo.
                if (shape.OwnsChildren && shape.HasChildren && !UndoManager.IsUndoingOrRedoing)
                {
                    foreach (var child in shape.Children.AsReadOnly())
                    {
                        Remove(child);
                    }
                }

                // Matches the OnGotFocus call made on insert while the slide is focused.
                if (Slide != null && Slide.Focused)
                {
                    if (shape is IFocus shapeWithFocus)
                    {
                        shapeWithFocus.OnLostFocus();
                    }
                }

                // The removed notification fires last, after layers, children and focus have been
                // handled.
                NotifyShapeRemoved(value);
            }
        }

        protected override void OnClear()
        {
            // Asset usage counts are updated with undo registration disabled, like the other
            // hooks.
            using (UndoManager?.DisableUndoRegistration())
            {
                base.OnClear();

                // Usage counts are decremented only when the slide's project has an asset store,
                // once for each shape still enumerated after the base clear.
                if (Slide?.Project?.Assets != null)
                {
                    var assetCountCalculator = new AssetUsageCountCalculator();
                    foreach (var shape in this)
                    {
                        assetCountCalculator.DecrementUsageCountsForAssetUser(shape);
                    }
                }
            }
        }

        protected override void OnMove(int oldIndex, int newIndex, IShape value)
        {
            // The z-order changing notification is raised only when a slide is attached.
            base.OnMove(oldIndex, newIndex, value);
            if (Slide != null)
            {
                NotifyShapeZOrderChanging(value);
            }
        }

        protected override void OnMoveComplete(int oldIndex, int newIndex, IShape value)
        {
            base.OnMoveComplete(oldIndex, newIndex, value);

            // During a batch update (IsUpdating) a moved shape is not marked dirty on each move.
            if (!IsUpdating)
            {
                value.MakeDirty(true);
            }

            NotifyShapeZOrderChanged(value);
        }

        #endregion

        /// <summary>
        /// Without a slide this returns ProjectProvider.Current instead of the slide's project.
        /// </summary>
        public IProject Project
        {
            get
            {
                if (Slide == null)
                {
                    return ProjectProvider.Current;
                }

                return Slide.Project;
            }
        }

        public ISlideBase Slide
        {
            get { return slide; }
            set { slide = value; }
        }

        /// <summary>
        /// A new list is built on every access, in collection order. Callers that read it several
        /// times, such as CanCopy and Copy, rebuild it each time.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<IShape> Selected
        {
            get
            {
                var list = AsReadOnly();
                var result = new System.Collections.Generic.List<IShape>();
                foreach (var shape in list)
                {
                    if (shape.Selected)
                    {
                        result.Add(shape);
                    }
                }

                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Requires an exact runtime type match, so instances of derived types are not returned.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<IShape> GetShapes(Type shapeType)
        {
            var list = AsReadOnly();
            var result = new System.Collections.Generic.List<IShape>();
            foreach (var shape in list)
            {
                if (shape.GetType().Equals(shapeType))
                {
                    result.Add(shape);
                }
            }

            return result.AsReadOnly();
        }

        /// <summary>
        /// The first pass returns the shape whose PlaceholderGuid equals the placeholder's Guid. If
        /// none matches and the slide has a layout, a placeholder of type None takes the first
        /// non-interactive shape. Throws on a null argument, and Slide must be set.
        /// </summary>
        public IShape GetShape(IPlaceholder placeHolder)
        {
            if (placeHolder == null)
            {
                throw new ArgumentNullException("placeHolder");
            }

            var shapes = AsReadOnly();
            foreach (var shape in shapes)
            {
                if (shape.PlaceholderGuid.Equals(placeHolder.Guid))
                {
                    return shape;
                }
            }

            if (Slide.Layout != null)
            {
                foreach (var shape in shapes)
                {
                    if (placeHolder.PlaceholderType == PlaceholderType.None && typeof(IShape).IsAssignableFrom(shape.GetType()) && !shape.Interactive)
                    {
                        return shape;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for a linked shape first. Placeholder objects are excluded so that only shapes
        /// filling a placeholder are returned.
        /// </summary>
        public IShape GetShapeUsingPlaceholder(IPlaceholder placeHolder)
        {
            if (placeHolder == null)
            {
                throw new ArgumentNullException(nameof(placeHolder));
            }

            var shapes = AsReadOnly();

            foreach (var shape in shapes)
            {
                if (!(shape is IPlaceholder) && shape.PlaceholderGuid.Equals(placeHolder.Guid))
                {
                    return shape;
                }
            }

            // Without a layout there is no fallback, so an unlinked placeholder yields null.
            var layout = Slide.Layout;
            if (layout == null)
            {
                return null;
            }

            // This query is deferred and is evaluated again for each candidate. It lists the
            // layout's other shapes, whose links must not be taken over.
            var otherLayoutShapeGuids = layout.Shapes.Where(s => s.Guid != placeHolder.Guid).Select(s => s.Guid);

            // The fallback is the first non-placeholder, unadjusted shape with the same
            // placeholder type that is not linked to another layout shape. Object placeholders
            // must also match on subtype. For example, a Title shape linked to a different layout
            // title is skipped.
            return shapes.FirstOrDefault(shape =>
                !(shape is IPlaceholder) &&
                !shape.Adjusted &&
                shape.PlaceholderType == placeHolder.PlaceholderType &&
                (placeHolder.PlaceholderType != PlaceholderType.Object || shape.PlaceHolderSubType == placeHolder.PlaceHolderSubType) &&
                !otherLayoutShapeGuids.Contains(shape.PlaceholderGuid));
        }

        /// <summary>
        /// Looks the shape up by Guid through the base GetItem.
        /// </summary>
        public IShape GetShape(Guid guid)
        {
            return GetItem(guid);
        }

        /// <summary>
        /// Returns the lowest shape in z-order whose PlaceholderType matches, or null.
        /// </summary>
        public IShape GetShape(PlaceholderType placeHolderType)
        {
            var shapes = AsReadOnly();
            foreach (var shape in shapes)
            {
                if (shape.PlaceholderType == placeHolderType)
                {
                    return shape;
                }
            }

            return null;
        }

        /// <summary>
        /// Only shapes that are IPlaceholder are checked. A plain shape with the same Guid gives
        /// null.
        /// </summary>
        public IPlaceholder GetPlaceholder(Guid placeHolderGuid)
        {
            var shapes = AsReadOnly();
            foreach (var shape in shapes)
            {
                if (shape is IPlaceholder placeholder)
                {
                    if (shape.Guid.Equals(placeHolderGuid))
                    {
                        return placeholder;
                    }
                }
            }

            return null;
        }

        public IPlaceholder GetPlaceholder(IPlaceholder placeHolder)
        {
            if (placeHolder == null)
            {
                throw new ArgumentNullException(nameof(placeHolder));
            }

            // Throws ArgumentNullException on null, then matches by the placeholder's Guid.
            return GetPlaceholder(placeHolder.Guid);
        }

        /// <summary>
        /// A null or empty subType matches any subtype. Otherwise the subtype must match exactly.
        /// </summary>
        private static bool IsPlaceholderMatch(IPlaceholder placeholder, PlaceholderType type, string subType)
        {
            return placeholder != null &&
                   placeholder.PlaceholderType == type &&
                   (string.IsNullOrEmpty(subType) || placeholder.PlaceHolderSubType == subType);
        }

        // Legacy lookup: search from top of z-order (last item) downward.
        // Returns the topmost matching placeholder among all candidates.
        public IPlaceholder GetPlaceholderLegacy(PlaceholderType type, string subType = null)
        {
            var shapes = AsReadOnly();

            // For example, if matching placeholders sit at indices 1 and 4, this returns the one
            // at 4.
            for (var i = shapes.Count - 1; i >= 0; i--)
            {
                if (shapes[i] is IPlaceholder placeholder && IsPlaceholderMatch(placeholder, type, subType))
                {
                    return placeholder;
                }
            }

            return null;
        }

        // Refactored lookup: find the first match scanning from the bottom of z-order up.
        public IPlaceholder GetPlaceholder(PlaceholderType type, string subType = null)
        {
            // With the same placeholders at indices 1 and 4, this returns the one at 1, unlike
            // GetPlaceholderLegacy.
            var shapes = AsReadOnly();

            foreach (var shape in shapes)
            {
                if (shape is IPlaceholder placeholder && IsPlaceholderMatch(placeholder, type, subType))
                {
                    return placeholder;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns every match in collection order, in a new list that is empty when nothing
        /// matches. Subtype rules are the same as in IsPlaceholderMatch.
        /// </summary>
        public List<IPlaceholder> GetPlaceholders(PlaceholderType type, string subType = null)
        {
            var placeholders = new System.Collections.Generic.List<IPlaceholder>();
            var shapes = AsReadOnly();

            foreach (var shape in shapes)
            {
                if (shape is IPlaceholder placeholder && placeholder.PlaceholderType == type)
                {
                    if (string.IsNullOrEmpty(subType) || placeholder.PlaceHolderSubType == subType)
                    {
                        placeholders.Add(placeholder);
                    }
                }
            }

            return placeholders;
        }

        #region Events

        // adding

        static readonly object EventShapeAdding = new object();

        /// <summary>
        /// Handlers are looked up in Events under the static key. Nothing runs if no handler is
        /// registered.
        /// </summary>
        private void OnShapeAdding(ShapeEventArgs e)
        {
            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeAdding]);
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The collection's own handlers run first, then the slide is told, using the same
        /// arguments object.
        /// </summary>
        private void NotifyShapeAdding(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            OnShapeAdding(args);
            Slide.OnShapeAdding(args);
        }

        private void NotifyShapeAdding(IShape shape)
        {
            // A single shape is wrapped in a one-item read-only list, so every notification
            // carries a list.
            NotifyShapeAdding(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        // added

        static readonly object EventShapeAdded = new object();

        private void OnShapeAdded(ShapeEventArgs e)
        {
            // Child z-order is refreshed before handlers run, so they see the new order. After
            // them the thumbnail is cleared and the slide is marked dirty.
            Slide.UpdateChildZOrder();

            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeAdded]);
            handler?.Invoke(this, e);

            Slide.ClearThumbnail(false);
            Slide.MakeDirty(true);
        }

        private void NotifyShapeAdded(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            // Collection handlers and the thumbnail and dirty updates run before the slide's own
            // OnShapeAdded.
            OnShapeAdded(args);
            Slide.OnShapeAdded(args);
        }

        private void NotifyShapeAdded(IShape shape)
        {
            NotifyShapeAdded(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        // removing

        static readonly object EventShapeRemoving = new object();

        private void OnShapeRemoving(ShapeEventArgs e)
        {
            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeRemoving]);
            handler?.Invoke(this, e);
        }

        private void NotifyShapeRemoving(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            // For removal the slide is notified through NotifyShapeRemoving, after the
            // collection's handlers.
            OnShapeRemoving(args);
            Slide.NotifyShapeRemoving(shapes);
        }

        private void NotifyShapeRemoving(IShape shape)
        {
            NotifyShapeRemoving(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        // removed

        static readonly object EventShapeRemoved = new object();

        private void NotifyShapeRemoved(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            // Collection handlers run first, then the slide's OnShapeRemoved.
            OnShapeRemoved(args);
            Slide.OnShapeRemoved(args);
        }

        private void NotifyShapeRemoved(IShape shape)
        {
            NotifyShapeRemoved(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        private void OnShapeRemoved(ShapeEventArgs e)
        {
            // Mirrors OnShapeAdded: z-order refresh, handlers, thumbnail clear and slide dirty, in
            // that order.
            Slide.UpdateChildZOrder();

            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeRemoved]);
            handler?.Invoke(this, e);

            Slide.ClearThumbnail(false);
            Slide.MakeDirty(true);
        }

        // changing zorder

        static readonly object EventShapeZOrderChanging = new object();

        private void NotifyShapeZOrderChanging(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            // Collection handlers run before the slide hears of the coming z-order change.
            OnShapeZOrderChanging(args);
            Slide.NotifyShapeZOrderChanging(shapes);
        }

        private void NotifyShapeZOrderChanging(IShape shape)
        {
            NotifyShapeZOrderChanging(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        private void OnShapeZOrderChanging(ShapeEventArgs e)
        {
            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeZOrderChanging]);
            handler?.Invoke(this, e);
        }

        // changed zorder

        static readonly object EventShapeZOrderChanged = new object();

        /// <summary>
        /// Handlers are stored in Events under EventShapeZOrderChanged and invoked by
        /// OnShapeZOrderChanged.
        /// </summary>
        public event ShapeEventHandler ShapeZOrderChanged
        {
            add { Events.AddHandler(EventShapeZOrderChanged, value); }
            remove { Events.RemoveHandler(EventShapeZOrderChanged, value); }
        }

        private void NotifyShapeZOrderChanged(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            var args = new ShapeEventArgs(shapes);
            // Collection handlers run before the slide is notified of the completed z-order
            // change.
            OnShapeZOrderChanged(args);
            Slide.NotifyShapeZOrderChanged(shapes);
        }

        private void NotifyShapeZOrderChanged(IShape shape)
        {
            NotifyShapeZOrderChanged(new System.Collections.Generic.List<IShape> { shape }.AsReadOnly());
        }

        private void OnShapeZOrderChanged(ShapeEventArgs e)
        {
            // Only the child z-order is refreshed here. The dirty marking for a move happens in
            // OnMoveComplete.
            Slide.UpdateChildZOrder();

            ShapeEventHandler handler = (ShapeEventHandler)(Events[EventShapeZOrderChanged]);
            handler?.Invoke(this, e);
        }

        #endregion

        public Layers Layers
        {
            // Recreates the layers if the field is null.
            get { return layers ?? (layers = new ShapeLayers(this)); }
        }

        /// <summary>
        /// Null when no shape layers exist.
        /// </summary>
        public IImageContext StageContext => layers?.StageContext;

        /// <summary>
        /// Null until the time layers have been created.
        /// </summary>
        public IImageContext TimeLayersStageContext => timeLayers?.StageContext;

        public bool HasTimeLayers => timeLayers != null;

        /// <summary>
        /// On first access the time layers are created and every current shape is bound to them.
        /// Later inserts are bound in OnInsertComplete.
        /// </summary>
        public Layers TimeLayers
        {
            get
            {
                if (timeLayers == null)
                {
                    timeLayers = new TimelineLayers();

                    foreach (var shape in AsReadOnly())
                    {
                        shape.BindTimeLayers(timeLayers);
                    }
                }

                return timeLayers;
            }
        }

        public bool CanCopy
        {
            get
            {
                // When exactly one shape is selected and it handles copying itself, that shape
                // decides. Otherwise any non-empty selection can be copied.
                if (Selected.Count == 1 && Selected[0] is ICopyPaste copyPaste)
                {
                    return copyPaste.CanCopy;
                }

                return Selected.Count > 0;
            }
        }

        /// <summary>
        /// Copies first, then deletes the selection with DeleteReason.Cut inside a slide update,
        /// bracketed by BeginShapeDelete and EndShapeDelete.
        /// </summary>
        public void Cut()
        {
            Copy();

            // The selection is captured before deleting, because Selected is rebuilt on every
            // access.
            var toDelete = Selected;

            Slide.NotifyShapeRemoving(toDelete);

            Slide.BeginShapeDelete();

            try
            {
                using (Slide.BeginUpdate())
                {
                    foreach (var shape in toDelete)
                    {
                        shape.Delete(DeleteReason.Cut);
                    }
                }
            }
            finally
            {
                // In the finally block the delete bracket is closed and the removed notification
                // is sent, even if a delete throws.
                Slide.EndShapeDelete();
                slide.NotifyShapeRemoved(toDelete);
            }
        }

        /// <summary>
        /// Walks the shape and then its descendants depth-first. The list is passed to CopyTo only
        /// when the shape is not already in it. Children are always visited, and each child list is
        /// snapshotted with ToArray.
        /// </summary>
        private void CopyShapeTo(System.Collections.Generic.List<IShape> shapes, IShape shape)
        {
            if (!shapes.Contains(shape))
            {
                shape.CopyTo(shapes);
            }

            foreach (var child in shape.Children.ToArray())
            {
                CopyShapeTo(shapes, child);
            }
        }

        /// <summary>
        /// Copies each selected shape and its descendants into the clipboard data. For example, a
        /// selected group with two children yields three entries when each CopyTo adds one.
        /// </summary>
        public IShapeClipboardData GetDataObject()
        {
            var shapes = new System.Collections.Generic.List<IShape>(Selected);
            var copiedShapes = new System.Collections.Generic.List<IShape>(shapes.Count);

            foreach (var shape in shapes.ToArray())
            {
                CopyShapeTo(copiedShapes, shape);
            }

            return new ShapeClipboardData(Project, copiedShapes.ToArray());
        }

        protected override bool AutoCommitOnChange => true;

        public void Copy()
        {
            // Previous clipboard data is released before any new copy, even when a single shape
            // then handles the copy itself.
            lastCopiedShapeClipboardData?.Dispose();
            lastCopiedShapeClipboardData = null;

            if (Selected.Count == 1)
            {
                // A single selected shape that can copy itself puts its own data on the clipboard,
                // and lastCopiedShapeClipboardData stays null.
                if (Selected[0] is ICopyPaste copyPaste && copyPaste.CanCopy)
                {
                    copyPaste.Copy();
                    return;
                }
            }

            lastCopiedShapeClipboardData = GetDataObject();

            IDataObject dataObject;

            // ShapeClipboardData supplies its own data object. Other implementations are wrapped
            // in a new DataObject under ShapeClipboardData's format name.
            if (lastCopiedShapeClipboardData is ShapeClipboardData shapeClipboardData)
            {
                dataObject = shapeClipboardData.GetDataObject();
            }
            else
            {
                dataObject = new DataObject();
                dataObject.SetData(ShapeClipboardData.DataFormat.Name, false, lastCopiedShapeClipboardData);
            }

            // An image rendering of the selection is added next to the shape data.
            dataObject.AddShapesAsImage(Selected);

            ClipboardEx.SetDataObject(dataObject, true);
        }

        public void Paste()
        {
            // Pastes with no offset, formatting left to the default and no paste-special options.
            Paste(PointF.Empty, PasteFormatting.Undefined, null);
        }

        public void Paste(Zaldaren.Model.PasteFormatting pasteFormatting, ShapePasteSpecialOptions pasteSpecialOptions = null)
        {
            Paste(PointF.Empty, pasteFormatting, pasteSpecialOptions);
        }

        public void Paste(PointF offset, Zaldaren.Model.PasteFormatting pasteFormatting = Zaldaren.Model.PasteFormatting.Undefined, ShapePasteSpecialOptions pasteSpecialOptions = null)
        {
            var dataObject = ClipboardEx.GetDataObject();

            // Undefined formatting becomes UseDestinationTheme.
            if (pasteFormatting == PasteFormatting.Undefined) pasteFormatting = PasteFormatting.UseDestinationTheme;

            IShape parent = null;

            // When the focused layer belongs to a shape, that shape becomes the parent passed to
            // pasted shapes through the event arguments.
            if (Layers.FocusedLayer is ShapeLayer layer)
            {
                parent = layer.Shape;
            }

            var pasteEventArgs = new ShapePasteEventArgs(Slide, parent, Slide?.HighestSelectedShape)
            {
                Offset = offset,
                PasteFormatting = pasteFormatting,
                PasteSpecialOptions = pasteSpecialOptions
            };

            try
            {
                // Selection is opened and cleared for the paste. The finally at the end of the
                // method closes it on every exit path.
                Layers.BeginSelection(ShapeSelectionReason.Pasted);
                Layers.ClearSelection(ShapeSelectionReason.Pasted);

                if (dataObject != null)
                {
                    // The clipboard data is disposed when the block ends. Missing data returns
                    // early, and Layers.EndSelection still runs.
                    using (var clipboardData = dataObject.GetShapeClipboardData())
                    {
                        if (clipboardData == null)
                        {
                            return;
                        }

                        if (clipboardData.Shapes.Count > 0)
                        {
                            // The adding notification is sent only for a non-empty paste. It pairs
                            // with the added notification in the inner finally.
                            Slide.NotifyShapeAdding(clipboardData.Shapes);
                        }

                        var undone = false;
                        // The trigger Guid dictionary update begun here is ended in the finally
                        // below. The pairs are filled from guidMappings.
                        TriggerCollection.BeginDictionaryUpdate(true);
                        using (Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate())
                        {
                            try
                            {
                                Slide.BeginShapePaste();
                                try
                                {
                                    using (Slide.BeginUpdate())
                                    {
                                        // If project data cannot be restored, undone is set so
                                        // that no added notification is sent, and the return
                                        // passes through every finally.
                                        if (!clipboardData.ProjectData.Restore(dataObject, Project, pasteFormatting))
                                        {
                                            undone = true;
                                            return;
                                        }

                                        // guidMappings maps each source Guid to the pasted shape's
                                        // new Guid. sourceLocationMappings keeps each source
                                        // top-left corner, so children can find their parent's
                                        // original position.
                                        var guidMappings = new Dictionary<Guid, Guid>();
                                        var groups = new List<IGroup>();
                                        var sourceLocationMappings = new Dictionary<Guid, PointF>();

                                        // A working copy, so that removing motion paths and
                                        // reversing the order leave clipboardData.Shapes
                                        // unchanged.
                                        var shapesToPaste = clipboardData.Shapes.ToList();

                                        // Motion paths are dropped only when the option is
                                        // explicitly false. Null options keep them.
                                        if (pasteSpecialOptions?.KeepSourceAnimations == false)
                                        {
                                            shapesToPaste.RemoveAll(shape => shape is IMotionPath);
                                        }

                                        if (pasteEventArgs.HighestLevelSelectedShape != null)
                                        {
                                            // If there is a highest level shape reverse the order that the shapes are added to the end of the list
                                            shapesToPaste.Reverse();
                                        }

                                        foreach (var pastedShape in shapesToPaste)
                                        {
                                            // Set temporary guid for this shape and save it off to lookup when updating the shape parents
                                            var guid = pastedShape.Guid;

                                            // Setup the context to use when pasting from with slide location calculations
                                            var sourceSlideLocation = System.Drawing.Point.Empty;

                                            // A shape without a saved slide location is treated as
                                            // coming from (0,0).
                                            if (pastedShape.AdditionalProperties.Contains("slideloc"))
                                            {
                                                sourceSlideLocation = (System.Drawing.Point)pastedShape.AdditionalProperties["slideloc"];
                                            }

                                            var pasteSlideLocation = pasteEventArgs.Slide.Location;
                                            // The slide offset is the source slide location minus
                                            // the destination slide location. For example, a
                                            // source at (100,50) pasted on a slide at (40,20)
                                            // gives (60,30).
                                            pasteSlideLocation.X = sourceSlideLocation.X - pasteSlideLocation.X;
                                            pasteSlideLocation.Y = sourceSlideLocation.Y - pasteSlideLocation.Y;
                                            pasteEventArgs.SlideLocation = pasteSlideLocation;

                                            // The source position is recorded before Paste,
                                            // because the old Guid is the key children use to look
                                            // up their parent.
                                            sourceLocationMappings.Add(guid, new PointF(pastedShape.Location.Left, pastedShape.Location.Top));

                                            // If this shape has a parent guid, then it was part of a group
                                            // As part of the group it will need to handle resizing, spacing between children, offset, etc correctly
                                            if (pastedShape.SerializedParentGuid != Guid.Empty)
                                            {
                                                Guid newgroupGuid;
                                                // The offset is adjusted only when the parent was
                                                // pasted earlier in this loop. Otherwise the parent
                                                // is not yet in guidMappings and the current offset
                                                // is kept.
                                                if (guidMappings.TryGetValue(pastedShape.SerializedParentGuid, out newgroupGuid))
                                                {
                                                    // Find the new group this shape is tied to
                                                    var matchingGroup = groups.Find(g => g.Guid == newgroupGuid);
                                                    PointF sourceLocation;
                                                    if (matchingGroup != null && sourceLocationMappings.TryGetValue(pastedShape.SerializedParentGuid, out sourceLocation))
                                                    {
                                                        // offset = LocationofShape - SourceLocationofParent - (PasteSlideLocation - shapeSlideLocation)
                                                        // Calculate the offset used for pasting from - used to find position of the newly placed shapes
                                                        var xyOffset = new System.Drawing.Point((int)(matchingGroup.Location.Left - sourceLocation.X - pasteEventArgs.SlideLocation.X),
                                                                                                (int)(matchingGroup.Location.Top - sourceLocation.Y - pasteEventArgs.SlideLocation.Y));
                                                        // The offset stays on the shared event arguments for
                                                        // all later shapes until another grouped child
                                                        // replaces it. For example, a group now at Left 300,
                                                        // a parent source X of 200 and a slide offset X of
                                                        // 60 give X 40, truncated to an int.
                                                        pasteEventArgs.Offset = xyOffset;
                                                    }
                                                }
                                            }

                                            // The destination slide size is given to the shape and
                                            // to the shapes of each of its states.
                                            pastedShape.UpdateSlideSize(pasteEventArgs.Slide.Size);

                                            if (pastedShape.HasStates)
                                            {
                                                foreach (var state in pastedShape.States)
                                                {
                                                    foreach (var shape in state.Shapes)
                                                    {
                                                        shape.UpdateSlideSize(pasteEventArgs.Slide.Size);
                                                    }
                                                }
                                            }

                                            // Use shape's saved slide size in case of scroll
                                            var oldsize = pastedShape.AdditionalProperties.Contains("oldsize") ? (Size)pastedShape.AdditionalProperties["oldsize"] : Size.Empty;
                                            // Saved slide sizes default to Size.Empty when they
                                            // were not recorded.
                                            var oldDesignedSlideSizeProp = pastedShape.AdditionalProperties.Contains("oldDesignedSlideSizeProp") ? (Size)pastedShape.AdditionalProperties["oldDesignedSlideSizeProp"] : Size.Empty;
                                            // The shared event arguments are refreshed for each
                                            // shape before Paste, so no value carries over from
                                            // the previous shape.
                                            pasteEventArgs.TextStyles = clipboardData.TextStyles;
                                            pasteEventArgs.TextBaseFormat = clipboardData.GetTextBaseFormat(guid);
                                            pasteEventArgs.SlideSize = oldsize;
                                            pasteEventArgs.DesignedSlideSize = oldDesignedSlideSizeProp;
                                            pasteEventArgs.IsDuplicateTimeManagerOperation = clipboardData.IsDuplicateTimeManagerOperation;
                                            pasteEventArgs.UseNewFontScaling = clipboardData.ProjectData.UseNewFontScaling;
                                            pastedShape.Paste(pasteEventArgs);

                                            // CF-20019
                                            if (!oldsize.IsEmpty)
                                            {
                                                var newSlideSize = pasteEventArgs.Slide.Size;
                                                // Font sizes are adjusted only when a source slide
                                                // size was recorded and it differs from the
                                                // destination size.
                                                if (oldsize != newSlideSize)
                                                {
                                                    pastedShape.MaintainFontSizes(newSlideSize, oldsize);
                                                }
                                            }

                                            // Once a non-motion-path shape is pasted, SnapToGrid
                                            // stays off for every later shape in this paste,
                                            // because the arguments object is shared.
                                            if (!(pastedShape is IMotionPath))
                                            {
                                                // Turn off snap to grid for this paste. It will have been pasted to the grid so we don't need
                                                // to snap to it again.

                                                // Don't turn off snap to grid if this is a motionpath. This way the path will get snapped to the grid.
                                                pasteEventArgs.SnapToGrid = false;
                                            }

                                            // Redo the rotation after adjusting the locations - so it rotates around the correct target point now
                                            if (pastedShape.AdditionalProperties.Contains("actualrotation"))
                                            {
                                                // The saved rotation is applied again after Paste
                                                // has placed the shape.
                                                pastedShape.Rotation = (float)pastedShape.AdditionalProperties["actualrotation"];
                                            }

                                            // Pairs the source Guid with the Guid the shape has
                                            // after Paste. A repeated source Guid makes Add throw.
                                            guidMappings.Add(guid, pastedShape.Guid);

                                            if (pastedShape is IGroup g)
                                            {
                                                groups.Add(g);
                                            }

                                            // A shape that is not an IClipboardProjectDataProvider
                                            // is passed as null.
                                            clipboardData.ProjectData.Update(pastedShape as IClipboardProjectDataProvider);
                                        }

                                        // This second pass runs after every shape is in the
                                        // collection, so a parent pasted after its child can still
                                        // be found. It walks clipboardData.Shapes, which includes
                                        // any motion paths dropped from shapesToPaste.
                                        foreach (var shape in clipboardData.Shapes)
                                        {
                                            // Update parent that were set during pasting - original guid translated to new guid
                                            if (shape.SerializedParentGuid != Guid.Empty &&
                                                guidMappings.TryGetValue(shape.SerializedParentGuid, out var childGuid))
                                            {
                                                // The parent is looked up by its new Guid in this
                                                // collection. If it is absent, the child keeps its
                                                // current parent.
                                                var child = GetShape(childGuid);

                                                if (child != null)
                                                {
                                                    shape.Parent = child;
                                                    shape.Deselect(ShapeSelectionReason.ParentChanged);
                                                }
                                            }

                                            // Update motion path source (trigger animation) that was set during pasting
                                            if (shape is IMotionPath mp &&
                                                guidMappings.TryGetValue(mp.ShapeGuid, out var mpShapeGuid))
                                            {
                                                // The motion path is pointed at the pasted copy of
                                                // the shape it animated, if that shape was pasted
                                                // too.
                                                var mpShape = GetShape(mpShapeGuid);

                                                if (mpShape != null)
                                                {
                                                    mp.Shape = mpShape;
                                                    mp.Deselect(ShapeSelectionReason.ParentChanged);
                                                }
                                            }
                                        }

                                        // Update copied triggers new guids
                                        foreach (var guidMapping in guidMappings)
                                        {
                                            // Each source-to-new Guid pair is registered so that
                                            // copied triggers can be redirected to the pasted
                                            // shapes.
                                            TriggerCollection.AddDictionaryItem(guidMapping.Key, guidMapping.Value);
                                        }

                                        // Remove Group objects from selection and replace with children
                                        foreach (var group in groups)
                                        {
                                            // Layout is suspended while children are attached, and
                                            // ResumeLayout(false) runs in the finally even if
                                            // attaching throws.
                                            group.SuspendLayout();
                                            try
                                            {
                                                // The group still lists its source child Guids. Each
                                                // one is mapped to the pasted child and attached to
                                                // the group.
                                                foreach (var oldChildGuid in group.Children.Guids)
                                                {
                                                    if (guidMappings.ContainsKey(oldChildGuid))
                                                    {
                                                        var child = Slide.Shapes.GetShape(guidMappings[oldChildGuid]);
                                                        if (child != null)
                                                        {
                                                            child.Parent = group;
                                                            child.Deselect(ShapeSelectionReason.ParentChanged | ShapeSelectionReason.Grouped);
                                                        }
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                group.ResumeLayout(false);
                                            }

                                            // Only top-level groups are deselected, have their
                                            // time manager marked dirty and are reselected as
                                            // pasted items.
                                            if (!group.HasParent)
                                            {
                                                group.Deselect(ShapeSelectionReason.Pasted);
                                                group.MakeTimeManagerDirty();
                                                group.Select(ShapeSelectionReason.Pasted);
                                            }
                                        }

                                        // Update shapes with new parent.  Done last so all children have been added already (for multi-level grouping).
                                        ValidateParent(Slide, shapesToPaste);
                                        // This return runs every finally in turn: EndShapePaste
                                        // and the added notification, EndDictionaryUpdate,
                                        // disposal of the trigger update, clipboard data disposal
                                        // and EndSelection.
                                        return;
                                    }
                                }
                                finally
                                {
                                    Slide.EndShapePaste();

                                    // The added notification is skipped for an empty paste or when
                                    // restoring project data failed.
                                    if (clipboardData.Shapes.Count > 0 && !undone)
                                    {
                                        Slide.NotifyShapeAdded(clipboardData.Shapes);
                                    }
                                }
                            }
                            finally
                            {
                                TriggerCollection.EndDictionaryUpdate();
                            }
                        }
                    }
                }
            }
            finally
            {
                Layers.EndSelection();
            }
        }

        /// <summary>
        /// For each shape with a serialized parent, finds that parent on the slide and checks the
        /// parent model's child list. If the shape's Guid is not listed, the shape is detached. For
        /// example, a shape copied alone out of a group loses its link to that group.
        /// </summary>
        public static void ValidateParent(ISlideBase slide, IList<IShape> shapes)
        {
            foreach (var shape in shapes)
            {
                if (shape.SerializedParentGuid != Guid.Empty)
                {
                    if (shape is IModelElementProvider modelElementProvider)
                    {
                        var model = modelElementProvider.Model;
                        if (model is ShapeModel shapeModel)
                        {
                            var parent = slide.Shapes?.GetShape(shapeModel.ParentGuid.Value);
                            if (parent != null)
                            {
                                if (parent is IModelElementProvider parentModelElementProvider)
                                {
                                    if (parentModelElementProvider.Model is ShapeModel parentModel)
                                    {
                                        var childShape = parentModel.Children.ChildElements.OfType<ChildItemModel>().FirstOrDefault(child => child.Value == shapeModel.Guid);
                                        if (childShape == null)
                                        {
                                            // Parent did not list this shape as a child, meaning that it was not part of a copied group
                                            // Remove serialized parent guid
                                            shape.SetParent(null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs inside one slide update and goes through the system clipboard, so the clipboard's
        /// previous contents are replaced.
        /// </summary>
        public void Duplicate()
        {
            using (Slide.BeginUpdate())
            {
                Copy();
                Paste();
            }
        }

        public void SendBackward()
        {
            using (UndoManager.BeginUndoGrouping(Resources.SendBackwardTransactionName))
            {
                // Sorted by descending index. For example, indices 5, 2 and 7 become 7, 5, 2, and
                // insertBeforeIndex is 2, the lowest.
                var selected = new System.Collections.Generic.List<IShape>(Selected);
                selected.Sort((IShape item1, IShape item2) => item2.Index.CompareTo(item1.Index));

                if (selected.Count > 0)
                {
                    var insertBeforeIndex = -1;

                    // A single selected shape is passed -1 instead of a target index.
                    if (selected.Count > 1)
                    {
                        insertBeforeIndex = selected[selected.Count - 1].Index;
                    }

                    using (Slide.BeginUpdate())
                    {
                        foreach (var shape in selected)
                        {
                            shape.SendBackward(insertBeforeIndex);
                        }
                    }
                }
            }

            // The thumbnail is cleared even when nothing was selected.
            Slide.ClearThumbnail(false);
        }

        public void SendToBack()
        {
            using (UndoManager.BeginUndoGrouping(Resources.SendToBackTransactionName))
            {
                var selected = new System.Collections.Generic.List<IShape>(Selected);
                // Highest index first, so each shape sent to the back is processed in descending
                // order.
                selected.Sort((IShape item1, IShape item2) => item2.Index.CompareTo(item1.Index));

                using (Slide.BeginUpdate())
                {
                    foreach (var shape in selected)
                    {
                        shape.SendToBack();
                    }
                }
            }

            Slide.ClearThumbnail(false);
        }

        public void BringForward()
        {
            using (UndoManager.BeginUndoGrouping(Resources.BringForwardTransactionName))
            {
                var selected = new System.Collections.Generic.List<IShape>(Selected);
                // Sorted by ascending index. For example, indices 5, 2 and 7 become 2, 5, 7, and
                // the target index is 7, the highest.
                selected.Sort((IShape item1, IShape item2) => item1.Index.CompareTo(item2.Index));

                if (selected.Count > 0)
                {
                    var selectedItemsMoveToIndex = -1;

                    if (selected.Count > 1)
                    {
                        // Stays -1 when only one shape is selected.
                        selectedItemsMoveToIndex = selected[selected.Count - 1].Index;
                    }

                    using (Slide.BeginUpdate())
                    {
                        foreach (var shape in selected)
                        {
                            shape.BringForward(selectedItemsMoveToIndex);
                        }
                    }
                }
            }

            Slide.ClearThumbnail(false);
        }

        public void BringToFront()
        {
            using (UndoManager.BeginUndoGrouping(Resources.BringToFrontTransactionName))
            {
                var selected = new System.Collections.Generic.List<IShape>(Selected);
                // Lowest index first, so each shape is brought to the front in ascending order.
                selected.Sort((IShape item1, IShape item2) => item1.Index.CompareTo(item2.Index));

                using (Slide.BeginUpdate())
                {
                    foreach (var shape in selected)
                    {
                        shape.BringToFront();
                    }
                }
            }

            Slide.ClearThumbnail(false);
        }

        // Group

        public void Group()
        {
            // Groups a snapshot of the current selection.
            Group(new System.Collections.Generic.List<IShape>(Selected));
        }

        private void Group(List<IShape> shapes)
        {
            // The collection itself is added to the undo grouping, so the whole grouping can be
            // undone as one step.
            using (var undo = UndoManager.BeginUndoGrouping(Resources.GroupObjectsTransactionName))
            {
                undo.Add(this);

                using (Slide.BeginUpdate())
                {
                    var startingIndex = 0;
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        var shape = shapes[i];
                        if (i == 0)
                        {
                            // Ends at the lowest index among the shapes. For example, 4, 2 and 6
                            // give 2.
                            startingIndex = shape.Index;
                        }
                        else
                        {
                            startingIndex = Math.Min(startingIndex, shape.Index);
                        }
                    }

                    // Fewer than two shapes creates no group.
                    if (shapes.Count > 1)
                    {
                        var group = ShapeFactory.Create<Group>(Slide);

                        // default group parent to common parent of selected shapes
                        IShape parent = null;
                        // All shapes must share one TimeParent. Shapes with a null TimeParent are
                        // skipped until a non-null one is found. For example, TimeParents null, A,
                        // A continue with A, while A, null stops grouping.
                        foreach (var shape in shapes)
                        {
                            if (parent == null)
                            {
                                parent = shape.TimeParent as IShape;
                            }
                            else if (shape.TimeParent as IShape != parent) // if any are different, abort (ideally null, but doesn't matter)
                            {
                                return;
                            }
                        }

                        if (parent != null)
                        {
                            group.Parent = parent;
                        }

                        // The group takes the lowest index of the shapes it groups.
                        group.Index = startingIndex;

                        foreach (var shape in shapes)
                        {
                            shape.Parent = group;
                            shape.Deselect(ShapeSelectionReason.ParentChanged | ShapeSelectionReason.Grouped);
                        }

                        // Only the new group stays selected.
                        group.SelectOnly(ShapeSelectionReason.Grouped);
                    }
                }
            }
        }

        // Ungroup

        public void Ungroup()
        {
            // A single selected shape with a metafile asset is converted into shapes instead of
            // being ungrouped.
            if (Selected.Count == 1 && Selected[0].Asset != null && Selected[0].Asset.AssetType.IsMetaFile())
            {
                UngroupConvert(Selected[0]);
                return;
            }

            Ungroup(Selected);
        }

        public void Ungroup(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            using (var undo = UndoManager.BeginUndoGrouping(Resources.UngroupObjectsTransactionName))
            {
                // The collection and each affected group are added to one undo grouping.
                undo.Add(this);

                using (Slide.BeginUpdate())
                {
                    var timeManager = ProjectFile.TimelineService.TimeManager;
                    // The timing update started here is ended in the finally, only when one was
                    // returned.
                    var timingUpdate = timeManager.BeginTimingUpdate("Ungroup Shapes", true);

                    try
                    {
                        Layers.BeginSelection(ShapeSelectionReason.Ungrouped);

                        foreach (var shape in shapes)
                        {
                            // A selected group is dissolved, a selected child dissolves its parent
                            // group, and any other shape is skipped.
                            var group = shape as IGroup ?? shape.Parent as IGroup;
                            if (group == null)
                            {
                                continue;
                            }

                            undo.Add(group);

                            // Motion paths that animate the group are deleted before the group is
                            // dissolved.
                            foreach (var motionPath in group.Animations.MotionPaths)
                            {
                                motionPath.Delete();
                            }

                            // Children are recorded before they are moved, so Regroup can find
                            // them later.
                            AddToRegroupList(group);

                            var newParent = group.Parent;
                            var index = group.Index;
                            // Each pass moves the last child out. The loop ends only because
                            // reassigning obj.Parent takes the child out of group.Children.
                            while (group.Children.Count > 0)
                            {
                                var obj = group.Children.Last();

                                obj.Parent = newParent;
                                obj.Index = index;

                                // Anchor Location
                                PointF newLocation = ImagingHelper.RotatePoint(obj.Location.Location, ImagingHelper.CenterPt(group.Location), group.Rotation);

                                // The child's corner is rotated about the group's center by the
                                // group's rotation, and the group's angle is added. For example, a
                                // child at 10° in a group at 30° ends at 40°.
                                obj.Location = new RectangleF(newLocation.X, newLocation.Y, obj.Width, obj.Height);
                                obj.Rotation += group.Rotation;

                                obj.Select(ShapeSelectionReason.Ungrouped);
                            }

                            group.Parent = null;

                            // The group is empty by now, so removing it runs OnRemoveComplete
                            // without removing any children.
                            group.Slide.Shapes.Remove(group);
                        }
                    }
                    finally
                    {
                        Layers.EndSelection();
                        if (timingUpdate != null)
                        {
                            ProjectFile.TimelineService.TimeManager.EndTimingUpdate(timingUpdate, true, true);
                        }
                    }
                }
            }
        }

        public void UngroupConvert(IShape shape)
        {
            List<IShapeMetafileRecord> shapeMetafileRecords = null;

            // Frame 0 of the asset is read. If it is not a metafile, nothing is converted.
            using (var imageContainer = shape.Asset.GetImage(0, false))
            {
                if (imageContainer?.Image is System.Drawing.Imaging.Metafile metafile)
                {
                    var metafileIterator = new ImageMetafile(metafile).Enumerator;
                    shapeMetafileRecords = MetafileShapeSource.CreateRecords(metafileIterator).ToList();
                }
            }

            if (shapeMetafileRecords == null)
            {
                return;
            }

            var errorShapes = new ModelShapes();
            var parseContext = new MetafileShapeContext();

            // Records are parsed into model shapes. Records that fail to parse become metafile
            // models placed relative to the original shape.
            MetafileShapeParser.Parse(parseContext, errorShapes, shapeMetafileRecords);
            FailToMetafileConverter.ConvertErrorsToMetafileModels(errorShapes, shapeMetafileRecords, shape.Location);

            // The user is asked before adding more than EmfImportCountWarningThreshold shapes.
            // Cancel leaves the picture unchanged.
            if (errorShapes.BasicShapes.Count > EmfImportCountWarningThreshold)
            {
                if (MessageBox.Show(Resources.EmfImportCountWarning,
                    Resources.EmfImportCountWarningTitle,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    return;
                }
            }

            using (var undo = UndoManager.BeginUndoGrouping(Resources.UngroupObjectsTransactionName))
            {
                // The slide is added to the undo grouping, so removing the picture and adding the
                // new shapes undo together.
                undo.Add(Slide);

                using (Slide.BeginUpdate())
                {
                    var timeManager = ProjectFile.TimelineService.TimeManager;
                    var timingUpdate = timeManager.BeginTimingUpdate("Ungroup - Convert Metafile Picture", true);

                    try
                    {
                        shape.Parent = null;
                        shape.Slide.Shapes.Remove(shape);

                        layers.BeginSelection(ShapeSelectionReason.Ungrouped);

                        try
                        {
                            var shapes = ModelShapeHelper.GetShapesFromModelShapes(shape.Slide, errorShapes, shape.Location, parseContext.CalculatedBounds);

                            // need reverse due to z-order
                            shapes.Reverse();

                            // The new shapes are grouped through Group, which forms a group only
                            // when there are at least two.
                            Group(shapes);
                        }
                        finally
                        {
                            layers.EndSelection();
                        }
                    }
                    finally
                    {
                        if (timingUpdate != null)
                        {
                            ProjectFile.TimelineService.TimeManager.EndTimingUpdate(timingUpdate, true, true);
                        }
                    }
                }
            }
        }

        // Regroup

        public void Regroup()
        {
            using (UndoManager.BeginUndoGrouping(Resources.RegroupObjectsTransactionName))
            {
                using (Slide.BeginUpdate())
                {
                    // A snapshot of the selection taken before any regrouping.
                    var selected = Selected;
                    var timeManager = ProjectFile.TimelineService.TimeManager;
                    var timingUpdate = timeManager.BeginTimingUpdate("Regroup Shapes", true);

                    try
                    {
                        foreach (var shape in selected)
                        {
                            if (shape.CanRegroup)
                            {
                                // The indexer throws KeyNotFoundException for a shape with no
                                // entry. The CanRegroup check must only pass for shapes recorded
                                // by AddToRegroupList.
                                Guid oldGroupGuid = regrouplist[shape.Guid];

                                // When two selected shapes share a former group, the second pass
                                // finds those shapes already grouped. The list then has fewer than
                                // two entries, so Group does nothing.
                                var groupShapes = GetShapesToRegroup(oldGroupGuid);

                                Group(groupShapes);
                            }
                        }
                    }
                    finally
                    {
                        if (timingUpdate != null)
                        {
                            ProjectFile.TimelineService.TimeManager.EndTimingUpdate(timingUpdate, true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the shape has a regroup entry, at least one former group member is still
        /// in this collection and free, and no such member is a dial.
        /// </summary>
        public bool CanRegroup(IShape shape)
        {
            // Check to see if this shape can be regrouped
            if (!regrouplist.ContainsKey(shape.Guid))
            {
                return false;
            }

            var oldGroupGuid = regrouplist[shape.Guid];

            // Get the shapes that need to be regrouped
            var groupShapes = GetShapesToRegroup(oldGroupGuid);

            // Check to ensure that there are some shapes that need to be regrouped
            if (!groupShapes.Any())
            {
                // A single free member passes this check, although Group needs at least two shapes
                // to form a group.
                return false;
            }

            // Regroup only when none of the shapes is a dial
            return groupShapes.All(s => s.DialData.DialType == DialType.None);
        }

        private void AddToRegroupList(IGroup group)
        {
            foreach (var shape in group.Children.AsReadOnly())
            {
                // A repeated ungroup overwrites the child's entry with the newer group's Guid.
                regrouplist[shape.Guid] = group.Guid;
            }
        }

        private System.Collections.Generic.List<IShape> GetShapesToRegroup(Guid groupGuid)
        {
            var shapes = new System.Collections.Generic.List<IShape>();

            // Scans every entry. Only members still in this collection and not grouped are
            // returned.
            var en = regrouplist.GetEnumerator();
            while (en.MoveNext())
            {
                // Populate the list with all shapes that were originally in this group
                if (en.Current.Value == groupGuid)
                {
                    var shape = GetShape(en.Current.Key);
                    if (shape != null)
                    {
                        // The shape only needs to be regrouped if it is free floating
                        if (!shape.IsGrouped)
                        {
                            shapes.Add(shape);
                        }
                    }
                }
            }

            return shapes;
        }

        #region Serialization

        protected override IShape CreateChildItem(ShapeModel childModel)
        {
            // Child shapes are built from their models by ClassFactory.CreateShape.
            return ClassFactory.CreateShape(childModel);
        }

        protected override void DisposeManagedResources()
        {
            // Releases the last copied clipboard data before the base disposal.
            lastCopiedShapeClipboardData?.Dispose();

            base.DisposeManagedResources();
        }

        private ShapeCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public void SelectAll(ulong reason)
        {
            // Reading TimeLayers creates the time layers if needed, so both the shape layers and
            // the time layers receive the selection.
            Layers.SelectAll(reason);

            if (TimeLayers != null)
            {
                TimeLayers.SelectAll(reason);
            }
        }
        void IShapeList.Add(IShapeItem shape)
        {
            // A null item is ignored. Other items are added as IShape.
            if (shape != null)
            {
                Add(shape as IShape);
            }
        }

        int IShapeList.FindLastNumberedName(string baseName)
        {
            // Returns the highest number used after the base name among shape names, or 0.
            return FindLastNumberedString(baseName, AsReadOnly().Select((IShape shape) => shape.Name));
        }

        int IShapeList.FindLastTypeNameId(string baseName)
        {
            // Same as the name search, but over TypeName values.
            return FindLastNumberedString(baseName, AsReadOnly().Select((IShape shape) => shape.TypeName));
        }

        // Finds highest number within a list of strings for a given base string (assumes base string is escaped)
        internal static int FindLastNumberedString(string searchString, IEnumerable<string> strings)
        {
            // The base is escaped so that its characters match literally. With base Rectangle, the
            // strings Rectangle 2, Rectangle 10 and Rect 5 give 10, and no match gives 0.
            var escapedSearchString = Regex.Escape(searchString);
            return strings.Select((string str) => Regex.Match(str, "^" + escapedSearchString + " (\\d+)$"))
                .Where(match => match.Success)
                .Select(match => int.Parse(match.Groups[1].Value)).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Placeholder shapes are left out, and the rest are ordered by Top and then Left. For
        /// example, a shape at (Top 10, Left 50) comes before one at (Top 20, Left 0).
        /// </summary>
        public IEnumerable<ITranslationNode> GetNodes() =>
            this.Where(shape => !(shape is IPlaceholderShape)).OrderBy(shape => shape.Top).ThenBy(shape => shape.Left)
                .OfType<ITranslationNode>();

        /// <summary>
        /// The collection itself has no translation Guid of its own.
        /// </summary>
        public Guid TranslationNodeGuid => Guid.Empty;

        /// <summary>
        /// Cast requires every shape to be an ITranslationItemsProvider. Otherwise enumeration
        /// throws InvalidCastException.
        /// </summary>
        IEnumerable<ITranslationUnit> ITranslationItemsProvider.GetTranslationItemsForTarget(
            TranslationTarget target) => this.Cast<ITranslationItemsProvider>()
            .SelectMany(provider => provider.GetTranslationItemsForTarget(target));

        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            // True if any shape reports branching of the given type.
            return this.Cast<IShape>().Any(s => s.HasBranching(triggerBranchingType));
        }
    }
}
