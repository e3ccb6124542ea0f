/*
 * Keeps the storyboard control in step with the main form's view and with project edits, and
 * handles its scrolling, zoom, hit-testing and keyboard navigation. Project event handlers either
 * change the selection at once or set Dirty, so the work is done by a later Bind or
 * BindSingleScene when the matching view is shown. Bind snapshots item state, clears and rebuilds
 * scene and slide items from the project, then reapplies collapse, selection and optionally
 * location by Guid. Scrolling shifts every item and line by the change since the last scroll
 * value, rather than laying them out again. The storyboard has a multi-scene mode and a
 * SingleScene mode, and most handlers branch on that and on the current view.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using ViewType = Zaldaren.Design.UI.ViewType;
using Zaldaren.Design.Commands;
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using static Zaldaren.Design.Publish.Player.Toc.Model.TableOfContents.Messages;
using Zaldaren;
using Zaldaren.Drawing;
namespace ElbeLia.Storyboard;

using CefSharp;
using Core;
using Design;
using Forms;
using Slides;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using Timer = System.Timers.Timer;

public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard
{
    /// <summary>
    /// Runs when the main form's view changes. It compares the new view with lastview to tell a
    /// real switch from a repeat, rebinds when Dirty, restores the selection from lastGuid or the
    /// primary scene, and pushes the selection back to the project when needed.
    /// </summary>
    private void MainForm_ViewChanged(object sender, EventArgs e)
    {
        if (Command.MainForm == null)
        {
            return;
        }

        int current = Command.MainForm.View;

        // Switching to the style editor only records the view. On the next switch away from it,
        // lastview is the style editor, so that switch counts as a change.
        if (current == ViewType.StyleEditor)
        {
            lastview = current;
            return;
        }

        // Both flags must be read before lastview is overwritten. SceneView is true only when the
        // previous view was 21 and the control is in multi-scene mode.
        bool viewchange = lastview != current;
        bool SceneView = lastview == 21 && !SingleScene;

        lastview = current;

        // Re-showing the storyboard view without a switch only refreshes the buffer and takes
        // focus. The full rebind below runs only on an actual switch.
        if (current == ViewType.StoryBoard)
        {
            if (!viewchange)
                CheckBuffer();

            Focus();
        }

        if (current == ViewType.StoryBoard)
        {
            if (viewchange)
            {
                // A buffer change found on entry is folded into Dirty, so one rebind covers both
                // that change and edits that were deferred while another view was showing.
                if (CheckBuffer())
                {
                    Dirty = true;
                }

                if (Dirty)
                {
                    Dirty = false;
                    // reloadstate is false here, so the rebuild keeps each item's new position and
                    // reapplies only its collapse and selection state.
                    Bind(project, false, false);
                }

                // With no remembered Guid, the project's primary scene becomes current. This only
                // happens when arriving from view 21 or when nothing is selected.
                if (SceneView || SelectedItem == null)
                {
                    if (lastGuid == Guid.Empty)
                    {
                        IScene scene = FindSceneByGuid(project.PrimaryGuid);

                        if (scene != null)
                        {
                            SetCurrentScene(scene);
                            SetCurrentSlide(null);
                        }
                    }
                }

                if (SceneView || SelectedItem == null)
                {
                    // The remembered Guid is tried as a slide first and then as a scene.
                    // ProjectFile_SlideRemoved clears it, so a deleted slide is never looked up
                    // here.
                    if (lastGuid != Guid.Empty)
                    {
                        ISlide slide = FindSlideByGuid(lastGuid);

                        if (slide != null)
                        {
                            SetSelectedItem(FindItemByGuid(lastGuid), false);
                            SetCurrentSlide(slide);
                        }
                        else
                        {
                            IScene scene = FindSceneByGuid(lastGuid);

                            if (scene != null)
                            {
                                SetCurrentScene(scene);
                                SetCurrentSlide(null);
                            }
                        }
                    }
                }

                HideTextBox();
            }
        }
        else
        {
            // In SingleScene mode, entering either single-scene view drops the multi-selection and
            // lets CheckSingleSceneBinding rebind, because viewchange is passed as true.
            if ((current == ViewType.StoryBoardSingleScene || current == ViewType.StoryBoardSingleSceneVertical) && SingleScene)
            {
                if (viewchange)
                {
                    ClearMultiSelected(false);

                    CheckSingleSceneBinding(viewchange);
                }
            }
        }

        // The selection is read after any rebind above, so it reflects the rebuilt items.
        IStoryBoardItem sel = SelectedItem;

        // Entering the multi-scene storyboard in story view makes the project's current scene or
        // slide match the storyboard selection. In the single-scene view outside story view, a
        // selected slide is announced through SlideSelectionChanged instead.
        if (((current == ViewType.StoryBoard && IsStoryView) && viewchange))
        {
            UpdateCurrentProjectItems(sel);

            return;
        }
        else if (current == ViewType.StoryBoardSingleScene && !IsStoryView && sel != null && !sel.IsScene)
        {
            SlideSelectionChanged?.Invoke(FindSlideByGuid(sel.Guid), EventArgs.Empty);
        }
    }

    /// <summary>
    /// Pushes a storyboard item into the project. A scene item becomes the current scene. A slide
    /// item becomes the current slide and also raises SlideSelectionChanged. A null item does
    /// nothing.
    /// </summary>
    private void UpdateCurrentProjectItems(IStoryBoardItem item)
    {
        if (item == null)
        {
            return;
        }

        if (item.IsScene)
        {
            SetCurrentScene(FindSceneByGuid(item.Guid));
        }
        else
        {
            ISlide slide = FindSlideByGuid(item.Guid);

            SetCurrentSlide(slide);

            SlideSelectionChanged?.Invoke(slide, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Rebinds the single-scene storyboard when it is Dirty or when the caller reports a view
    /// change. If it has not been bound yet, listeners get a scene count change first, and
    /// rebindScene is false exactly when this method is about to bind. For example, with Dirty
    /// false and change true, listeners get false, then BindSingleScene runs and the view scrolls
    /// to the selection.
    /// </summary>
    private void CheckSingleSceneBinding(bool change)
    {
        if (!SingleScene)
        {
            return;
        }

        bool binding = Dirty || change;

        if (!singlescenebound)
        {
            NotifySceneCountChange(!binding);
        }

        if (binding)
        {
            Dirty = false;

            BindSingleScene(project);

            ScrollIntoView();
        }
    }

    /// <summary>
    /// Project events can arrive off the UI thread. On the main thread, the change is pushed into
    /// UpdateSubject. On any other thread, only Dirty is set, and the next bind picks the change
    /// up.
    /// </summary>
    void UpdateEvent()
    {
        if (ThreadHelper.IsMainThread)
            UpdateSubject.OnNext(Unit.Default);
        else
            Dirty = true;
    }

    private void ProjectFile_PrimarySceneChanged(object sender, SceneEventArgs e)
    {
        UpdateEvent();
    }

    /// <summary>
    /// Mirrors the project's current slide into the storyboard selection. It does this only when
    /// the mode, the view and Frozen all allow it. Otherwise it marks the storyboard Dirty so the
    /// next bind catches up.
    /// </summary>
    private void ProjectFile_CurrentSlideChanged(object sender, SlideEventArgs e)
    {
        if (SingleScene)
        {
            if (Command.MainForm.View == ViewType.StoryBoardSingleScene || Command.MainForm.View == ViewType.StoryBoardSingleSceneVertical)
            {
                if (!Frozen)
                {
                    if (e.Slide != null)
                    {
                        // When the selection began inside the storyboard, the multi-selection is
                        // kept and no notifications are sent back, so the change does not echo
                        // back out.
                        if (!SelectionStartedInSB)
                        {
                            ClearMultiSelected(false);
                        }

                        SetSelectedItem(FindItemByGuid(e.Slide.Guid), false);

                        if (!SelectionStartedInSB)
                        {
                            NotifyCurrentSlideChange();

                            NotifySceneCountChange();
                        }
                    }

                    // In the single-scene view, handling stops here even when the slide is null,
                    // so Dirty is not set.
                    return;
                }
            }
        }

        if (!SingleScene && Command.MainForm.View == ViewType.StoryBoard && !Frozen)
        {
            // attempts to update the state of the storyboard,
            // to make it reflect the layout that is seen when a users selects a slide
            if (e.Slide != null)
            {
                // Only a single selected slide is replaced. With several slides selected, the
                // multi-selection is left alone and Dirty stays unchanged.
                if (SelectedSlides().Count == 1)
                {
                    SetSelectedItem(FindItemByGuid(e.Slide.Guid), false);

                    return;
                }
            }
        }
        else
        {
            // This covers every other view, frozen state, or the single-scene mode while not
            // frozen outside its views.
            Dirty = true;
        }
    }

    /// <summary>
    /// Mirrors the project's current scene into the storyboard selection, following the same mode,
    /// view and Frozen rules as the slide handler. Ignored when the change started in the
    /// storyboard.
    /// </summary>
    private void ProjectFile_CurrentSceneChanged(object sender, SceneEventArgs e)
    {
        if (SelectionStartedInSB)
        {
            return;
        }

        if (SingleScene && Command.MainForm.View == ViewType.StoryBoardSingleScene && !Frozen)
        {
            if (e.Scene != null)
            {
                StoryBoardSlideItem item = selecteditem as StoryBoardSlideItem;

                // If the selected slide already belongs to the new current scene, the slide
                // selection stays, instead of being replaced by the scene item.
                if (item != null && item.Scene.Guid == e.Scene.Guid)
                {
                    return;
                }

                SetSelectedItem(FindItemByGuid(e.Scene.Guid), false);
            }
        }
        else if (!SingleScene && Command.MainForm.View == ViewType.StoryBoard && !Frozen)
        {
            if (e.Scene != null)
            {
                // With more than one scene selected, SetSelectedItem gets true instead of false,
                // and the method returns before NotifySceneCountChange.
                if(SelectedScenes().Count() > 1)
                {
                    SetSelectedItem(FindItemByGuid(e.Scene.Guid), true);

                    return;
                }

                SetSelectedItem(FindItemByGuid(e.Scene.Guid), false);
            }
        }
        else
        {
            Dirty = true;
        }

        // Reached from every path except the two early returns above.
        NotifySceneCountChange();
    }

    private void ProjectFile_TriggerChanged(object sender, ITriggerBase triggerBase)
    {
        UpdateEvent();
    }
    private void ProjectFile_TriggerRemoved(object sender, ITriggerBase triggerBase)
    {
        UpdateEvent();
    }

    private void ProjectFile_TriggerAdded(object sender, ITriggerBase triggerBase)
    {
        UpdateEvent();
    }

    /// <summary>
    /// Besides the deferred update, removing a scene changes the scene count and the table of
    /// contents, so both are notified right away.
    /// </summary>
    private void ProjectFile_SceneRemoved(object sender, SceneEventArgs e)
    {
        UpdateEvent();

        NotifySceneCountChange();

        RebindForToc();
    }
    private void ProjectFile_SceneAdded(object sender, SceneEventArgs e)
    {
        UpdateEvent();

        NotifySceneCountChange();

        RebindForToc();
    }

    private void ProjectFile_TriggerLinkToChanged(object sender, ITriggerBase triggerBase)
    {
        UpdateEvent();
    }

    private void ProjectFile_SlideRemoved(object sender, SlideEventArgs e)
    {
        // Forgets the remembered Guid if it was this slide, so MainForm_ViewChanged will not try
        // to restore a deleted slide.
        if (lastGuid == e.Slide.Guid)
        {
            lastGuid = Guid.Empty;
        }

        UpdateEvent();
    }

    /// <summary>
    /// Rebinds right away only when the view matches the mode: a single-scene view in SingleScene
    /// mode, or the storyboard or its vertical view otherwise, and only when not Frozen. Otherwise
    /// it just sets Dirty.
    /// </summary>
    private void ProjectFile_SlideAdded(object sender, SlideEventArgs e)
    {
        bool binding = false;

        int current = Command.MainForm.View;

        if (SingleScene)
        {
            if (current == ViewType.StoryBoardSingleScene || current == ViewType.StoryBoardSingleSceneVertical)
            {
                if (!Frozen)
                {
                    binding = true;
                }
            }
        }

        if (!SingleScene)
        {
            if (current == ViewType.StoryBoardVertical || current == ViewType.StoryBoard)
            {
                if (!Frozen)
                {
                    binding = true;
                }
            }
        }

        if (!binding)
        {
            Dirty = true;
        }

        if (binding)
        {
            Bind(project, false, false);

            ClearMultiSelected(false);

            // While Clear runs, updating is true, so the new slide is not selected or scrolled to
            // during a teardown.
            if (!updating)
            {
                if (e.Slide != null)
                {
                    // The added slide is selected, made the project's current slide, scrolled into
                    // view, and any drag list is emptied. The table of contents is then told it is
                    // invalid.
                    SelectedItem = FindItemByGuid(e.Slide.Guid);

                    if (e.Slide != null)
                    {
                        SetCurrentSlide((ISlide)e.Slide);
                    }
                }

                NotifySingleScene();

                ScrollIntoView();

                dragitems?.Clear();

                NotifyTocInvalidated(true);
            }
        }
    }

    /// <summary>
    /// Raised with a null sender. rebindScene tells listeners whether to rebind their scene, and it
    /// defaults to true.
    /// </summary>
    private void NotifySceneCountChange(bool rebindScene = true)
    {
        SceneCountChange?.Invoke(null, new SceneCountChangeEventArgs(rebindScene));
    }

    /// <summary>
    /// Marks the side panel's slide list control Dirty, so the slide list is also refreshed later
    /// rather than right now.
    /// </summary>
    private void NotifyStoryBoardDirty()
    {
        ProgramState.MainForm
            .SlidesListSidePanel
            .SlideListControl
            .Dirty = true;
    }

    private void NotifyCurrentSlideChange()
    {
        CurrentSlideChange?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>
    /// Clamps to the range from minzoompercent to MaxZoomPercent, then truncates to an int. For
    /// example, with minzoompercent at 30, a wheel zoom from 35 asks for 25 and gets 30.
    /// </summary>
    private void SetZoom(float value)
    {
        MathEx.Constrain(ref value, minzoompercent, MaxZoomPercent);

        Zoom = (int)value;
    }

    /// <summary>
    /// The scroll event's NewValue is used, and any open text box is hidden first, since it would
    /// not move with the items.
    /// </summary>
    private void vscroll_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
    {
        HideTextBox();

        UpdateVScroll(e.NewValue);
    }

    private void vscroll_ValueChanged(object sender, EventArgs e)
    {
        UpdateVScroll();
    }

    private void UpdateVScroll()
    {
        UpdateVScroll(vscroll.Value);
    }

    /// <summary>
    /// Applies a vertical scroll by moving items and lines by the change since lastVscroll. For
    /// example, with lastVscroll 100, Maximum 500 and LargeChange 80, a new value of 140 gives an
    /// offset of -40. A new value of 450 is first clamped to 420, because 500 - 450 &lt; 80, which
    /// gives an offset of -320.
    /// </summary>
    private void UpdateVScroll(int newvalue)
    {
        if (UpdateVScrollMax)
        {
            // we should ignore the whole thing if the scrollbar is at max value
            return;
        }

        // A repeated value is a no-op. That makes it harmless for both the Scroll and ValueChanged
        // handlers to call this for the same move.
        if (lastVscroll != newvalue)
        {
            if (newvalue > lastVscroll && vscroll.Maximum - newvalue < vscroll.LargeChange)
            {
                newvalue = vscroll.Maximum - vscroll.LargeChange;
            }

            int offset = lastVscroll - newvalue;

            lastVscroll = newvalue;

            foreach (IStoryBoardItem item in Items)
            {
                // In SingleScene mode, scene items are not shifted, so they stay fixed while the
                // slides scroll.
                if (SingleScene && item.IsScene)
                    continue;

                item.Top += offset;
            }

            foreach (StoryBoardLine ln in Lines)
            {
                ln.Offset(0, offset);
            }

            ScrollInvalidate();
        }
    }

    /// <summary>
    /// Resets every line's accumulated offsets, as opposed to the relative shifts the scroll
    /// handlers apply.
    /// </summary>
    private void ClearLineOffsets()
    {
        foreach (StoryBoardLine ln in Lines)
        {
            ln.ClearLineOffsets();
        }
    }

    void ScrollInvalidate()
    {
        InvalidateSB();
    }

    /// <summary>
    /// Horizontal counterpart of UpdateVScroll. Here, a move within LargeChange of the end snaps to
    /// Maximum itself. For example, with lastHscroll 0, Maximum 300 and LargeChange 50, a value of
    /// 260 becomes 300, and items shift left by 300.
    /// </summary>
    private void hscroll_ValueChanged(object sender, EventArgs e)
    {
        int newvalue = hscroll.Value;

        if (lastHscroll != newvalue)
        {
            if (newvalue > lastHscroll && hscroll.Maximum - newvalue < hscroll.LargeChange)
            {
                newvalue = hscroll.Maximum;
            }

            int offset = lastHscroll - newvalue;

            lastHscroll = newvalue;

            foreach (IStoryBoardItem item in Items)
            {
                item.Left += offset;
            }

            foreach (StoryBoardLine ln in Lines)
            {
                ln.Offset(offset, 0);
            }

            ScrollInvalidate();
        }
    }

    private void vscroll_MouseWheel(object sender, MouseEventArgs e)
    {
        DoMouseWheel(e);
    }

    /// <summary>
    /// With Ctrl held, each wheel event zooms by 10 percent in the wheel's direction, whatever the
    /// size of the delta. Otherwise, if the vertical bar is enabled, it scrolls by one item height,
    /// clamped to the bar's minimum and maximum.
    /// </summary>
    private void DoMouseWheel(MouseEventArgs e)
    {
        if (ControlPressed)
        {
            if (e.Delta < 0)
            {
                SetZoom(Zoom - 10);

                return;
            }
            else
            {
                SetZoom(Zoom + 10);

                return;
            }
        }

        if (vscroll.Enabled == false)
        {
            return;
        }

        if (e.Delta != 0)
        {
            if (e.Delta < 0)
            {
                SetVScrollbarValue(Math.Min(vscroll.Value + StoryBoardConstants.ItemSize.Height, vscroll.Maximum));
            }
            else
            {
                SetVScrollbarValue(Math.Max(vscroll.Value - StoryBoardConstants.ItemSize.Height, vscroll.Minimum));
            }

            // If setting the value already fired ValueChanged, this call finds lastVscroll equal
            // to the new value and does nothing.
            UpdateVScroll();
        }
    }

    /// <summary>
    /// Takes one snapshot per current item, keyed by Guid. Bind takes this before Clear so the
    /// state can be reapplied to the rebuilt items.
    /// </summary>
    private IList<StoryBoardStateItem> SaveState()
    {
        List<StoryBoardStateItem> states = new List<StoryBoardStateItem>();

        foreach (IStoryBoardItem item in Items)
        {
            states.Add(new StoryBoardStateItem(item));
        }

        return states;
    }

    /// <summary>
    /// Disposes each snapshot and then empties the list. After this, the list cannot be passed to
    /// RestoreState.
    /// </summary>
    private void ClearSavedStates(IList<StoryBoardStateItem> states)
    {
        foreach (StoryBoardStateItem s in states)
        {
            s.Dispose();
        }

        states.Clear();
    }

    /// <summary>
    /// Reapplies only the selection flag, and only to slide items that still exist. Scene selection
    /// stays as the rebuild set it from the project's current scene.
    /// </summary>
    private void RestoreSelectedState(IEnumerable<StoryBoardStateItem> states)
    {
        foreach (StoryBoardStateItem state in states)
        {
            IStoryBoardItem item = FindItemByGuid(state.Guid);

            if (item != null && !item.IsScene)
            {
                item.Selected = state.Selected;
            }
        }
    }

    /// <summary>
    /// Copies collapse and selection, and location when reloadlocation is true, onto the rebuilt
    /// item with the same Guid. Snapshots with no matching item are skipped. glitched ends up true
    /// if at least one snapshot matched, and is passed to RefreshScrollBars.
    /// </summary>
    private void RestoreState(IEnumerable<StoryBoardStateItem> states, bool reloadlocation)
    {
        bool glitched = false;

        foreach (StoryBoardStateItem state in states)
        {
            IStoryBoardItem item = FindItemByGuid(state.Guid);

            if (item != null)
            {
                glitched = true;

                if (reloadlocation)
                {
                    item.Location = state.Location;
                }

                item.Collapsed = state.Collapsed;
                item.Selected = state.Selected;

                state.CleanUp();
            }
        }

        RefreshScrollBars(glitched);
    }

    #region void Clear()

    /// <summary>
    /// Tears down all items and lines and the selection. updating is held true meanwhile, so Bind
    /// returns early and ProjectFile_SlideAdded skips its selection work. The finally resets it
    /// even if disposal throws.
    /// </summary>
    private void Clear()
    {
        updating = true;

        try
        {
            singlescenebound = false;

            selecteditem = null;

            ClearItems();
            _items = null;

            ClearLines();
            _lines = null;
        }
        finally
        {
            updating = false;
        }

        Invalidate();
    }

    #region void ClearItems()

    /// <summary>
    /// Only items that implement IDisposable are disposed. The list is then emptied.
    /// </summary>
    private void ClearItems()
    {
        if (_items != null)
        {
            foreach (IStoryBoardItem storyboardItem in _items)
            {
                (storyboardItem as IDisposable)?.Dispose();
            }

            _items.Clear();
        }
    }

    #endregion

    #region void ClearLines()

    private void ClearLines()
    {
        if (_lines == null)
        {
            return;
        }

        _lines.ForEach(item =>
        {
            item.Dispose();
        });

        _lines.Clear();
    }

    #endregion

    #endregion

    /// <summary>
    /// Fits the zoom to the width first, because the scrollbar ranges and their visibility depend
    /// on the zoomed size.
    /// </summary>
    private void UpdateZoomSingleView()
    {
        ZoomToFitWidth();

        UpdateScrollbars();

        UpdateScrollBarsVisibility();
    }

    /// <summary>
    /// Rebuilds the storyboard from the project. In SingleScene mode it defers to BindSingleScene
    /// or sets Dirty. In a single-scene view in multi-scene mode, it only binds the side panel's
    /// slide list unless publish is true. Otherwise it snapshots state, clears, recreates a scene
    /// item and then slide items per scene, positions them, restores state, and can zoom to fit.
    /// </summary>
    private void Bind(IProject project, bool reloadstate, bool fit = false, bool publish = false)
    {
        // Closing is reset before any early return, so every call clears it.
        Closing = false;

        // Re-entrancy guard. A bind requested while Clear is running is dropped.
        if (updating)
        {
            return;
        }

        if (project == null)
        {
            BeginInvalidate();

            try
            {
                Clear();
            }
            finally
            {
                EndInvalidate();
            }

            return;
        }

        if (SingleScene)
        {
            if (Command.MainForm.View == ViewType.StoryBoardSingleScene || Command.MainForm.View == ViewType.StoryBoardSingleSceneVertical)
            {
                // only update the storyboard if we're in singlescene
                BindSingleScene(project);
            }
            else
            {
                Dirty = true;
            }
        
            return;
        }

        // In a single-scene view, only the side panel's list is refreshed. The storyboard is
        // marked Dirty so it rebuilds when its own view returns.
        if (Command.MainForm != null)
        {
            if (Command.MainForm.View == ViewType.StoryBoardSingleScene || Command.MainForm.View == ViewType.StoryBoardSingleSceneVertical)
            {
                exMainForm form = Command.MainForm as exMainForm;

                if (form != null && form.SlidesListSidePanel != null)
                {
                    // these are the repository items, don't update the storyboard
                    form.SlidesListSidePanel.SlideListControl?.Bind(project, false, false);
                }

                Dirty = true;

                if (!publish)
                    return;
            }
        }

        BeginInvalidate();

        try
        {
            IList<StoryBoardStateItem> states = SaveState();

            try
            {
                Clear();

                Project = project;

                // Returning here still runs the outer finally blocks, so saved state is restored
                // and invalidation is ended even for a project without scenes.
                if (project?.Scenes == null)
                {
                    return;
                }

                foreach (IScene scene in project.Scenes)
                {
                    // An item starts selected when its scene is the project's current scene. Its
                    // collapsed flag is kept aside in LoadStateCollapsed, and used only when no
                    // earlier state was saved.
                    var isScene = scene as ISimulationScene;
                    
                    Items.Add(new StoryBoardSceneItem(this, isScene)
                    
                    {
                       Selected = ProjectProvider.CurrentScene == isScene, LoadStateCollapsed = isScene.Collapsed, 
                       CollectionIndex = scene.Index

                    });

                    if (isScene.Slides != null)
                    {
                        foreach (ISlide slide in scene.Slides)
                        {
                            // Each slide item follows its scene item in Items, and CollectionIndex
                            // keeps the slide's index within the scene.
                            StoryBoardSlideItem item = new StoryBoardSlideItem(this, slide as IStorylineSlideBase);

                            item.CollectionIndex = slide.Index;

                            item.Selected = ProjectProvider.CurrentSlide == slide;

                            Items.Add(item);
                        }
                    }
                }

                PositionItems();
            }
            finally
            {
                try
                {
                    // inbind is true only while state is restored and collapse defaults are
                    // applied, then cleared before SceneCollapsed runs.
                    inbind = true;

                    RestoreState(states, reloadstate);

                    // A first bind has no snapshot, so scene collapse comes from the project's
                    // stored per-scene flag instead.
                    if (states == null || (states != null && states.Count == 0))
                    {
                        foreach (IStoryBoardItem item in SceneItems)
                        {
                            item.Collapsed = (item as StoryBoardSceneItem).LoadStateCollapsed;
                        }
                    }
                }
                finally
                {
                    inbind = false;

                    SceneCollapsed();      
                }

                ClearDragItem(false);

                // The slide selection is applied again after the drag item is cleared, so the
                // restored selection is the final one.
                RestoreSelectedState(states);
            }

            Dirty = false;

            // For a fit in multi-scene mode with a non-empty client area, the zoom range is
            // narrowed to the range from the current zoom to 100 while ZoomToFit runs. Afterwards
            // it is reset to 30 and 300 in a finally, so the narrow range cannot stick if
            // ZoomToFit throws.
            if (SingleScene == false && fit)
            {
                if (ClientRectangle.Width > 0)
                {
                    if (ClientRectangle.Height > 0)
                    {
                        maxzoompercent = 100;
                        minzoompercent = zoom;

                        try
                        {
                            ZoomToFit();
                        }
                        finally
                        {
                            minzoompercent = 30;
                            maxzoompercent = 300;
                        }
                    }
                }
            }
        }
        finally
        {
            EndInvalidate();
        }

        // When the bound project's Guid differs from the cached one, including a change to no
        // project (Guid.Empty), the cache is updated and the table-of-contents Uninitialized
        // message is dispatched.
        if (lastProjectGuid != (Project?.Guid ?? Guid.Empty))
        {
            UpdateCachedProjectGuid();

            ApplicationDispatcher.Messages.Dispatch(new Uninitialized());
        }
    }

    #region void ResetPositions()
    /// <summary>
    /// Lays scenes out in a row starting at DefaultLeft and DefaultTop. Each scene's slides go to
    /// its right, lowered by the smaller of four zoomed spacings and StoryBoardConstants.Spacing,
    /// and each scene is resized to wrap its slides. For example, with a zoomed spacing of 10 and
    /// Spacing 30, slides start 30 below DefaultTop and 20 right of the scene's left. The next
    /// scene starts 20 past the resized scene's right edge.
    /// </summary>
    void ResetPositions()
    {
        int left = DefaultLeft;
        int top = DefaultTop;

        List<IStoryBoardItem> sceneitems = SceneItems;

        if (sceneitems != null)
        {
            // updates the bounds of a scene
            List<IStoryBoardItem> items = new List<IStoryBoardItem>();

            foreach (IStoryBoardItem sceneitem in sceneitems)
            {
                sceneitem.SetXy(left, top);

                left += ZoomedSpacing * 2;

                int slidespacing = Math.Min(ZoomedSpacing * 4, StoryBoardConstants.Spacing);

                top = DefaultTop + slidespacing;

                items = SlideItemsInGroup(sceneitem.Guid);

                if (items != null)
                {
                    foreach (IStoryBoardItem item in items)
                    {
                        item.SetXy(left, top);

                        left = item.Right + ZoomedSpacing;
                    }
                }

                sceneitem.UpdateSize();

                top = DefaultTop;

                left = sceneitem.Right + ZoomedSpacing * 2;
            }
        }
    }
    #endregion

    #region private void FindMostRightPlaceItemInScene()

    /// <summary>
    /// Picks the item of this scene that has the largest Left, among items of the given set.
    /// </summary>
    private IStoryBoardItem FindMostRightPlaceItemInScene(HashSet<IStoryBoardItem> set, IStoryBoardItem sceneitem)
    {
        return set.Where(item => item.ParentGuid == sceneitem.Guid).MaxBy(item => item.Left);
    }

    #endregion

    #region private void FindTopRightPlacedItemInScene()

    /// <summary>
    /// The first item of the scene seeds the result. A later item replaces it only if it is further
    /// right and not lower, so the outcome depends on the set's order. For example, items at
    /// (10,0), (50,40) and (30,0) give (30,0).
    /// </summary>
    private IStoryBoardItem FindTopRightPlacedItemInScene(HashSet<IStoryBoardItem> set, IStoryBoardItem sceneitem)
    {
        IStoryBoardItem farRight = null;

        foreach (IStoryBoardItem item in set.Where(item => item.ParentGuid == sceneitem.Guid))
        {
            if (farRight == null)
            {
                farRight = item;
            }
            else if (item.Left > farRight.Left && item.Top <= farRight.Top)
            {
                farRight = item;
            }
        }

        return farRight;
    }

    #endregion

    /// <summary>
    /// Looks the Guid up in the item collection first. If that does not yield a slide item, it
    /// scans the slides of every scene from GetAllScenes. Returns null when no project or scene
    /// list is bound, or when nothing matches.
    /// </summary>
    Zaldaren.Design.ISlide FindSlideByGuid(Guid guid)
    {
        if (project?.Scenes == null)
        {
            return null;
        }

        IStoryBoardItem item;

        if (Items.TryGetValue(guid, out item))
        {
            StoryBoardSlideItem slide = item as StoryBoardSlideItem;

            if (slide != null)
            {
                return slide.Slide;
            }
        }

        foreach (IScene scene in project.GetAllScenes())
        {
            foreach (ISlide slide in scene.Slides)
            {
                if (slide.Guid == guid)
                {
                    return slide;
                }
            }
        }

        return null;
    }

    #region private IStoryBoardItem FindDropSlideItemAt(int X, int Y)
    /// <summary>
    /// Picks the drop target under a drag. The probe is the drag item's width, centred on X, and
    /// half its height tall, starting at Y. For example, a 120x90 item at (300,200) probes
    /// (240,200,120,45). A hit on a visible slide that is not being dragged wins. Otherwise, a
    /// scene overlapping the drag item yields its nearest slide with dropabove set, or the scene
    /// itself when it has no slides.
    /// </summary>
    private IStoryBoardItem FindDropSlideItemAt(int X, int Y)
    {
        // dropabove is reset on every call, so it only reports the result of the latest lookup.
        dropabove = false;

        if(DragItem == null)
        {
            return null;
        }

        Rectangle bounds = new Rectangle(X - DragItem.Width / 2, Y, DragItem.Width, DragItem.Height / 2);
        
        foreach (IStoryBoardItem item in SlideItems)
        {
            if (item.IsScene || !item.Collapsed)
            {
                if (bounds.IntersectsWith(item.Location) && item != DragItem)
                {
                    if (dragitems == null || dragitems.IndexOf(item) == -1)
                    {
                        return item;
                    }
                }
            }
        }
         
        foreach (IStoryBoardItem item in SceneItems)
        {
            if (DragItem.Location.IntersectsWith(item.Location))
            {
                // dropabove is set when the probe's top is at or above the scene item's top. The
                // target is then the scene's slide whose top-left corner is nearest the pointer.
                if (bounds.Top <= item.Top)
                {
                    dropabove = true;

                    List<IStoryBoardItem> thing = SlideItemsInGroup(item.Guid);

                    return TopItemInList(thing, new Point(X, Y));
                }

                IScene scene = FindSceneByGuid(item.Guid);

                if (scene != null && scene.Slides.Count == 0)
                {
                    return item;
                }
            }
        }

        return null;
    }
    #endregion

    #region private IStoryBoardItem TopItemInList(List<IStoryBoardItem> slideitems, Point pt)
    /// <summary>
    /// Returns the candidate whose top-left corner is nearest to pt, by Euclidean distance
    /// truncated to an int. On equal distances, the earlier item wins. Collapsed slides and dragged
    /// items are skipped, so the result is null when nothing is left.
    /// </summary>
    private IStoryBoardItem TopItemInList(List<IStoryBoardItem> slideitems, Point pt)
    {
        IStoryBoardItem item = null;

        int currentdist = 0;

        foreach (IStoryBoardItem target in slideitems)
        {
            // Items being dragged are never candidates.
            if (dragitems != null && dragitems.IndexOf(target) != -1)
            {
                continue;
            }

            if (target.IsScene || !target.Collapsed)
            {
                // target slide item
                if (item == null)
                {
                    item = target;

                    currentdist = (int)Math.Sqrt(Math.Pow(Math.Abs(target.Left - pt.X), 2) + Math.Pow(Math.Abs(target.Top - pt.Y), 2));
                }

                if (item != target)
                {
                    int dist = (int)Math.Sqrt(Math.Pow(Math.Abs(target.Left - pt.X), 2) + Math.Pow(Math.Abs(target.Top - pt.Y), 2));

                    if (dist < currentdist)
                    {
                        currentdist = dist;

                        item = target;
                    }
                }
            }
        }

        return item;
    }
    #endregion

    #region private IStoryBoardItem FindItemAt(int X, int Y)

    /// <summary>
    /// Hit-tests a 2x1 rectangle starting one pixel left of the point. Items are walked from last
    /// to first, so later items, and the multi-selected slides appended at the end, win over
    /// earlier ones. A visible dragged item is returned as soon as it is reached.
    /// </summary>
    private IStoryBoardItem FindItemAt(int X, int Y)
    {
        // small sense check
        Rectangle bounds = new Rectangle(X, Y, 2, 1);

        bounds.Offset(-1, 0);

        // building this up like this to ensure selected items get included
        List<IStoryBoardItem> items = new List<IStoryBoardItem>(Items.ToArray());

        items.AddRange(MultiSelectedSlideItems());

        for (int i = items.Count() - 1; i >= 0; i--)
        {
            IStoryBoardItem item = items[i];

            // make sure we're only looking at visible items
            if (!item.Visible)
            {
                continue;
            }

            if (dragitems != null && dragitems.IndexOf(item) != -1)
            {
                return item;
            }

            if (item.IsScene || !item.Collapsed)
            {
                if (bounds.IntersectsWith(item.TotalHitRectangle))
                {
                    // In an expanded scene, its slides are tested first so a click on a slide
                    // returns the slide rather than the scene. Dragged slides are passed over.
                    if (item.IsScene && !item.Collapsed)
                    {
                        List<IStoryBoardItem> slides = SlideItemsInGroup(item.Guid);

                        foreach (IStoryBoardItem slide in slides)
                        {
                            if (bounds.IntersectsWith(slide.TotalHitRectangle))
                            {
                                if (dragitems != null)
                                {
                                    if (dragitems.IndexOf(slide) != -1)
                                    {
                                        continue;
                                    }
                                }

                                return slide;
                            }
                        }
                    }

                    return item;
                }
            }
        }

        return null;
    }
    #endregion

    #region private double Distance(Rectangle pt1, Rectangle pt2)

    /// <summary>
    /// Euclidean distance between the top-left corners of the two rectangles. Their sizes are
    /// ignored.
    /// </summary>
    private double Distance(Rectangle pt1, Rectangle pt2)
    {
        PointF pt = new PointF(pt1.X, pt1.Y);

        PointF p2 = new PointF(pt2.X, pt2.Y);

        return Math.Sqrt(Math.Pow(pt.X - p2.X, 2) + Math.Pow(pt.Y - p2.Y, 2));
    }

    #endregion

    #region private IStoryBoardItem FindItemNextToItem(IStoryBoardItem item, Keys keydata)
    /// <summary>
    /// Finds the item an arrow key should move to from item. Up and Down pick the nearest item
    /// above or below by corner distance. Left and Right pick the nearest item on exactly the same
    /// Top, by horizontal gap. When nothing qualifies, SingleScene mode stays on the item, and
    /// otherwise fallbacks apply. Returns null for a null item or other keys.
    /// </summary>
    private IStoryBoardItem FindItemNextToItem(IStoryBoardItem item, Keys keydata)
    {
        IStoryBoardItem dropitem = null;

        // This start value is never compared against. The first candidate always replaces it.
        double mindist = Int16.MaxValue;

        if (item != null)
        {
            switch (keydata)
            {
                case Keys.Up:
                {
                    #region

                    foreach (IStoryBoardItem target in this.Items)
                    {
                        if (SingleScene && target.IsScene)
                            continue;

                        if (target.Top < item.Top)
                        {
                            if (dropitem == null)
                            {
                                dropitem = target;

                                mindist = Distance(item.Location, target.Location);
                            }
                            else
                            {
                                double dist = Distance(item.Location, target.Location);

                                if (dist < mindist)
                                {
                                    mindist = dist;

                                    dropitem = target;
                                }
                            }
                        }
                    }

                    if (dropitem == null)
                    {
                        if (SingleScene)
                        {
                            return item;
                        }

                        // With nothing above, a slide moves up to its own scene item. A scene item
                        // scans all items above it again.
                        if (item.IsScene == false)
                        {
                            dropitem = FindItemByGuid(item.ParentGuid);
                        }
                        else
                        {
                            foreach (IStoryBoardItem target in Items)
                            {
                                if (target.Top < item.Top)
                                {
                                    if (dropitem == null)
                                    {
                                        dropitem = target;

                                        mindist = Distance(item.Location, target.Location);
                                    }
                                    else
                                    {
                                        double dist = Distance(item.Location, target.Location);

                                        if (dist < mindist)
                                        {
                                            mindist = dist;

                                            dropitem = target;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                    #endregion
                }

                case Keys.Down:
                {
                    #region

                    foreach (IStoryBoardItem target in Items)
                    {
                        if (target != item)
                        {
                            if (SingleScene && target.IsScene)
                                continue;

                            if (target.Top > item.Top)
                            {
                                if (dropitem == null)
                                {
                                    dropitem = target;

                                    mindist = Distance(item.Location, target.Location);
                                }
                                else
                                {
                                    double dist = Distance(item.Location, target.Location);

                                    if (dist < mindist)
                                    {
                                        mindist = dist;

                                        dropitem = target;
                                    }
                                }
                            }
                        }
                    }

                    if (dropitem == null)
                    {
                        if (SingleScene)
                        {
                            return item;
                        }

                        // With nothing below, a scene item moves into its first slide. If there is
                        // none, every item below is scanned again.
                        if (item.IsScene)
                        {
                            List<IStoryBoardItem> siis = SlideItemsInGroup(item.Guid);

                            if (siis.Count > 0)
                            {
                                dropitem = siis[0];
                            }
                        }

                        if (dropitem == null)
                        {
                            foreach (IStoryBoardItem target in Items)
                            {
                                if (target != item)
                                {
                                    if (target.Top > item.Top)
                                    {
                                        if (dropitem == null)
                                        {
                                            dropitem = target;

                                            mindist = Distance(item.Location, target.Location);
                                        }
                                        else
                                        {
                                            double dist = Distance(item.Location, target.Location);

                                            if (dist < mindist)
                                            {
                                                mindist = dist;

                                                dropitem = target;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                    #endregion
                }

                case Keys.Left:
                {
                    #region

                    foreach (IStoryBoardItem target in Items)
                    {
                        if (SingleScene && target.IsScene)
                            continue;

                        if (target.Left < item.Left && item.Top == target.Top)
                        {
                            if (dropitem == null)
                            {
                                dropitem = target;
                            }
                            else if (item.Left - target.Left < item.Left - dropitem.Left)
                            {
                                dropitem = target;
                            }
                        }
                    }

                    // With no item to the left on the same row, the nearest item to the left on
                    // any row is taken.
                    if (dropitem == null)
                    {
                        if (SingleScene)
                        {
                            return item;
                        }

                        foreach (IStoryBoardItem target in Items)
                        {
                            if (target.Left < item.Left)
                            {
                                if (dropitem == null)
                                {
                                    dropitem = target;
                                }
                                else if (item.Left - target.Left < item.Left - dropitem.Left)
                                {
                                    dropitem = target;
                                }
                            }
                        }
                    }

                    break;
                    #endregion
                }

                case Keys.Right:
                {
                    #region

                    foreach (IStoryBoardItem target in Items)
                    {
                        if (SingleScene && target.IsScene)
                            continue;

                        if (target.Left > item.Left && target.Top == item.Top)
                        {
                            if (dropitem == null)
                            {
                                dropitem = target;
                            }
                            else if (target.Left - item.Left < dropitem.Left - item.Left)
                            {
                                dropitem = target;
                            }
                        }
                    }

                    if (dropitem == null)
                    {
                        if (SingleScene)
                        {
                            return item;
                        }

                        // With no item to the right on the same row, a slide moves to its scene
                        // item. A scene item looks at any item further right on any row.
                        if (item.IsScene == false)
                        {
                            dropitem = FindItemByGuid(item.ParentGuid);
                        }

                        if (dropitem == null)
                        {
                            foreach (IStoryBoardItem target in Items)
                            {
                                if (target.Left > item.Left)
                                {
                                    if (dropitem == null)
                                    {
                                        dropitem = target;
                                    }
                                    else if (target.Left - item.Left < dropitem.Left - item.Left)
                                    {
                                        dropitem = target;
                                    }
                                }
                            }
                        }
                    }

                    break;
                    #endregion
                }
            }
        }

        return dropitem;
    }
    #endregion

    #region private void UpdateCenter()
    /// <summary>
    /// Centring happens only while visible. Otherwise pendingResize records that centring is still
    /// owed.
    /// </summary>
    private void UpdateCenter()
    {
        if (Visible)
        {
            CenterItems();
        }

        pendingResize = !Visible;
    }
    #endregion

    #region private void BeginZoom()
    /// <summary>
    /// Hides both scrollbars and records the point to keep centred, either the selected item's
    /// centre or the client area's centre, along with both scroll positions, before the zoom
    /// changes the layout.
    /// </summary>
    private void BeginZoom()
    {
        vscroll.Visible = false;
        hscroll.Visible = false;

        beginCenter = SelectedItem != null ? SelectedItem.Location.Center() : ClientRectangle.Center();

        beginzoomVScrollPos = vscroll.Value;

        beginzoomHScrollPos = hscroll.Value;
    }
    #endregion
}
