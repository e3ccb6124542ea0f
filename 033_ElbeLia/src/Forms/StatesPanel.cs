/*
 * Shows one thumbnail item per state of a single selected shape and runs the state commands (new,
 * duplicate, rename, delete, reset, reorder, picture sequence) against that shape. Setting Shape
 * hooks the shape's events and calls LoadStates, which rebuilds statesCollection and the child
 * controls and then picks a selection through ResetSelection. A selection change goes SelectedItem
 * to OnSelectedIndexChanged, which pushes the state into SelectedState, records it in _history and
 * refreshes the parent tab. Most commands run inside an undo group that registers this panel and
 * passes UndoGroupUndoRedo, which reloads the items and reapplies the index that
 * IHistoryData.Restore stored in restoredindex. Drag reordering runs from repeated
 * NotifyDragReorder calls to one CommitDragReorder, which writes the new State.Index values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;
using ApiNameChanged = Zaldaren.Design.SlideBase.Messages.NameChanged;
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using static Zaldaren.Globalization.Translation.Messages;

namespace ElbeLia.Forms
{
    [Serializable]
    [ToolboxItem(false)]
    sealed class StatesPanel : Panel, IHistoryData, ISerializable, IXElementCreator
    {
        /// <summary>
        /// Bound to the window handle, so it is recreated in OnHandleCreated whenever the handle is
        /// recreated.
        /// </summary>
        MetroScrollBarWrapper scrollBars;
        List<IShape> _shapes;
        IShape _shape;
        /// <summary>
        /// Maps a shape's Guid to the name of the state last selected for it while in edit mode;
        /// ResetSelection uses it to return to that state after a reload.
        /// </summary>
        readonly Dictionary<Guid, string> _history = [];
        readonly Zaldaren.Windows.Forms.Metro.MetroLabel selectShapeLabel = new();
        StateItem _selecteditem;
        /// <summary>
        /// Item order here matches child control order, and SelectedIndex is a position in this
        /// list; LoadStates fills it in reverse of the shape's state order.
        /// </summary>
        readonly List<StateItem> statesCollection = [];
        /// <summary>
        /// Non-null only between the first NotifyDragReorder of a drag and CommitDragReorder (or
        /// Clear).
        /// </summary>
        StateItem draggingState;
        /// <summary>
        /// True while OnSelectedIndexChanged writes SelectedState, so the SelectedState setter does
        /// not look up and reassign SelectedItem in the middle of a selection change.
        /// </summary>
        bool _updating;
        /// <summary>
        /// Written by IHistoryData.Restore and read by UndoGroupUndoRedo after the items are
        /// rebuilt.
        /// </summary>
        int restoredindex;
        /// <summary>
        /// Placeholder that keeps the dragged item's slot during a drag; created lazily and
        /// disposed on commit.
        /// </summary>
        GapPanel gapPanel;
        internal StatesTab Tab
        {
            // Expects this panel to sit two levels below a StatesTab; otherwise the cast yields
            // null.
            get { return Parent.Parent as StatesTab; }
        }
        public IShape Shape
        {
            get { return _shape; }
            set
            {
                // Acts only on a different reference, so assigning the current shape again does
                // not reload the items.
                if (_shape != value)
                {
                    if (_shape != null)
                    {
                        // Handlers come off the old shape first, so a replaced shape no longer
                        // triggers reloads of this panel.
                        _shape.Restored -= shape_Restored;
                        if (_shape.States != null)
                            _shape.States.Inserted -= States_Inserted;
                    }

                    _shape = value;

                    if (_shape != null)
                    {
                        _shape.Restored += shape_Restored;
                        if (_shape.States != null)
                            _shape.States.Inserted += States_Inserted;
                    }
                    // Rebuilds the items for the new shape, or leaves the panel empty with the
                    // hint label when value is null.
                    LoadStates();
                }
            }
        }

        public StateItem SelectedItem
        {
            get { return _selecteditem; }
            set
            {
                if (_selecteditem != value)
                {
                    // Both the old and the new item are invalidated so the old one loses its
                    // highlight and the new one gains it.
                    _selecteditem?.Invalidate();

                    _selecteditem = value;

                    _selecteditem?.Invalidate();

                    SelectedIndex = statesCollection.IndexOf(_selecteditem);
                    // Raised after the field changes, so handlers read the new SelectedItem and
                    // SelectedState.
                    OnSelectedIndexChanged(EventArgs.Empty);
                }
            }
        }
        internal int SelectedIndex
        {
            get
            {
                // Derived from SelectedItem rather than stored, so it returns -1 when nothing is
                // selected or the item is not in the list.
                return statesCollection.IndexOf(SelectedItem);
            }
            set
            {
                if (SelectedIndex != value)
                {
                    // An index out of range, such as -1 or Count, clears the selection instead of
                    // throwing.
                    if (value < 0 || value >= statesCollection.Count)
                        SelectedItem = null;
                    else
                        SelectedItem = statesCollection[value];

                    OnSelectedIndexChanged(EventArgs.Empty);
                }
            }
        }
        internal IShapeState SelectedState
        {
            get
            {
                var selectedItem = SelectedItem;
                // Null when no item is selected.
                return selectedItem?.State;
            }
            set
            {
                // Skipped while OnSelectedIndexChanged is running, because that path already holds
                // the item being selected.
                if (!_updating)
                    SelectedItem = GetItem(value);

                // The project's current container is replaced only when it is already a shape
                // state, so a container of another kind is left as it is.
                if (value != null && ProjectProvider.CurrentShapeContainer is IShapeState)
                    ProjectProvider.CurrentShapeContainer = value;
            }
        }
        public int StatesCount => statesCollection.Count;

        #region Constructor
        public StatesPanel()
        {
            // Double buffering plus the style flags keep the thumbnail strip from flickering on
            // resize and repaint.
            DoubleBuffered = true;

            SetStyle(
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            selectShapeLabel.Text = Resources.SelectShapeToViewStates;
            selectShapeLabel.TextAlign = ContentAlignment.MiddleCenter;
            selectShapeLabel.Dock = DockStyle.Fill;

            // The 1-pixel left padding leaves room for the left border drawn in OnPaintBackground.
            base.Padding = new Padding(1, 0, 0, 0);

            // Subscribe to translation updates
            _subscription = ObservableExtensions
                .Subscribe(ApplicationDispatcher.Messages.Observe(typeof(DisplayLanguageUpdated)), message =>
                {
                    // Messages that arrive before the handle exists are ignored; otherwise the
                    // work is marshalled to the UI thread with BeginInvoke.
                    if (IsHandleCreated)
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            // Every shape in the project drops its cached thumbnail so the
                            // thumbnails are drawn again after the display language changes.
                            foreach (var shape in ProjectProvider.Current.GetAllShapes())
                                shape.ClearThumbnail();

                            Invalidate(invalidateChildren: true);
                        }));
                    }
                });
        }

        /// <summary>
        /// Disposed in Dispose so the panel stops receiving language messages.
        /// </summary>
        IDisposable _subscription;
        #endregion

        #region Public Methods
        public void SetShapes(List<IShape> shapes)
        {
            _shapes = shapes;
            // States are shown only for exactly one shape; null, an empty list or a multiple
            // selection all clear Shape.
            if (_shapes != null && _shapes.Count == 1)
                Shape = _shapes[0];
            else
            {
                Shape = null;
            }
        }
        public void AddState(IThumbnailFactory state)
        {
            // Accepts any thumbnail factory, so LoadStates can show the shape itself when it has
            // no state entries.
            var stateItem = new StateItem(this, state);
            statesCollection.Add(stateItem);
            base.Controls.Add(stateItem);
            
            // Recomputes item widths and hides the hint label now that an item exists.
            UpdateControls();
        }
        public void RemoveState(IShapeState state)
        {
            // A state with no item is skipped, but the widths and label are still updated.
            var item = GetItem(state);
            if (item != null)
            {
                statesCollection.Remove(item);
                base.Controls.Remove(item);
                // The removed item is disposed here because the panel created it.
                item.Dispose();
            }
            UpdateControls();
        }
        public void InsertState(int index, IShapeState state)
        {
            SuspendLayout();
            try
            {
                var stateItem = new StateItem(this, state);
                var x = 0;
                // The initial location starts at the right edge of the first child control, or 0
                // when there are no items.
                if (statesCollection.Count > 0)
                    x = base.Controls[0].Right;

                stateItem.Location = new Point(x, 0);
                statesCollection.Insert(index, stateItem);
                base.Controls.Add(stateItem);
                // Moves the new item to the same child index as its list position, keeping
                // Controls and statesCollection in the same order.
                base.Controls.SetChildIndex(stateItem, index);
                UpdateControls();
            }
            finally { ResumeLayout(); }
        }
        public void Clear()
        {
            // Controls are detached before the items are disposed so the panel does not hold
            // disposed children.
            base.Controls.Clear();
            foreach (var item in statesCollection)
                item.Dispose();
            statesCollection.Clear();
            // The field is cleared directly so no selection-changed handling runs during a
            // rebuild.
            _selecteditem = null;
            draggingState = null;
            UpdateSelectShapeLabel();
        }
        public void InsertPictureSequence(string[] fileNames)
        {
            // Needs a current Shape; without a default state nothing is inserted.
            var defaultShapeState = Shape.States.Default;
            if (defaultShapeState == null)
                return;

            using (new WaitCursor())
            {
                // One undo group covers the whole sequence, so a single undo reverts every file.
                using (var undoGroup = Shape.UndoManager.BeginUndoGrouping(Resources.InsertPictureSequence, UndoGroupUndoRedo))
                {
                    undoGroup.Add(Shape);

                    foreach (var fileName in fileNames)
                    {
                        // Each file name without extension becomes a state name after conversion
                        // from its local form.
                        var stateName = Path.GetFileNameWithoutExtension(fileName);
                        stateName = ShapeStateNameTranslator.CreateFromLocalName(stateName).Name;

                        var editShapeState = Shape.States.GetState(stateName) as IShapeState;
                        // A state that already has this name is reused; otherwise a new one is
                        // made from the default state.
                        if (editShapeState != null) // Shape contains a state name that matches so just load it.
                        {
                            SelectedState = editShapeState;
                        }
                        else // Create new state from default state.
                            NewShapeState(defaultShapeState, stateName);

                        // The image goes into the first selected object on the current slide when
                        // it supports picture replacement, after that object is added to the undo
                        // group.
                        if (ProjectProvider.CurrentSlideBase.Shapes.Selected[0] is IChangePicture slideObject)
                        {
                            undoGroup.Add(slideObject as IHistoryData);

                            slideObject.LoadFromReplacementImageInfo(new ReplacementImageInfo(new FileInfo(fileName)));
                        }
                    }
                }
            }
        }
        public void NewState()
        {
            var defaultShapeState = Shape.States.Default;
            if (defaultShapeState != null)
            {
                var description = defaultShapeState.Name;
                // The dialog starts from the default state's name and returns the edited name
                // through ref; cancelling leaves everything unchanged.
                if (AddShapeStateForm.Show(defaultShapeState.ShapeStates, null, ref description))
                {
                    NewState(defaultShapeState, description);
                }
            }
        }
        public void NewState(IShapeState shapeState, string stateName)
        {
            using var undoGroup = shapeState.UndoManager.BeginUndoGrouping(Resources.NewStateTransactionName, UndoGroupUndoRedo);
            // The panel (its selected index) and the state collection are registered before the
            // change so undo can restore both.
            undoGroup.Add(this);
            undoGroup.Add(Shape.States);
            // The entered local name is converted to the stored state name before the state is
            // created.
            NewShapeState(shapeState, ShapeStateNameTranslator.CreateFromLocalName(stateName).Name);
        }
        public void DuplicateState()
        {
            var shapeState = SelectedState;
            if (shapeState != null)
            {
                var description = shapeState.Name;
                // Uses the selected state both as the template and as the source of the suggested
                // name.
                if (AddShapeStateForm.Show(shapeState.ShapeStates, null, ref description))
                {
                    using (var undoGroup = shapeState.UndoManager.BeginUndoGrouping(Resources.DuplicateStateTransactionName, UndoGroupUndoRedo))
                    {
                        undoGroup.Add(this);
                        undoGroup.Add(Shape.States);
                        // duplicate: true makes NewShapeState keep the content of a default state
                        // instead of clearing it.
                        NewShapeState(shapeState, description, duplicate: true);
                    }
                }
            }
        }

        public void RenameState()
        {
            var shapeState = SelectedState;
            if (shapeState != null)
            {
                // The dialog edits the local form of the name; the result is converted back at the
                // assignment below.
                var description = new ShapeStateName(shapeState.Name).LocalName;
                if (AddShapeStateForm.Show(shapeState.ShapeStates, shapeState, ref description))
                {
                    using (var undoGroup = shapeState.UndoManager.BeginUndoGrouping(Resources.RenameStateTransactionName, UndoGroupUndoRedo))
                    {
                        undoGroup.Add(shapeState);


                        // Both names are captured before the rename because the initial-state
                        // check and the trigger updates compare against the old name.
                        var previousStateName = shapeState.Name;
                        var shapeInitialState = shapeState.Shape.InitialState;

                        shapeState.Name = ShapeStateNameTranslator.CreateFromLocalName(description).Name;
                        
                        // When the shape's initial state was the renamed state, the shape is added
                        // to the undo group and its initial state follows the new name.
                        if (shapeInitialState == previousStateName)
                        {
                            undoGroup.Add(shapeState.Shape);
                            shapeState.Shape.InitialState = shapeState.Name;
                        }
                        
                        UpdateTriggerStateRefs(shapeState, previousStateName, undoGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Visits the root slide and each of its sub-slides and updates every trigger reference to
        /// the old name of this shape's state; each object is added to the undo group before it is
        /// changed.
        /// </summary>
        private void UpdateTriggerStateRefs(IShapeState renamedState, string previousName, IUndoGroup undoGroup)
        {
            // Covers the slide's own triggers and the triggers of every shape on that slide.
            void UpdateTriggers(ISlideBase slideBase)
            {
                foreach (ITriggerBase trigger in slideBase.Triggers)
                {
                    UpdateTrigger(trigger);
                }

                foreach (var shape in slideBase.Shapes)
                {
                    foreach (var trigger in shape.Triggers)
                    {
                        UpdateTrigger(trigger);
                    }
                }
            }
            
            void UpdateTrigger(ITriggerBase trigger)
            {
                // Set-state actions that target this shape by Guid and the old name take the new
                // name.
                if (trigger.Data.SetShapeStateGuid == renamedState.Shape.Guid && trigger.Data.SetShapeStateName == previousName)
                {
                    undoGroup.Add(trigger.Data);
                    trigger.Data.SetShapeStateName = renamedState.Name;
                    // Reset to make sure they are in sync if toggled state
                    if (trigger.Data.SetStateOperator == Zaldaren.Enums.StateOperators.NOTAssignment &&
                        ShapeStatesHelpers.IsToggleState(previousName))
                    {
                        // For a NOT assignment on a toggle state the name is cleared to an empty
                        // string rather than renamed.
                        trigger.Data.SetShapeStateName = string.Empty;
                    }
                }
                
                // A state-change event is updated only when it watches exactly one object, this
                // shape, and the old state name.
                if (trigger.Data.OnStringEvent == "OnStateChange" &&
                    trigger.Data.StatesObjectsGuids.Count == 1 &&
                    trigger.Data.StatesObjectsGuids.First() == renamedState.Shape.Guid &&
                    trigger.Data.StateName == previousName)
                {
                    undoGroup.Add(trigger.Data);
                    trigger.Data.StateName = renamedState.Name;
                }

                // Update Condition State References
                foreach (var condition in trigger.Conditions)
                {
                    // Conditions that test this shape's state by the old name are updated too.
                    if (condition.ShapeGuid == renamedState.Shape.Guid && condition.ShapeStateName == previousName)
                    {
                        undoGroup.Add(condition);
                        condition.ShapeStateName = renamedState.Name;
                    }
                }
            }
            
            // Ensure triggers get updated if refers to state that was renamed.
            UpdateTriggers(renamedState.RootSlide);

            // Sub-slides are processed after the root slide, with the same rules.
            foreach (var subSlide in renamedState.RootSlide.SubSlides)
                UpdateTriggers(subSlide);
            
            // Dispatch message that the state name changed.
            ApplicationDispatcher.Messages.Dispatch(new ApiNameChanged(renamedState));
        }

        public void DeleteState()
        {
            var index = SelectedIndex;
            var state = SelectedState;
            // The default state cannot be deleted.
            if (state != null && !state.IsDefault)
            {
                using (var undoGroup = state.UndoManager.BeginUndoGrouping(Resources.DeleteStateTransactionName, UndoGroupUndoRedo))
                {
                    undoGroup.Add(this);
                    undoGroup.Add(Shape.States);

                    // The index to select afterwards is taken before removal and capped at the
                    // last child control.
                    var controlNextIndex = index;
                    if (controlNextIndex >= Controls.Count)
                        controlNextIndex = Controls.Count - 1;

                    // The item is removed from the panel before the state is removed from the
                    // shape's collection.
                    RemoveState(state);
                    state.ShapeStates.Remove(state);

                    SelectedIndex = controlNextIndex;
                }
            }
        }
        public void ResetState()
        {
            var state = SelectedState;
            if (state != null)
            {
                // Passes no callback, so undoing a reset does not rebuild the items.
                using (var undoGroup = state.UndoManager.BeginUndoGrouping(Resources.StateResetTransactionName, null))
                {
                    undoGroup.Add(state);
                    state.Reset();
                }
            }
        }
        #endregion

        #region Overrides

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Any earlier wrapper is disposed before one is made for the new handle.
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(Handle);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (scrollBars != null)
                {
                    scrollBars.Dispose();
                    scrollBars = null;
                }

                _subscription?.Dispose();
                _subscription = null;

                // The event handlers are removed so the shape no longer refers to a disposed
                // panel.
                if (_shape != null)
                {
                    _shape.Restored -= shape_Restored;
                    if (_shape.States != null)
                        _shape.States.Inserted -= States_Inserted;
                }
            }
            base.Dispose(disposing);
        }
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // The item width depends on the client width, so it is recomputed on every resize.
            UpdateControls();
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            using var p = new Pen(MetroTheme.ColorTable.TimelineDividerLineColor);
            // Draws a divider line across the top edge, followed by the left border.
            e.Graphics.DrawLine(p, new Point(0, 0), new Point(Width, 0));

            FloatablePanelBorderRenderer.DrawLeftBorder(e.Graphics, this, new Rectangle());
        }

        #endregion

        #region Methods
        internal void ClearHistory()
        {
            _history.Clear();
        }
        internal void ResetSelection()
        {
            // The shape's current editing state is the default choice; ResetSelection assumes
            // _shape is set.
            var selectedState = _shape.EditingContextState as IShapeState;

            // In edit mode a state remembered for this shape wins, matched by name without regard
            // to case.
            if (StatesTab.InEditMode && _history.ContainsKey(_shape.Guid))
            {
                var oldName = _history[_shape.Guid];
                var item = _shape.States.FirstOrDefault(state => state.Name.Equals(oldName, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                    selectedState = item;
            }

            var ix = -1;
            var stateItem = GetItem(selectedState);
            if (stateItem != null)
                ix = statesCollection.IndexOf(stateItem);

            // When no item matches, the last item is chosen; with 3 items that is index 2, and
            // with none it is -1, which clears the selection.
            if (ix == -1)
                ix = statesCollection.Count - 1;

            SelectedIndex = ix;
        }
        internal StateItem GetItem(IShapeState state)
        {
            // Matches by reference; returns null when no item holds the state.
            return statesCollection.FirstOrDefault(stateItem => stateItem.State == state);
        }
        internal StateItem GetItem(string stateName)
        {
            // Matches on the item's string form.
            return statesCollection.FirstOrDefault(stateItem => stateItem.ToString() == stateName);
        }

        internal void NotifyDragReorder()
        {
            // Every drag step shows the horizontal resize cursor.
            Cursor = Cursors.SizeWE;
            if (draggingState == null)
            {
                SuspendLayout();
                try
                {
                    // The first call of a drag takes the selected item as the one being dragged
                    // and puts the gap panel at its child index to hold its place.
                    draggingState = SelectedItem;
                    var index = base.Controls.GetChildIndex(draggingState);

                    gapPanel ??= new GapPanel(this);
                    base.Controls.Add(gapPanel);
                    base.Controls.SetChildIndex(gapPanel, index);

                    // Undocked and brought to the front so it can float above the other items
                    // while it follows the mouse.
                    draggingState.Dock = DockStyle.None;
                    draggingState.BringToFront();
                }
                finally { ResumeLayout(); }
            }

            // Each call moves the item to the mouse, updates the gap highlight, repaints and
            // scrolls if the item is at an edge.
            PositionDraggingState();
            gapPanel.NotifyDragReorder();
            Invalidate();
            CheckDraggingStateScroll();
        }
        internal void CommitDragReorder()
        {
            if (draggingState == null)
                return;

            // The drop index is computed while the item still floats, because docking it moves it.
            var index = GetDraggingStateIndex();
            draggingState.Dock = DockStyle.Left;
            if (index > -1 && Controls.Contains(draggingState))
                Controls.SetChildIndex(draggingState, index);

            if (gapPanel != null)
            {
                Controls.Remove(gapPanel);
                gapPanel.Dispose();
                gapPanel = null;
            }
            Cursor = Cursors.Default;
            draggingState = null;
            Invalidate(invalidateChildren: true);

            // Child index runs opposite to state order: the highest child index gets State.Index
            // 0; for children 0, 1, 2 the indices become 2, 1, 0.
            var sortedStates = statesCollection
                    .OrderByDescending(item => Controls.GetChildIndex(item))
                    .ToList();

            // A missing State counts as index 0; when every state already has its new index
            // nothing is recorded in undo.
            var equal = sortedStates.All(state => (state.State?.Index ?? 0) == sortedStates.IndexOf(state));
            if (equal)
                return;    // Already in order!

            using (var undoGroup = Shape.UndoManager.BeginUndoGrouping(Resources.ReorderStates, UndoGroupUndoRedo))
            {
                undoGroup.Add(Shape.States);
                foreach (var state in sortedStates)
                {
                    undoGroup.Add(state.State);
                    // Each state is added to the undo group before its index changes.
                    state.State.Index = sortedStates.IndexOf(state);
                }
            }
        }

        /// <summary>
        /// Called while a child item paints; draws a vertical marker on the edge where the dragged
        /// item would land.
        /// </summary>
        internal void PaintChildDragIndicator(StateItem stateItem, Graphics g)
        {
            if (draggingState == null || draggingState == stateItem)
                return;

            if (stateItem?.Parent != this)
                return;

            if (gapPanel?.Parent != this)
                return;

            var stateIndex = base.Controls.GetChildIndex(stateItem);
            var draggingStateIndex = GetDraggingStateIndex();
            var gapPanelIndex = base.Controls.GetChildIndex(gapPanel);
            // No marker when the target is the gap itself or the slot just before it, since the
            // dragged item would return to its own place.
            if (draggingStateIndex == gapPanelIndex || draggingStateIndex == gapPanelIndex - 1)
                return; // Don't draw line when dragging to itself or gap panel.

            // The target is this item: marker on its left edge at x 0.
            if (draggingStateIndex == stateIndex)
                DrawLine(0);
            else if (draggingStateIndex == stateIndex - 1)
                DrawLine(stateItem.Width - 1);
            else if (draggingStateIndex == -1 && stateIndex == 1)
                DrawLine(x: stateItem.Width - 2, strokeWidth: 2);   // Dragging to end

            // Helper methods
            void DrawLine(int x, int strokeWidth = 1)
            {
                using var pen = new Pen(MetroTheme.ColorTable.TriggerSelectedColor, strokeWidth);
                g.DrawLine(pen, new Point(x, 0), new Point(x, stateItem.Height));
            }
        }

        #region Child Controls

        /// <summary>
        /// A 50-pixel slot docked left with a colored inner panel that lights up when the drop
        /// target is the gap or next to it, the same cases in which PaintChildDragIndicator draws
        /// no marker.
        /// </summary>
        sealed class GapPanel : PanelEx
        {
            Panel panelColor;
            readonly StatesPanel statesPanel;

            public GapPanel(StatesPanel parent)
            {
                statesPanel = parent;
                Padding = new Padding(3, 3, 3, 4);
                Width = 50;
                Dock = DockStyle.Left;

                panelColor = new Panel { Dock = DockStyle.Fill };
                NotifyActive(false);

                Controls.Add(panelColor);
            }
            public void NotifyDragReorder()
            {
                var draggingStateIndex = statesPanel.GetDraggingStateIndex();
                var gapIndex = statesPanel.Controls.GetChildIndex(this);

                // Active when the target is the gap, the index just before it, or -1 while the gap
                // is at child index 1.
                var active = draggingStateIndex == gapIndex ||
                             draggingStateIndex == gapIndex - 1 ||
                             draggingStateIndex == -1 && gapIndex == 1;

                NotifyActive(active);
            }
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    panelColor?.Dispose();
                    panelColor = null;
                }
            }

            private void NotifyActive(bool active)
            {
                panelColor.BackColor = active ? MetroTheme.ColorTable.TriggerSelectedColor : MetroTheme.ColorTable.WindowBottomPanelColor;
            }
        }
        void PositionDraggingState()
        {
            // X follows the mouse minus the point where the item was grabbed; y 15 and height
            // minus 30 leave a 15-pixel margin above and below.
            draggingState.Bounds = new Rectangle(x: PointToClient(Control.MousePosition).X - draggingState.MouseDownPoint.X,
                y: 15,
                width: draggingState.Width,
                height: ClientRectangle.Height - 30); // Height = padding
        }

        void CheckDraggingStateScroll()
        {
            if (draggingState == null)
                return;

            // Past the right edge, scrolling goes 15 pixels right only while the first other
            // control still ends beyond the view.
            if (draggingState.Right > ClientRectangle.Width)
            {
                var firstControlRight = Controls.Cast<Control>().FirstOrDefault(child => child != draggingState)?.Right;
                if (firstControlRight > ClientRectangle.Width)
                {
                    HorizontalScroll.Value += 15;   // Scroll
                    PositionDraggingState();
                    Refresh();
                    return;
                }
            }

            // Past the left edge, scrolling goes 15 pixels left and stops at 0; from a value of 10
            // it goes to 0.
            if (draggingState.Left < 0 && HorizontalScroll.Value > 0)
                HorizontalScroll.Value = Math.Max(0, HorizontalScroll.Value - 15);
            else
            {
                Refresh();
                return; // done
            }

            PositionDraggingState();
            Refresh();
        }

        int GetDraggingStateIndex()
        {
            if (draggingState != null)
            {
                foreach (Control child in Controls)
                {
                    if (child != draggingState)
                    {
                        // Hit-tests the top-center point of the dragged item; with Left 100 and
                        // Width 80 the point is (140, Top), and the child containing it is the
                        // target.
                        if (child.Bounds.Contains(new Point(draggingState.Left + draggingState.Width / 2, draggingState.Top)))
                            return Controls.GetChildIndex(child);
                    }
                }

                // Off the left edge with no hit, the target is the highest child index; otherwise
                // -1 is returned.
                if (draggingState.Left < 0)
                    return Controls.Count - 1;
            }

            return -1;
        }
        #endregion

        IShapeState NewShapeState(IShapeState defaultShapeState, string newStateName, bool duplicate = false)
        {
            // The new state is a copy of the given state under the new name.
            var shapeState = defaultShapeState.ShapeStates.Duplicate(newStateName, defaultShapeState);
            if (defaultShapeState.IsDefault)
            {
                // 3.7 if creating a new state duplicate then duplicate text etc.
                if (duplicate)
                {
                    // When the source is the default state, a duplicate keeps its content while a
                    // new state is cleared by Reset.
                    shapeState.ResetDefaultShape();
                }
                else
                    shapeState.Reset();     // Clear any text etc.
            }

            // The new item is inserted at position 0 and selected.
            InsertState(0, shapeState);

            SelectedState = shapeState;

            shapeState.ResetDefault();

            // Enters edit mode on the tab when it is not already active.
            if (!StatesTab.InEditMode)
                Tab.EditStates();

            return shapeState;
        }
        void States_Inserted(object sender, ItemEventArgs<IShapeState> e)
        {
            // Only update states from shape if not currently in EditMode 
            // When In EditMode, all states are immediately added and updated as they are changed.
            if (!StatesTab.InEditMode && IsHandleCreated)
                BeginInvoke(new MethodInvoker(LoadStates));
        }

        void shape_Restored(object sender, ShapeRestoredEventArgs e)
        {
            // Reloads only when the shape has no state collection or its count differs from the
            // number of items shown.
            if (e.Shape.States == null || e.Shape.States.Count != statesCollection.Count)
                LoadStates();
        }

        void LoadStates()
        {
            SuspendLayout();
            try
            {
                Clear();

                if (_shape != null && _shape.SupportsStates)
                {
                    var states = _shape.States.ToArray();
                    // Reversed so the list order matches child order, where the highest index
                    // holds the first state.
                    Array.Reverse(states);

                    // A shape with state support but no states shows the shape itself as the only
                    // item.
                    if (states.Length == 0)     // Only the default state so add default image...
                        AddState(_shape as IThumbnailFactory);
                    else
                    {
                        foreach (var state in states)
                        {
                            AddState(state);
                        }                        
                    }

                    // Runs only when the shape supports states; otherwise the panel stays empty
                    // and shows the hint label.
                    ResetSelection();
                }
            }
            finally { ResumeLayout(); }
        }

        void OnSelectedIndexChanged(EventArgs e)
        {
            if (Shape != null)
            {
                // Setting _updating stops the SelectedState setter from looking up and reassigning
                // SelectedItem here.
                _updating = true;
                try
                {
                    var item = SelectedItem;
                    if (item != null)
                    {
                        SelectedState = item.State;
                        // The selected item is scrolled into view.
                        ScrollControlIntoView(item);
                        
                        if (StatesTab.InEditMode)
                        {
                            // The name is remembered only in edit mode, for ResetSelection to use
                            // after a reload.
                            if (item.State != null)
                                _history[Shape.Guid] = item.State.Name;
                        }
                    }
                    else
                        SelectedState = null;
                }
                finally
                {
                    _updating = false;
                }
            }

            // The tab refresh is skipped while UndoGroupUndoRedo rebuilds, because that method
            // refreshes once at its end.
            if (canraiseevents)
            {
                Tab.UpdateControls(SelectedState);
            }
        }
        bool canraiseevents = true;

        void UndoGroupUndoRedo()
        {
            // Tab updates and selection events are held back during the rebuild and released in
            // finally, even if loading fails.
            Tab.SuspendUpdate = true;

            canraiseevents = false;

            try
            {
                LoadStates();

                // The restored index is applied only when it fits the rebuilt list.
                if (statesCollection.Count > restoredindex && restoredindex > -1)
                {
                    SelectedIndex = restoredindex;
                }
            }
            finally
            {
                canraiseevents = true;

                Tab.SuspendUpdate = false;

                Tab.UpdateControls(SelectedState);
            }
        }

        void UpdateControls()
        {
            // The client width is shared among the items and kept between 80 and 140 pixels: 600
            // px and 3 items gives 200, capped to 140; 200 px and 4 items gives 50, raised to 80.
            var newWidth = (int)Math.Max(Math.Min((float)ClientSize.Width / statesCollection.Count, 140), 80);

            SuspendLayout();

            try
            {
                foreach (var item in statesCollection)
                {
                    item.Width = newWidth;
                }

                UpdateSelectShapeLabel();
            }
            finally
            {
                // Layout runs right away so the new widths show.
                ResumeLayout(performLayout: true);
            }
        }

        void UpdateSelectShapeLabel()
        {
            // The hint label is shown only when there are no items.
            if (statesCollection.Any())
                base.Controls.Remove(selectShapeLabel);
            else
            {
                if (!base.Controls.Contains(selectShapeLabel))
                    base.Controls.Add(selectShapeLabel);
            }
        }
        #endregion

        #region IHistoryData
        IHistoryState IHistoryData.Save()
        {
            // The snapshot is built through GetObjectData, so it holds only the selected index.
            return HistoryState.FromISerializable(this, true, false);
        }

        void IHistoryData.Restore(IHistoryState state)
        {
            if (state == null)
                throw new ArgumentNullException(nameof(state));

            // Only stores the index; UndoGroupUndoRedo applies it after the items are rebuilt.
            restoredindex = state.Info.GetInt32("index");
        }
        #endregion

        #region ISerializable
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("index", SelectedIndex);
        }
        #endregion
        
        #region IXElementCreator
        public XElement CreateXElement(IXWriter writer, XName name = null)
        {
            // The element is named after the given name, or StatesPanel by default, and holds the
            // selected index as an attribute.
            var element = new XElement(name ?? nameof(StatesPanel),
                new XAttribute("index", SelectedIndex));

            return element;
        }
        #endregion
    }
}
