/*
 * Shows a theme's master slides, and optionally each master's layouts, as a vertical strip of
 * SlideLayoutLayer frames. It also handles inserting, duplicating, deleting, cutting, copying and
 * pasting them. Loading a theme clears every layer and adds a frame for each master followed by
 * its layouts; project LayoutAdded and LayoutRemoved events add or remove single frames while the
 * master view is active. A selection change runs through OnSelectionChanged into SelectSlide,
 * which makes the chosen layout the project's shape container, and then into the formatter
 * context. Most changes sit between BeginStageUpdate and EndStageUpdate, a nesting counter that
 * holds back repainting and scroll recalculation until the outermost call ends. Undo groups tagged
 * with this control get the same bracketing around undo and redo through dispatcher messages.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;


namespace Zaldaren.Design.UI
{
    using Resources = Zaldaren.Design.Properties.Resources;
    using IClipboard = Zaldaren.Model.IClipboard;
    /// <summary>
    /// A layered image whose layers are slide frames. It also acts as the slide command target and,
    /// while it has focus, as the formatter context's clipboard binding.
    /// </summary>
    [ToolboxItem(false)]
    public class SlideMasterStrip : LayeredImage, IImageContext, ISlideCommands , IClipboard
    {
        /// <summary>
        /// Set once by the constructor; the master branch of Paste reaches DefaultLayout through
        /// SlideView.Strip.
        /// </summary>
        private readonly SlideView slideview;
        /// <summary>
        /// Backing field for Theme, which subscribes to the theme's Disposing event; Clear sets it
        /// to null.
        /// </summary>
        private ITheme theme;
        /// <summary>
        /// Backing field for DefaultLayout, the layout the strip treats as current.
        /// </summary>
        private IBaseLayout layout;
        /// <summary>
        /// Created in the constructor and disposed in Dispose, together with the after-undo
        /// subscription below.
        /// </summary>
        private IDisposable undoManagerBeforeUndoRedoSubscription;
        private IDisposable undoManagerAfterUndoRedoSubscription;
        /// <summary>
        /// Created on first use by ContextPopup and reused for every later context menu.
        /// </summary>
        private SlideMasterContextPopup contextpopup;
        /// <summary>
        /// True while RestoreUndoGroupContext rewrites the selection, so OnSelectionChanged ignores
        /// the events that this raises.
        /// </summary>
        private bool updatingselection;
        /// <summary>
        /// The last slide passed to AddFrame during the current outermost stage update; cleared
        /// when the outermost BeginStageUpdate starts and read by SelectLastAdded.
        /// </summary>
        private ISlide lastAddedSlide;

        public SlideView SlideView
        {
            get {return slideview; }
        }

        [Browsable(false)]
        public ITheme Theme
        {
            get
            {
                return theme;
            }
            set
            {
                // Reloads when a different instance is assigned, or when the same instance now
                // reports a Version other than the one recorded by the last LoadTheme. For
                // example, the same theme at version 3 again does nothing, but at version 4 it
                // reloads. Assigning null while already null does nothing.
                if (!ReferenceEquals(theme,value) || (value != null && themeversion != value.Version))
                {
                    // The old theme is detached first so that disposing it later no longer clears
                    // this strip.
                    if (theme != null)
                        theme.Disposing -= theme_Disposing;
                    theme = value;
                    if (theme != null)
                    {
                        // The theme is loaded before the Disposing handler is attached; a null
                        // value empties the strip through Clear.
                        LoadTheme(theme);
                        theme.Disposing += theme_Disposing;
                    }
                    else
                        Clear();
                }
            }
        }

        /// <summary>
        /// When the shown theme is disposed, the handler detaches itself and Clear removes every
        /// frame and sets Theme to null.
        /// </summary>
        void theme_Disposing(object sender, EventArgs e)
        {
            theme.Disposing -= theme_Disposing;

            Clear();
        }

        /// <summary>
        /// -1 means nothing has been loaded or Reset was called, so the next assignment of the same
        /// theme reloads unless that theme's Version is itself -1.
        /// </summary>
        private int themeversion = -1;

        private bool _showlayouts = true;

        public bool ShowLayouts
        {
            get { return _showlayouts; }
            set
            {
                // Only a real change reloads. DefaultLayout is saved and restored because
                // LoadTheme rebuilds all layers and drops the selection. If the restored layout
                // has no frame (layouts hidden), no layer gets selected, but it still becomes the
                // project's current slide.
                if (_showlayouts != value)
                {
                    _showlayouts = value;
                    if (theme != null)
                    {
                        var tmp = DefaultLayout;
                        LoadTheme(theme);
                        DefaultLayout = tmp;
                    }
                }
            }
        }



        /// <summary>
        /// Creates an empty layout on the master of the current slide. It goes after the selected
        /// layout, or at the end of the list when the master itself is selected, and then becomes
        /// the current layout.
        /// </summary>
        public void InsertLayout()
        {
            BeginStageUpdate();
            try
            {
                // The current slide is expected to be an IBaseLayout; when it is a master, that
                // master itself is used instead of its MasterSlide.
                var selected = ProjectProvider.CurrentSlide as IBaseLayout;
                var master = selected.MasterSlide;
                if (selected is IMasterSlide)
                {
                    master = selected as IMasterSlide;
                }
                int count = 0;
                string name = "Custom";
                // Picks the first free name in the sequence "Custom", "1_Custom", "2_Custom" and
                // so on. For example, if "Custom" and "1_Custom" exist, the new layout is named
                // "2_Custom".
                while (master.Layouts.GetLayout(name) != null)
                {
                    count++;
                    name = count.ToString() + "_Custom";
                }
                ILayout layout;
                layout = master.CreateLayoutInstance();
                layout.Name = name;

                // Read-only view of the layouts, used to check whether the selected layout belongs
                // to this master.
                var story = master.Layouts.AsReadOnly();
                if (selected is IMasterSlide)
                {
                    master.Layouts.Add(layout);
                }
                else
                {
                    var ilayout = selected as ILayout;

                    // If TryInsertAfter returns false, the layout is appended instead. A selected
                    // layout that is not in the master's list puts the new layout first.
                    if (story.IndexOf(ilayout) >= 0)
                    {
                        if (!master.Layouts.TryInsertAfter(ilayout, layout))
                            master.Layouts.Add(layout);
                    }
                    else
                    {
                        master.Layouts.InsertFirst(layout);
                    }
                }
  
               
                // Assigning DefaultLayout also reassigns Theme, which reloads every frame if the
                // theme's Version differs from the one last loaded; it then selects the new
                // layout's frame and makes it the current slide.
                layout.ResetUseCounts();
                layout.ShowTitle = true;
                DefaultLayout = layout;
            }
            finally
            {
                // False: the frame to select is set by DefaultLayout, not by SelectLastAdded.
                EndStageUpdate(false);
            }
        }


        /// <summary>
        /// Clones a layout, or the current slide when none is given, names it with the same Custom
        /// numbering as InsertLayout, inserts it after its source and makes it current. Paste
        /// passes clipboard layouts here; these may belong to no master of this document.
        /// </summary>
        public void DuplicateLayout(IBaseLayout _layout = null)
        {
            var selected = _layout != null ? _layout : ProjectProvider.CurrentSlide as IBaseLayout;
            // A layout with no MasterSlide, such as one taken from the clipboard, is added to the
            // master of the current slide.
            var master = selected.MasterSlide == null ? ProjectProvider.CurrentSlide.MasterSlide : selected.MasterSlide;
            if (selected is IMasterSlide)
            {
                master = selected as IMasterSlide;
            }

            int count = 0;
            string name = "Custom";
            while (master.Layouts.GetLayout(name) != null)
            {
                count++;
                name = count.ToString() + "_Custom";
            }

            ILayout layout;
            // The copy comes from ICloneable.Clone and is cast to ILayout before it is renamed.
            layout = (ILayout)((ICloneable)selected).Clone();
            layout.Name = name;

            var story = master.Layouts.AsReadOnly();
          
            if (selected is IMasterSlide)
            {
                master.Layouts.Add(layout);
            }
            else
            {
                // Position search: first the source layout, then the current slide. For example, a
                // pasted layout that is not in the list gives -1, so the current slide's position
                // is used and the copy lands after the selected layout; if neither is found, the
                // copy goes first.
                var indexOf = story.IndexOf(selected as ILayout);
                if (indexOf == -1)
                    indexOf = story.IndexOf(ProjectProvider.CurrentSlide as ILayout);
                if (indexOf >= 0)
                {
                    if (!master.Layouts.TryInsertAfter(story[indexOf], layout))
                        master.Layouts.Add(layout);
                }
                else
                {
                    master.Layouts.InsertFirst(layout);
                }
            }
            // Unlike InsertLayout, this runs without its own stage-update bracket and leaves
            // ShowTitle as the clone has it.
            layout.ResetUseCounts();
            DefaultLayout = layout;
        }


        /// <summary>
        /// Picks a neighbour to become current, removes the current slide inside an undo group,
        /// then removes its frame. For masters [A, B, C], removing C (the last) selects B, removing
        /// A selects B, and removing the only master gives null.
        /// </summary>
        public void RemoveLayoutOLD()
        {
            //
            // get the layout selected and its master
            //
            var selected = ProjectProvider.CurrentSlide as IBaseLayout;


            IBaseLayout newselected = selected;

            var master = selected as IMasterSlide;
            var layout = selected as ILayout;

            if (master != null)
            {
                var story = Theme.MasterSlides.AsReadOnly();
                var index = story.IndexOf(master);
                if (index == story.Count - 1)
                {
                    index--;
                }
                else
                {
                    index++;
                }
                newselected = index >= 0 && index < story.Count ? story[index] : null;
            }
            else
            {
                // For a layout, the next one is chosen, or the previous one when it is last. When
                // the index leaves the list, for example when the master has a single layout and
                // the index goes from 0 to -1, the master itself is chosen.
                var _master = layout.MasterSlide;
                var story = _master.Layouts.AsReadOnly();
                var index = story.IndexOf(layout);
                if (index == story.Count - 1)
                {
                    index--;
                }
                else
                {
                    index++;
                }
                if (index > story.Count -1)
                {
                    newselected = _master;
                }
                else if (index >=0)
                    newselected = story[index];
                else
                    newselected = _master;
            }

            // Moved before removal so that the selection and current slide leave the slide being
            // deleted; a null neighbour leaves the current slide unchanged.
            DefaultLayout = newselected;
            // The token lets the dispatcher subscriptions bracket undo and redo of this group with
            // stage updates. UndoGroupOnUndo rebuilds the strip when the group is undone.
            using (var group = Project.UndoManager.BeginUndoGrouping(Resources.DeleteSlide,UndoGroupOnUndo))
            {
                group.AddToken(this);
                if (master != null)
                {
                    // The owning list is added to the group before the removal so that undo can
                    // restore it.
                    var allLayouts = master.MasterSlides;
                    group.Add(allLayouts);
                    allLayouts.Remove(master);
                }
                else if (layout != null)
                {
                    var layouts = layout.Layouts;
                    group.Add(layouts);
                    layouts.Remove(layout);
                }
            }

            //
            // remove from ui
            //
            SlideLayoutLayer slideLayoutLayer = null;
            // If no layer matches, the variable ends up holding the last layer inspected, which is
            // then left in place.
            foreach (var f in Layers)
            {
                slideLayoutLayer = f as SlideLayoutLayer;
                if (slideLayoutLayer != null && slideLayoutLayer.Layout == selected)
                    break;
            }
            if (slideLayoutLayer != null && slideLayoutLayer.Layout == selected)
            {
                Layers.Remove(slideLayoutLayer);
            }
        }

        /// <summary>
        /// Gets or sets the current layout.
        /// </summary>
        public IBaseLayout DefaultLayout
        {
            get { return layout; }
            set
            {
                layout = value;

                // Hover highlighting is dropped because the frame under the mouse may no longer
                // belong to the strip after a reload.
                HoverLayer = null;

                if (layout != null)
                {
                    // Must come before the frame search, because a reload triggered through Theme
                    // replaces every layer.
                    Theme = layout.Theme;
                }

                Layers.ClearSelection();

                // The loop stops at the first frame showing the layout; if none matches, nothing
                // stays selected.
                foreach (SlideLayoutLayer f in Layers)
                {
                    if (f.Layout == layout)
                    {
                        f.SelectDefault();
                        break;
                    }
                }

                // A null value leaves the project's current slide as it was.
                if (this.layout != null)
                {
                    ProjectProvider.CurrentSlide = this.layout;
                }
            }
        }

        /// <summary>
        /// The base implementation accepts every master; derived classes can override it.
        /// </summary>
        public virtual bool CanSelectMaster(IMasterSlide master)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the strip from scratch: clears all layers, adds frames for each master in theme
        /// order, then records the theme's Version for the Theme setter to compare against.
        /// </summary>
        protected void LoadTheme(ITheme theme)
        {
            BeginStageUpdate();
            try
            {
                using (new WaitCursor())
                {
                    //
                    // Clear all
                    //
                    Layers.Clear();

                    //
                    // load master
                    //
                    using (Project.UndoManager== null ? null : Project.UndoManager.DisableUndoRegistration())
                    {
                        foreach (var master in theme.MasterSlides)
                        {
                            LoadMaster(master);
                        }
                    }

                    //
                    // save the new version
                    //
                    themeversion = theme.Version;
                }
            }
            finally
            {
                // True: at the outermost level this selects the last frame added. For masters M1
                // (L1, L2) and M2 (L3), the order is M1, L1, L2, M2, L3, so L3 becomes the current
                // slide. When nested, as in UndoGroupOnUndo, the outer caller's flag decides.
                EndStageUpdate(true);
            }
        }

        /// <summary>
        /// The master's frame comes first, then its layouts in list order when ShowLayouts is set;
        /// AddFrame skips any slide that already has a frame.
        /// </summary>
        protected virtual void LoadMaster(IMasterSlide master)
        {
            AddFrame(master);
            if (ShowLayouts)
            {
                foreach (var layout in master.Layouts)
                {
                    AddFrame(layout);
                }
            }
        }
        /// <summary>
        /// Unlike AddFrame, this appends a frame without checking for an existing one and without
        /// recording it as last added.
        /// </summary>
        protected virtual void LoadLayout(ILayout layout)
        {
            Layers.Add(new SlideLayoutLayer(layout));
        }

        /// <summary>
        /// Supplies the strip-specific layer collection, bound to this control.
        /// </summary>
        protected override Layers CreateLayers()
        {
            return new SlideMasterStripLayers(this);
        }

        /// <summary>
        /// Computes a frame's position in the strip. Masters without a frame are skipped, and each
        /// master that is found adds one for itself plus its LayoutCount. For masters M1 with 3
        /// layouts and M2, M1 is at 0 and M2 is at 4.
        /// </summary>
        internal int GetLayoutIndex(IBaseLayout layout)
        {
            var master = layout as IMasterSlide;
            if (master != null)
            {
                //
                // return the layout index of the master slide
                //
                int count = -1;
                // The count starts at -1 so that the first master found is position 0; LayoutCount
                // is added even when ShowLayouts is false.
                foreach (var m in master.MasterSlides)
                {
                    if (FindLayer(m) != null)
                    {
                        count++;
                        if (m == master)
                            return count;
                        count += m.LayoutCount;
                    }
                }
                // A master without a frame, or not in its own MasterSlides list, yields 0.
                return 0;
            }
            var ilayout = layout as ILayout;
            // A layout's position is its master's position plus its Index; for example, a master
            // at 4 and Index 2 give 6, which AddFrame uses as the frame to insert before.
            return GetLayoutIndex(ilayout.MasterSlide) + ilayout.Index;

        }

        /// <summary>
        /// Reads and writes the parent control's width, so a parent must be set before this is
        /// used.
        /// </summary>
        public int Width { get { return Parent.Width; } set { Parent.Width = value; } }

        /// <summary>
        /// Total scroll area: every frame is given the first frame's slide size plus 2 pixels of
        /// height. For example, 5 frames of height 120 give a rectangle 610 pixels tall. An empty
        /// strip, or a first layer that is not a slide frame, falls back to the base.
        /// </summary>
        public override RectangleF GetLayerRect()
        {
            var read = Layers.AsReadOnly();
            
            if (read.Count > 0)
            {
                var layer = read[0] as SlideLayoutLayer;

                if (layer != null)
                {
                    var s = layer.CalcSlideSize(layer.Layout,Width);
                    var h = s.Height+2;
                    return new RectangleF(0, 0, s.Width, h * read.Count);
                }
            }
   


            return base.GetLayerRect();
        }
        /// <summary>
        /// Sets the look of the strip, subscribes to the project file's static layout events, and
        /// listens for undo and redo messages on the main form's thread.
        /// </summary>
        public SlideMasterStrip(SlideView slideView)
        {
            slideview = slideView;

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            ShowStage = false;
            BackColor = Color.FromArgb(250, 250, 250);

            ForeColor = Color.Black;

            HScroll = false;
            AutoScroll = false;

            this.Text = "Masters";
            ProjectFile.LayoutAdded += ProjectFile_LayoutAdded;
            ProjectFile.LayoutRemoved += ProjectFile_LayoutRemoved;

            // Before undo or redo of a group tagged with this control, the stage update is opened;
            // the matching after-message closes it with selectLast false. Together they make the
            // replayed changes repaint once.
            undoManagerBeforeUndoRedoSubscription =
                ApplicationDispatcher.Messages.Observe(typeof(BeforeUndo), typeof(BeforeRedo))
                    .ObserveOn(MainForm.Current)
                    .Cast<UndoManagerMessage>().Subscribe(message =>
                    {
                        if (message.UndoGroup.HasToken(this))
                        {
                            BeginStageUpdate();
                        }
                    });
            undoManagerAfterUndoRedoSubscription =
                ApplicationDispatcher.Messages.Observe(typeof(AfterUndo), typeof(AfterRedo))
                    .ObserveOn(MainForm.Current)
                    .Cast<UndoManagerMessage>().Subscribe(message =>
                    {
                        if (message.UndoGroup.HasToken(this))
                        {
                            EndStageUpdate(false);
                        }
                    });
        }

        /// <summary>
        /// Ignored unless the master view is shown; RemoveFrame also removes the frames of a
        /// removed master's layouts.
        /// </summary>
        void ProjectFile_LayoutRemoved(object sender, SlideEventArgs e)
        {
            if (MainForm.CurrentView != Views.Master)
                return;
            BeginStageUpdate();
            try
            {
                RemoveFrame(e.Slide as IBaseLayout);
            }
            finally
            {
                EndStageUpdate(true);
            }
        }

        /// <summary>
        /// Ignored unless the master view is shown. A master gets its frame and its layouts' frames
        /// appended at the end; the early return still runs the finally block.
        /// </summary>
        void ProjectFile_LayoutAdded(object sender, SlideEventArgs e)
        {
            if (MainForm.CurrentView != Views.Master)
                return;
            BeginStageUpdate();
            try
            {
                var mst = e.Slide as IMasterSlide;
                if (mst != null)
                {
                    LoadMaster(mst);
                    return;
                }
                var lay = e.Slide as IBaseLayout;
                // A layout frame is inserted at its computed position only when layouts are shown;
                // EndStageUpdate(true) then selects it as the last added frame.
                if (ShowLayouts)
                    AddFrame(lay, GetLayoutIndex(lay));
            }
            finally
            {
                EndStageUpdate(true);
            }
        }

        private void MainForm_ViewChanged(object sender, EventArgs e)
        {
        }

        protected override bool ClearIfSelectionEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A single popup instance is created on first use and reused.
        /// </summary>
        public SlideMasterContextPopup ContextPopup
        {
            get
            {
                if (contextpopup == null)
                {
                    contextpopup = new SlideMasterContextPopup();
                }
                return contextpopup;
            }
        }

        /// <summary>
        /// The popup is shown unless a layer is in the middle of a drag move or resize; any other
        /// drag state is ended first. The event is always marked handled.
        /// </summary>
        protected override void OnContextMenu(ContextMenuEventArgs e)
        {
            base.OnContextMenu(e);

            if (!Layers.IsDragging ||
                Layers.FocusedLayer == null ||
                (!Layers.FocusedLayer.IsMoving && !Layers.FocusedLayer.IsResizing))
            {
                Layers.IsDragging = false;

                // A focused frame left with a ResizeNotAllowed drag edge is reset to Content
                // before the popup opens.
                if ( Layers.FocusedLayer != null && Layers.FocusedLayer.DragEdge == DragEdge.ResizeNotAllowed)
                    Layers.FocusedLayer.DragEdge = DragEdge.Content;

                var slideLayoutLayer = Layers.FocusedLayer as SlideLayoutLayer;
                if (slideLayoutLayer != null )
                {
                    // The popup receives the focused frame's layout, and Layout is cleared right
                    // after ShowStandalone returns.
                    ContextPopup.Layout = slideLayoutLayer.Layout;
                }
                ContextPopup.ShowStandalone(this, new Point(e.X, e.Y));
                ContextPopup.Layout = null;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Clicking posts a focus request so that keyboard commands reach the strip.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            GetFocus();
        }

        /// <summary>
        /// Selects the frames between two indices, inclusive, that have the same runtime type as
        /// the frame at fromIndex; every other frame is deselected. For layers [M1, L1, L2, M2,
        /// L3], MultiSelect(1, 4) selects L1, L2 and L3 and leaves M1 and M2 unselected, so masters
        /// and layouts never mix.
        /// </summary>
        private void MultiSelect(int fromIndex, int toIndex)
        {
            var read = Layers.AsReadOnly();
            // Only fromIndex is range-checked; a toIndex past either end simply covers the rest of
            // the strip.
            if (fromIndex < 0 || fromIndex> read.Count - 1)
                return;

            var type = (read[fromIndex] as SlideLayoutLayer).Layout.GetType();

            if (toIndex < fromIndex)
                MathEx.Swap(ref fromIndex, ref toIndex);

            // The changes are grouped between BeginSelection and EndSelection under the
            // MultiSelect reason.
            Layers.BeginSelection(SelectionReason.MultiSelect);
            try
            {
                var count = read.Count;
                for (int i = 0; i < count; i++)
                {
                    var slideLayoutLayer = read[i] as SlideLayoutLayer;

                    if (slideLayoutLayer != null)
                    {
                        if (i < fromIndex || i > toIndex)
                        {
                            slideLayoutLayer.Deselect(SelectionReason.MultiSelect);
                        }
                        else
                        {
   

                            if (type != slideLayoutLayer.Layout.GetType())
                                slideLayoutLayer.Deselect(SelectionReason.MultiSelect);
                            else
                                slideLayoutLayer.Select(SelectionReason.MultiSelect);
                        }
                    }
                }
            }
            finally
            {
                Layers.EndSelection();
            }
        }

        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            if (!updatingselection)
            {
                bool ctrl = Layers.IsCtrlPressed;

                // A Shift-selection that did not come from MultiSelect or the keyboard, with more
                // than one frame already selected, extends the range from the first selected frame
                // to the one just selected.
                if (Layers.IsShiftPressed && e.Select && (e.Reason & (SelectionReason.MultiSelect | SelectionReason.Keyboard)) == 0)
                {
                    var selected = SelectedLayers;
                    if (selected.Count > 1)
                    {
                        int f1 = selected[0].Index;
                        int f2 = e.Layer.Index;
                        
                        MultiSelect(f1, f2);
                    }
                }
                // Only frames with a positive height reach SelectSlide, and the base selection
                // handler is called only from there.
                if (e.Layer != null)
                {
                    if (e.Layer.Height > 0)
                    {
                        SelectSlide(e, ctrl, 0);
                    }
                }

                UpdateFormatterContext();
            }
        }

        /// <summary>
        /// Publishes the selected slides, all of one type and sorted by Index, to the formatter
        /// context, but only while the strip is visible.
        /// </summary>
        internal void UpdateFormatterContext()
        {
            if (Visible)
            {
                var selectedSlides = GetSelectedSlides();
                // GetSelectedSlides returns an empty list rather than null, so an empty selection
                // publishes an empty list.
                if (selectedSlides != null)
                {
                    var filtered = new List<ISlideBase>();
                    foreach (var selectedSlide in selectedSlides)
                    {
                        // Since I am not sure how to resolve the ObjectDisposedException thrown 
                        // when working with a slide from the  formatters, lets just see if we can
                        // catch it when we know it is about to happen and then 
                        // swap the reference to the slide with the managed one
                        ISlideBase slideBase = selectedSlide;
                        if (selectedSlide.TimeManagerController != null)
                        {
                            var managed = selectedSlide.TimeManagerController.SelectedTimeManager as ISlideBase;
                            if (managed != null)
                            {
                                slideBase = managed;
                            }
                        }
                        filtered.Add(slideBase);
                    }
                    FormatterContext.Slides = filtered;
                }
            }
        }


        private delegate void SelectSlideDelegate(LayerSelectionEventArgs e, bool ctrl, int tickCount);


        /// <summary>
        /// Reselects exactly the frames whose layouts are in the formatter context's slide list,
        /// from a copy of that list taken first. updatingselection keeps OnSelectionChanged from
        /// reacting to each change.
        /// </summary>
        internal void RestoreUndoGroupContext(IUndoGroupContext context)
        {
            updatingselection = true;
            try
            {
                var slides = new List<ISlideBase>(FormatterContext.Slides);
                BeginStageUpdate();
                try
                {
                    foreach (var layer in Layers)
                    {
                        var slideLayoutLayer = layer as SlideLayoutLayer;
                        if (slideLayoutLayer != null)
                        {
                            if (slideLayoutLayer.Layout != null)
                            {
                                if (slides.Contains(slideLayoutLayer.Layout))
                                {
                                    slideLayoutLayer.Select(SelectionReason.Unknown);
                                }
                                else
                                {
                                    slideLayoutLayer.Deselect(SelectionReason.Unknown);
                                }
                            }
                        }
                    }

                }
                finally
                {
                    EndStageUpdate(false);
                }
            }
            finally
            {
                updatingselection = false;
            }
        }

        /// <summary>
        /// Nesting depth of SuspendFocus calls; above zero, focus loss is reverted and SelectSlide
        /// does nothing.
        /// </summary>
        private int _suspendfocus;


        /// <summary>
        /// Handles a selection change: picks the primary frame and switches the project's shape
        /// container to its layout when needed, then notifies clipboard listeners and reclaims
        /// focus.
        /// </summary>
        private void SelectSlide(LayerSelectionEventArgs e, bool ctrl, int tickCount)
        {
            // During keyboard navigation in ProcessDialogKey, which runs under SuspendFocus, this
            // whole handler is skipped, including the base notification.
            if (FocusSuspended)
                return;
            base.OnSelectionChanged(e);
            var selected = SelectedLayers;
            Layer selectedLayer = null;

            // The primary frame is the first selected frame, or, when Ctrl is held and a frame was
            // just selected, that frame.
            if (selected.Count > 0)
                selectedLayer = selected[0];

            if (ctrl && e.Select)
            {
                selectedLayer = e.Layer;
            }

            var s1 = selectedLayer as SlideLayoutLayer;
            if (s1 != null)
            {
                var update = false;
                IShapeState state = Project.ShapeContainer as IShapeState;
                // The container is replaced unless it is already an IShapeState whose shape lies
                // on this layout; a container of any other kind counts as no state.
                if ((state != null && state.Shape.Slide != s1.Layout) || update)
                {
                    state = null;
                }
                if (state == null)
                {
                    if (update)
                    {
                        Project.SetShapeContainer(s1.Layout, false);
                    }
                    else
                    {
                        // While the container is switched, focus is suspended so that any focus
                        // taken by the editor is reclaimed through OnLostFocus and ResumeFocus.
                        SuspendFocus();
                        try
                        {
                            Project.SetShapeContainer(s1.Layout, false);
                        }
                        finally
                        {
                            ResumeFocus();
                        }
                    }
                }
            }

            // Lets clipboard command bindings re-query CanCopy, CanCut and CanPaste for the new
            // selection.
            NotifyClipboardChanged();
            GetFocus();
        }

        /// <summary>
        /// Only the first, outermost suspension requests focus; nested calls just deepen the count.
        /// </summary>
        public void SuspendFocus()
        {
            _suspendfocus++;
            if (_suspendfocus == 1)
                GetFocus();
        }

        /// <summary>
        /// An unbalanced resume is clamped back to zero without a focus request. For example, two
        /// suspends give 2; the first resume gives 1 and does nothing, and the second gives 0 and
        /// requests focus.
        /// </summary>
        public void ResumeFocus()
        {
            _suspendfocus--;
            if (_suspendfocus < 0)
            {
                _suspendfocus = 0;
                return;
            }
            if (_suspendfocus == 0)
                GetFocus();
        }

        public bool FocusSuspended
        {
       
                get
                {
                    return _suspendfocus > 0;
                }
        }

        /// <summary>
        /// Posted with BeginInvoke so that focus moves after the current message finishes; without
        /// a window handle, BeginInvoke cannot be used, so nothing happens.
        /// </summary>
        private void GetFocus()
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(InternalGetFocus));
        }

        /// <summary>
        /// Focus is asserted through the control, the owning form's ActiveControl and the native
        /// SetFocus on the handle, and only when the control can take focus.
        /// </summary>
        private void InternalGetFocus()
        {
            if (CanFocus)
            {
                Focus();
                Select();
                
                var f = FindForm();
                if (f != null)
                {
                    f.ActiveControl = this;
                }
                user32.SetFocus(Handle);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover is tracked only with no button or the right button held; a null hit keeps the
            // previous hover frame.
            if (e.Button == MouseButtons.None || e.Button == MouseButtons.Right)
            {
                var layer = Layers.OnMouseMove(TransformMouseEvent(e));
                if (layer != null)
                {
                    HoverLayer = layer;
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control drops the hover highlight.
            HoverLayer = null;
        }

        void IImageContext.Invalidate(Rectangle rc)
        {
            // Passes false for invalidateChildren, so only this control's area is repainted.
            base.Invalidate(rc,false);
        }

        void IImageContext.Invalidate(Region rgn)
        {
            base.Invalidate(rgn,false);
        }

        /// <summary>
        /// Without Shift, the frame's default selection is applied as well as the base selection.
        /// </summary>
        protected override void SelectLayer(Layer layer)
        {
            base.SelectLayer(layer);
            if (!Layers.IsShiftPressed)
            {

                var ll = layer as SlideLayoutLayer;
                if (ll != null)
                {
                    ll.SelectDefault();
                }
            }
        }

        /// <summary>
        /// Ctrl and Shift are removed from the key and kept as flags, so Ctrl+Up acts like Up; Ctrl
        /// matters only for D, which duplicates. For example, Ctrl+Shift+Down sets both flags and
        /// extends the selection downward.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool allowvscroll = (keyData & Keys.Control) != 0;
            keyData = keyData & ~Keys.Control;

            bool modifier = (keyData & Keys.Shift) != 0;
            keyData = keyData & ~Keys.Shift;

            if (Keys.Up == keyData || Keys.PageUp == keyData ||
                Keys.Right == keyData || Keys.Left == keyData ||
                Keys.Down == keyData || Keys.PageDown == keyData ||
                Keys.Home == keyData || Keys.End == keyData ||
                Keys.Delete == keyData || Keys.Back == keyData ||
                (allowvscroll && Keys.D == keyData))
            {
                // Every handled key runs inside one stage update that ends with selectLast true;
                // the returns inside the try still close it.
                BeginStageUpdate();
                try
                {
                    if (Project == null)
                        return false;
                    if (Keys.Up == keyData || Keys.PageUp == keyData || Keys.Left == keyData)
                    {
                        SuspendFocus();
                        try
                        {
                            // Shift+Up moves the range end up by one. With only frame 3 selected,
                            // this gives MultiSelect(3, 2), which covers 2 to 3; with 3 to 5
                            // selected, the end becomes 4, so the range shrinks to 3 to 4.
                            if (modifier)
                            {
                                var selected = SelectedLayers;
                                if (selected.Count > 0)
                                {
                                    var from = selected[0].Index;
                                    var to = from - 1;
                                    if (selected.Count > 1)
                                    {
                                        to = selected[selected.Count - 1].Index - 1;
                                    }
                                    MultiSelect(from, to);
                                }
                            }
                            else
                            {
                                var read = Layers.AsReadOnly();
                                // Plain Up, PageUp or Left moves the selection up unless the first
                                // frame is already selected.
                                if (read.Count > 0 && !read[0].Selected)
                                {
                                    SelectNext(true, !modifier);
                                }
                            }
                        }
                        finally
                        {
                            ResumeFocus();
                        }
                        return true;
                    }
                    if (Keys.Down == keyData || Keys.PageDown == keyData || Keys.Right == keyData)
                    {
                        SuspendFocus();
                        try
                        {
                            // Shift+Down mirrors Shift+Up: 3 alone becomes 3 to 4, and 3 to 5
                            // becomes 3 to 6.
                            if (modifier)
                            {
                                var selected = SelectedLayers;
                                if (selected.Count > 0)
                                {
                                    var from = selected[0].Index;
                                    var to = from + 1;
                                    if (selected.Count > 1)
                                    {
                                        to = selected[selected.Count - 1].Index + 1;
                                    }

                                    MultiSelect(from, to);
                                }
                            }
                            else
                            {
                                var read = Layers.AsReadOnly();
                                // Plain Down, PageDown or Right moves the selection down unless
                                // the last frame is already selected.
                                if (read.Count > 0 && !read[read.Count - 1].Selected)
                                {
                                    SelectNext(false, !modifier);
                                }
                            }
                        }
                        finally
                        {
                            ResumeFocus();
                        }
                        return true;
                    }
                    // Home does nothing when the first frame is already selected. Otherwise it
                    // selects only that frame, or with Shift extends from the first selected frame
                    // up to index 0.
                    if (Keys.Home == keyData)
                    {
                        var read = Layers.AsReadOnly();
                        if (read.Count > 0 && !read[0].Selected)
                        {
                            SuspendFocus();
                            try
                            {
                                if (!modifier)
                                {
                                    Layers.ClearSelection(SelectionReason.Keyboard);
                                    SelectLayer(read[0]);
                                }
                                else
                                {
                                    var selected = SelectedLayers;
                                    if (selected.Count > 0)
                                    {
                                        var from = selected[0].Index;

                                        MultiSelect(from, 0);
                                    }
                                }
                            }
                            finally
                            {
                                ResumeFocus();
                            }
                        }
                        return true;
                    }
                    // End works like Home at the other end: it selects the last frame, or with
                    // Shift extends to it.
                    if (Keys.End == keyData)
                    {
                        var read = Layers.AsReadOnly();
                        if (read.Count > 0 && !read[read.Count - 1].Selected)
                        {
                            SuspendFocus();
                            try
                            {
                                if (!modifier)
                                {
                                    Layers.ClearSelection(SelectionReason.Keyboard);
                                    SelectLayer(read[read.Count - 1]);
                                }
                                else
                                {
                                    var selected = SelectedLayers;
                                    if (selected.Count > 0)
                                    {
                                        var from = selected[0].Index;

                                        MultiSelect(from, read.Count - 1);
                                    }
                                }
                            }
                            finally
                            {
                                ResumeFocus();
                            }
                        }
                        return true;
                    }
                    // Delete and Backspace go through DeleteSlide, which applies the deletion
                    // rules.
                    if (Keys.Delete == keyData || Keys.Back == keyData)
                    {
                        DeleteSlide();
                        return true;
                    }
                    // Ctrl+D duplicates the selection while focus is suspended, so the paste
                    // cannot take focus away.
                    if (allowvscroll && Keys.D == keyData)
                    {
                        SuspendFocus();
                        try
                        {
                            DuplicateSlide();
                        }
                        finally
                        {
                            ResumeFocus();
                        }
                        return true;
                    }
                }
                finally
                {
                    EndStageUpdate(true);
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Clears the selection group of the current slide's frame.
        /// </summary>
        internal void ResetSelection()
        {
            var l = FindLayer(ProjectProvider.CurrentSlide);
            Layers.ClearSelection(l.SelectionGroup, SelectionReason.Unknown);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // While focus is suspended, a focus loss is turned around at once and the clipboard
            // binding is kept.
            if (FocusSuspended)
            {
                GetFocus();
                return;
            }

            // Once focus really leaves, clipboard commands stop targeting the strip.
            FormatterContext.ClipboardBinding = null;

            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Clipboard commands are routed to this control's IClipboard members while it has
            // focus.
            FormatterContext.ClipboardBinding = this;
            base.OnGotFocus(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <summary>
        /// Nesting depth of BeginStageUpdate; the layered image updates only when it returns to
        /// zero.
        /// </summary>
        private int updatecount;


        /// <summary>
        /// The outermost call clears lastAddedSlide and suspends layer updates; inner calls only
        /// count. For example, in LayoutAdded the outer Begin gives 1 and AddFrame's Begin gives 2.
        /// AddFrame's End(false) returns to 1 with no effect, and the outer End(true) reaches 0 and
        /// selects the added frame.
        /// </summary>
        public void BeginStageUpdate()
        {
            if (updatecount == 0)
            {
                lastAddedSlide = null;
                BeginUpdate();
            }
            ++updatecount;
        }

        public void EndStageUpdate(bool selectLast)
        {
            --updatecount;
            // Only the outermost end resumes updates, recalculates scrolling, repaints and, if
            // asked, selects the last added frame; the selectLast flag of inner calls is ignored.
            if (updatecount == 0)
            {
                EndUpdate();
                CalcAutoScroll();
                Invalidate();
                if (selectLast)
                {
                    SelectLastAdded();
                }
            }
        }

        /// <summary>
        /// Makes the last added slide the project's slide through its frame, then selects the frame
        /// of the project's shape container.
        /// </summary>
        private void SelectLastAdded()
        {
            if (lastAddedSlide != null)
            {
                FindLayer(lastAddedSlide).SetProjectSlide();
                SelectCurrentSlide();
            }
        }

        /// <summary>
        /// Linear search for the frame showing a slide; returns null when none does.
        /// </summary>
        private SlideLayoutLayer FindLayer(ISlideBase slide)
        {
            foreach (SlideLayoutLayer f in Layers)
            {
                if (f.Layout == slide)
                    return f;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is skipped while updates are suspended; EndStageUpdate invalidates once
            // they resume.
            if (Updating)
                return;
            base.OnPaint(e);
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Any layout pass repaints the whole control, since frame positions depend on the
            // width.
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            // Scrolling repaints everything so that the connector lines drawn in OnPaintCustom
            // stay aligned.
            if (m.Msg == 0x115) // WM_VSCROLL
                Invalidate();

            base.WndProc(ref m);
        }

        protected override void OnPaintBackground(PaintLayeredEventArgs e)
        {
            base.OnPaintBackground(e);

            // The application background is painted over the base background.
            Painter.PaintAppBackground(e.Graphics, FindForm(), this);
        }

        /// <summary>
        /// Overridden with an empty body so that no stage is drawn.
        /// </summary>
        protected override void OnPaintStage(PaintLayeredEventArgs e)
        {
        }

        /// <summary>
        /// Draws an elbow connector from each layout frame back to the frame above it: left from
        /// the image's vertical centre by 11 pixels, then up. Each connector is drawn as a solid
        /// white line and then as a 3-on, 3-off dashed gray line over it.
        /// </summary>
        protected override void OnPaintCustom(PaintLayeredEventArgs e)
        {
            base.OnPaintCustom(e);
            var graphics = e.Graphics;

            var read = Layers.AsReadOnly();
            

            foreach (SlideLayoutLayer layer in read)
            {
                if (layer.Layout as IMasterSlide == null)
                {
                    var imageRect = layer.ImageRect;
                    // i1 is the image's vertical centre. Above a master, h reaches that master's
                    // bottom edge; above a layout, it reaches that layout's centre. For example,
                    // with top 200, height 80 and a master bottom at 180, i1 is 240 and h is 60,
                    // so the line rises to 180.
                    var i1 = imageRect.Top + imageRect.Height / 2;
                    var h = 0;
                    var previndex = layer.Index - 1;
                    // The frame's Index is used as its position in the layer list; the frame at
                    // index 0 gets no connector.
                    if (previndex >= 0 && previndex < read.Count)
                    {
                        var layerx = read[previndex] as SlideLayoutLayer;

                        if (layerx.Layout as IMasterSlide != null)
                        {
                            h = i1 - layerx.ImageRect.Bottom;
                        }
                        else
                        {
                            h = (i1 - (layerx.ImageRect.Top + layerx.ImageRect.Height / 2));
                        }

                        using (var pen = new Pen(Color.White, 1))
                        {
                            var rgPoints = new[] {
                                new Point(imageRect.Left, i1),
                                new Point(imageRect.Left - 11, i1),
                                new Point(imageRect.Left - 11, i1 - h)
                            };
                            graphics.DrawLines(pen, rgPoints);

                            pen.Color = Color.FromArgb(167, 163, 148);
                            pen.DashStyle = DashStyle.Custom;
                            pen.DashPattern = new float[] { 3, 3 };
                            graphics.DrawLines(pen, rgPoints);
                        }
                    }

                  
                }
            }
        }

        /// <summary>
        /// Ends both undo and redo message subscriptions; each field is nulled so that a second
        /// Dispose skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (undoManagerBeforeUndoRedoSubscription != null)
                {
                    undoManagerBeforeUndoRedoSubscription.Dispose();
                    undoManagerBeforeUndoRedoSubscription = null;
                }
                if (undoManagerAfterUndoRedoSubscription != null)
                {
                    undoManagerAfterUndoRedoSubscription.Dispose();
                    undoManagerAfterUndoRedoSubscription = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds a frame for a slide unless one exists, either at the end (index -1 or past the end)
        /// or before the frame at index. With 5 frames, index 2 makes the new frame third and index
        /// 7 appends it. The slide is recorded as last added even when it already had a frame.
        /// </summary>
        public void AddFrame(IBaseLayout layout, int index = -1)
        {
            BeginStageUpdate();
            try
            {
                // A null layout returns inside the try, so the stage update still closes and
                // lastAddedSlide stays as it was.
                if (layout == null)
                    return;
                if (FindLayer(layout) == null)
                {
                    var slideLayoutLayer = new SlideLayoutLayer(layout);
                    var stack = Layers.AsReadOnly();
                    if (index == -1 || index >= stack.Count)
                        Layers.Add(slideLayoutLayer);
                    else
                        Layers.InsertBefore(stack[index], slideLayoutLayer);
                }
                lastAddedSlide = layout;
            }
            finally
            {
                EndStageUpdate(false);
            }
        }

        /// <summary>
        /// Removes a slide's frame and, for a master, the frames of all its layouts, recursively
        /// over a read-only view of the layouts. A slide without a frame is skipped, but its
        /// layouts are still visited.
        /// </summary>
        public void RemoveFrame(ISlide slide)
        {
            if (slide == null)
                return;
            SlideLayoutLayer slideLayoutLayer = null;
            foreach (SlideLayoutLayer f in Layers)
            {
                if (f.Layout == slide)
                {
                    slideLayoutLayer = f;
                    break;
                }
            }
            if (slideLayoutLayer != null)
            {
                Layers.Remove(slideLayoutLayer);
                UpdateStage(true, true);
            }
            var master = slide as IMasterSlide;
            if (master != null)
            {
                var layouts = master.Layouts.AsReadOnly();
                foreach (var l in layouts)
                {
                    RemoveFrame(l);
                }
            }
        }

        /// <summary>
        /// Selects the frame of the project's shape container; a container that is not an ISlide
        /// becomes null, and SelectSlide ignores it.
        /// </summary>
        public void SelectCurrentSlide()
        {
            ((ISlideCommands)this).SelectSlide(Project.ShapeContainer as ISlide);
        }

        /// <summary>
        /// Removes every frame and forgets the theme; themeversion is left as it is.
        /// </summary>
        public void Clear()
        {
            Layers.Clear();
            theme = null;
        }

        [Browsable(false)]
        public IProject Project
        {
            get { return ProjectProvider.Current; }
        }
        /// <summary>
        /// Duplicates by copying the selection and pasting it back with overriding formatting, all
        /// inside one tagged undo group, then selects the last added frame.
        /// </summary>
        private void DuplicateSlide()
        {
            using (var group = Project.UndoManager.BeginUndoGrouping(Resources.Duplicate))
            {
                group.AddToken(this);

                IClipboard cb = this;
                cb.Copy();
                cb.Paste(PasteFormatting.Override);
                SelectLastAdded();
            }

        }

        /// <summary>
        /// With one frame selected, the focused slide must be unused, and removing it must leave at
        /// least one master of the same Role in the project's default theme, or at least one layout
        /// in its master. For example, the only layout of a master cannot be deleted.
        /// </summary>
        public bool CanDeleteSelection()
        {
            var selectedLayers = Layers.SelectedLayers;

            if (selectedLayers.Count == 1)
            {
                var layer = Layers.FocusedLayer as SlideLayoutLayer;
                if (layer == null)
                    return false;

                if (layer.Layout.UseCount > 0)
                    return false;
     
                //
                // get all images for this role and make sure we have more than one other layout
                //
                var layout = layer.Layout;

  

                if (layout as ILayout == null)
                {
                    var role = layout.Role;
                    int count = 0;
                    foreach (var theme in Project.DefaultTheme.MasterSlides)
                    {
                        if (theme.Role == role)
                            count++;
                    }

                    if (count < 2)
                        return false;
                }

                else if (layout as ILayout != null)
                {
                   
                    var t = (layout as ILayout).MasterSlide;
                 
                    if (t.LayoutCount < 2)
                        return false;
                }

            }
            else
            {
                // With several frames selected, not all frames may be selected. For each master,
                // the number of its selected layouts must stay below its LayoutCount; for example,
                // selecting all 3 layouts of a master fails on the third. The number of selected
                // masters must stay below the count of masters sharing the focused slide's Role.
                var layer = Layers.FocusedLayer as SlideLayoutLayer;
                if (layer == null)
                    return false;
                if (selectedLayers.Count == Layers.Count)
                    return false;

                var role = layer.Layout.Role;
                int count = 0;
                foreach (var theme in Project.DefaultTheme.MasterSlides)
                {
                    if (theme.Role == role)
                        count++;
                }

                var table = new Hashtable();

                int mastercount = 0;

                foreach (var selectedLayer in selectedLayers)
                {
                    var sllayer = selectedLayer as SlideLayoutLayer;

                    if (sllayer.Layout as ILayout != null)
                    {
                        var layout = sllayer.Layout as ILayout;

                        if (table.ContainsKey(layout.MasterSlide))
                        {
                            int u = (int)table[layout.MasterSlide];

                            table[layout.MasterSlide] = ++u;
                        }
                        else
                            table.Add(layout.MasterSlide, 1);

                        if ((int) table[layout.MasterSlide] >= layout.MasterSlide.LayoutCount)
                        {
                            return false;
                        }
                    }
                    else
                        mastercount++;

                    if (mastercount >= count)
                        return false;
     

                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the whole selection in one undo group that is tagged with this control and
        /// rebuilds the strip on undo; focus is suspended throughout so that the strip keeps the
        /// keyboard.
        /// </summary>
        public void DeleteSlide()
        {
            SuspendFocus();
            try
            {
                var selected = Layers.SelectedLayers;
                var layer = Layers.FocusedLayer as SlideLayoutLayer;

                if (layer == null)
                    return;

                // The focused slide must be unused and the selection must pass CanDeleteSelection;
                // otherwise nothing happens.
                if (layer.Layout.UseCount > 0)
                    return;
                
                if (!CanDeleteSelection())
                    return;
                
                using (var group = layer.Layout.UndoManager.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.DeleteSpaceSlide, UndoGroupOnUndo))
                {
                    group.AddToken(this);
                    //
                    // select the next one
                    //
                    var read = Layers.AsReadOnly();
                    // The next frame to select is the first unselected one after the focused
                    // frame, or else a backward scan from the second-to-last frame that stops at
                    // 0. For frames 0 to 4 with 2 and 3 selected, frame 4 is chosen; with 3 and 4
                    // selected, the scan goes 3, then 2, and frame 2 is chosen.
                    var index = layer.Index + 1;
                    while (index < read.Count && read[index].Selected)
                        index++;
                    if (index >= read.Count)
                    {
                        index = read.Count - 2;
                        while (index < read.Count && index > 0 && read[index].Selected)
                            index--;

                    }
                    
                    if (index >= 0 && read.Count > 0)
                    {
                        var sells2 = read[index] as SlideLayoutLayer;
                        if (sells2 != null)
                        {
                            // The new frame becomes selected and the shape container before
                            // anything is removed, so no editor is left showing a deleted slide.
                            sells2.SelectDefault();
                            ProjectProvider.Current.SetShapeContainer(sells2.Layout,false);
                        }
                    }

                    // The owning lists are recorded so that undo puts the removed items back.
                    var owners = new List<IHistoryData>();
                    foreach (var l in selected)
                    {
                        var ll = l as SlideLayoutLayer;
                        var owner = ll != null ? ll.Layout.Owner as IHistoryData : null;
                        if (owner != null && !owners.Contains(owner))
                        {
                            owners.Add(owner);
                            group.Add(owner);
                        }
                    }


                    //
                    // remove from the project
                    //
                    group.Add(layer.Layout);

                    // The whole selection is removed; the undo group recorded the owner of each
                    // selected layout.
                    foreach (var l in selected)
                    {
                        var ll = l as SlideLayoutLayer;
                        if (ll!= null)
                            (ll.Layout.Owner as IList).Remove(ll.Layout);
                    }
                }
            }
            finally
            {
                ResumeFocus();
            }
        }

        /// <summary>
        /// Returns the selected slides that have the same runtime type as the first selected frame
        /// met, sorted by Index. For a selection [L2, M1, L1], the result is [L1, L2]. It returns
        /// an empty list when nothing is selected.
        /// </summary>
        private List<ISlideBase> GetSelectedSlides()
        {
            var selectedLayers = Layers.SelectedLayers;
            if (selectedLayers.Count > 0)
            {
                Type type = null;
                var arlLayouts = new List<ISlideBase>(selectedLayers.Count);

                foreach (var layer in selectedLayers)
                {
                    var slideLayoutLayer = layer as SlideLayoutLayer;
                    if (slideLayoutLayer != null)
                    {
                        var layout = slideLayoutLayer.Layout;
                        if (type == null)
                        {
                            type = layout.GetType();
                        }
                        else if (type != layout.GetType())
                        {
                            continue;
                        }
                        arlLayouts.Add(layout);
                    }
                }
                arlLayouts.Sort(SortSlides);
                return arlLayouts;
            }
            return new List<ISlideBase>();
        }

        /// <summary>
        /// Ascending order by Index; used only on lists that hold one slide type.
        /// </summary>
        private static int SortSlides(ISlideBase slide1, ISlideBase slide2)
        {
            return slide1.Index.CompareTo(slide2.Index);
        }

        #region ISlideCommands Members


        /// <summary>
        /// Forgets the loaded version, so assigning the same theme to Theme again reloads it unless
        /// its Version is -1.
        /// </summary>
        protected void Reset()
        {
            themeversion = -1;
        }
        void ISlideCommands.Delete()
        {
            DeleteSlide();
        }

        /// <summary>
        /// Resets the backgrounds of all selected slides of one type in a single command call; an
        /// empty selection does nothing.
        /// </summary>
        void ISlideCommands.Reset()
        {
            var selectedSlides = GetSelectedSlides();
            if (selectedSlides.Count > 0)
            {
                ResetBackgroundCommand.Reset(selectedSlides.ToArray());
            }
        }

        void ISlideCommands.SelectAll()
        {
            Layers.SelectAll(SelectionReason.SelectAll);
        }

        /// <summary>
        /// Selects the frame showing the slide, or the first frame if none does; null slides,
        /// missing layers and an empty strip do nothing.
        /// </summary>
        void ISlideCommands.SelectSlide(ISlide slide)
        {
            if (slide == null)
                return;

            if (Layers == null)
                return;

            var read = Layers.AsReadOnly();
            if (read.Count < 1)
                return;

            SlideLayoutLayer first = read[0] as SlideLayoutLayer;

            foreach (SlideLayoutLayer f in read)
            {
                if (f.Layout == slide)
                {
                    first = f;
                    break;
                }
            }
            if (first != null)
            {
                first.SelectDefault();
            }
        }

        IReadOnlyList<ISlideBase> ISlideCommands.GetSlides()
        {
            return GetSelectedSlides();
        }

        #endregion

        #region IClipboard Members

        bool IClipboard.CanCopy
        {
            get
            {
                // Copy and duplicate are offered whenever some frame has focus, even if it is not
                // a slide frame.
                return Layers.FocusedLayer != null;
            }
        }

        /// <summary>
        /// Copies the selection as masters or as layouts, depending on the type of the first slide;
        /// GetSelectedSlides has already dropped slides of the other type.
        /// </summary>
        void IClipboard.Copy()
        {
            var items = GetSelectedSlides();
            if (items.Count > 0)
            {
                var first = items[0];

                if (first is IMasterSlide)
                {
                    var masters = items.ConvertAll(SlideBaseToMasterSlide);

                    if (masters.Count > 0)
                    {
                        MasterSlides.Copy(masters.ToArray());
                        return;
                    }
                }
                else
                {
                    var layouts = items.ConvertAll(SlideBaseToLayout);
                   
                    if (layouts.Count > 0)
                    {
                        Layouts.Copy(layouts.ToArray());
                        return;
                    }
                }
            }

        }

        bool IClipboard.CanDuplicate
        {
            get
            {
                return Layers.FocusedLayer != null;
            }
        }

        void IClipboard.Duplicate() 
        {
            DuplicateSlide();
        }

        /// <summary>
        /// Clipboard format obtained from ClipboardEx for this control's type.
        /// </summary>
        public static readonly DataFormats.Format DataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(SlideMasterStrip), null);

        bool IClipboard.CanPaste
        {
            get
            {
                // Paste is possible when the clipboard holds masters or layouts, or when the
                // project itself can paste. Any exception while reading the clipboard yields
                // false.
                bool canPaste = false;
                try
                {
                    if (Project != null)
                    {
                        var data = ClipboardEx.GetDataObject();
                        canPaste = data != null && (data.ContainsMasterSlides() || data.ContainsLayouts() || ((IClipboard)Project).CanPaste);
                    }
                }
                catch
                {
                    canPaste = false;
                }
                return canPaste;
            }
        }

        /// <summary>
        /// Cuts the selection in one tagged undo group. It first selects and makes current a
        /// neighbouring frame that is not being cut.
        /// </summary>
        void IClipboard.Cut()
        {
            var layer = Layers.FocusedLayer as SlideLayoutLayer;

            if (layer != null)
            {
                var read = Layers.AsReadOnly();
                // The search goes forward past selected frames; at or beyond the last index it
                // restarts from the last frame and goes back. With 5 frames and 1 and 2 selected,
                // frame 3 is chosen; with 3 and 4 selected, the backward scan from 4 picks 2.
                var index = layer.Index + 1;
                while (index < read.Count && read[index].Selected)
                    index++;
                if (index >= read.Count - 1)
                {
                    index = read.Count - 1;
                }
                while (index >= 0 && read[index].Selected)
                    index--;

                var items = GetSelectedSlides();
            if (items.Count > 0)
            {
                // Plain BeginUpdate and EndUpdate are used here, not the stage-update counter, so
                // no frame is reselected afterwards.
                BeginUpdate();
                try
                {
                    if (index >= 0)
                    {
                        var selected = read[index] as SlideLayoutLayer;
                        if (selected!= null)
                        {
                            selected.SelectDefault();
                            ProjectProvider.Current.SetShapeContainer(selected.Layout,false);
                        }
                    }
                    using (var group = Project.UndoManager.BeginUndoGrouping(Resources.Cut))
                    {
                        group.AddToken(this);
                       // The owner list of every cut item is recorded for undo, once per list.
                       var owners = new List<object>();
                       foreach (var item in items)
                       {
                           var ownerList = (item as IBaseLayout).OwnerList;
                           if (!owners.Contains(ownerList))
                           {
                               owners.Add(ownerList);
                               group.Add(ownerList);
                           }
                       }

                        // The return inside the using still closes the undo group and runs
                        // EndUpdate.
                        if (items[0] is IMasterSlide)
                        {
                            var masters = items.ConvertAll(SlideBaseToMasterSlide);

                            if (masters.Count > 0)
                            {
                                MasterSlides.Cut(masters.ToArray());
                                return;
                            }
                        }
                        else
                        {
                            var layouts = items.ConvertAll(SlideBaseToLayout);

                            if (layouts.Count > 0)
                            {
                                Layouts.Cut(layouts.ToArray());
                                return;
                            }
                        }
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
        }
        }

        /// <summary>
        /// Snapshot of the slides that currently have frames, which Paste compares against
        /// afterwards.
        /// </summary>
        private IList<ISlide> SaveState()
        {
            var state = new List<ISlide>(Layers.Count);
            foreach (var layer in Layers)
            {
                var sll = layer as SlideLayoutLayer;
                if (sll != null)
                {
                    if (sll.Layout != null)
                        state.Add(sll.Layout);
                }
            }
            return state;
        }

        /// <summary>
        /// Selects exactly the frames whose slides were not in the snapshot, that is, the ones just
        /// pasted. For a snapshot [M1, L1, L2] and frames [M1, L1, L3, L2], only L3 ends up
        /// selected.
        /// </summary>
        private void SelectNew(IList<ISlide> slides)
        {

            foreach (var layer in Layers)
            {
                var sll = layer as SlideLayoutLayer;
                if (sll != null)
                {
                    if (sll.Layout != null)
                    {
                        if (slides.Contains(sll.Layout))
                        {
                            sll.Deselect(SelectionReason.Unknown);
                        }
                        else
                        {
                            sll.Select(SelectionReason.Unknown);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undo callback registered by DeleteSlide and RemoveLayoutOLD. It rebuilds every frame
        /// from the theme and restores the current layout. Because LoadTheme's end is nested inside
        /// this bracket, no last-added frame gets selected.
        /// </summary>
        private void UndoGroupOnUndo()
        {
            if (theme != null)
            {
                BeginStageUpdate();
                try
                {
                    var tmp = DefaultLayout;
                    if (theme != null)
                        LoadTheme(theme);
                    DefaultLayout = tmp;
                    Invalidate();
                }
                finally
                {
                    EndStageUpdate(false);
                }
            }
        }

        /// <summary>
        /// Conversions for ConvertAll; a slide of the other kind becomes null.
        /// </summary>
        private static ILayout SlideBaseToLayout(ISlideBase slideBase)
        {
            return slideBase as ILayout;
        }
        private static IMasterSlide SlideBaseToMasterSlide(ISlideBase slideBase)
        {
            return slideBase as IMasterSlide;
        }

        /// <summary>
        /// Raised from SelectSlide after each handled selection change, so command bindings can
        /// refresh clipboard states.
        /// </summary>
        public event EventHandler ClipboardChanged;

        protected void OnClipboardChanged(EventArgs e)
        {
            if (ClipboardChanged != null)
            {
                ClipboardChanged(this, EventArgs.Empty);
            }
        }
        private void NotifyClipboardChanged()
        {
            OnClipboardChanged(EventArgs.Empty);
        }
    
        /// <summary>
        /// Cut is offered for the focused frame under the single-selection delete rules: the slide
        /// must be unused, a layout's master needs at least two layouts, and a master needs another
        /// master of its Role in the default theme.
        /// </summary>
        bool IClipboard.CanCut
        {
            get
            {
                var layer = (Layers.FocusedLayer as SlideLayoutLayer);

                var focused = (layer != null && layer.Layout.UseCount == 0);
 
                if (focused && layer != null)
                {
                    var item2 =  layer.Layout;
                    if (item2 != null)
                    {
                        //
                        // get all images for this role and make sure we have more than one other layout
                        //
                        var isLayout = item2 as ILayout;

                        if (isLayout != null)
                        {
                            if (isLayout.MasterSlide.LayoutCount < 2)
                                focused = false;
                        }
                        else
                        {
                            var role = item2.Role;
                            int count = 0;
                            foreach (var theme in this.Project.DefaultTheme.MasterSlides)
                            {
                                if (theme.Role == role)
                                    count++;
                            }

                            if (count < 2)
                                focused = false;
                        }
                    }
                }
                return focused;
            }
        }

        bool IClipboard.Paste(PasteFormatting pasteFormatting)
        {
            // Re-entrant calls while a paste is running return true at once without doing
            // anything.
            if (isPasting)
                return true;

            isPasting = true;

            try
            {
                var data = ClipboardEx.GetDataObject();
                if (data != null)
                {
                    // Clipboard layouts come first; each one is rescaled if needed and inserted
                    // through DuplicateLayout, so it lands after the selected layout of the
                    // current master.
                    if (data.ContainsLayouts())
                    {
                        //
                        // we may have two clips, normal shapes clip and space clip
                        //
                        using (var managed = data.TryGetLayoutClipboardData())
                        {
                            if (managed != null)
                            {
                                var scale = 1f;
                                // The text is rescaled only when the source and target projects
                                // use different font scaling. The factor is the source document
                                // scale divided by the target one for this project's size; for
                                // example, scales of 2 and 1.6 give 1.25.
                                if (managed.ProjectData.UseNewFontScaling != Project.UseNewFontScaling)
                                {
                                    var orig = FontScaler.DocumentScale(Project.Size, managed.ProjectData.UseNewFontScaling);
                                    var newscale = FontScaler.DocumentScale(Project.Size, Project.UseNewFontScaling);
                                    scale = orig / newscale;
                                }
                                foreach (var layout in managed.Layouts)
                                {
                                    if (FloatingPointHelper.NotEqual(scale,1f))
                                        layout.ScaleText(scale);

                                    DuplicateLayout(layout);
                                }
                                return true;
                            }
                        }
                    }
                    //
                    // we may have two clips, normal shapes clip and space clip
                    //
                    if (data.ContainsMasterSlides())
                    {
                        //
                        // we may have two clips, normal shapes clip and space clip
                        //
                        using (var managed = data.TryGetMasterSlideClipboardData())
                        {
                            if (managed != null)
                            {
                                var scale = 1f;
                                if (managed.ProjectData.UseNewFontScaling != Project.UseNewFontScaling)
                                {
                                    var orig = FontScaler.DocumentScale(Project.Size, managed.ProjectData.UseNewFontScaling);
                                    var newscale = FontScaler.DocumentScale(Project.Size, Project.UseNewFontScaling);
                                    scale = orig / newscale;
                                }

                                // Clipboard masters are duplicated into the theme's master list,
                                // and each copy in turn becomes the strip's current layout.
                                foreach (var layout in managed.MasterSlides)
                                {
                                    if (FloatingPointHelper.NotEqual(scale,1f))
                                        layout.ScaleText(scale);

                                    SlideView.Strip.DefaultLayout = layout.Duplicate(Theme.MasterSlides);
                                }

                                return true;
                            }
                        }
                    }

                }

                // Without clipboard masters or layouts, slides are pasted into the scene. Without
                // a scene, the call returns false.
                var scene = Project.Scene;
                if (scene == null)
                    return false;

                SuspendFocus();
                try
                {
                    BeginUpdate();
                    try
                    {
                        // Insertion point: one past the highest selected Index, for example 6 for
                        // selected Indexes 2 and 5; -1 when nothing is selected.
                        var selected = -1;
                        var luSelected = GetSelectedSlides();
                        if (luSelected.Count > 0)
                        {
                            foreach (var lkS in luSelected)
                            {
                                if (lkS.Index > selected)
                                    selected = lkS.Index;
                            }
                            selected++;
                        }

                        var state = SaveState();
                        // If the scene's slide list declines the paste and slides are selected,
                        // their shape collections are recorded in a tagged undo group. The
                        // clipboard content is then pasted onto each selected slide in one batch
                        // operation.
                        if (!scene.Slides.Paste(selected, pasteFormatting))
                        {
                            if (luSelected.Count > 0)
                            {
                                using (var group = Project.UndoManager.BeginUndoGrouping(Resources.Paste))
                                {
                                    group.AddToken(this);

                                    foreach (var item in luSelected)
                                    {
                                        group.Add(item.Shapes); 
                                    }
                                
                                }
                                using (new BatchOperation("Paste",Project, true, "Paste"))
                                {
                                    foreach (var item in luSelected)
                                    {
                                        Project.PasteTo(item, PasteFormatting.Override);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A successful slide paste selects the frames that were not there
                            // before it.
                            SelectNew(state);
                        }
                    }
                    finally
                    {
                        EndUpdate();
                    }
                }
                finally
                {
                    ResumeFocus();
                }
            }
            finally
            {
                isPasting = false;
            }
            return true;
        }

        /// <summary>
        /// Guard flag for Paste, cleared in its outer finally block.
        /// </summary>
        bool isPasting;
        #endregion
    }
}
