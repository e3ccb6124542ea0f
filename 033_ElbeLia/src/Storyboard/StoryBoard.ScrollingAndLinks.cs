/*
 * Keeps the storyboard's selection in step with the project's current slide and scene, scrolls the
 * selected item into view, moves dragged items with edge autoscroll, and handles clicks on link
 * lines with a context menu for relinking or disconnecting triggers. SetSelectedItem is the hub:
 * it sets item flags, pushes the slide or scene to ProjectProvider through SetCurrentSlide and
 * SetCurrentScene, then calls ScrollIntoView or EndScrollIntoView. SelectionStartedInSB is raised
 * while this control writes ProjectProvider.CurrentSlide, so any call back into SetCurrentSlide
 * during that write returns at once. The link menu handlers act on activeline, the line chosen by
 * DoLineHitTest, and rebind the project after editing trigger data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Commands.Slides;
using ElbeLia.Forms.InsertSceneSlide;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Storyboard;

public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands, IClipboard, IDisposable, ITableOfContentsProvider, ISelectedSlideCountProvider
{
    public void SetCurrentScene(IScene scene)
    {
        // Assigns only when the scene differs, so passing the scene that is already current does
        // nothing.
        if (ProjectProvider.CurrentScene != scene)
        {
            ProjectProvider.CurrentScene = scene;
        }
    }

    public void SetCurrentSlide(ISlide slide)
    {
        // A nested call made while this control is itself writing CurrentSlide stops here, before
        // touching ProjectProvider or the ribbon commands.
        if (SelectionStartedInSB)
        {
            return;
        }
        if (ProjectProvider.CurrentSlide != slide)
        {
            // Clearing the slide while a slide item is selected drops that item's selection flags;
            // a selected scene item keeps its selection.
            if (slide == null && selecteditem != null && !selecteditem.IsScene)
            {
                selecteditem.Selected = false;
                selecteditem.MultiSelected = false;
                selecteditem = null;
            }

            // In single-scene mode a null slide is never pushed to the provider; only the cut and
            // copy commands are refreshed.
            if (SingleScene && slide == null)
            {
                Command.GetCommand("RibbonSBCut").Update();
                Command.GetCommand("RibbonSBCopy").Update();
                return;
            }
            // The guard wraps the assignment so reentrant calls return early, and finally resets
            // it even if the setter throws.
            SelectionStartedInSB = true;
            try
            {
                ProjectProvider.CurrentSlide = slide;
            }
            finally
            {
                SelectionStartedInSB = false;
            }
            // If the provider does not hold the requested slide after the first write, it is
            // written once more under the same guard.
            if (ProjectProvider.CurrentSlide != slide)
            {
                SelectionStartedInSB = true;
                try
                {
                    ProjectProvider.CurrentSlide = slide;
                }
                finally
                {
                    SelectionStartedInSB = false;
                }
            }
        }
        // Keeps the current scene matching the slide's scene, so choosing a slide from another
        // scene also switches the scene.
        if (slide != null && slide.Scene != ProjectProvider.CurrentScene)
        {
            ProjectProvider.CurrentScene = slide.Scene;
        }
        // Cut and copy availability depends on the selection, so both are refreshed after every
        // change that got this far.
        Command.GetCommand("RibbonSBCut").Update();
        Command.GetCommand("RibbonSBCopy").Update();
    }

    private void EndScrollIntoView()
    {
        // Runs once scrolling has settled: with no pending item, or a scene item, the drag is
        // cleared; otherwise the pending item becomes the drag item at the stored point.
        if (ScrollIntoViewitem == null)
        {
            ClearDragItem(false);
            return;
        }
        if (ScrollIntoViewitem is StoryBoardSceneItem)
        {
            ClearDragItem(false);
            return;
        }
        SetDragItem(ScrollIntoViewitem, ScrollIntoViewPoint.X, ScrollIntoViewPoint.Y);
    }

    private void ScrollIntoView()
    {
        // Starting values are kept so the finally block can tell whether either scrollbar moved.
        int vscrollvalue = vscroll.Value;
        int hscrollvalue = hscroll.Value;
        try
        {
            if (SelectedItem != null)
            {
                // Item locations are in client coordinates, so Top below zero means above the
                // view; a zero-size client area skips all scrolling.
                if (ClientRectangle.Size != Size.Empty)
                {
                    // An item sticking out at both top and bottom is aligned by its top and the
                    // method returns, leaving the horizontal bar alone. Example: value 100, Top
                    // -40, spacing 10 gives 50.
                    if (SelectedItem.Location.Bottom > ClientRectangle.Bottom)
                    {
                        if (SelectedItem.Location.Top < 0)
                        {
                            if (vscroll.Value + SelectedItem.Location.Top - ZoomedSpacing > vscroll.Minimum)
                            {
                                SetScrollBarValue(vscroll, vscroll.Value + SelectedItem.Location.Top - ZoomedSpacing);
                                return;
                            }
                            SetVScrollbarValue(vscroll.Minimum);
                            return;
                        }
                    }

                    // Bottom overflow scrolls so the item's bottom sits ZoomedSpacing above the
                    // client bottom. Example: value 0, Bottom 620, client bottom 600, spacing 10
                    // gives 30, used when that is within Maximum.
                    if (SelectedItem.Location.Bottom > ClientRectangle.Bottom)
                    {
                        if (vscroll.Value + SelectedItem.Location.Bottom - ClientRectangle.Bottom + ZoomedSpacing <= vscroll.Maximum)
                        {
                            if (SelectedItem.IsScene)
                            {
                                if (SelectedItem.Location.Top < 0)
                                {
                                    SetScrollBarValue(vscroll, vscroll.Value + SelectedItem.Location.Bottom + ZoomedSpacing - ClientRectangle.Bottom);
                                }
                            }
                            else if (SingleScene)
                            {
                                // In single-scene mode a slide is pushed further, by half the
                                // client height plus half the item height. Example: value 0,
                                // Bottom 620, spacing 10, client bottom 600, height 100 gives 380,
                                // then clamped by SetScrollBarValue.
                                SetScrollBarValue(vscroll, vscroll.Value + SelectedItem.Location.Bottom + ZoomedSpacing - ClientRectangle.Bottom + (ClientRectangle.Bottom / 2) + (SelectedItem.Height / 2));
                            }
                            else
                            {
                                SetScrollBarValue(vscroll, vscroll.Value + SelectedItem.Location.Bottom + ZoomedSpacing - ClientRectangle.Bottom);
                            }
                        }
                        else
                        {
                            // When the bottom-aligned target would pass Maximum, the bar goes to
                            // Maximum minus one LargeChange.
                            SetVScrollbarValue(vscroll.Maximum - vscroll.LargeChange);
                        }
                    }
                    else if (SelectedItem.Location.Top < 0)
                    {
                        if (vscroll.Value + SelectedItem.Location.Top - ZoomedSpacing > vscroll.Minimum)
                        {
                            // Top is negative in this branch, so only slide items scroll up here;
                            // a scene item partly above the view moves only when the target
                            // reaches Minimum.
                            if (!SelectedItem.IsScene || SelectedItem.Location.Top >= 0)
                            {
                                SetScrollBarValue(vscroll, vscroll.Value + SelectedItem.Location.Top - ZoomedSpacing);
                            }
                        }
                        else
                        {
                            SetVScrollbarValue(vscroll.Minimum);
                        }
                    }

                    // Horizontal checks use the item's Left and Right, and the targets are built
                    // the same way as the vertical ones, with ZoomedSpacing as margin.
                    if (SelectedItem.Left < 0)
                    {
                        if (hscroll.Value + SelectedItem.Location.Left - ZoomedSpacing > hscroll.Minimum)
                        {
                            SetScrollBarValue(hscroll, hscroll.Value + SelectedItem.Location.Left - ZoomedSpacing);
                            return;
                        }
                        SetHScrollbarValue(hscroll.Minimum);
                        return;
                    }
                    if (SelectedItem.Right > ClientRectangle.Right)
                    {
                        if (hscroll.Value + SelectedItem.Location.Right - ClientRectangle.Right + ZoomedSpacing <= hscroll.Maximum)
                        {
                            SetScrollBarValue(hscroll, hscroll.Value + SelectedItem.Location.Right + ZoomedSpacing - ClientRectangle.Right);
                            return;
                        }
                        SetHScrollbarValue(hscroll.Maximum);
                    }
                }
            }
        }
        finally
        {
            // EndScrollIntoView is called here only when neither bar moved; when one did, this
            // method does not call it.
            if (vscroll.Value == vscrollvalue && hscrollvalue == hscroll.Value)
            {
                EndScrollIntoView();
            }
        }
    }

    private void SetScrollBarValue(MetroScrollBar sbar, int value)
    {
        // Clamps into Minimum..Maximum before assigning, e.g. 380 with Maximum 300 becomes 300.
        if (value > sbar.Maximum)
        {
            sbar.Value = sbar.Maximum;
            return;
        }
        if (value < sbar.Minimum)
        {
            sbar.Value = sbar.Minimum;
            return;
        }
        sbar.Value = value;
    }

    private void SetSelectedItem(IStoryBoardItem selitem, bool keepSelected = false)
    {
        // With keepSelected the item is added to the selection and other items keep their flags;
        // otherwise exactly the matching item ends up selected.
        if (keepSelected)
        {
            if (selitem != null)
            {
                selitem.Selected = true;
            }
        }
        else
        {
            foreach (IStoryBoardItem item in Items)
            {
                item.Selected = item == selitem;
            }
        }
        bool selectionChanged = selecteditem != selitem;
        selecteditem = selitem;
        // Remembers the selected item's Guid, or the default Guid when nothing is selected.
        lastGuid = selecteditem?.Guid ?? default(Guid);
        if (selitem != null)
        {
            // The slide and scene are pushed to the project only when SlideSelectionChanged has
            // subscribers.
            if (SlideSelectionChanged != null)
            {
                ISlide slide = null;
                if (!selitem.IsScene)
                {
                    slide = FindSlideByGuid(selitem.Guid);
                }
                // Subscribers are told before the slide is made current; a scene item sends a null
                // slide, then sets its scene as current below.
                SlideSelectionChanged(slide, System.EventArgs.Empty);
                SetCurrentSlide(slide);
                InvalidateSB();
                if (slide == null && selitem.IsScene)
                {
                    SetCurrentScene(FindSceneByGuid(selitem.Guid));
                }
            }
        }
        else
        {
            // Clearing the selection raises MultiSelectionChanged instead of the slide event.
            MultiSelectionChanged?.Invoke(this, System.EventArgs.Empty);
        }
        // A new selection tries to scroll into view; an unchanged one goes straight to
        // EndScrollIntoView.
        if (selectionChanged)
        {
            ScrollIntoView();
        }
        else
        {
            EndScrollIntoView();
        }
        ClearLineOffsets();
        // Repaints only the selected item's hit rectangle, or an empty rectangle when nothing is
        // selected.
        Invalidate(selecteditem?.TotalHitRectangle ?? default(Rectangle));
        Command.GetCommand("RibbonSBCut").Update();
        Command.GetCommand("RibbonSBPaste").Update();
        Command.GetCommand("RibbonSBCopy").Update();
    }

    private void DoDragItem(MouseEventArgs e)
    {
        // With no drag in progress, mouse movement is treated as hover and hit-tested.
        if (DragItem == null)
        {
            Cursor = Cursors.Default;
            DoHitTest(e);
            return;
        }
        Cursor = Cursors.SizeAll;
        int offsetIndex = 0;
        foreach (IStoryBoardItem dragitem in dragitems)
        {
            // Each dragged item is placed 5 pixels right and down from the previous one, so the
            // third sits 10,10 past the cursor offset.
            dragitem.SetXy(e.X - dragoffset.X + offsetIndex * 5, e.Y - dragoffset.Y + offsetIndex * 5);
            ++offsetIndex;
        }
        // The drop target is looked up at the cursor X and the top of the lead drag item.
        dropitem = FindDropSlideItemAt(e.X, DragItem.Top);
        // Within ZoomedSpacing of an edge the view scrolls by twice that, clamped to the bar
        // range. Example: spacing 10, height 400, Y 395 scrolls down 20.
        if (e.Y + ZoomedSpacing >= ClientRectangle.Height)
        {
            SetVScrollbarValue(System.Math.Min(vscroll.Value + ZoomedSpacing * 2, vscroll.Maximum));
        }
        if (e.Y - ZoomedSpacing <= ClientRectangle.Top)
        {
            SetVScrollbarValue(System.Math.Max(vscroll.Value - ZoomedSpacing * 2, vscroll.Minimum));
        }
        if (e.X + ZoomedSpacing >= ClientRectangle.Right)
        {
            SetHScrollbarValue(System.Math.Min(hscroll.Value + ZoomedSpacing * 2, hscroll.Maximum));
        }
        if (e.X - ZoomedSpacing <= ClientRectangle.Left)
        {
            SetHScrollbarValue(System.Math.Max(hscroll.Value - ZoomedSpacing * 2, hscroll.Minimum));
        }
        InvalidateSB();
    }

    private void ScrollToOrigin()
    {
        SetVScrollbarValue(0);
        SetHScrollbarValue(0);
    }

    private void SetVScrollbarValue(int value)
    {
        int val = value;
        MathEx.Constrain(ref val, vscroll.Minimum, vscroll.Maximum);
        vscroll.Value = val;
    }

    private void SetHScrollbarValue(int value)
    {
        int val = value;
        MathEx.Constrain(ref val, hscroll.Minimum, hscroll.Maximum);
        hscroll.Value = val;
    }

    private bool DoLineHitTest(MouseEventArgs e, bool maycleartooltip)
    {
        StoryBoardActions hitResult = StoryBoardActions.None;
        // Lines whose trigger Guid equals TriggerCollection.fakeTriggerGuid are skipped. A hit
        // counts only when the line's source item is selected or the area is the next-slide
        // action, and the first such line becomes activeline.
        foreach (StoryBoardLine line in Lines)
        {
            if (line.Visible)
            {
                if (line.Trigger == null || line.Trigger.Guid != TriggerCollection.fakeTriggerGuid)
                {
                    hitResult = line.GetActionAreaAtPoint(new Point(e.X, e.Y));
                    if (hitResult != StoryBoardActions.None && (line.FromItem.Selected || hitResult == StoryBoardActions.ActionNextSlide))
                    {
                        activeline = line;
                        InvalidateSB();
                        break;
                    }
                }
            }
        }
        // Repaints when a line was active before and none is now, so its highlight is removed.
        if (hadactiveline && activeline == null)
        {
            InvalidateSB();
        }
        switch (hitResult)
        {
            case StoryBoardActions.None:
                // Returning false tells the caller no link area was under the mouse; the tooltip
                // is cleared only when allowed.
                if (maycleartooltip)
                {
                    Tooltip = string.Empty;
                }
                return false;
            case StoryBoardActions.ActionOtherBranching:
            case StoryBoardActions.ActionBranching:
            {
                if (activeline != null)
                {
                    // Uses the trigger's own description when the line has a trigger, else the
                    // generic text for the action.
                    Tooltip = activeline.Trigger != null ? activeline.Trigger.Description : StoryBoardActionsInfo.GetDescription(hitResult);
                }

                Cursor = Cursors.Hand;
                // A double click on a branching area is consumed without selecting or opening
                // anything.
                if (e.Clicks != 1)
                {
                    return true;
                }
                if (activeline != null)
                {
                    if (SelectedItem != activeline.FromItem && SelectedItem != null)
                    {
                        SelectedItem.Selected = false;
                        SelectedItem = null;
                    }
                    activeline.FromItem.Selected = true;
                    SelectedItem = activeline.FromItem;
                    if (activeline.Trigger != null)
                    {
                        if (activeline.Trigger.ITrigger != null)
                        {
                            ISlideBase slideBase = activeline.Trigger.ITrigger.Shapes.Slide;
                            // When the trigger belongs to a slide base other than the current one,
                            // the current slide switches its selected time manager to it.
                            if (slideBase != ProjectProvider.CurrentSlideBase)
                            {
                                ProjectProvider.CurrentSlide.SetSelectedTimeManager(slideBase as ITimeManager, TimeManagerChangeReason.Selected);
                            }
                        }
                        // Left click opens the trigger editor; right click shows the link menu
                        // with the line stored in its Tag.
                        if (e.Button == MouseButtons.Left)
                        {
                            mousecapturepoint = Point.Empty;
                            InvalidateSB();
                            if (ProjectProvider.CurrentSlideBase != null)
                            {
                                ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchEdit(activeline.Trigger);
                            }
                        }
                        if (e.Button == MouseButtons.Right)
                        {
                            LinkMenu.Tag = activeline;
                            ShowLinkMenu(e);
                        }
                    }
                }
                InvalidateSB();
                return true;
            }
            case StoryBoardActions.ActionNextSlide:
            case StoryBoardActions.ActionSuccess:
            case StoryBoardActions.ActionFailure:
                Tooltip = activeline != null ? activeline.Trigger.Description : string.Empty;
                Cursor = Cursors.Hand;
                // A single click selects the source item through SetSelectedItem, makes its slide
                // current, notifies, then opens the link menu whatever button was pressed.
                if (e.Clicks == 1 && activeline != null)
                {
                    if (SelectedItem != activeline.FromItem && SelectedItem != null)
                    {
                        SelectedItem.Selected = false;
                        SelectedItem = null;
                    }
                    activeline.FromItem.Selected = true;
                    SetSelectedItem(activeline.FromItem);
                    ISlide newSlide = FindSlideByGuid(activeline.FromItem?.Guid ?? default(Guid));
                    SetCurrentSlide(newSlide);
                    InvalidateSB();
                    NotifyCurrentSlideChange();
                    LinkMenu.Tag = activeline;
                    ShowLinkMenu(e);
                }
                return true;
            default:
                return false;
        }
    }

    private void PopulateLinkMenu()
    {
        // Rebuilt from scratch each time, so the scene submenu always reflects the current
        // Project.Scenes.
        linkmenu.Menu.Items.Clear();
        RibbonMenuItem item = new RibbonMenuItem(Resources.LinkToSlideDotDotDot)
        {
            GroupName = "Slide"
        };
        item.Activate += LinkToSlideItem_Click;
        linkmenu.Menu.Items.Add(item);

        item = new RibbonMenuItem(Resources.NewAndSlide)
        {
            GroupName = "Slide"
        };
        // The slide gallery is filled lazily, just before its popup opens.
        var slidePopup = new RibbonAddSlidePopup(item.Items);
        linkmenu.Menu.Items.Add(item);
        item.GetPopupWidget().BeforePopup += (_, _) =>
        {
            slidePopup.PopulateGallery();
        };

        item = new RibbonMenuItem(Resources.LinkToScene)
        {
            GroupName = "Scene"
        };
        linkmenu.Menu.Items.Add(item);
        RibbonMenu popupmenu = new RibbonMenu();
        foreach (IScene scene in Project.Scenes)
        {
            // Each scene item carries its scene in Tag, which LinkToSceneItem_Click reads back.
            RibbonMenuItem item2 = new RibbonMenuItem(scene.DisplayName)
            {
                Tag = scene
            };
            item2.Activate += LinkToSceneItem_Click;
            popupmenu.Items.Add(item2);
        }
        item.Items.Add(popupmenu);

        item = new RibbonMenuItem(Resources.NewScene)
        {
            GroupName = "Scene"
        };
        item.Activate += NewSceneItem_Click;
        linkmenu.Menu.Items.Add(item);

        item = new RibbonMenuItem(Resources.NewTriggerDotDotDot)
        {
            GroupName = "Trigger"
        };
        item.Activate += NewTriggersItem_Click;
        linkmenu.Menu.Items.Add(item);

        item = new RibbonMenuItem(Resources.EditTriggerDotDotDot)
        {
            GroupName = "Trigger"
        };
        item.Activate += EditTriggersItem_Click;
        // Editing needs a trigger on the active line.
        item.Enabled = activeline != null && activeline.Trigger != null;
        linkmenu.Menu.Items.Add(item);

        item = new RibbonMenuItem(Resources.DisconnectLink)
        {
            GroupName = "Trigger"
        };
        item.Activate += DisconnectLinkItem_Click;
        // Disconnect is enabled only when the line has a source, a trigger and a target item.
        if (activeline != null && activeline.FromItem != null && activeline.Trigger != null)
        {
            item.Enabled = activeline.ToItem != null;
        }
        else
        {
            item.Enabled = false;
        }
        linkmenu.Menu.Items.Add(item);
    }

    private void LinkToSlideItem_Click(object sender, System.EventArgs e)
    {
        // The control stays frozen while the modal dialog is open; finally unfreezes it even if
        // the dialog throws.
        Frozen = true;
        bool inserted;
        try
        {
            inserted = InsertSceneSlideDialog.ShowInsertSlideSceneDialog(project, CurrentSceneGuid, activeline?.Trigger);
        }
        finally
        {
            Frozen = false;
        }
        // The project is rebound and single-scene state refreshed only when the dialog reports an
        // insertion.
        if (inserted)
        {
            Bind(project, false, false);
            NotifySingleScene();
        }
    }

    private void LinkToSceneItem_Click(object sender, System.EventArgs e)
    {
        if (sender != null && activeline != null && ((RibbonMenuItem)sender).Tag is IScene scene)
        {
            // The trigger data is recorded in the undo group before it changes, so undo restores
            // its previous action and target.
            using (var grp = project.UndoManager.BeginUndoGrouping(Resources.EditLinkToSceneTrigger))
            {
                grp.Add(activeline.Trigger.Data);
                activeline.Trigger.Data.Action = Action.jumpToScene;
                activeline.Trigger.Data.ActionSubType = ActionSubType.Specific;
                activeline.Trigger.Data.JumpToSceneGuid = scene.Guid;
            }

            // Changes are marked dirty and rebound so the new link line to the chosen scene is
            // drawn.
            project.MakeDirty();
            Bind(project, false, false);
        }
    }

    private void NewSceneItem_Click(object sender, System.EventArgs e)
    {
        Command.GetCommand("NewScene").Execute();
    }

    private void NewTriggersItem_Click(object sender, System.EventArgs e)
    {
        // A trigger can be created only when the line starts at a slide item, since scene items
        // have no slide found by Guid.
        if (activeline != null && activeline.FromItem != null && FindSlideByGuid(activeline.FromItem.Guid) != null)
        {
            ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchCreate();
        }
    }

    private void EditTriggersItem_Click(object sender, System.EventArgs e)
    {
        // Same slide check as creation, plus the line must carry a trigger to edit.
        if (activeline != null && activeline.FromItem != null && activeline.Trigger != null && FindSlideByGuid(activeline.FromItem.Guid) != null)
        {
            ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchEdit(activeline.Trigger);
        }
    }

    private void DisconnectLinkItem_Click(object sender, System.EventArgs e)
    {
        if (activeline != null && activeline.Trigger != null)
        {
            // Trigger data is recorded in an undo group before the jump target is cleared.
            using (IUndoGroup undoGroup = Project.UndoManager.BeginUndoGrouping(Resources.DisconnectTrigger))
            {
                undoGroup.Add(activeline.Trigger.Data);
            }

            // Only slide and scene jumps are disconnected, by clearing the target Guid; any other
            // action is left as is and nothing is rebound.
            if (activeline.Trigger.Data.Action == Action.jumpToSlide)
            {
                activeline.Trigger.Data.ActionSubType = ActionSubType.Specific;
                activeline.Trigger.Data.JumpToSlideGuid = Guid.Empty;
                Bind(project, false, false);
            }
            else if (activeline.Trigger.Data.Action == Action.jumpToScene)
            {
                activeline.Trigger.Data.ActionSubType = ActionSubType.Specific;
                activeline.Trigger.Data.JumpToSceneGuid = Guid.Empty;
                Bind(project, false, false);
            }
        }
    }
}
