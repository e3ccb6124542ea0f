/*
 * Keeps an interaction shape and its choice children laid out, and holds the interaction's
 * playback, shuffle and start-tip settings. Child add, remove and move events from the base panel
 * are turned into choice events; these clamp choices, restack them (or size them uniformly), and
 * recompute the interaction's height. A move of the interaction itself runs OnMoving, then the
 * base move, then OnMoved, which clamps it to the slide, fits and restacks the choices, and
 * resizes. The resizingchoice and doinglayout flags stop layout from re-entering itself, and
 * movinglocation carries the pre-move rectangle from OnMoving to OnMoved. Slide events are
 * attached when an owner is set, so that moving the title box can push the interaction down.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Properties;
using System.ComponentModel.Design;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes
{
    public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape, INotifyCheckedChanged, INotifySlidePasted
    {
        /// <summary>
        /// Removes the feedback sub-slides of the removed choices in one undo group, then re-lays
        /// out. When PreserveSubslidesWhenRemoved is true, the return exits the whole method, so
        /// none of the relayout steps after the using block run either.
        /// </summary>
        protected virtual void OnChoiceRemoved(InteractionChoiceEventArgs e)
        {
            using (var batch = UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveChoice))
            {
                if (PreserveSubslidesWhenRemoved)
                {
                    return;
                }

                foreach (var c in e.Choices)
                {
                    IScoringData scoring = c.GetScoringDataInstance();

                    if (scoring != null)
                    {
                        //Remove the corresponding Feedback SubSlide
                        var guid = scoring.FeedbackGuid;
                        // An empty FeedbackGuid means the choice has no feedback sub-slide to
                        // remove.
                        if (!guid.Equals(Guid.Empty))
                        {
                            var slide = Slide as ISlide;
                            if (slide != null)
                            {
                                var ss = slide.SubSlides.GetSlide(guid);
                                if (ss != null)
                                {
                                    // The collection is registered with the undo group before it
                                    // changes, so one undo restores the removed sub-slide.
                                    batch.Add(slide.SubSlides);
                                    slide.SubSlides.Remove(ss);
                                }
                                // The same id is also looked up in the archive, so a removed
                                // choice leaves no archived feedback behind.
                                var ss2 = ArchivedFeedbackSubSlides.GetSlide(guid);
                                if (ss2 != null)
                                {
                                    batch.Add(ArchivedFeedbackSubSlides);
                                    ArchivedFeedbackSubSlides.Remove(ss2);
                                }
                            }
                        }
                    }
                }
            }

            // With false, the bottom may snap back to DefaultBottom. The remaining choices are
            // then restacked, the selection is reset and a layout pass runs at the current
            // location before listeners are told.
            EnsureInteractionSize(false);
            LayoutChoices();
            SelectOnly(ShapeSelectionReason.ChildRemoved);
            PerformLayout(Location);
            NotifyChange();

        }

        public void NotifyChoiceMoved(InteractionChoiceEventArgs e)
        {
            OnChoiceMoved(e);
        }

        /// <summary>
        /// Only entries that are shapes are handled. Each one is clamped into the interaction
        /// first, so that the restack and the height update see its final rectangle.
        /// </summary>
        protected virtual void OnChoiceMoved(InteractionChoiceEventArgs e)
        {
            foreach (var c in e.Choices)
            {
                var shape = c as IShape;
                if (shape != null)
                {
                    EnforceMovedChoiceRules(shape);
                    LayoutChoices(shape);
                    EnsureInteractionSize(false);
                }

            }
        }

        /// <summary>
        /// The reference takes its vertical extent from VirtualDisplayRectangle but its X and Width
        /// from the interaction itself. The checks run right, then left, then width, so a choice
        /// too wide to fit ends up left-aligned and cut to the interaction's width. Example: the
        /// interaction has Left 100 and Width 300; a choice at X 350 with Width 100 moves to X 300.
        /// A choice with Width 400 goes first to X 0, then to X 100, then gets Width 300. The
        /// bottom is never clamped.
        /// </summary>
        private void EnforceMovedChoiceRules(IShape movedChoice)
        {
            var location = movedChoice.Location;
            var reference = VirtualDisplayRectangle;
            reference.Width = Width;
            reference.X = Left;

            if (location.Right > Right)
            {
                location.X = reference.Right - location.Width;
            }
            if (location.Left < reference.Left)
            {
                location.X = reference.Left;
            }
            if (location.Top < reference.Top)
            {
                location.Y = reference.Top;
            }

            if (location.Width > reference.Width)
            {
                location.Width = reference.Width;
            }

            movedChoice.Location = location;
        }

        /// <summary>
        /// Only text boxes that are not labeled drop-downs are resized to their text, and only when
        /// their Autofit is Resize. Layout is suspended around the resize and is always resumed.
        /// </summary>
        protected virtual void SizeChoiceToFitText(IShape choice)
        {
            var textbox = choice as ITextBoxBase;
            if (textbox != null && !(textbox is ILabeledDropDownShape))
            {
                textbox.SuspendLayout();
                try
                {
                    if (textbox.Autofit == Autofit.Resize)
                    {
                        // UserDefinedSize is forced on just for ResizeToFitText and then set back
                        // to its saved value, so the choice keeps the flag it had.
                        var useruserdefinedsize = textbox.UserDefinedSize;
                        textbox.UserDefinedSize = true;
                        textbox.ResizeToFitText();
                        textbox.UserDefinedSize = useruserdefinedsize;
                    }

                }
                finally
                {
                    textbox.ResumeLayout();
                }
            }
            else
            {
                if (choice != null)
                {
                    // Any other kind of choice just gets a layout pass at its current rectangle.
                    choice.PerformLayout(choice.Location);
                }
                //Note: shapes are laid out after resizing of text, this ensures text is laid out correctly
            }
        }

        public void LayoutChoices()
        {
            LayoutChoices(null);
        }

        /// <summary>
        /// Stacks the choices from the top of the display rectangle. Nothing happens while a choice
        /// is being adjusted (so changes made here cannot recurse back into it) or during undo and
        /// redo. Uniform layout replaces this whole path.
        /// </summary>
        protected virtual void LayoutChoices(IShape movedShape)
        {
            if (resizingchoice) return;
            if (UndoManager.IsUndoingOrRedoing) return;
            if (UsesUniformLayout)
            {
                DoUniformLayout();
                return;
            }

            var choices = ChoiceShapes;
            choices.Sort(new VerticalChoiceComparer());
            // ypos is the running bottom edge. After each choice it becomes that choice's Bottom.
            float ypos = VirtualDisplayRectangle.Top;

            bool first = true;
            foreach (var c in choices)
            {
                resizingchoice = true;
                try
                {
                    var userdefinedlocation = c.UserDefinedLocation;
                    var userdefinedsize = c.UserDefinedSize;

                    // Choices being edited, and all choices during a story resize or a paste, keep
                    // their current size.
                    if (!c.IsEditing)
                    {
                        if (!StoryResizing && !Pasting)
                        {
                            SizeChoiceToFitText(c);
                        }

                    }

                    var margins = GetChoiceOuterMargins(c);

                    // Each choice gets its own top margin, and every choice but the first also
                    // gets its bottom margin. Example: top 50, margins 5 and 8, first choice 30
                    // high: it is placed at 55 and ends at 85; the next one is placed at 85 + 5 +
                    // 8 = 98.
                    ypos += margins.Top;
                    if (!first)
                    {
                        ypos += margins.Bottom;
                    }

                    // A user-placed choice keeps its Top. ypos still continues from its Bottom, so
                    // the choices after it stack below it.
                    if (!userdefinedlocation)
                    {
                        if (c.Top != ypos)
                        {
                            c.Top = ypos;
                            c.Invalidate();
                        }
                    }

                    // The saved flags are written back, so after layout the choice has the same
                    // user-defined state it had before.
                    c.UserDefinedLocation = userdefinedlocation;
                    c.UserDefinedSize = userdefinedsize;
                }
                finally
                {
                    resizingchoice = false;
                }
                ypos = c.Bottom;
                first = false;
            }

        }

        /// <summary>
        /// Width and height are capped to the slide size first, so the shift that follows cannot
        /// push the left or top edge below 0. Example: on a slide 720 wide, a rectangle at X 600
        /// with Width 200 has Right 800 and moves to X 520. If the right edge already fits, a
        /// negative X is set to 0. The same is done vertically.
        /// </summary>
        private void EnsureInSlide()
        {
            var location = Location;
            if (location.Width > Slide.Size.Width)
                location.Width = Slide.Size.Width;

            if (location.Height > Slide.Size.Height)
                location.Height = Slide.Size.Height;

            if (location.Right > Slide.Size.Width)
            {
                location.X -= location.Right - Slide.Size.Width;
            }
            else if (location.Left < 0)
            {
                location.X = 0;
            }

            if (location.Bottom > Slide.Size.Height)
            {
                location.Y -= location.Bottom - Slide.Size.Height;
            }
            else if (location.Top < 0)
            {
                location.Y = 0;
            }

            Location = location;
        }

        public override System.Drawing.Size MinimumSize
        {
            get
            {
                return minimumsize;
            }
        }

        /// <summary>
        /// Only grows the width or height up to MinimumSize, leaving X and Y as they are. The
        /// user-defined flags are saved and restored around the Location assignment.
        /// </summary>
        private void EnsureMinimumSize()
        {
            var size = this.UserDefinedSize;
            var userdefinedlocation = UserDefinedLocation;

            var location = Location;
            if (location.Width < MinimumSize.Width)
                location.Width = MinimumSize.Width;

            if (location.Height < MinimumSize.Height)
                location.Height = MinimumSize.Height;

            Location = location;
            this.UserDefinedSize = size;
            UserDefinedLocation = userdefinedlocation;
        }

        protected virtual void AfterMoved(System.Drawing.RectangleF oldLocation)
        {

        }

        /// <summary>
        /// Fits each choice horizontally into the interaction, with layout suspended and always
        /// resumed. A choice that overflows the right edge is cut to end at Right minus its right
        /// margin. A choice that falls short of that edge is stretched to it only if it is neither
        /// user-placed nor user-sized.
        /// </summary>
        protected virtual void EnsureChoicesFit()
        {
            foreach (var c in ChoiceShapes)
            {
                c.SuspendLayout();
                try
                {
                    var userdefinedsize = c.UserDefinedSize;
                    var userdefinedlocation = c.UserDefinedLocation;

                    var margins = GetChoiceOuterMargins(c);

                    if (c.Right > Right)
                    {
                        float width = Right - c.Left - margins.Right;
                        // Widths below 20 are raised to 20, and the choice is moved so it ends
                        // exactly at Right. Example: Right 400, Left 390, right margin 5 gives
                        // width 5, which becomes 20, placed at X 380.
                        if (width < 20)
                        {
                            width = 20;
                            
                            float x = Right - width;
                            c.Location = new System.Drawing.RectangleF(x, c.Location.Y, c.Location.Width, c.Location.Height);
                        }
                        c.Location = new System.Drawing.RectangleF(c.Location.X, c.Location.Y, width, c.Location.Height);
                    }
                    if (c.Right < Right)
                    {
                        if (!userdefinedlocation && !userdefinedsize)
                        {
                            float width = Right - c.Left - margins.Right;
                            c.Location = new System.Drawing.RectangleF(c.Location.X, c.Location.Y, width, c.Location.Height);
                        }
                    }

                    c.UserDefinedLocation = userdefinedlocation;
                    c.UserDefinedSize = userdefinedsize;
                }
                finally
                {
                    c.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Without a placeholder, this is the bottom of a DefaultSize-high box centered on the
        /// slide. Example: slide height 540 and default height 300 give 540 - 120 = 420.
        /// </summary>
        protected float DefaultBottom
        {
            get
            {
                //Y should remain the same and Height should be adjusted to keep the control vertically centered on the slide

                if (Placeholder != null)
                {
                    return Placeholder.Location.Bottom;
                }

                return Slide.Size.Height - (Slide.Size.Height - DefaultSize.Height) / 2;
            }

        }

        /// <summary>
        /// newheight holds a bottom y coordinate, not a height. It is the current Bottom unless the
        /// move was not made by the user and the interaction has neither user-defined flag; then it
        /// is DefaultBottom. Example: Top 100 and DefaultBottom 420 give Height 320. The flags are
        /// restored after Height is set.
        /// </summary>
        protected virtual void EnsureInteractionSize(bool interactionMovedByUser)
        {
            float bottom = DefaultBottom;

            var userdefinedsize = UserDefinedSize;
            var userdefinedlocation = UserDefinedLocation;
            float newheight = this.Bottom;
            if (!interactionMovedByUser)
            {
                if (!userdefinedsize && !userdefinedlocation)
                {
                    newheight = bottom;
                }
            }

            Height = newheight - Top;

            UserDefinedSize = userdefinedsize;
            UserDefinedLocation = userdefinedlocation;
        }

        /// <summary>
        /// The move notifications wrap the base layout only when the target rectangle differs from
        /// the current one. So the clamp, fit and restack chain in OnMoved runs only after a real
        /// move.
        /// </summary>
        public override void PerformLayout(System.Drawing.RectangleF layoutRectangle)
        {
            bool wasmoved = this.Location != layoutRectangle;
            if (wasmoved)
            {
                OnMoving(MoveReason.Other);
            }

            base.PerformLayout(layoutRectangle);

            if (wasmoved)
            {
                OnMoved(MoveReason.Other);
            }
        }

        /// <summary>
        /// Returns true if the InteractionBase layout strategy should manage sizing and 
        /// positioning of the child shapes automatically.
        /// </summary>
        protected virtual bool UsesUniformLayout
        {
            get
            {
                // The base class returns false, so LayoutChoices takes the stacking path unless a
                // subclass overrides this.
                return false;
            }
        }

        /// <summary>
        /// doinglayout keeps the child moves made here from starting a second pass. All items are
        /// sized first and then stacked. A choice is skipped only if it is both movable and
        /// user-placed, but ypos still advances past it. Placed choices start at the interaction's
        /// left margin plus their own left margin.
        /// </summary>
        public virtual void DoUniformLayout()
        {
            if (doinglayout)
                return;

            doinglayout = true;
            try
            {
                if (Children != null)
                {
                    MakeItemSizesUniform();
                    float ypos = VirtualDisplayRectangle.Top;
                    foreach (var child in ChoiceShapes)
                    {
                        if (!(child.CanMove && child.UserDefinedLocation))
                        {
                            var margins = GetChoiceOuterMargins(child);
                            float y = ypos + margins.Top;
                            float x = Left + Margins.Left + margins.Left;
                            child.Location = new System.Drawing.RectangleF(x, y, child.Width, child.Height);
                        }
                        // The spacing between rows uses the default bottom margin (from a null
                        // choice), not the margin of the current choice.
                        ypos = child.Bottom + GetChoiceOuterMargins(null).Bottom;
                    }
                }
                Invalidate();
            }
            finally
            {
                doinglayout = false;
            }
        }

        /// <summary>
        /// Measured item heights of 48 or more are capped here in MakeItemSizesUniform.
        /// </summary>
        protected virtual float MaxUniformItemHeight
        {
            get { return 48; }
        }

        /// <summary>
        /// Measured item heights below this are raised to it in MakeItemSizesUniform.
        /// </summary>
        protected virtual float MinUniformItemHeight
        {
            get { return 27; }
        }

        /// <summary>
        /// If true, then the scrollbar width will be factored into
        /// the RightMargin of the Uniform item layout.
        /// </summary>
        protected virtual bool AdjustRightMarginForVScroll
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This routine measures the required height for each textbox and
        /// then sets all the textboxes to the maximum required height.
        /// </summary>
        protected virtual void MakeItemSizesUniform()
        {
            var children = ChoiceShapes;

            // Space for a scrollbar is always reserved when AdjustRightMarginForVScroll is false.
            // It is dropped only when that property is true and no vertical scrollbar is shown.
            // Example: Width 400, Margins.Left 10, choice margins 5 and 5 give an item width of
            // 400 - 40 = 360.
            float vsbarspace = 20;
            if (AdjustRightMarginForVScroll && !VScroll)
            {
                vsbarspace = 0;
            }

            var margins = GetChoiceOuterMargins(null);
            var newsize = new System.Drawing.SizeF((Width - (Margins.Left + vsbarspace + margins.Left + margins.Right)), 1);
            // The explicit element type makes foreach cast each choice, so every choice must be an
            // ITextBoxBase or an InvalidCastException is thrown.
            foreach (ITextBoxBase child in children)
            {
                // Each item is measured by resizing it to its text at the common width, then
                // automatic fitting is turned off so the clamp below sticks.
                child.Autofit = Autofit.Resize;
                child.Width = newsize.Width;
                child.ResizeToFitText();
                child.Autofit = Autofit.NoAutofit;
                if (child.Height >= MaxUniformItemHeight)
                {
                    // A tall item is capped and set to shrink its overflowing text, or to no
                    // autofit, depending on the project's defaults.
                    child.Autofit = this.Project.UseNewAutofitDefaults ? Autofit.ShrinkTextOnOverflow : Autofit.None;
                    child.Height = MaxUniformItemHeight;
                }
                else if (child.Height < MinUniformItemHeight)
                {
                    child.Height = MinUniformItemHeight;
                }
                // newsize starts at height 1 and ends up as the tallest clamped height. Example:
                // measured heights 20, 35 and 60 become 27, 35 and 48, so every item gets height
                // 48.
                if (child.Height > newsize.Height)
                {
                    newsize.Height = child.Height;
                }
            }


            foreach (var child in children)
            {
                child.Size = newsize;
            }

        }

        /// <summary>
        /// Measures the textrendered area of choices when rendered at one line of text (per choice)
        /// and the longest choice line is returned (the Width).
        /// </summary>
        /// <returns>Rendered width of choices when rendered at one line of text per choice</returns>
        public int UniformOneLineWidth
        {
            // Adds the default left and right margins plus 20 to the widest one-line choice.
            // Example: one-line widths 120 and 200 with margins 5 and 5 give 230. With no choices
            // the result is just the margins plus 20.
            get
            {
                int w = 0;
                foreach (ITextBoxBase c in ChoiceShapes)
                {
                    int width = GetOneLineWidth(c);
                    if (width > w)
                    {
                        w = width;
                    }
                }
                var margins = GetChoiceOuterMargins(null);
                w += margins.Left + margins.Right + 20;

                return w;
            }
        }

        /// <summary>
        /// Loads the shape's display text into a temporary editor at the shape's document scale and
        /// reads its natural width. It then adds the shape's margins, taken from its location
        /// rounded to whole pixels, and its text margins. The editor is disposed on return.
        /// </summary>
        private int GetOneLineWidth(ITextBoxBase s)
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(s.DisplayText, null, null);
                editor.Control.Document.Scale = s.DocumentScaleFactor;

                int tw = editor.Control.GetNaturalWidth();

                var rect = System.Drawing.Rectangle.Round(s.Location);
                var margins = s.GetMargins(rect);
                IMargins textmargins = s.GetTextMargins();

                int w = tw + (margins.Width + textmargins.Width);

                return w;
            }
        }

        public virtual bool SupportsShuffle => true;
        public override bool SupportsEmphasisAnimation => false;

        /// <summary>
        /// The setter acts only on a real change: it records history before the new value is
        /// stored, then marks the shape dirty and notifies. ShowStartTip and StartTipText follow
        /// the same pattern.
        /// </summary>
        public virtual bool Shuffle
        {
            get
            {
                return shuffle;
            }
            set
            {
                if (shuffle != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.Shuffle);
                    shuffle = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Unlike the neighboring settings, this one records no undo history and sends no change
        /// notification.
        /// </summary>
        public int MaxChoices
        {
            get
            {
                return maxchoices;
            }
            set
            {
                maxchoices = value;
            }
        }

        public InteractionPlaybackType PlaybackType
        {
            get
            {
                return playbacktype;
            }
            // A real change records history first. Interactive turns the navigation buttons off,
            // Presentation asks for them through ShowPrevNextButtons, and other values leave the
            // buttons alone.
            set
            {
                if (playbacktype != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.PlaybackType);

                    playbacktype = value;
                    if (playbacktype == InteractionPlaybackType.Interactive)
                    {
                        ShowPrevNextButtons = false;
                    }
                    else if (playbacktype == InteractionPlaybackType.Presentation)
                    {
                        ShowPrevNextButtons = true;
                    }

                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Has no backing field. It reads true only when both button shapes, found by their stored
        /// ids, are on the slide.
        /// </summary>
        public bool ShowPrevNextButtons
        {
            get
            {
                if (Slide.GetShape(prevbuttonguid) == null)
                {
                    return false;
                }
                if (Slide.GetShape(nextbuttonguid) == null)
                {
                    return false;
                }
                return true;
            }
            set
            {
                // When the value changes to false, both buttons are deleted; either way the change
                // is recorded and notified.
                if (ShowPrevNextButtons != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.ShowNavigationButtons);

                    if (!value)
                    {
                        DeletePreviousNextButtons();
                    }

                    MakeDirty();
                    NotifyChange();
                }
            }
        }
        /// <summary>
        /// Both deletions share one undo group, so a single undo brings both buttons back. A button
        /// that is already gone is skipped.
        /// </summary>
        private void DeletePreviousNextButtons()
        {
            using (UndoManager.BeginUndoGrouping(CaptureResources.Resources.DeleteButtons))
            {
                var s1 = Slide.GetShape(prevbuttonguid);
                if (s1 != null)
                {
                    s1.Delete();
                }
                var s2 = Slide.GetShape(nextbuttonguid);
                if (s2 != null)
                {
                    s2.Delete();
                }
            }
        }
        public bool ShowStartTip
        {
            get
            {
                return showstarttip;
            }
            set
            {
                if (showstarttip != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.ShowStartTip);
                    showstarttip = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }
        public string StartTipText
        {
            get
            {
                return starttiptext;
            }
            set
            {
                if (starttiptext != value)
                {
                    AddHistory(Properties.CaptureResources.Resources.StartTip);
                    starttiptext = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Project must be a Story; any other project makes the as cast null, and reading Resizing
        /// then throws.
        /// </summary>
        protected bool StoryResizing
        {
            get
            {
                return (Project as Story).Resizing;
            }
        }

        /// <summary>
        /// Title moves are ignored while pasting. They are never treated as the initial placement.
        /// </summary>
        protected virtual void OnTitleBoxMoved(object sender, EventArgs e)
        {
            ITextBox tb = sender as ITextBox;
            if (tb != null && !Pasting)
            {
                SetLocationRelativeToTitle(tb, false);
            }
        }
        /// <summary>
        /// Pushes the interaction, and a top shape that is not user-placed, down below the title.
        /// top starts as the top shape's Top when there is one, otherwise as this shape's Top. Only
        /// a title that starts above the interaction and overlaps it horizontally counts, and only
        /// on initial placement or when the interaction is not user-placed.
        /// </summary>
        public virtual void SetLocationRelativeToTitle(ITextBox titleBox, bool initialPlacement)
        {
            if (titleBox == null) return;

            var top = Top;
            var topshape = TopShape;
            if (topshape != null)
            {
                if (!topshape.UserDefinedLocation)
                {
                    top = topshape.Top;
                }
            }

            var move = false;
            if (titleBox.Top < Top && titleBox.Left <= Right && titleBox.Right >= Left)
            {
                //This means the title box is overlapping us

                if (initialPlacement || !UserDefinedLocation)
                {
                    // A move is needed when the title's bottom comes within 10 of top. When the
                    // gap is more than 10, the shape also moves up, unless a placeholder begins at
                    // or above top. Example: title bottom 115 and top 120 give 115 > 110, so it
                    // moves. Title bottom 80 and top 120 give 120 > 90, so it moves if the
                    // placeholder allows.
                    if (titleBox.Bottom > top - 10 || titleBox.Bottom > Top - 10)
                    {
                        move = true;

                    }
                    else
                    {
                        if (top > titleBox.Bottom + 10)
                        {
                            if (Placeholder == null || Placeholder.Location.Top > top)
                            {
                                move = true;
                            }
                        }
                    }

                }
            }

            // The target is always 10 below the title's bottom. It is passed to the media shape
            // even when the interaction does not move.
            top = titleBox.Bottom + 10;

            if (move)
            {
                //Move the choices above us so they are in a nice area
                if (topshape != null)
                {
                    if (!topshape.UserDefinedLocation)
                    {
                        // The top shape is moved and laid out first, so the interaction can begin
                        // at its Bottom plus TopShapeBottomMargin.
                        topshape.Location = new System.Drawing.RectangleF(topshape.Left, top, topshape.Width, topshape.Height);
                        topshape.PerformLayout(topshape.Location);
                        top = topshape.Bottom + TopShapeBottomMargin;
                    }
                }

                var userdefinedsize = UserDefinedSize;
                var uderdefinedlocation = UserDefinedLocation;
                var bottom = Bottom;

                OnMoving(MoveReason.Other);

                AddHistory(Properties.CaptureResources.Resources.Move);
                // The bottom stays fixed, so the height shrinks or grows by the amount the top
                // moves. The assignment sits between OnMoving and OnMoved so that the full move
                // chain runs. EnsureInteractionSize(false) may then snap the bottom to
                // DefaultBottom.
                this.Location = new System.Drawing.RectangleF(Left, top, Width, bottom - top);
                OnMoved(MoveReason.Other);
                UserDefinedSize = userdefinedsize;
                UserDefinedLocation = uderdefinedlocation;

                EnsureInteractionSize(false);
            }

            SetMediaLocationRelativeToTitle(top, initialPlacement);
        }
        /// <summary>
        /// Only ever moves the media shape down, to top, never up. This happens on initial
        /// placement or when the media is not user-placed, and its flags are restored afterwards.
        /// </summary>
        protected void SetMediaLocationRelativeToTitle(float top, bool initialPlacement)
        {
            var media = MediaShape;
            if (media != null)
            {
                if (initialPlacement || !media.UserDefinedLocation)
                {
                    if (top > media.Top)
                    {
                        var userdefinedsize = media.UserDefinedSize;
                        var userdefinedlocation = media.UserDefinedLocation;
                        media.Location = new System.Drawing.RectangleF(media.Left, top, media.Width, media.Height);
                        media.UserDefinedSize = userdefinedsize;
                        media.UserDefinedLocation = userdefinedlocation;
                    }
                }
            }
        }

        protected virtual float TopShapeBottomMargin
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// A null top shape, as in the base class, leaves SetLocationRelativeToTitle moving only
        /// the interaction and its media.
        /// </summary>
        protected virtual IShape TopShape
        {
            get
            {
                return null;
            }
        }
        #region INotifyChange Members

        /// <summary>
        /// Passes false; OnScoringDataChanged passes true for the same call.
        /// </summary>
        public void NotifyChange()
        {
            Change(false);
        }

        #endregion
        public void NotifyHeaderRemoved()
        {
            // The PlaybackType setter records its own history and notification before the extra
            // NotifyChange below.
            if (PlaybackType == InteractionPlaybackType.Presentation)
            {
                PlaybackType = InteractionPlaybackType.Linear; //SingleScreen is not allowed without headers
            }
            NotifyChange();
        }
        public void NotifyChoiceCorrectChanged()
        {
            // Choice sub-slides are rebuilt only when feedback is given per choice.
            if (FeedbackType == InteractionFeedbackType.ByChoice)
            {
                CreateChoiceSubSlides();
            }

        }

        protected override void OnScoringDataChanged(EventArgs e)
        {
            base.OnScoringDataChanged(e);
            Change(true);
        }

        protected override void OnChildAdded(ShapeEventArgs e)
        {
            base.OnChildAdded(e);

            // Only added children that provide scoring data are passed on as choices, so the
            // choice list may be empty. Nothing is passed on while a choice is being added or
            // during undo and redo.
            if ((!addingchoice)
                && !UndoManager.IsUndoingOrRedoing)
            {
                OnChoiceAdded(new InteractionChoiceEventArgs(e.Shapes.OfType<IScoringDataProvider>().ToArray()));
            }
        }

        protected override void OnChildRemoved(ShapeEventArgs e)
        {
            base.OnChildRemoved(e);

            // Same filter as OnChildAdded; this is what triggers feedback sub-slide removal in
            // OnChoiceRemoved.
            if ((!addingchoice)
                && !UndoManager.IsUndoingOrRedoing)
            {
                OnChoiceRemoved(new InteractionChoiceEventArgs(e.Shapes.OfType<IScoringDataProvider>().ToArray()));
            }
        }

        /// <summary>
        /// Skipped during a story resize and during undo and redo. When a moved shape's Slide is a
        /// shape state, the shape that owns the state is used instead. Only shapes found in
        /// ChoiceShapes are passed on.
        /// </summary>
        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            base.OnChildMoved(e);
            if (!StoryResizing)
            {
                if (!UndoManager.IsUndoingOrRedoing)
                {
                    List<IShape> movedChoices = new List<IShape>();
                    foreach (var ss in e.Shapes)
                    {
                        IShape shp = ss;
                        if (shp.Slide is IShapeState) shp = (shp.Slide as IShapeState).Shape;
                        if (ChoiceShapes.Contains(shp))
                            movedChoices.Add(shp);
                    }
                    if ((!addingchoice) && movedChoices.Count > 0)
                    {
                        OnChoiceMoved(new InteractionChoiceEventArgs(movedChoices.OfType<IScoringDataProvider>().ToArray()));
                    }
                }
            }
        }

        /// <summary>
        /// This is used by the HoriztonalExpanding choice in
        /// CaptureFillInBlankBase to force a re-layout while allowing
        /// the choice (the "moved" choice") to drive the layout.
        /// </summary>
        public void ForceChoiceLayout()
        {
            // OnMoving is not called here, so AfterMoved gets whatever rectangle was last stored
            // in movinglocation.
            OnMoved(MoveReason.Other);
        }

        public override void OnMoving(MoveReason moveReason)
        {
            base.OnMoving(moveReason);
            // Stores the pre-move rectangle, which OnMoved hands to AfterMoved.
            movinglocation = this.Location;
        }

        public override void OnMoved(MoveReason moveReason)
        {
            // The slide clamp and the minimum size are applied before the base move handling, so
            // it sees the final rectangle. After it, the choices are fitted and restacked, and
            // then the height is recomputed with true, which keeps the current bottom.
            EnsureInSlide();
            EnsureMinimumSize();

            base.OnMoved(moveReason);

            AfterMoved(movinglocation);
            EnsureChoicesFit();
            LayoutChoices();
            EnsureInteractionSize(true);
        }

        /// <summary>
        /// When true, OnChoiceRemoved also returns before removing feedback sub-slides and before
        /// any relayout.
        /// </summary>
        public bool PreserveSubslidesWhenRemoved { get; set; }

        /// <summary>
        /// PreserveSubslidesWhenRemoved must be set to TRUE prior to calling Delete to not delete the children
        /// </summary>
        protected override void OnRemoved(EventArgs e)
        {
            // Outside undo and redo, the sub-slides and the archive are removed unless
            // PreserveSubslidesWhenRemoved is set. The children are removed in both cases.
            base.OnRemoved(e);
            if (!UndoManager.IsUndoingOrRedoing)
            {
                if (!PreserveSubslidesWhenRemoved)
                {
                    RemoveChoiceSubSlides(false);
                    RemoveInteractionSubSlides();
                    ArchivedFeedbackSubSlides.Clear();
                }

                RemoveAllChildren();
            }
        }

        private void RemoveAllChildren()
        {
            foreach (var shp in Children.AsReadOnly())
            {
                Remove(shp);
            }
        }
        /// <summary>
        /// Recurses depth-first, so grandchildren are removed before their parent. A shape is
        /// removed only if Shapes contains it.
        /// </summary>
        private void Remove(IShape shape)
        {
            foreach (var shp in shape.Children.AsReadOnly())
            {
                Remove(shp);
            }

            if (Shapes.Contains(shape))
            {
                Shapes.Remove(shape);
            }
        }
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);
            // With a new owner, the archive is bound to the slide, slide events are attached and
            // the title box is checked. When the shape is not on a slide, none of this is done.
            // When the owner becomes null, the events are detached.
            if (Owner != null)
            {
                if (Slide == null) return;
                ArchivedFeedbackSubSlides.Slide = this.Slide as ISlide;
                AttachSlideEvents();
                CheckTitleBox(false);
            }
            else
            {
                DetachSlideEvents();
            }
        }

        /// <summary>
        /// A copy is bound to its own slide's archive and slide events, as if it had just been
        /// placed on that slide.
        /// </summary>
        public override void UpdateAfterCopy()
        {
            base.UpdateAfterCopy();
            ArchivedFeedbackSubSlides.Slide = this.Slide as ISlide;
            ArchivedFeedbackSubSlides.UpdateAfterCopy();

            AttachSlideEvents();
            CheckTitleBox(false);
            NotifyChange();
        }

        private void AttachSlideEvents()
        {
            // Each call adds one more handler; DetachSlideEvents removes one of each.
            Slide.ShapeMoved += Slide_ShapeMoved;
            Slide.ShapeAdded += Slide_ShapeAdded;
        }
        private void DetachSlideEvents()
        {
            Slide.ShapeMoved -= Slide_ShapeMoved;
            Slide.ShapeAdded -= Slide_ShapeAdded;
        }

        /// <summary>
        /// Matches when the shape's ParentInteractionTypeKey value, as a string, equals
        /// InteractionTypeId, ignoring case.
        /// </summary>
        protected virtual bool IsCompatibleChoiceType(IShape shape)
        {
            if (shape.AdditionalProperties.Contains(ParentInteractionTypeKey) &&
                shape.AdditionalProperties[ParentInteractionTypeKey].ToString().Equals(InteractionTypeId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private bool IsChoiceType(IShape shape)
        {
            if (IsCompatibleChoiceType(shape))
            {
                return true;
            }

            // Any shape that has the key at all counts, whatever interaction type the key names.
            return shape.AdditionalProperties.Contains(ParentInteractionTypeKey);
        }

        private void Slide_ShapeAdded(object sender, ShapeEventArgs e)
        {
            // Adopting shapes records no undo entries. The ?. lets a missing UndoManager yield
            // null, which using accepts. Only compatible shapes on this same slide are adopted.
            using (UndoManager?.DisableUndoRegistration())
            {
                foreach (var shape in e.Shapes)
                {
                    if (shape != null && shape.Slide == Slide && IsCompatibleChoiceType(shape))
                    {
                        OnCompatibleChoiceShapeAddedToSlide(shape);
                    }
                }
            }
        }

        protected virtual void OnCompatibleChoiceShapeAddedToSlide(IShape shape)
        {
            // A shape that is already a choice is skipped. Any other shape is cast directly, so it
            // must implement IScoringDataProvider.
            if (!Choices.Contains(shape as IScoringDataProvider))
            {
                //Not found, we need to add its data to this interaction
                var scoringdata = ((IScoringDataProvider)shape).GetScoringDataInstance();
                // A non-empty feedback id is replaced with a fresh one, so the adopted choice no
                // longer shares the id it arrived with. An empty id stays empty.
                if (!(scoringdata.FeedbackGuid == Guid.Empty))
                {
                    //We need a new guid for this feedback
                    scoringdata.FeedbackGuid = Guid.NewGuid();
                }

                AddChoice(shape as IScoringDataProvider);
            }
        }

        private void Slide_ShapeMoved(object sender, ShapeMoveEventArgs e)
        {
            // Only title placeholder text boxes matter here. They are acted on while title text is
            // being set, while the box is edited in place, or when the move reason is anything but
            // Other.
            if (!( (Project as Story).Resizing))
            {
                foreach (var shape in e.Shapes)
                {
                    var tb = shape as ITextBox;
                    if (tb != null && shape.PlaceholderType == PlaceholderType.Title)
                    {
                        if (settingTitleText || IsEditingText(tb) || e.MoveReason != MoveReason.Other)
                        {
                            OnTitleBoxMoved(tb, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the slide view's visible in-place editor is editing this exact text box.
        /// It is found through the box's layer, that layer's stage and the stage's main form; a
        /// missing stage or editor gives false.
        /// </summary>
        private bool IsEditingText(ITextBox tb)
        {
            if (tb.IsEditing && tb.HasLayer)
            {
                var stage = ((Zaldaren.Drawing.Imaging.Layer)tb.Layer).StageContext as Stage;
                if (stage != null)
                {
                    var editor = (stage.FindForm() as Zaldaren.Design.UI.MainForm)?.SlideView?.InplaceEditor;
                    if (editor != null && editor.Control.Control.Visible)
                    {
                        if (editor.Shape == tb)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
