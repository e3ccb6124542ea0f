/*
 * Manages the layers of a timeline view: selection with single, Ctrl and Shift clicks, ordering
 * queries that group visible layers by their shared time object, painting with a drag highlight
 * band, pushing neighbouring layers, and committing dragged positions into the model. Selection
 * events arrive in SelectionChange, which is guarded by inSelection and uses firstSelectedLayer as
 * the anchor of Shift ranges. Committing is two-phase: PreviewCommitChanges gathers history data,
 * then UpdateModel runs CommitChanges between BeginDragUpdate and EndDragUpdate on the time
 * manager.
 */
using Zaldaren.Model;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Properties;
using Zaldaren.Timeline.View.Layers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Timeline.View
{
    /// <summary>
    /// Represents a layer collection for a timeline presentation.
    /// </summary>
    public class TimelineLayers : global::Zaldaren.Drawing.Imaging.Layers, ICommitView
    {
        #region State

        /// <summary>
        /// Anchor for Ctrl and Shift selection; set to null by Clear reasons or when the single
        /// selected layer cannot multi-select.
        /// </summary>
        private TimeLayer firstSelectedLayer;
        /// <summary>
        /// True while a Ctrl or Shift branch is changing the selection; those branches run only
        /// when it is false.
        /// </summary>
        private bool inMultiSelect;
        /// <summary>
        /// Re-entrancy guard: any SelectionChange that arrives while one is being handled returns
        /// at once.
        /// </summary>
        private bool inSelection;
        private DragEdge dragEdgeOnDragStart;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the timeline context.
        /// </summary>
        public TimelineTable Timeline
        {
            // Null when StageContext is not a TimelineTable, so callers use a null check.
            get { return StageContext as TimelineTable; }
        }

        public override IImageContext StageContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the timeline service.
        /// </summary>
        public ITimelineService TimelineService
        {
            get { return TimelineContext.TimelineService; }
        }

        #endregion

        #region Overrides

        public override bool DragCopy(PointF offset)
        {
            // Reports true for every offset.
            return true;
        }

        /// <summary>
        /// Left empty, so clearing adds no work of its own here.
        /// </summary>
        protected override void OnClear()
        {
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public override void ClearSelection(ulong reason)
        {
            // Adding Clear lets SelectionChange recognise the resulting events and reset the
            // anchor instead of running the range logic.
            reason |= TimeSelectionReason.Clear;
            base.ClearSelection(reason);
        }

        public override void ClearSelection(Predicate<global::Zaldaren.Drawing.Imaging.Layer> excludePredicate, ulong reason)
        {
            reason |= TimeSelectionReason.Clear;
            base.ClearSelection(excludePredicate, reason);
        }

        public override void SelectAll(ulong reason)
        {
            // Visible layers are selected and hidden ones deselected; the finally block makes sure
            // EndSelection pairs with BeginSelection even if a layer call throws.
            BeginSelection(reason | SelectionReason.SelectAll);
            try
            {
                var layers = AsReadOnly();

                for (int i = 0; i < layers.Count; i++)
                {
                    var l = layers[i];

                    if (l.Visible)
                    {
                        l.Select(reason | SelectionReason.SelectAll);
                    }
                    else
                    {
                        l.Deselect(reason | SelectionReason.SelectAll);
                    }
                }
            }
            finally
            {
                EndSelection();
            }
        }

        /// <summary>
        /// Triggered when the selection state of a layer changes.
        /// </summary>
        /// <param name="e">Contains the event data.</param>
        protected override void SelectionChange(LayerSelectionEventArgs e)
        {
            // Nested calls skip everything, including OnSelectionChanged in the finally below.
            if (inSelection) return;
            try
            {
                inSelection = true;
                // MultiSelect is added by the Shift branch itself, so its own events are ignored
                // here; OnSelectionChanged still runs.
                if (TimeSelectionReason.HasReason(e.Reason, TimeSelectionReason.MultiSelect))
                    return;
                if (TimeSelectionReason.HasReason(e.Reason, TimeSelectionReason.Clear))
                {
                    firstSelectedLayer = null;
                    return;
                }

                // Every layer in this collection is expected to be a TimeLayer; any other type
                // makes this cast throw.
                var timeLayer = (TimeLayer)e.Layer;
                var reason = e.Reason;

                var sel = SelectedLayers;

                // A single selection becomes the anchor and is scrolled into view; the fallback to
                // timeLayer applies only when sel[0] is null.
                if (sel.Count == 1)
                {
                    firstSelectedLayer = (TimeLayer)sel[0] ?? timeLayer;

                    this.Timeline?.ScrollIntoView(firstSelectedLayer);

                    // An anchor that cannot multi-select is dropped, so later Ctrl or Shift clicks
                    // fall through to the plain-click branch.
                    if (firstSelectedLayer.CanMultiSelect == false)
                    {
                        firstSelectedLayer = null;
                        return;
                    }
                }
                else if (sel.Count > 1)
                {
                    bool val = false;

                    if (e.Ctrl && !inMultiSelect && TimeSelectionReason.Contains(reason) && firstSelectedLayer != null)
                    {
                        // Ctrl click: if the clicked layer is in the ordered list, its current
                        // state is applied again; otherwise the selection is cleared through its
                        // SelectionGroup and it becomes the new anchor.
                        inMultiSelect = true;
                        var layers = GetLayersInSelectionOrder(firstSelectedLayer);
                        // The ordered list holds only visible layers, so a hidden clicked layer
                        // goes to the else branch.
                        if (layers.Contains(timeLayer))
                        {
                            if (timeLayer.Selected)
                            {
                                timeLayer.Select(reason);
                            }
                            else
                            {
                                timeLayer.Deselect(reason);
                            }
                        }
                        else
                        {
                            ClearSelection(timeLayer.SelectionGroup, TimeSelectionReason.Clear);
                            firstSelectedLayer = timeLayer;
                        }
                        inMultiSelect = false;
                        return;
                    }
                    else if (IsShiftPressed && !inMultiSelect && TimeSelectionReason.Contains(reason) && firstSelectedLayer != null)
                    {
                        // Shift click selects the range between the anchor and the clicked layer.
                        // val flips on each of the two end layers, and canForceFoundState keeps
                        // the second end selected after its flip. Example with order A, B, C, D,
                        // E, anchor B and click D: A is deselected, B flips val to true and is
                        // selected, C is selected, D flips val to false but is forced selected, E
                        // is deselected.
                        inMultiSelect = true;

                        object commitState = null;

                        if (Timeline != null)
                            commitState = this.Timeline.BeginVisualUpdate("Multi Select");

                        try
                        {
                            // Tags every call below with MultiSelect, which SelectionChange
                            // ignores.
                            reason = reason | TimeSelectionReason.MultiSelect;

                            var layers = GetLayersInSelectionOrder(firstSelectedLayer);

                            var lastLayerSelected = timeLayer;

                            if (layers.Contains(lastLayerSelected))
                            {
                                foreach (var layer in layers)
                                {
                                    bool canForceFoundState = false;

                                    if (layer == lastLayerSelected || layer == firstSelectedLayer)
                                    {
                                        val = !val;
                                        canForceFoundState = true;
                                    }
                                    // Layers that cannot multi-select are always deselected, even
                                    // inside the range.
                                    if (layer.CanMultiSelect)
                                    {
                                        if (val || canForceFoundState)
                                        {
                                            layer.Select(reason);
                                        }
                                        else
                                        {
                                            layer.Deselect(reason);
                                        }
                                    }
                                    else
                                    {
                                        layer.Deselect(reason);
                                    }
                                }
                            }
                            else
                            {
                                // A clicked layer outside the visible ordered list clears the
                                // selection through its group and becomes the new anchor.
                                ClearSelection(lastLayerSelected.SelectionGroup, TimeSelectionReason.Clear);
                                firstSelectedLayer = lastLayerSelected;
                            }
                            inMultiSelect = false;
                        }
                        finally
                        {
                            if (commitState != null && Timeline != null)
                                Timeline.EndVisualUpdate(commitState);
                        }

                        // Raised only after the range is applied and the visual update has ended.
                        NotifySelectionChangeComplete(timeLayer);

                        return;
                    }
                    else if (TimeSelectionReason.Contains(e.Reason) && !TimeSelectionReason.HasReason(e.Reason, TimeSelectionReason.GroupChildSelection))
                    {
                        // A plain click with several layers selected, not a group-child selection,
                        // clears the selection through the layer's group and makes it the anchor.
                        ClearSelection(timeLayer.SelectionGroup, TimeSelectionReason.Clear);
                        firstSelectedLayer = timeLayer;
                        inMultiSelect = false;
                    }
                }
            }
            finally
            {
                // Runs for every event that got past the guard, including the early returns above.
                OnSelectionChanged(e);
                inSelection = false;
            }
        }

        /// <summary>
        /// Gets the visible layers ordered on their vertical position.
        /// </summary>
        /// <param name="startLayer">The layer the selection started from.</param>
        /// <returns>The ordered list of layers.</returns>
        public virtual List<TimeLayer> GetLayersInSelectionOrder(TimeLayer startLayer = null)
        {
            // Flattens the groups from SeperateOnITime and re-sorts them by Top; List.Sort is
            // unstable, so layers with equal Top have no fixed order.
            var layers = new List<TimeLayer>();

            var items = SeperateOnITime();

            items.ForEach(timeobject =>
            {
                layers.AddRange(timeobject.ConvertAll(new Converter<global::Zaldaren.Drawing.Imaging.Layer, TimeLayer>(item =>
                {
                    return item as TimeLayer;
                })));
            });

            layers.Sort(new Comparison<TimeLayer>(delegate (TimeLayer item1, TimeLayer item2)
            {
                return item1.Top.CompareTo(item2.Top);
            }));

            return layers;
        }

        /// <summary>
        /// Builds one list of visible layers for each distinct time object.
        /// </summary>
        public List<List<global::Zaldaren.Drawing.Imaging.Layer>> SeperateOnITime()
        {
            var objects = GetTimeObjects();

            var items = new List<List<global::Zaldaren.Drawing.Imaging.Layer>>();

            foreach (var timeObject in objects)
            {
                var lookForTimeObject = timeObject;
                var layers = this.FindAll(item => { return (item as TimeLayer).TimeLayerContext.Time == lookForTimeObject && item.Visible; });

                // Only non-empty groups are kept; SortOnTimeThenHeight relies on this when it
                // reads item[0].
                if (layers != null && layers.Count > 0)
                {
                    items.Add(layers);
                }
            }
            SortOnTimeThenHeight(items);

            return items;
        }

        /// <summary>
        /// Distinct Time values of visible layers, in collection order; List.Contains uses default
        /// equality.
        /// </summary>
        private List<ITime> GetTimeObjects()
        {
            var times = new List<ITime>();

            foreach (TimeLayer item in AsReadOnly())
            {
                if (item.Visible)
                {
                    if (!times.Contains(item.TimeLayerContext.Time))
                    {
                        times.Add(item.TimeLayerContext.Time);
                    }
                }
            }

            return times;
        }

        private void SortOnTimeThenHeight(List<List<global::Zaldaren.Drawing.Imaging.Layer>> items)
        {
            // Groups are ordered by the Top of their first layer, descending, because item2 is
            // compared with item1. Example: groups whose first layers have Top 10 and 50 come out
            // as the 50 group first. The first layer is read before the inner sort, so it is
            // whichever layer FindAll returned first.
            items.Sort(new Comparison<List<global::Zaldaren.Drawing.Imaging.Layer>>(delegate (List<global::Zaldaren.Drawing.Imaging.Layer> item1, List<global::Zaldaren.Drawing.Imaging.Layer> item2)
            {
                return item2[0].Top.CompareTo(item1[0].Top);
            }));

            foreach (var item in items)
            {
                // Within a group, layers are ordered by Left, ascending.
                item.Sort(new Comparison<global::Zaldaren.Drawing.Imaging.Layer>(delegate (global::Zaldaren.Drawing.Imaging.Layer item1, global::Zaldaren.Drawing.Imaging.Layer item2)
                {
                    return item1.Left.CompareTo(item2.Left);
                }));
            }
        }

        private void SortListOnTime(List<TimeLayer> list)
        {
            // Ascending StartTime; ties have no fixed order.
            list.Sort(new Comparison<TimeLayer>(delegate (TimeLayer item1, TimeLayer item2)
            {
                return item1.StartTime.CompareTo(item2.StartTime);
            }));
        }

        #endregion

        #region FindLayer(Time)

        /// <summary>
        /// Linear scan matching layers by reference equality on Time. The Contains check makes it
        /// quadratic in the number of matches. Returns an empty array when nothing matches.
        /// </summary>
        internal TimeLayer[] FindLayer(Interfaces.Model.ITime time)
        {
            ArrayList layers = new ArrayList();
            foreach (TimeLayer item in this)
            {
                if (item.Time == time && !layers.Contains(item))
                {
                    layers.Add(item);
                }
            }

            return (TimeLayer[])layers.ToArray(typeof(TimeLayer));
        }

        #endregion

        /// <summary>
        /// Gets a <see cref="List&lt;TimeLayer&gt;"/> sorted on time.
        /// </summary>
        /// <returns>A <see cref="List&lt;TimeLayer&gt;"/> object.</returns>
        public List<TimeLayer> GetLayersSortedOnTime()
        {
            // Includes every layer, hidden ones too, copied into a new list before sorting.
            var layers = AsReadOnly();

            List<TimeLayer> list = new List<TimeLayer>();
            foreach (TimeLayer item in layers)
            {
                list.Add(item);
            }
            SortListOnTime(list);
            return list;
        }

        public List<TimeLayer> GetLayersFromSameITimeSortedOnTime(ITimeLayerContext context)
        {
            var layers = AsReadOnly();

            List<TimeLayer> list = new List<TimeLayer>();

            foreach (TimeLayer item in layers)
            {
                // Keeps only layers with positive width that share context.Time, so zero-width
                // layers are left out.
                if (item.TimeLayerContext.Time == context.Time && item.Width > 0)
                {
                    list.Add(item);
                }
            }
            SortListOnTime(list);
            return list;
        }

        /// <summary>
        /// Gets or sets the drag rectangle.
        /// </summary>
        /// <value>A <see cref="RectangleF"/> structure.</value>
        public RectangleF DragRect { get; set; }

        /// <summary>
        /// Gets the visible selected time layers.
        /// </summary>
        /// <value>The visible selected time layers.</value>
        /// <remarks>
        /// Make sure all children and no groups are present in the result list. 
        /// </remarks>
        public List<TimeLayer> VisibleSelectedTimeLayers
        {
            get
            {
                // The HashSet removes duplicates when a child is selected directly and also
                // through its selected group; the returned order is not defined.
                var temp = new System.Collections.Generic.HashSet<TimeLayer>();

                var all = SelectedLayers.FindAll(item => item.Visible && item.Selected).ConvertAll((item => item as TimeLayer));
                // Groups are layers whose time manager has children; they are replaced below by
                // their leaf child layers.
                var groups = all.FindAll(item => ((ITimeManager)item.Time).HasChildren);
                var directs = all.FindAll(item => ((ITimeManager)(item as TimeLayer).Time).HasChildren == false);

                foreach (var layer in directs)
                {
                    temp.Add(layer);
                }

                // Expands one level only: child layers that have children of their own are
                // dropped, not expanded.
                var childlayers = from item in groups from layer in (item as TimeLayer).ChildLayers where ((ITimeManager)layer.Time).HasChildren == false select layer;

                foreach (var layer in childlayers)
                {
                    temp.Add(layer);
                }

                return temp.ToList();
            }
        }
        public virtual global::Zaldaren.Drawing.Imaging.Layer FindLayer(ITimeLayerContext context)
        {
            // If several layers share the context, the last one in the collection wins; null when
            // none matches.
            return this.Cast<TimeLayer>().LastOrDefault(layer => layer.TimeLayerContext == context);
        }

        public DragEdge DragEdgeOnDragStart
        {
            get { return dragEdgeOnDragStart; }
            set { dragEdgeOnDragStart = value; }
        }

        /// <summary>
        /// Paints the visible layers, with the drag highlight and the selected layers on top.
        /// </summary>
        /// <param name="e">A <see cref="PaintLayeredEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintLayeredEventArgs e)
        {
            // Nothing is painted until a TimeManager exists.
            if (TimelineContext.TimelineService.TimeManager == null) return;
            var selection = SelectedLayers;

            if (selection.Count > 0)
            {
                var layers = AsReadOnly();
                // All visible layers are painted from last to first, then the highlight, then the
                // visible selected layers again, so the selection appears above the highlight
                // band.
                for (int i = layers.Count - 1; i >= 0; i--)
                {
                    var layer = layers[i];
                    if (layer.Visible)
                    {
                        layer.Paint(e);
                    }
                }
                DrawHighlight(e.Graphics);
                for (int i = selection.Count - 1; i >= 0; i--)
                {
                    var layer = selection[i];
                    if (layer.Visible)
                    {
                        layer.Paint(e);
                    }
                }
            }
            else
            {
                // With no selection the base painting is used, without a highlight.
                base.OnPaint(e);
            }
        }

        public void GetHighlightPaintInfo(out bool paintHighlight, out Color highlightColor, out int x1, out int x2)
        {
            var selection = SelectedLayers;
            
            List<TimeLayer> selectedLayers = null;

            foreach (TimeLayer item in selection)
            {
                if (item.SupportsHighlightDragging)
                {
                    selectedLayers = selectedLayers ?? new List<TimeLayer>();
                    selectedLayers.Add(item);
                }
            }

            // The drag highlight needs at least one selected layer that supports highlight
            // dragging, plus either the focused layer dragging its SizeT edge or the service
            // reporting a layer drag.
            paintHighlight = selectedLayers != null && TimelineContext.TimelineService != null && (FocusedLayer?.DragEdge == DragEdge.SizeT || TimelineContext.TimelineService.TimeLayerDragging);


            if (paintHighlight == false)
            {
                highlightColor = Color.Black;
                x1 = 0;
                x2 = 0;
                // Otherwise, a single candidate dragging a vertex gets a band the width of the
                // animation region. Example: Left 120.4 and entrance width 30 give x1 120 and x2
                // 150. Right 300.6 and exit width 40 give x2 301 and x1 261.
                if (selectedLayers != null && selectedLayers.Count == 1)
                {
                    var draggedLayer = selectedLayers.First();
                    if (draggedLayer.IsDraggingVertex)
                    {
                        paintHighlight = true;
                        highlightColor = Color.FromArgb(40, MetroTheme.ColorTable.ControlSelectedColor);

                        if (draggedLayer.IsDraggingEntranceAnimation)
                        {
                            x1 = (int)Math.Round(draggedLayer.TranslatedLocation.Left);
                            x2 = x1 + draggedLayer.TimeLayerContext.Renderer.EntranceAnimationWidth;
                        }
                        else if (draggedLayer.IsDraggingMotionPathAnimation)
                        {
                            x1 = (int)Math.Round(draggedLayer.TranslatedLocation.Left);
                            x2 = x1 + draggedLayer.TimeLayerContext.Renderer.MotionPathAnimationWidth;

                        }
                        else if (draggedLayer.IsDraggingExitAnimation)
                        {
                            x2 = (int)Math.Round(draggedLayer.TranslatedLocation.Right);
                            x1 = x2 - draggedLayer.TimeLayerContext.Renderer.ExitAnimationWidth;
                        }
                    }

                }
            }
            else
            {
                highlightColor = Color.FromArgb(40, MetroTheme.ColorTable.ControlSelectedColor);
                // Starting from the extreme int values, the loop leaves the union of the selected
                // layers' spans. Example: layers at 100–150 and 200–260 give x1 100 and x2 260.
                // The float results are truncated by the int cast.
                x1 = int.MaxValue;
                x2 = int.MinValue;

                foreach (var layerToDrag in selectedLayers)
                {
                    x1 = (int)Math.Min(x1, layerToDrag.TranslatedLocation.Left);
                    x2 = (int)Math.Max(x2, layerToDrag.TranslatedLocation.Right);
                }
            }
        }

        private void DrawHighlight(Graphics g)
        {
            int x1;
            int x2;
            bool paintHighlight;
            Color highlightColor;

            GetHighlightPaintInfo(out paintHighlight, out highlightColor, out x1, out x2);

            if (paintHighlight)
            {
                using (var brush = new SolidBrush(highlightColor))
                {
                    var height = TimelineContext.TimelineService.RulerHeight;
                    // The band starts at the ruler and ends one pixel above the stage bottom.
                    // Example: stage height 400 and ruler 30 give y 30 and height 369.
                    g.FillRectangle(brush, x1, (float)height, x2 - x1, StageContext.StageSize.Height - (height + 1));
                }
            }
        }

        /// <summary>
        /// Raised through NotifySelectionChangeComplete, which this class calls only at the end of
        /// the Shift branch.
        /// </summary>
        public event LayerEventHandler SelectionChangeComplete;

        protected void NotifySelectionChangeComplete(global::Zaldaren.Drawing.Imaging.Layer layer)
        {
            OnSelectionChangeComplete(new LayerEventArgs(layer));
        }

        protected virtual void OnSelectionChangeComplete(LayerEventArgs args)
        {
            if (SelectionChangeComplete != null)
            {
                SelectionChangeComplete(this, args);
            }
        }

        #region Push Layers
        public void HandlePushLayers(float xStart, float xEnd, Predicate<TimeLayer> selector)
        {
            var list = new List<ITimeLayerContext>();
            // The updated list is created fresh and is not returned to the caller.
            HandlePushLayers(list, xStart, xEnd, selector);
        }

        protected void HandlePushLayers(List<ITimeLayerContext> updated, float xStart, float xEnd, Predicate<TimeLayer> selector)
        {
            if (xEnd < xStart)
            {
                // Swapping keeps xStart less than or equal to xEnd.
                MathEx.Swap(ref xStart, ref xEnd);
            }

            // The bounds run from the ruler down by the total row height, between the two x
            // values.
            RectangleF layerBounds = new RectangleF(xStart, TimelineContext.TimelineService.RulerHeight, xEnd - xStart, TimelineContext.TimelineService.TimeManager.TotalRowHeight);

            foreach (var time in new List<ITime>(TimelineContext.TimelineService.TimeManager.GetChildrenAsITime(true)))
            {
                var allItems = time.TimeLayerContexts.Layers.Select(item => (TimeLayer)item).ToList();

                if (allItems.Count > 0)
                {
                    // Sorted by the location cached at drag start, not by the current position.
                    allItems.Sort(new Comparison<TimeLayer>(delegate (TimeLayer item1, TimeLayer item2)
                    {
                        return item1.CachedDragStartLocation.Left.CompareTo(item2.CachedDragStartLocation.Left);
                    }));

                    TimeLayer left = null;

                    // right is the first layer, in drag-start order, whose current Left is past
                    // xStart; left is the one just before it, or the last layer when none is past
                    // xStart. Example: Lefts 0, 100, 200 with xStart 150 give right 200 and left
                    // 100. Each of the two gets its own push call with a fresh list.
                    var right = allItems.Find(layer =>
                    {
                        return layer.Left > xStart;
                    });

                    if (right != null)
                    {
                        var index = allItems.IndexOf(right);
                        if (index != 0)
                        {
                            left = allItems[index - 1];
                        }
                    }
                    else
                    {
                        left = allItems[allItems.Count - 1];
                    }

                    if (left != null)
                    {
                        left.HandlePushLayers(left, new List<ITimeLayerContext>(), layerBounds, true);
                    }

                    if (right != null)
                    {
                        right.HandlePushLayers(right, new List<ITimeLayerContext>(), layerBounds, true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the drag cache.
        /// </summary>
        public void BuildDragCache()
        {
            if (TimelineContext.TimelineService.TimeManager != null)
            {
                // CachedMinTime is seeded with the current total duration, but only when a manager
                // exists.
                TimelineContext.TimelineService.CachedMinTime = TimelineContext.TimelineService.TimeManager.TotalDuration;
            }
            // Every layer, hidden ones included, caches its context drag data and its location.
            foreach (TimeLayer item in this)
            {
                item.TimeLayerContext.BuildDragCache();
                item.CacheLayerLocation();
            }
        }

        /// <summary>
        /// Applies the state of the specified layers.
        /// </summary>
        public virtual void UpdateModel(string commitDescription)
        {
            if (string.IsNullOrEmpty(commitDescription))
            {
                // An empty or null description falls back to the resource text.
                commitDescription = Zaldaren.Timeline.Properties.Resources.ChangeTiming;
            }

            var stateContexts = this.PreviewCommitChanges();

            object commitState = null;

            // Nothing is committed when the preview is empty. EndDragUpdate runs in the finally
            // block only if BeginDragUpdate returned a state.
            if (stateContexts.Count > 0)
            {
                try
                {
                    commitState = ((ITimeManagerCollectionItem)TimelineContext.TimelineService.TimeManager).BeginDragUpdate(commitDescription, stateContexts);

                    this.CommitChanges();
                }
                finally
                {
                    if (commitState != null)
                        ((ITimeManagerCollectionItem)TimelineContext.TimelineService.TimeManager).EndDragUpdate(commitState);
                }
            }
        }

        public virtual IList<IHistoryData> PreviewCommitChanges()
        {
            List<IHistoryData> modelItems = new List<IHistoryData>();

            // Layer history data comes first, followed by the timing properties.
            modelItems.AddRange(PreviewCommitLayers());

            modelItems.AddRange(PreviewCommitTimeManagerTimingProperties());

            return modelItems;
        }

        private IEnumerable<IHistoryData> PreviewCommitLayers()
        {
            List<IHistoryData> timeObjectOffsets = new List<IHistoryData>();
            foreach (TimeLayer item in this)
            {
                timeObjectOffsets.AddRange(item.PreviewCommitLocation());
            }
            return timeObjectOffsets;
        }

        /// <summary>
        /// Applies the state.
        /// </summary>
        public bool CommitChanges()
        {
            var commited = CommitLayers();

            // The call comes before || so timing properties are committed even when the layers
            // already changed.
            commited = CommitTimeManagerTimingProperties() || commited;

            // The selection is clamped against the new duration before each layer refreshes from
            // its context.
            CommitSelection();

            foreach (TimeLayer item in this)
            {
                item.UpdateFromTimeLayerContext();
            }

            return commited;
        }

        protected virtual bool CommitLayers()
        {
            bool result = false;
            foreach (TimeLayer item in this)
            {
                // Using |= means every layer commits, even after one has reported a change.
                result |= item.CommitLocation();
            }

            return result;
        }

        protected void CommitSelection()
        {
            int duration = TimelineService.TimeManager.TotalDuration;
            var start = TimelineService.TimeManager.SelectionStart;
            var end = TimelineService.TimeManager.SelectionEnd;

            // Example with duration 5000: a selection starting at 6000 is cancelled; a selection
            // from 1000 to 7000 is cut to end at 5000.
            if (duration <= start)
            {
                TimelineService.TimeManager.CancelSelection();
            }
            else if (duration <= end)
            {
                TimelineService.TimeManager.SelectionEnd = duration;
            }
        }

        public IList<IHistoryData> PreviewCommitTimeManagerTimingProperties()
        {
            return TimelineService.TimeManager.TimingProperties.PreviewCommitChanges();
        }

        public bool CommitTimeManagerTimingProperties()
        {
            return TimelineService.TimeManager.TimingProperties.CommitChanges();
        }
    }
}
