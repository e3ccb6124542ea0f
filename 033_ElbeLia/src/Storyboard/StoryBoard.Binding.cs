/*
 * Binds a project's scenes and slides to the storyboard control, keeps that binding current, and
 * handles the control's keyboard, mouse and scroll input. The constructor subscribes to the
 * application message bus. Undo and redo groups that carry this control's token pause updating and
 * then rebind. A throttled update subject rebinds either the whole project or only the current
 * scene. Language and name changes trigger a repaint. BindSingleScene rebuilds the item list for
 * the current scene and keeps selection and zoom, plus the scroll offset when the layout height is
 * unchanged. Dispose releases the six subscriptions created here before it frees items and
 * graphics.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

using ViewType = Zaldaren.Design.UI.ViewType;
using BufferedGraphicsManager = Zaldaren.Drawing.BufferedGraphicsManager;
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using static Zaldaren.Globalization.Translation.Messages;
using static Zaldaren.Design.Scene.Messages;
namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands, IClipboard, ITableOfContentsProvider, ISelectedSlideCountProvider
    {
        private string tooltip = string.Empty;
        private Guid lastGuid = Guid.Empty;
        private int minzoompercent = 30;
        private int maxzoompercent = 300;
        private int maxsinglescenezoom = 120;
        /// <summary>
        /// Starting zoom in percent; the constructor also assigns 100 through the Zoom property.
        /// </summary>
        private int zoom = 100;
        private Point beginCenter = Point.Empty;
        private Point ScrollIntoViewPoint = Point.Empty;
        /// <summary>
        /// Point.Empty serves as the "not set" value here; OnMouseMove treats an empty
        /// mousecapturepoint as "no drag-scroll in progress".
        /// </summary>
        private Point mousecapturepoint = Point.Empty;
        private Point dragoffset = Point.Empty;
        private Point dragMouseDownPoint = Point.Empty;
        private Rectangle dragstart = Rectangle.Empty;

        /// <summary>
        /// Scrollbars are child controls docked inside the storyboard, so they take space from its
        /// client area.
        /// </summary>
        private readonly MetroVScrollBar vscroll = new MetroVScrollBar();
        private readonly MetroHScrollBar hscroll = new MetroHScrollBar();
        private int dragitemindex = -1;

        public StoryBoard(bool singleScene = false)
        {
            AccessibleName = Properties.Resources.TabPageStoryView;

            BackColor = Color.White;

            // Takes the shared buffered-graphics manager used for the control's off-screen drawing
            // buffer.
            context = BufferedGraphicsManager.Current;
            vscroll.Dock = DockStyle.Right;
            // A LargeChange of 15 sets the step for PageUp, PageDown and End in OnKeyDown; End
            // scrolls to Maximum minus this value.
            vscroll.LargeChange = 15;
            vscroll.MouseWheel += vscroll_MouseWheel;
            vscroll.Scroll += vscroll_Scroll;
            vscroll.ValueChanged += vscroll_ValueChanged;
            hscroll.ValueChanged += hscroll_ValueChanged;
            hscroll.Scroll += hscroll_Scroll;
            hscroll.Dock = DockStyle.Bottom;
            Controls.Add(vscroll);
            Controls.Add(hscroll);
            // Zoom, Dirty and Frozen are set before SingleScene, so the control starts at 100%
            // zoom, not dirty and not frozen.
            Zoom = 100;
            Dirty = false;
            Frozen = false;

            SingleScene = singleScene;

            // Message handlers are moved onto the main form's thread with ObserveOn, so the
            // lambdas can touch control state directly.
            undoManagerBeforeUndoRedoSubscription = ApplicationDispatcher.Messages
              .Observe(new[] { typeof(BeforeUndo), typeof(BeforeRedo) })
              .ObserveOn(MainFormBase.Current)
              .Cast<UndoManagerMessage>()
              .Subscribe(message =>
              {
                  // Only undo groups that carry this control's token are handled; other groups
                  // don't pause or rebind the storyboard.
                  if (message.UndoGroup.HasToken(this))
                  {
                      // While an undo or redo of this control's changes runs, updating stays true
                      // and the board is marked dirty, so it isn't rebuilt halfway through.
                      updating = true;
                      Dirty = true;
                  }
              });

            undoManagerAfterUndoRedoSubscription = ApplicationDispatcher.Messages
              .Observe(new[] { typeof(AfterUndo), typeof(AfterRedo) })
              .ObserveOn(MainFormBase.Current)
              .Cast<UndoManagerMessage>()
              .Subscribe(message =>
              {
                  if (message.UndoGroup.HasToken(this))
                  {
                      updating = false;
                      // After the undo or redo finishes, updating is cleared and the project is
                      // rebound with fit and publish both false, so the board matches the restored
                      // model.
                      Bind(project, false, false);
                  }
              });

            UpdateSubject = new Subject<Unit>();
            // Throttle(250 ms) merges a burst of update requests into one rebind that runs 250 ms
            // after the last request. For example, five requests 50 ms apart give one rebind, 250
            // ms after the fifth.
            UpdateSubscription = UpdateSubject.Throttle(TimeSpan.FromMilliseconds(250))
               .ObserveOn(DispatcherScheduler.Current)
               .Subscribe(_ =>
               {
                   // A rebuild happens only in Slide view while not frozen. Single-scene boards
                   // rebuild the current scene; full boards rebind the whole project and notify
                   // listeners. In any other view or while frozen, the board is only marked dirty.
                   if (SingleScene && Zaldaren.Design.Commands.Command.MainForm.View == ViewType.Slide && !Frozen)
                   {
                       BindSingleScene();
                   }
                   else if (!SingleScene && Zaldaren.Design.Commands.Command.MainForm.View == ViewType.Slide && !Frozen)
                   {
                       Bind(project, false, false);
                       // In this branch SingleScene is false, so NotifySingleScene always raises
                       // the storyboard-dirty notification.
                       NotifySingleScene();
                   }
                   else
                   {
                       Dirty = true;
                   }
               });

            UpdatingCompleteSubject = new Subject<Unit>();
            // Update-complete signals are throttled the same way, so UpdatingComplete and the
            // table-of-contents refresh run once per burst.
            UpdatingCompleteSubscription = UpdatingCompleteSubject.Throttle(TimeSpan.FromMilliseconds(250))
                  .ObserveOn(DispatcherScheduler.Current)
                  .Subscribe(_ =>
                  {
                      UpdatingComplete();
                      NotifyTocInvalidated(false);
                  });

            storyBoardClipboard = new StoryBoardClipboard(this);
            storyBoardItemSelector = new StoryBoardItemSelector(this);

            displayLanguageChangedSubscription = ApplicationDispatcher.Messages
              .Observe(new[] { typeof(DisplayLanguageUpdated) })
              .ObserveOn(MainFormBase.Current)
              .Subscribe(message =>
            {
                Invalidate();
            });
            sceneNameChangedSubscription = ApplicationDispatcher.Messages
              .Observe<NameChanged>()
              .ObserveOn(MainFormBase.Current)
              .Subscribe(_ =>
            {
                InvalidateSB();
            });
        }

        /// <summary>
        /// Detaches the board from its project. It flushes the thumbnail cache, drops selection,
        /// drag, edit-box and line state, and marks the board as closing. After that, the
        /// project-closing checks used elsewhere suppress repaints and mouse handling.
        /// </summary>
        public void Unbind()
        {
            storyboardThumbnailCache?.Flush();
            TextBox.Tag = null;
            TextBox.Text = string.Empty;
            selecteditem = null;
            ClearDragItem(false);
            Clear();
            Closing = true;
            Project = null;
            lastVscroll = 0;
            lastHscroll = 0;
            updating = false;
            activeline = null;
            currentitem = null;
            // The back buffer is cleared only while the control still exists and has a window
            // handle, so Unbind can run during teardown.
            if (!IsDisposed && IsHandleCreated)
            {
                BufferedGraphics.Graphics.Clear(MetroTheme.ColorTable.StageBackgroundColor);
            }

            lastProjectGuid = Guid.Empty;
        }

        /// <summary>
        /// Off the UI thread, the call is marshalled with Invoke and passes true as the second
        /// argument of the four-argument overload. On the UI thread it calls that overload directly
        /// with false.
        /// </summary>
        public void Bind(IProject project, bool fit = false, bool publish = false)
        {
            if (InvokeRequired)
            {
                Invoke(new BindHandler(Bind), new object[] { project, true, fit, publish });
            }
            else
            {
                Bind(project, false, fit, publish);
            }
        }

        public void BindSingleScene()
        {
            BindSingleScene(Project);
        }

        /// <summary>
        /// Rebuilds the board so it shows only the current scene: one hidden scene item followed by
        /// one item per slide. It keeps the selection and zoom, and keeps the scroll position when
        /// the layout height stays the same.
        /// </summary>
        public void BindSingleScene(IProject project)
        {
            // Only the Slide and Assets views show the single-scene board; in any other view
            // nothing is rebuilt.
            if (Zaldaren.Design.Commands.Command.View != ViewType.Slide
                && Zaldaren.Design.Commands.Command.View != ViewType.Assets)
            {
                return;
            }

            // The old scroll maximum, scroll value, selected Guid and zoom are captured before
            // Clear resets them, so they can be compared or restored afterwards.
            var maxvscroll = vscroll.Maximum;
            var oldvscroll = vscroll.Value;

            var beforeActiveGuid = SelectedItem?.Guid ?? Guid.Empty;
            var lastZoom = Zoom;
            var sel = SaveSelection();
            try
            {
                // BeginInvalidate and EndInvalidate bracket the rebuild so the board doesn't
                // repaint half-built. The outer finally restores the saved selection even when an
                // early return leaves the board empty. An early return also skips the scroll and
                // zoom restore that follows the try blocks.
                BeginInvalidate();
                try
                {
                    this.Clear();
                    this.lastVscroll = 0;
                    this.lastHscroll = 0;
                    ScrollToOrigin();
                    this.vscroll.Maximum = 0;
                    this.hscroll.Maximum = 0;

                    Project = project;
                    if (project?.Scenes == null)
                    {
                        return;
                    }

                    if (ProjectProvider.CurrentScene == null)
                    {
                        return;
                    }

                    var currentScene = (ProjectProvider.CurrentScene as ISimulationScene);

                    // The scene item is added but kept invisible. ItemsRect ignores invisible
                    // items, so only the slides count toward the layout bounds.
                    Items.Add(new StoryBoardSceneItem(this, currentScene)
                    {
                        Visible = false
                    });

                    if (currentScene.Slides == null)
                    {
                        return;
                    }

                    // Item state is saved before the slide items are created and cleared again
                    // after they are added, so the rebuild starts from fresh state.
                    var stateold = SaveState();

                    foreach (var slide in currentScene.Slides)
                    {
                        var sslide = new StoryBoardSlideItem(this, slide as IStorylineSlideBase);
                        // The slide that is current in the project is marked selected as its item
                        // is created.
                        sslide.Selected = ProjectProvider.CurrentSlide == slide;

                        Items.Add(sslide);
                    }

                    ClearSavedStates(stateold);
                    PositionItems();
                    UpdateZoomSingleView();
                    singlescenebound = true;
                }
                finally
                {
                    EndInvalidate();
                }
            }
            finally
            {
                LoadSelection(sel);
            }

            // The old scroll offset is reused only if the rebuilt layout has the same scroll
            // maximum and the same item is still selected. Example: the maximum stays 800, the old
            // value was 300 and the selected item's bottom is at 200. Since 200 < 300, the item
            // would be above the view, so ScrollIntoView runs instead of restoring 300.
            if (vscroll.Maximum == maxvscroll)
            {
                var sameItemIsActive = beforeActiveGuid == (SelectedItem?.Guid ?? Guid.Empty);
                if (sameItemIsActive)
                {
                    if (SelectedItem != null && SelectedItem.Location.Bottom < oldvscroll)
                    {
                        ScrollIntoView();
                    }
                    else
                    {
                        SetVScrollbarValue(oldvscroll);
                    }
                }
            }

            // The zoom saved before the rebuild is applied again, because UpdateZoomSingleView may
            // have changed it. Drag state is cleared before and after the current slide is
            // reselected by Guid.
            Zoom = lastZoom;
            dragitems?.Clear();
            ScrollIntoView();
            if (ProjectProvider.CurrentSlide != null)
            {
                SetSelectedItem(FindItemByGuid(ProjectProvider.CurrentSlide.Guid), false);
            }

            dragitems?.Clear();
        }

        private void UpdateCachedProjectGuid()
        {
            lastProjectGuid = Project?.Guid ?? Guid.Empty;
        }

        /// <summary>
        /// Looks the item up by Guid in the item collection and returns null when no item matches.
        /// </summary>
        public IStoryBoardItem FindItemByGuid(Guid guid)
        {
            if (Items.TryGetValue(guid, out var match))
            {
                return match;
            }
            return null;
        }

        /// <summary>
        /// First checks the item collection, which answers only when the Guid belongs to a scene
        /// item. Otherwise it scans every scene in the project in order. It returns null when the
        /// project has no scenes or nothing matches.
        /// </summary>
        public IScene FindSceneByGuid(Guid guid)
        {
            if (project?.Scenes == null)
            {
                return null;
            }

            if (Items.TryGetValue(guid, out var match))
            {
                if (match is StoryBoardSceneItem storyBoardSceneItem)
                {
                    return storyBoardSceneItem.Scene;
                }
            }

            foreach (var scene in project.GetAllScenes())
            {
                if (scene.Guid == guid)
                {
                    return scene;
                }
            }

            return null;
        }

        public IStoryBoardItem FindItemAtPoint(Point point)
        {
            return FindItemAt(point.X, point.Y);
        }

        /// <summary>
        /// Fits the whole item area, scenes included, to the view. A rectangle taller than it is
        /// wide is fitted by height; otherwise it is fitted by width. Example: 400×900 fits by
        /// height, while 900×400 or 500×500 fits by width. The zoomtofit flag is set only for the
        /// duration of the fit, and EndZoom(true) runs even if fitting throws.
        /// </summary>
        public void ZoomToFit()
        {
            try
            {
                zoomtofit = true;
                BeginZoom();
                Rectangle firstall = ItemsRect(true);
                if (firstall.Height > firstall.Width)
                {
                    ZoomToFitHeight(firstall);
                }
                else
                {
                    ZoomToFitWidth(firstall, 0);
                }
            }
            finally
            {
                zoomtofit = false;
                EndZoom(true);
            }
        }

        /// <summary>
        /// The placed set is copied so that the recursive extent walk can record the items it
        /// visits without changing the caller's set.
        /// </summary>
        public (int ItemCount, int TotalChildrenWidth) MyChildrenExtent(HashSet<IStoryBoardItem> placedItems, IStoryBoardItem parent, StoryBoardLinkType linkType)
        {
            HashSet<IStoryBoardItem> recorded = new HashSet<IStoryBoardItem>(placedItems);

            return InternalMyChildrenExtent(parent, recorded, linkType);
        }

        /// <summary>
        /// Collapse notifications that arrive during a bind are ignored. Otherwise the items are
        /// laid out again from the scroll origin, inside a zoom bracket that ends with
        /// EndZoom(false).
        /// </summary>
        public void SceneCollapsed()
        {
            if (inbind)
            {
                return;
            }
            BeginZoom();
            try
            {
                ScrollToOrigin();
                PositionItems();
            }
            finally
            {
                EndZoom(false);
            }
        }

        /// <summary>
        /// Works out the Guid a trigger's action points to for a given item. By default this is the
        /// trigger's own CurrentActionGuid, and Guid.Empty means there is no target to show.
        /// </summary>
        public Guid CurrentActionGuid(IStoryBoardItem item, ITriggerBase trigger)
        {
            var guid = trigger.CurrentActionGuid;
            if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide)
            {
                // "Jump to next slide" on a slide item resolves to the slide at Index + 1 in the
                // same list. Example: with three slides, the slide at index 1 gives index 2, while
                // index 2 gives Guid.Empty because 3 > 3 is false. If the item is a scene or its
                // slide isn't found, the default Guid is returned.
                if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                {
                    if (!item.IsScene)
                    {
                        var islide = FindSlideByGuid(item.Guid);
                        if (islide != null && islide.Slides != null)
                        {
                            var slides = ((ISlides)islide.Slides).AsReadOnly();
                            if (slides.Count > (islide.Index + 1))
                            {
                                var oslide = slides[islide.Index + 1];
                                return oslide.Guid;
                            }
                            return Guid.Empty;
                        }
                    }
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific && trigger.Data.JumpToSlideGuid == Guid.Empty)
                {
                    // A specific slide jump with no slide chosen has no target.
                    guid = Guid.Empty;
                }
            }
            else if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToScene)
            {
                if (trigger.Data.ActionSubType == ActionSubType.JumpToNext)
                {
                    // For a slide item, the scene is looked up through its parent Guid; for a
                    // scene item, through its own Guid. The next scene is taken from the scene's
                    // sibling list at Index + 1.
                    var iscene = FindSceneByGuid(item.Guid);
                    if (!item.IsScene)
                    {
                        iscene = FindSceneByGuid(item.ParentGuid);
                    }
                    if (iscene != null)
                    {
                        var scenes = iscene.Scenes.AsReadOnly();
                        if ((iscene.Index + 1) < scenes.Count)
                        {
                            iscene = scenes[iscene.Index + 1];
                            if (iscene != null)
                            {
                                return iscene.Guid;
                            }
                        }
                    }
                }
                else if (trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    var oscene = FindSceneByGuid(trigger.Data.JumpToSceneGuid);
                    if (oscene != null)
                    {
                        return oscene.Guid;
                    }
                }
                // Every scene-jump case that doesn't return above, including a last scene with no
                // next scene and an unresolved specific scene, ends with Guid.Empty.
                guid = Guid.Empty;
            }
            return guid;
        }

        public List<IStoryBoardItem> SlideItemsInGroup(Guid guid)
        {
            // Returns a new list, so callers can change it without touching the item collection.
            return new List<IStoryBoardItem>(Items.GetItemsByParentGuid(guid));
        }

        internal void NotifySingleScene()
        {
            if (!SingleScene)
            {
                NotifyStoryBoardDirty();
            }
        }

        /// <summary>
        /// Moves every item below the collapsed one up by diff pixels, then recalculates the
        /// scrollbars for the shorter layout. A null item is ignored.
        /// </summary>
        public void Collapsed(IStoryBoardItem item, int diff)
        {
            if (item == null)
            {
                return;
            }

            MoveAllBelowItemUp(item, diff);

            RefreshScrollBars(true);
        }

        public bool IsTextBoxVisible()
        {
            return TextBox.Visible;
        }

        /// <summary>
        /// Updates are counted per caller state. While the counter is busy, OnMouseMove ignores
        /// mouse movement. Each BeginUpdate needs a matching EndUpdate or Dispose of the returned
        /// handle.
        /// </summary>
        public IDisposable BeginUpdate(object userState)
        {
            return UpdateCounter.AddRef(userState);
        }

        public void EndUpdate(object state)
        {
            UpdateCounter.Release(state);
        }

        /// <summary>
        /// Returns the bounding rectangle of the visible, laid-out items. Scenes count only when
        /// all is true. Slides count only when they aren't collapsed. Example: visible items at
        /// (10,20,100,50) and (150,20,100,50) give (10,20,240,50). If no item qualifies, the first
        /// item's bounds are used. An empty or null collection gives Rectangle.Empty.
        /// </summary>
        public Rectangle ItemsRect(bool all)
        {
            if (Items == null)
            {
                return Rectangle.Empty;
            }
            if (Items.Count > 0)
            {
                var max_x = 0;
                var max_y = 0;
                var min_x = int.MaxValue;
                var min_y = int.MaxValue;
                foreach (var item in Items)
                {
                    if ((item.IsScene || (!item.Collapsed)) && (all || !item.IsScene))
                    {
                        if (item.Visible)
                        {
                            min_x = Math.Min(item.Location.Left, min_x);
                            min_y = Math.Min(item.Location.Top, min_y);
                            max_x = Math.Max(item.Location.Left + item.Location.Width, max_x);
                            max_y = Math.Max(item.Location.Top + item.Location.Height, max_y);
                        }
                    }
                }

                if (min_x == int.MaxValue && Items.Count > 0)
                {
                    min_x = Items[0].Left;
                    max_x = Items[0].Width + min_x;
                }

                if (min_y == int.MaxValue && Items.Count > 0)
                {
                    min_y = Items[0].Top;
                    max_y = Items[0].Height + min_y;
                }

                return new Rectangle(min_x, min_y, max_x - min_x, max_y - min_y);
            }
            return Rectangle.Empty;
        }

        public void InvalidateSB()
        {
            InvalidateSB(Rectangle.Empty);
        }

        /// <summary>
        /// Repaints the whole control, but skips it while the project is closing.
        /// </summary>
        public void InvalidateSB(Rectangle rect)
        {
            if (ClosingProject())
            {
                return;
            }
            Invalidate();
        }

        /// <summary>
        /// Collects the slides of all multi-selected items plus the singly selected non-scene item.
        /// Items whose Guid doesn't resolve to a slide are left out.
        /// </summary>
        public IReadOnlyList<ISlideBase> MultiSelectedSlides()
        {
            var slides = new List<ISlideBase>();
            foreach (var sbItem in Items)
            {
                if (sbItem.MultiSelected || (sbItem.Selected && !sbItem.IsScene))
                {
                    var islide = FindSlideByGuid(sbItem.Guid);
                    if (islide != null)
                    {
                        slides.Add(islide);
                    }
                }
            }
            return slides;
        }

        /// <summary>
        /// Makes the given slide and its scene current and clears any multi-selection. If the slide
        /// differs from the current slide, listeners get a scene-count change. If it is the same
        /// slide, only SlideSelectionChanged is raised. A null slide does nothing.
        /// </summary>
        public void ResetSelection(ISlide slide)
        {
            if (slide == null)
            {
                return;
            }

            ClearMultiSelected(false);

            var sceneChanged = !(ProjectProvider.CurrentSlide == slide);

            SetCurrentScene(slide.Scene);
            SetCurrentSlide(slide);

            if (sceneChanged)
            {
                NotifySceneCountChange(true);
            }
            else
            {
                SlideSelectionChanged?.Invoke(slide, EventArgs.Empty);
            }
        }

        public void RestoreUndoGroupContext(IUndoGroupContext context)
        {
            // Copies the slides listed in the formatter context and marks the board item of each
            // one as multi-selected. The board is repainted only when at least one item was found.
            var slidesBases = new List<ISlideBase>(FormatterContext.Slides);

            var slides = slidesBases.ConvertAll((Converter<ISlideBase, ISlide>)SlideBaseToSlide);

            ClearMultiSelected(false);
            if (slides != null)
            {
                var count = 0;
                foreach (var slide in slides)
                {
                    var item = FindItemByGuid(slide.Guid);
                    if (item != null)
                    {
                        item.MultiSelected = true;
                        count++;
                    }
                }
                if (count > 0)
                {
                    InvalidateSB();
                }
            }
        }

        public void UpdateFormatterContext()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Subscriptions are disposed first, so throttled callbacks and bus messages can't
                // reach the control while its items and graphics are being released.
                UpdateSubscription?.Dispose();
                UpdatingCompleteSubscription?.Dispose();
                displayLanguageChangedSubscription?.Dispose();
                sceneNameChangedSubscription?.Dispose();
                undoManagerBeforeUndoRedoSubscription?.Dispose();
                undoManagerAfterUndoRedoSubscription?.Dispose();

                this.ClearItems();
                _items = null;
                _lines = null;
                this.DisposeGraphics();
                if (linkmenu != null)
                {
                    linkmenu.Dispose();
                    linkmenu = null;
                }
                if (editMenu != null)
                {
                    editMenu.Dispose();
                    editMenu = null;
                }
                tooltipprovider = null;
                storyboardThumbnailCache = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.DoMouseWheel(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A resize that was put off while the control was hidden is applied by recentering
            // once it becomes visible.
            if (pendingResize)
            {
                this.UpdateCenter();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateCenter();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F2 && SelectedItem != null)
            {
                GetNewName((RectangleF)SelectedItem.TitleRectangle, SelectedItem);
            }
            // Key values 187 and 189 are the Windows virtual-key codes for the main keyboard's
            // plus and minus keys. Together with the numeric-pad Add and Subtract keys, they
            // expand or collapse the selected scene.
            if (e.KeyCode == Keys.Add || e.KeyValue == 187)
            {
                if (selecteditem != null)
                {
                    if (selecteditem.IsScene)
                    {
                        selecteditem.Collapsed = false;
                        InvalidateSB();
                    }
                }
            }
            if (e.KeyCode == Keys.Subtract || e.KeyValue == 189)
            {
                if (selecteditem != null)
                {
                    if (selecteditem.IsScene)
                    {
                        selecteditem.Collapsed = true;
                        InvalidateSB();
                    }
                }
            }
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                this.SelectAll();
            }

            #region Arrrow keys navigation

            // Arrow keys move the selection to the nearest item in that direction. With Control
            // held, the target's multi-selection is toggled, and an item toggled off also loses
            // its single selection. Without Control, the multi-selection is cleared. A slide
            // target also becomes the current slide.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
            {
                var nextItem = FindItemNextToItem(this.SelectedItem, e.KeyCode);

                if (nextItem != null)
                {
                    if (ControlPressed)
                    {
                        nextItem.MultiSelected = !nextItem.MultiSelected;
                        if (!nextItem.MultiSelected && nextItem.Selected)
                        {
                            nextItem.Selected = false;
                        }
                        InvalidateSB();
                        NotifyMultiSelectionChange();
                    }
                    else
                    {
                        this.ClearMultiSelected(false);
                    }

                    SetSelectedItem(nextItem, false);

                    if (nextItem != null && !nextItem.IsScene)
                    {
                        SetCurrentSlide(this.FindSlideByGuid(nextItem.Guid));
                    }
                }

                // Arrow keys return here, so the paging, Enter and Delete handling below never
                // runs for them.
                return;
            }

            #endregion Arrrow keys navigation

            #region Page up/Page down/Home/End Keys

            // PageDown moves one LargeChange but stops one page before the end. Example: Maximum
            // 100, LargeChange 15, value 10 gives 25. Value 90 would give 105, which is past the
            // end, so it goes to 85.
            if (e.KeyCode == Keys.PageDown && vscroll.Visible)
            {
                if (vscroll.Value + vscroll.LargeChange <= vscroll.Maximum)
                {
                    SetVScrollbarValue(Math.Min(vscroll.Value + vscroll.LargeChange, vscroll.Maximum - vscroll.LargeChange));
                }
                else if (vscroll.Value + vscroll.LargeChange >= vscroll.Maximum)
                {
                    SetVScrollbarValue(vscroll.Maximum - vscroll.LargeChange);
                }
            }

            // PageUp moves back one LargeChange. When that would go below Minimum, it stops at
            // Minimum.
            if (e.KeyCode == Keys.PageUp && vscroll.Visible)
            {
                if (vscroll.Value - vscroll.LargeChange >= vscroll.Minimum)
                {
                    vscroll.Value = (vscroll.Value - vscroll.LargeChange);
                }
                else if (vscroll.Value - vscroll.LargeChange <= vscroll.Minimum)
                {
                    SetVScrollbarValue(vscroll.Minimum);
                }
            }

            if (e.KeyCode == Keys.Home)
            {
                SetVScrollbarValue(0);
            }
            if (e.KeyCode == Keys.End)
            {
                SetVScrollbarValue(vscroll.Maximum - vscroll.LargeChange);
            }

            #endregion Page up/Page down/Home/End Keys

            IStoryBoardItem selected = this.SelectedItem;
            if (selected != null)
            {
                // Enter on a slide opens the question-bank dialog for question-bank slides. For
                // other slides it makes the slide and its scene current and switches to Slide
                // view. Enter on a scene does nothing.
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
                {
                    if (!selected.IsScene)
                    {
                        var slide = FindSlideByGuid(selected.Guid);
                        if (slide != null)
                        {
                            if (slide is IQuestionBankSlide questionBankSlide)
                            {
                                ShowQuestionBankSlideDialog(questionBankSlide);
                            }
                            else
                            {
                                SetCurrentScene(slide.Scene);
                                ProjectProvider.CurrentSlide = slide;
                                BaseCommand.View = ViewType.Slide;
                            }
                        }
                    }
                }

                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    this.DeleteSelected();
                }
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new StoryBoardAccessibility(this);
        }

        /// <summary>
        /// Arrow keys are declared input keys so that Windows Forms passes them to OnKeyDown
        /// instead of using them to move focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys keys = keyData & Keys.KeyCode;
            if (keys == Keys.Left || keys == Keys.Right || keys == Keys.Up || keys == Keys.Down)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The control is made the form's active control and focused, so keyboard handling
            // follows the click. Any open rename text box is hidden before the hit test runs.
            Form form = FindForm();

            if (form != null && CanFocus)
            {
                form.ActiveControl = this;
                Focus();
            }
            this.HideTextBox();
            base.OnMouseDown(e);
            this.DoHitTest(e);
        }

        /// <summary>
        /// Mouse movement is ignored while updates are counted or the project is closing. When no
        /// drag-scroll is captured, a hover hit test runs unless an item is being dragged. An item
        /// drag begins only after the left button moves past the drag threshold. A captured point
        /// means the mouse is scrolling the view.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (UpdateCounter.Busy)
            {
                return;
            }
            if (this.ClosingProject())
            {
                return;
            }
            base.OnMouseMove(e);
            if (mousecapturepoint == Point.Empty)
            {
                if (this.DragItem == null)
                {
                    this.DoHitTest(e);
                }
                else
                {
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    {
                        if (dragStarted == false)
                        {
                            // Calculate the distance the mouse has to move for it to be 
                            // considered a drag instead of a click
                            if (HasExceededDragThreshold(e.Location))
                            {
                                dragStarted = true;
                            }
                        }

                        if (dragStarted)
                        {
                            DoDragItem(e);
                        }
                    }
                }
            }
            else
            {
                DoDragScroll(e);
            }
        }
    }
}
