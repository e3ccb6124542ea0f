/*
 * Manages the storyboard control's branch lines, scrollbars, clipboard, slide deletion and
 * selection, and implements its zoom and slide-list interfaces. Branch lines are filtered into
 * quadrants by where their target sits relative to their source item, then sorted per quadrant.
 * Static arrow helpers and the drag drop marker do the painting. Scrollbar ranges are rebuilt from
 * the item bounds, and after a zoom the scroll position is restored around the selected item.
 * Clipboard work is forwarded to the storyBoardClipboard object, and slide deletion runs
 * confirmation, undo grouping, removal and reselection in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Image = System.Drawing.Image;
using ElbeLia.Shared;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Forms;
using ElbeLia.Slides;

using ViewType = Zaldaren.Design.UI.ViewType;
using static Zaldaren.Design.Project.Messages;
namespace ElbeLia.Storyboard
{
    using Resources = ElbeLia.Properties.Resources;

    public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands, IClipboard, IDisposable, ITableOfContentsProvider, ISelectedSlideCountProvider
    {
        /// <summary>
        /// Lets the ZoomPercent setter pass a float to SetZoom through Control.Invoke when called
        /// off the UI thread.
        /// </summary>
        private delegate void UpdateZoomDelegate(float value);

        /// <summary>
        /// Signature for binding a project to the board; publish is optional and defaults to false.
        /// </summary>
        public delegate void BindHandler(IProject project, bool reload, bool fit, bool publish = false);

        /// <summary>
        /// Keeps the lines whose target lies in the given quadrant relative to the line's FromItem,
        /// then orders them for that quadrant. Input order is kept where no sort applies.
        /// </summary>
        private List<StoryBoardLine> FilterLines(IEnumerable<StoryBoardLine> list, StoryBoardQuadrant quadrant)
        {
            var newlist = new List<StoryBoardLine>();
            foreach (var line in list)
            {
                // A line with no target item is kept only for Below. In single-scene view it must
                // also have a trigger with no action target, or a jump to a slide or scene in the
                // current scene.
                if (line.ToItem == null)
                {
                    if (quadrant == StoryBoardQuadrant.Below)
                    {
                        if (SingleScene)
                        {
                            if (line.Trigger != null)
                            {
                                // An empty action guid means the trigger names no target, so the
                                // line stays.
                                if (line.Trigger.CurrentActionGuid == Guid.Empty)
                                {
                                    newlist.Add(line);
                                }
                                else if (line.Trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide)
                                {
                                    var nextSlide = FindSlideByGuid(line.Trigger.CurrentActionGuid);
                                    if (nextSlide != null && nextSlide.Scene == ProjectProvider.CurrentScene)
                                    {
                                        newlist.Add(line);
                                    }
                                }
                                else if (line.Trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToScene)
                                {
                                    var nextScene = FindSceneByGuid(line.Trigger.CurrentActionGuid);
                                    if (nextScene != null && nextScene == ProjectProvider.CurrentScene)
                                    {
                                        newlist.Add(line);
                                    }
                                }
                            }
                        }
                        else
                        {
                            newlist.Add(line);
                        }
                    }

                    // Lines with no target skip the position tests below, which dereference
                    // ToItem.
                    continue;
                }

                var loc = line.ToItem.Location;
                // A collapsed slide is measured from its parent's box so the line ends there; if
                // the parent is not found, the slide's own location is kept.
                if (line.ToItem.Collapsed && !line.ToItem.IsScene)
                {
                    var parent = FindItemByGuid(line.ToItem.ParentGuid);
                    if (parent != null)
                    {
                        loc = parent.Location;
                    }
                }

                // Only the target's top-left corner is tested against the source bounds. Example:
                // source Left 100, Right 200, Top 50, Bottom 120. A target at (150, 10) is Above,
                // one at (250, 60) is Right, and one at (250, 130) fails Right (130 ≥ Bottom) and
                // lands in RightBelow.
                switch (quadrant)
                {
                    case StoryBoardQuadrant.Above:
                        if (!(loc.Top < line.FromItem.Top && loc.Left >= line.FromItem.Left && loc.Left < line.FromItem.Right)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.Below:
                        if (!(loc.Top >= line.FromItem.Top && loc.Left >= line.FromItem.Left && loc.Left < line.FromItem.Right)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.Left:
                        if (!(loc.Top >= line.FromItem.Top && loc.Left < line.FromItem.Left && loc.Top >= line.FromItem.Top && loc.Top < line.FromItem.Bottom)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.LeftAbove:
                        if (!(loc.Top < line.FromItem.Top && loc.Left < line.FromItem.Left)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.LeftBelow:
                        if (!(loc.Top >= line.FromItem.Bottom && loc.Left < line.FromItem.Left)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.Right:
                        if (!(loc.Top >= line.FromItem.Top && loc.Left >= line.FromItem.Right && loc.Top >= line.FromItem.Top && loc.Top < line.FromItem.Bottom)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.RightAbove:
                        if (!(loc.Top < line.FromItem.Top && loc.Left >= line.FromItem.Right)) continue;
                        newlist.Add(line);
                        break;

                    case StoryBoardQuadrant.RightBelow:
                        if (!(loc.Top >= line.FromItem.Bottom && loc.Left >= line.FromItem.Right)) continue;
                        newlist.Add(line);
                        break;
                }
            }

            // Below, RightBelow and Right keep input order. Above puts the nearest (lowest Top)
            // first. Left sorts by Left ascending. LeftAbove and LeftBelow go by Top descending
            // with Left descending on ties. RightAbove goes by Top ascending with Left ascending
            // on ties.
            switch (quadrant)
            {
                case StoryBoardQuadrant.Below:
                case StoryBoardQuadrant.RightBelow:
                    break;

                case StoryBoardQuadrant.Above:
                    SortListBottomToTop(newlist);
                    break;

                case StoryBoardQuadrant.Left:
                    SortListLeftToRight(newlist);
                    break;

                case StoryBoardQuadrant.LeftAbove:
                    SortListBottomToTopLR(newlist);
                    break;

                case StoryBoardQuadrant.LeftBelow:
                    SortListBottomToTopLR(newlist);
                    break;

                case StoryBoardQuadrant.RightAbove:
                    SortListTopToBottomRL(newlist);
                    break;
            }

            return newlist;
        }

        /// <summary>
        /// Paints the drop marker during a drag. Nothing is drawn without a drop item or a
        /// Graphics.
        /// </summary>
        private void DrawDropArrow(Graphics graphics)
        {
            if (graphics == null) return;
            if (dropitem != null)
            {
                Image image = null;
                int left;
                // Dragging rightward onto an item shows left.png, right-aligned in the drop item
                // but pulled to 10px past the dragged item when the gap is too narrow. Example:
                // drop Right 300, drag Right 250, image width 48; 300-250-10=40 ≤ 48, so left=260.
                if (DragItem.Left < dropitem.Left)
                {
                    image = SR.GetSharedImage("left.png");
                    left = dropitem.Right - image.Width;
                    if (dropitem.Right - DragItem.Right - 10 <= image.Width)
                    {
                        left = DragItem.Right + 10;
                    }

                    // Scenes get the arrow centred vertically and nudged 10px outward. Slides get
                    // it 2px above the top or 2px below the bottom, depending on dropabove.
                    if (dropitem.IsScene)
                    {
                        graphics.DrawImage(image, new Point(left - 10, dropitem.Top + (dropitem.Height - image.Height) / 2));
                    }
                    else if (dropabove)
                    {
                        graphics.DrawImage(image, new Point(left, dropitem.Top - 2 - image.Height));
                    }
                    else
                    {
                        graphics.DrawImage(image, new Point(left, dropitem.Bottom + 2));
                    }
                }
                else
                {
                    // Mirror case: right.png starts at the drop item's left, or sits 10px before
                    // the dragged item when they are too close.
                    image = SR.GetSharedImage("right.png");
                    left = dropitem.Left;
                    if (DragItem.Left - dropitem.Left - 10 <= image.Width)
                    {
                        left = DragItem.Left - image.Width - 10;
                    }

                    if (dropitem.IsScene)
                    {
                        graphics.DrawImage(image, new Point(left + 10, dropitem.Top + (dropitem.Height - image.Height) / 2));
                    }
                    else if (dropabove)
                    {
                        graphics.DrawImage(image, new Point(left, dropitem.Top - 2 - image.Height));
                    }
                    else
                    {
                        graphics.DrawImage(image, new Point(left, dropitem.Bottom + 2));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both scrollbar ranges from the item bounds. A range is recomputed only when the
        /// overflow (content minus client size) changed.
        /// </summary>
        private void UpdateScrollbars()
        {
            //winforms designer screws up with this
            if (ClientRectangle.Height == 0 || ClientRectangle.Width == 0)
            {
                return;
            }

            var bounds = ItemsRect(true);
            // Inflate pads both top and bottom, so the height grows by twice
            // DefaultTopForScrollBars.
            bounds.Inflate(0, DefaultTopForScrollBars);

            var max = bounds.Height - ClientRectangle.Height;
            if (vscroll.Maximum != max)
            {
                // The flag is raised only around this assignment and cleared in finally, even if
                // the assignment throws.
                UpdateVScrollMax = true;
                try
                {
                    vscroll.Maximum = Math.Max(max, 0);
                }
                finally
                {
                    UpdateVScrollMax = false;
                }

                // SmallChange is a twentieth of the range, at least 1. LargeChange is the client
                // height less three spacings, capped at the range. Maximum then grows by
                // LargeChange, because a WinForms scrollbar only reaches Maximum - LargeChange +
                // 1. Example: overflow 1000, height 400, spacing 20 gives small 50, large 340,
                // Maximum 1340.
                vscroll.SmallChange = Math.Max(Math.Max(vscroll.Maximum / 20, 1), 0);
                vscroll.LargeChange = Math.Max(Math.Min(ClientRectangle.Height - (ZoomedSpacingScrollbars * 3), vscroll.Maximum), 0);
                vscroll.Maximum = vscroll.Maximum + vscroll.LargeChange;

                // After a zoom, the scroll follows how far the selected item's centre moved from
                // the centre recorded at zoom start. A zero shift falls back to the pre-zoom
                // position; without those inputs it scrolls to the top.
                if (vscroll.Maximum > 0 && beginzoomVScrollPos > 0 && beginCenter != Point.Empty && SelectedItem != null)
                {
                    var scrollpos = SelectedItem.Location.Center().Y - beginCenter.Y;
                    if (scrollpos == 0)
                    {
                        scrollpos = beginzoomVScrollPos;
                    }

                    SetVScrollbarValue(scrollpos);
                }
                else
                {
                    SetVScrollbarValue(0);
                }
            }

            // Content at least as wide as the visible area, excluding a shown vertical bar, gets
            // two spacings of padding on each side.
            if (bounds.Width >= ClientRectangle.Width - (vscroll.Visible ? vscroll.Width : 0))
            {
                bounds.Inflate(ZoomedSpacingScrollbars * 2, 0);
            }

            max = bounds.Width - ClientRectangle.Width;
            if (hscroll.Maximum != max)
            {
                hscroll.Minimum = 0;
                hscroll.Maximum = Math.Max(max, 0);
                // Horizontal steps are a twentieth and a tenth of the range, each at least 1. A
                // non-empty range gets two extra spacings at its end.
                hscroll.SmallChange = Math.Max((hscroll.Maximum - hscroll.Minimum) / 20, 1);
                hscroll.LargeChange = Math.Max((hscroll.Maximum - hscroll.Minimum) / 10, 1);

                if (hscroll.Maximum > 0)
                {
                    hscroll.Maximum += ZoomedSpacingScrollbars * 2;
                }

                // Same restore rule as the vertical bar, except the pre-zoom horizontal position
                // may be zero. Otherwise Value is set straight to 0.
                if (hscroll.Maximum > 0 && beginzoomHScrollPos >= 0 && beginCenter != Point.Empty && SelectedItem != null)
                {
                    var scrollpos = SelectedItem.Location.Center().X - beginCenter.X;
                    if (scrollpos == 0)
                    {
                        scrollpos = beginzoomHScrollPos;
                    }

                    SetHScrollbarValue(scrollpos);
                }
                else
                {
                    hscroll.Value = 0;
                }
            }
        }

        /// <summary>
        /// The private clipboard operations and their IClipboard counterparts below all end in
        /// storyBoardClipboard.
        /// </summary>
        private void Copy()
        {
            storyBoardClipboard.Copy();
        }

        private void Paste(PasteFormatting pasteFormatting)
        {
            storyBoardClipboard.Paste(pasteFormatting);
        }

        private void Cut()
        {
            storyBoardClipboard.Cut();
        }

        void IClipboard.Copy()
        {
            Copy();
        }

        bool IClipboard.CanCopy => CanCopy;

        void IClipboard.Duplicate()
        {
            storyBoardClipboard.Duplicate();
        }

        bool IClipboard.CanDuplicate => storyBoardClipboard.CanDuplicate;

        /// <summary>
        /// Reports true whatever the paste did.
        /// </summary>
        bool IClipboard.Paste(PasteFormatting pasteFormatting)
        {
            Paste(pasteFormatting);
            return true;
        }

        bool IClipboard.CanPaste => CanPaste;

        void IClipboard.Cut()
        {
            Cut();
        }

        bool IClipboard.CanCut => CanCut;

        /// <summary>
        /// Handlers are attached to storyBoardClipboard itself, so they are held by that object and
        /// raised by it.
        /// </summary>
        event EventHandler IClipboard.ClipboardChanged
        {
            add => storyBoardClipboard.ClipboardChanged += value;
            remove => storyBoardClipboard.ClipboardChanged -= value;
        }

        /// <summary>
        /// Control.Dispose() runs the control's Dispose(true) path.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Returns true without asking when confirmation is turned off. Otherwise shows a Yes/No
        /// box defaulting to No, with the singular or plural text.
        /// </summary>
        private bool PromptToDeleteSlide(int count)
        {
            var result = Workspace.ConfirmSlideDelete;
            if (result)
            {
                // result is reset and passed by ref together with the DontAskAgain text; whatever
                // comes back is stored inverted as the new ConfirmSlideDelete setting.
                result = false;
                var confirm = Resources.ConfirmDeleteSlide;
                var caption = Resources.DeleteSlide;
                if (count > 1)
                {
                    confirm = string.Format(Resources.ConfirmDeleteXSlides, count);
                    caption = Resources.DeleteSlides;
                }

                var res = MessageBoxEx.Show(null, confirm, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2, ref result, Zaldaren.Resources.Properties.Resources.DontAskAgain);
                Workspace.ConfirmSlideDelete = !result;
                return res == DialogResult.Yes;
            }

            return true;
        }

        /// <summary>
        /// Removes every multi-selected slide, then selects a neighbour. The editing-context update
        /// and the SlideDeleted message at the end also run when the prompt is declined, but not
        /// when nothing is selected.
        /// </summary>
        private void DeleteSlides()
        {
            var slideboards = MultiSelectedSlides();
            if (slideboards.Count <= 0) return;
            if (PromptToDeleteSlide(slideboards.Count))
            {
                // Collects each affected scene once, so each Slides collection is registered with
                // undo only once.
                IList<IScene> scenes = new List<IScene>();
                foreach (ISlideBase t in slideboards)
                {
                    var temp = t as ISlide;
                    if (temp != null)
                    {
                        var scene = temp.Scene;
                        if (scenes.IndexOf(scene) == -1)
                        {
                            scenes.Add(scene);
                        }
                    }
                }

                using (var u = project.UndoManager.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.DeleteSpaceSlide))
                {
                    // Every touched scene's Slides collection is added to the undo group before
                    // any removal happens.
                    foreach (var t in scenes) u.Add(t.Slides);
                }

                // The start value only needs to exceed any real index; it becomes the lowest Index
                // among the deleted slides.
                var minIndex = 32767;
                using (new BatchOperation(Zaldaren.Resources.Properties.Resources.DeleteSpaceSlide, Project, true, nameof(DeleteSlides)))
                {
                    foreach (ISlideBase slide in slideboards)
                    {
                        if (slide.Index < minIndex)
                        {
                            minIndex = slide.Index;
                        }

                        var iSlide = slide as ISlide;
                        var slideScene = iSlide?.Scene;
                        slideScene?.Slides.Remove(iSlide);
                        // Thumbnail providers are dropped for each removed slide, not just its
                        // scene membership.
                        slide.ClearAllThumbnailProviders();
                    }
                }

                if (ProjectProvider.CurrentScene == null)
                {
                    // Assumes the first selected slide is an ISlide, because its scene becomes
                    // current.
                    ProjectProvider.CurrentScene = (Enumerable.First(slideboards) as ISlide).Scene;
                }

                var parent = ProjectProvider.CurrentScene.Slides.AsReadOnly();
                var count = parent.Count;
                //select the next slide after the last one deleted
                minIndex = Math.Min(minIndex, count - 1);
                if (count > minIndex && minIndex >= 0)
                {
                    SetCurrentSlide(parent[minIndex]);
                }

                if (minIndex == -1)
                {
                    //select null slide
                    SetCurrentSlide(null);
                }

                if (count == 0)
                {
                    Command.MainForm.CloseSlidePage(true);
                }
            }

            MainFormBase.Current.UpdateEditingContext();

            MessageDispatcher.Dispatch(new SlideDeleted());
        }

        /// <summary>
        /// Selection is delegated to storyBoardItemSelector for the current scene, then the board
        /// repaints and listeners are told.
        /// </summary>
        private void SelectAll()
        {
            storyBoardItemSelector.SelectAll(FindSceneByGuid(CurrentSceneGuid));
            InvalidateSB();
            NotifyMultiSelectionChange();
        }

        /// <summary>
        /// Items that are selected or multi-selected, excluding scenes. Returns an empty list when
        /// Items is null.
        /// </summary>
        private IList<IStoryBoardItem> MultiSelectedSlideItems()
        {
            var items = new List<IStoryBoardItem>();
            if (Items == null)
            {
                return items;
            }

            foreach (var item in Items)
            {
                if ((item.MultiSelected || item.Selected) && !item.IsScene)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// In slide view with several scenes, the side panel's slide list owns the selection, so
        /// its selection is returned instead of the board's.
        /// </summary>
        IReadOnlyList<ISlideBase> ISlideCommands.GetSlides()
        {
            if (Command.MainForm.View == ViewType.Slide && !SingleScene)
            {
                if (ProgramState.MainForm.SlidesListSidePanel.SlideListControl is ISlideListControl slideListControl)
                {
                    return slideListControl.MultiSelectedSlides();
                }
            }

            return MultiSelectedSlides();
        }

        void ISlideCommands.Delete()
        {
            DeleteSlides();
        }

        void ISlideCommands.Reset()
        {
            // Backgrounds are reset only when at least one slide is selected.
            var list = new List<ISlideBase>(MultiSelectedSlides());
            if (list.Count > 0)
            {
                ResetBackgroundCommand.Reset(list.ToArray());
            }
        }

        void ISlideCommands.SelectAll()
        {
            SelectAll();
        }

        /// <summary>
        /// Replaces the multi-selection with this one slide, then raises SlideSelectionChanged with
        /// the slide as sender.
        /// </summary>
        void ISlideCommands.SelectSlide(ISlide slide)
        {
            ClearMultiSelected(true);
            ((ISlideListControl) this).SelectSlides(new[] { slide });
            SlideSelectionChanged?.Invoke(slide, EventArgs.Empty);
        }

        IScene ISlideListControl.SelectedScene()
        {
            return InternalSelectedScene;
        }

        ISlide ISlideListControl.SelectedSlide()
        {
            return InternalSelectedSlide;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so any multi-selected item passes the test, while a
        /// merely selected one must not be a scene. FindSlideByGuid then keeps only real slides. A
        /// question bank slide brings along every slide of its bank scene, when that scene exists.
        /// </summary>
        public IReadOnlyList<ISlide> SelectedSlides()
        {
            var list = new List<ISlide>();
            foreach (var item in Items)
            {
                if (item.MultiSelected || item.Selected && !item.IsScene)
                {
                    var slide = FindSlideByGuid(item.Guid);
                    if (slide != null)
                    {
                        if (slide is IQuestionBankSlide qs)
                        {
                            list.Add(qs);
                            var qb = qs.GetQuestionBankScene();
                            if (qb == null) continue;
                            foreach (var s in qb.Slides)
                            {
                                list.Add(s);
                            }

                            continue;
                        }

                        list.Add(slide);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Evaluated lazily on each enumeration. Only Selected scene items count, and guids with no
        /// scene are dropped.
        /// </summary>
        public IEnumerable<IScene> SelectedScenes()
        {
            return Items.Where(i => i.Selected && i.IsScene).Select(i => FindSceneByGuid(i.Guid)).Where(s => s != null);
        }

        void ISlideListControl.AddSlides(object tag)
        {
        }

        /// <summary>
        /// Replaces the multi-selection with the given slides. Slides with no board item are
        /// skipped.
        /// </summary>
        void ISlideListControl.SelectSlides(IReadOnlyList<ISlide> slides)
        {
            ClearMultiSelected(false);
            foreach (var slide in slides)
            {
                var item = FindItemByGuid(slide.Guid);
                if (item != null)
                {
                    item.MultiSelected = true;
                }
            }

            InvalidateSB();
        }

        void ISlideListControl.InsertSlides(IReadOnlyList<ISlide> slides, SlideInsertEventArgs args)
        {
        }

        void ISlideListControl.InsertSceneAndSlides(IScene scene, SlideInsertEventArgs args)
        {
        }

        /// <summary>
        /// A dirty board is rebound first, so the table of contents follows the current project.
        /// </summary>
        IList<IBranchItem> ITableOfContentsProvider.TocOrder(TocGeneratingEventArgs args)
        {
            if (Dirty)
            {
                Bind(project, false, true);
            }

            return GetTocOrder();
        }

        int IZoomControl.MinZoomPercent => minzoompercent;

        /// <summary>
        /// 100% is the fixed midpoint, between minzoompercent and MaxZoomPercent.
        /// </summary>
        int IZoomControl.MidZoomPercent => 100;

        int IZoomControl.MaxZoomPercent => MaxZoomPercent;

        float IZoomControl.ZoomPercent
        {
            get => Zoom;
            set
            {
                // Invoke blocks the calling thread until SetZoom has run on the UI thread.
                if (InvokeRequired)
                {
                    Invoke(new UpdateZoomDelegate(SetZoom), value);
                }
                else
                {
                    SetZoom(value);
                }
            }
        }

        ImageSize IZoomControl.ImageSize
        {
            get => ImageSize.Percentage;
            set
            {
                // Only FitInWindow triggers an action. Any other value is ignored, and the getter always
                // reports Percentage.
                if (value == ImageSize.FitInWindow)
                {
                    // Zooming to fit uses the same thread marshalling as ZoomPercent.
                    if (InvokeRequired)
                    {
                        Invoke(new Action(ZoomToFit));
                    }
                    else
                    {
                        ZoomToFit();
                    }
                }
            }
        }

        bool ISlideListControl.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        /// <summary>
        /// Small arrows are drawn as a polygon; normal ones are copied from the tinted arrow
        /// bitmap.
        /// </summary>
        public static void DrawArrow(Color color, Graphics graphics, Point endpoint, StoryBoardArrowDirection arrowdirection, bool small)
        {
            if (small)
                DrawArrowSmall(color, graphics, endpoint, arrowdirection);
            else
                DrawArrowNormal(color, graphics, endpoint, arrowdirection);
        }

        /// <summary>
        /// True when any branch line from fromscene targets an item with toscene's Guid. Lines with
        /// no target are ignored.
        /// </summary>
        private static bool HasSceneBranchline(IStoryBoardItem fromscene, IStoryBoardItem toscene)
        {
            return fromscene.BranchLines.Exists(line => line.ToItem != null && (line.ToItem.Guid == toscene.Guid));
        }

        private static void DrawArrowNormal(Color color, Graphics graphics, Point endpoint, StoryBoardArrowDirection arrowdirection)
        {
            var dstrec = Rectangle.Empty;
            var srcrec = Rectangle.Empty;
            // The using disposes the bitmap returned by TintBitmap after the single draw.
            using (var image = ((Bitmap)SR.GetSharedImage(SharedImages.Insertarrow)).TintBitmap(color))
            {
                if (image != null)
                {
                    // Each direction copies a different sub-rectangle of the bitmap: 9x5 for up
                    // and down, 5x9 for sideways. Vertical heads are centred on endpoint.X. For
                    // any other direction both rectangles stay Empty.
                    switch (arrowdirection)
                    {
                        case StoryBoardArrowDirection.Up:
                            srcrec = new Rectangle(9, 2, 9, 5);
                            dstrec = new Rectangle(endpoint.X - 4, endpoint.Y - 4, 9, 5);
                            break;

                        case StoryBoardArrowDirection.ToRight:
                            srcrec = new Rectangle(23, 0, 5, 9);
                            dstrec = new Rectangle(endpoint.X, endpoint.Y - 4, 5, 9);
                            break;

                        case StoryBoardArrowDirection.Down:
                            srcrec = new Rectangle(0, 2, 9, 5);
                            dstrec = new Rectangle(endpoint.X - 4, endpoint.Y - 4, 9, 5);
                            break;

                        case StoryBoardArrowDirection.ToLeft:
                            srcrec = new Rectangle(18, 0, 5, 9);
                            dstrec = new Rectangle(endpoint.X - 4, endpoint.Y - 4, 5, 9);
                            break;
                    }

                    graphics.DrawImage(image, dstrec, srcrec, GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Builds a four-point head with its tip at endpoint and a base 4px back, 2px to each side,
        /// then fills and outlines it in the same colour. Example: Down at (50,100) gives (50,96),
        /// (48,96), (50,100), (52,96).
        /// </summary>
        private static void DrawArrowSmall(Color color, Graphics graphics, Point endpoint, StoryBoardArrowDirection arrowdirection)
        {
            using (var pen = new Pen(color))
            using (var brush = new SolidBrush(color))
            {
                var points = new Point[4];
                points[0] = endpoint;
                switch (arrowdirection)
                {
                    case StoryBoardArrowDirection.Down:
                        points[0].Y -= 4;
                        points[1] = new Point(endpoint.X - 2, endpoint.Y - 4);
                        points[2] = endpoint;
                        points[3] = new Point(endpoint.X + 2, endpoint.Y - 4);
                        break;

                    case StoryBoardArrowDirection.Up:
                        points[0].Y += 4;
                        points[1] = new Point(endpoint.X - 2, endpoint.Y + 4);
                        points[2] = endpoint;
                        points[3] = new Point(endpoint.X + 2, endpoint.Y + 4);
                        break;

                    case StoryBoardArrowDirection.ToLeft:
                        points[0].X += 4;
                        points[1] = new Point(endpoint.X + 4, endpoint.Y - 2);
                        points[2] = endpoint;
                        points[3] = new Point(endpoint.X + 4, endpoint.Y + 2);
                        break;

                    case StoryBoardArrowDirection.ToRight:
                        points[0].X -= 4;
                        points[1] = new Point(endpoint.X - 4, endpoint.Y - 2);
                        points[2] = endpoint;
                        points[3] = new Point(endpoint.X - 4, endpoint.Y + 2);
                        break;
                }

                graphics.FillPolygon(brush, points);
                graphics.DrawPolygon(pen, points);
            }
        }

        /// <summary>
        /// Lines from a slide to other slides with the same ParentGuid. A null or scene item yields
        /// an empty list.
        /// </summary>
        private static List<StoryBoardLine> GetLinesIlinkToInMyScene(IStoryBoardItem me)
        {
            if (me == null || me.IsScene) return new List<StoryBoardLine>();
            return me.BranchLines.FindAll(line => line.ToItem != null && !line.ToItem.IsScene && (line.ToItem.ParentGuid == me.ParentGuid));
        }

        private static List<StoryBoardLine> FilterLines(List<StoryBoardLine> list, StoryBoardActions actiontype)
        {
            // Keeps lines of the given action type. Lines with no target survive only for scene
            // branching.
            return list.FindAll(line => (line.ToItem != null || actiontype == StoryBoardActions.ActionSceneBranching) && (line.ActionType == actiontype));
        }

        /// <summary>
        /// List.Sort is not stable, so lines with equal keys may come out in any order.
        /// </summary>
        private static void SortListLeftToRight(List<StoryBoardLine> list)
        {
            list.Sort((line1, line2) => line1.ToItem.Left.CompareTo(line2.ToItem.Left));
        }

        private static void SortListBottomToTop(List<StoryBoardLine> list)
        {
            list.Sort((line1, line2) => line2.ToItem.Top.CompareTo(line1.ToItem.Top));
        }

        private static void SortListBottomToTopLR(List<StoryBoardLine> list)
        {
            list.Sort((line1, line2) => line1.ToItem.Top == line2.ToItem.Top ?
                                            line2.ToItem.Left.CompareTo(line1.ToItem.Left) : line2.ToItem.Top.CompareTo(line1.ToItem.Top));
        }

        private static void SortListTopToBottomRL(List<StoryBoardLine> list)
        {
            list.Sort((line1, line2) => line1.ToItem.Top == line2.ToItem.Top ?
                                            line1.ToItem.Left.CompareTo(line2.ToItem.Left) : line1.ToItem.Top.CompareTo(line2.ToItem.Top));
        }

        #region SlideBase

        /// <summary>
        /// Returns null when the item is not an ISlide.
        /// </summary>
        private static ISlide SlideBaseToSlide(ISlideBase slideBase)
        {
            return slideBase as ISlide;
        }

        private void RebindForToc()
        {
            // Comparing to false also skips the update when the project or undo manager is null,
            // not only while undoing or redoing.
            if (Project?.UndoManager?.IsUndoingOrRedoing == false) UpdatingCompleteAsync();
        }

        #endregion SlideBase
    }
}
