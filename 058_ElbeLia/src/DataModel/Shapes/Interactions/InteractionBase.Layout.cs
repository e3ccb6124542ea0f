/*
 * Keeps an interaction's choice shapes laid out inside it and keeps the interaction itself on the
 * slide and sized. It also places the interaction under its title box, exposes undoable
 * interaction settings and turns child and slide events into choice events. Every move runs
 * through OnMoved, which in order clamps the interaction to the slide, enforces the minimum size,
 * fits each choice's width, stacks the choices and then sets the height. The flags resizingchoice,
 * doinglayout and addingchoice, and the movinglocation captured in OnMoving, are shared state that
 * stops nested layout passes from re-running or firing choice events. Most settings read and write
 * Model.Properties, register undo before they change anything and then call MakeDirty and
 * NotifyChange.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Timeline.Model;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Presentation;
using ElbeLia.Quiz;
using Zaldaren.Timeline.Model;
using ElbeLia.DataModel.Shapes.Buttons;
using ElbeLia.Design.Shapes.Interactions;
using ElbeLia.Design.Shapes.Simple.Buttons;
using ElbeLia.Design.Shapes.Simple.Geometry;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Layout;
using Zaldaren.Design.Quiz;
using Zaldaren.Design.Shapes.Simple.Geometry;
using Zaldaren.Geometry;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Assets.Files;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Design;
using ElbeLia.Design.Shapes.Simple.Shapes;
using ElbeLia.Design.Globalization;
using ElbeLia.Design.Workspace;
using ElbeLia.Design.Workspace.Timeline;
using ElbeLia.Design.Workspace.Timeline.UserControls;
using ElbeLia.Globalization;
using ElbeLia.Interface;
using ElbeLia.Properties.CaptureResources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Simple.Geometry;
using Zaldaren.Undo;
using Zaldaren.Windows;
using ButtonType = Zaldaren.Design.Ai.ButtonType;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape where TModel : InteractionBaseShapeModel, new()
    {
        /// <summary>
        /// Stacks the choices top to bottom in the order set by VerticalChoiceComparer, starting at
        /// the top of VirtualDisplayRectangle. Each choice is placed below the bottom of the
        /// previous one, so a choice the user positioned keeps its place but still pushes every
        /// later choice below it.
        /// </summary>
        protected virtual void LayoutChoices(IShape movedShape)
        {
            // resizingchoice stays set while each choice is adjusted, so a layout call caused by
            // changing a choice's Top returns at once. Undo and redo are skipped so that restored
            // positions are not recomputed.
            if (!resizingchoice && !UndoManager.IsUndoingOrRedoing)
            {
                // Subclasses that return true use equal-height placement instead of this stacking.
                if (UsesUniformLayout)
                {
                    DoUniformLayout();
                    return;
                }

                var interactionItems = ChoiceShapes;
                interactionItems.Sort(new VerticalChoiceComparer());

                float top = VirtualDisplayRectangle.Top;
                var first = true;
                foreach (var shape in interactionItems)
                {
                    resizingchoice = true;
                    try
                    {
                        // Both flags are saved because setting Top can mark the choice as
                        // user-placed; they are restored below so this automatic layout is not
                        // taken for a user edit.
                        bool userdefinedlocation = shape.UserDefinedLocation;
                        bool userdefinedsize = shape.UserDefinedSize;

                        // A choice is only resized to fit its text when it is not being edited,
                        // the story is not resizing and nothing is being pasted.
                        if (!shape.IsEditing && !StoryResizing)
                        {
                            if (!Pasting)
                            {
                                SizeChoiceToFitText(shape);
                            }
                        }

                        // Example: cursor 100 with top and bottom margins of 5 puts the first
                        // choice at 105. If it ends at 135, the next starts at 135 + 5 + 5 = 145,
                        // because every choice after the first also adds its bottom margin.
                        var margins = GetChoiceOuterMargins(shape);
                        top += margins.Top;

                        if (!first)
                        {
                            top += margins.Bottom;
                        }

                        if (!userdefinedlocation)
                        {
                            // Top is only written when it differs, which avoids a needless move
                            // and repaint.
                            if (shape.Top != top)
                            {
                                shape.Top = top;
                                shape.Invalidate();
                            }
                        }

                        shape.UserDefinedLocation = userdefinedlocation;
                        shape.UserDefinedSize = userdefinedsize;
                    }
                    finally
                    {
                        resizingchoice = false;
                    }

                    // The cursor follows the choice's real bottom, so its height, whether fitted
                    // or user-set, decides where the next choice goes.
                    top = shape.Bottom;
                    first = false;
                }

            }
        }

        /// <summary>
        /// Clamps the interaction's size to the slide first and then shifts it inside. Example: a
        /// slide 720 wide, X 650 and width 100 gives right 750, so X becomes 620. Because the width
        /// is clamped first, the shift can never push X below 0. The left edge is only checked when
        /// the right edge already fits.
        /// </summary>
        private void EnsureInSlide()
        {
            var newRect = Location;
            if (newRect.Width > Slide.Size.Width)
            {
                newRect.Width = Slide.Size.Width;
            }

            if (newRect.Height > Slide.Size.Height)
            {
                newRect.Height = Slide.Size.Height;
            }

            if (newRect.Right > Slide.Size.Width)
            {
                newRect.X = newRect.X - (newRect.Right - Slide.Size.Width);
            }
            else if (newRect.Left < 0)
            {
                newRect.X = 0;
            }

            if (newRect.Bottom > Slide.Size.Height)
            {
                newRect.Y = newRect.Y - (newRect.Bottom - Slide.Size.Height);
            }
            else if (newRect.Top < 0)
            {
                newRect.Y = 0;
            }

            Location = newRect;
        }

        /// <summary>
        /// Returns the stored minimumsize field and does not compute it from the content.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                return minimumsize;
            }
        }

        /// <summary>
        /// Grows the width and height up to MinimumSize without moving the top-left corner. The
        /// user-defined flags are restored so this automatic growth does not count as a user
        /// resize.
        /// </summary>
        private void EnsureMinimumSize()
        {
            bool userdefinedsize = UserDefinedSize;
            bool userdefinedlocation = UserDefinedLocation;

            var newRect = Location;
            if (newRect.Width < MinimumSize.Width)
            {
                newRect.Width = MinimumSize.Width;
            }

            if (newRect.Height < MinimumSize.Height)
            {
                newRect.Height = MinimumSize.Height;
            }

            Location = newRect;

            UserDefinedSize = userdefinedsize;
            UserDefinedLocation = userdefinedlocation;
        }

        /// <summary>
        /// Hook that receives the location captured in OnMoving. It does nothing here.
        /// </summary>
        protected virtual void AfterMoved(RectangleF oldLocation)
        {

        }

        /// <summary>
        /// Fits each choice's width to the interaction's right edge. SuspendLayout and ResumeLayout
        /// wrap each choice, with the resume in finally so it still runs if an exception is thrown.
        /// </summary>
        protected virtual void EnsureChoicesFit()
        {
            foreach (var shape in ChoiceShapes)
            {
                shape.SuspendLayout();
                try
                {
                    // The flags are saved because setting Location can mark the choice as
                    // user-defined; they are restored after the resize.
                    bool userdefinedsize = shape.UserDefinedSize;
                    bool userdefinedlocation = shape.UserDefinedLocation;

                    var margins = GetChoiceOuterMargins(shape);
                    // A choice that sticks out is narrowed to end margins.Right inside the edge.
                    // Example: Right 500, Left 490 and margin 5 give width 5. That is below 20, so
                    // the width becomes 20 and the left edge moves to 480, flush with the edge.
                    if (shape.Right > Right)
                    {
                        var width = (Right - shape.Left) - margins.Right;

                        if (width < 20)
                        {
                            width = 20;
                            var left = Right - width;
                            shape.Location = new RectangleF(left, shape.Location.Y, shape.Location.Width, shape.Location.Height);
                        }
                        shape.Location = new RectangleF(shape.Location.X, shape.Location.Y, width, shape.Location.Height);
                    }

                    // A narrower choice is widened to fill up to the margin, but only when the
                    // user has neither placed nor sized it.
                    if (shape.Right < Right)
                    {
                        if (!userdefinedlocation && !userdefinedsize)
                        {
                            var width = (Right - shape.Left) - margins.Right;
                            shape.Location = new RectangleF(shape.Location.X, shape.Location.Y, width, shape.Location.Height);
                        }
                    }

                    shape.UserDefinedLocation = userdefinedlocation;
                    shape.UserDefinedSize = userdefinedsize;
                }
                finally
                {
                    shape.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Uses the placeholder's bottom when there is one. Otherwise it is the bottom of a box of
        /// DefaultSize height centred vertically on the slide. Example: slide height 540 and
        /// default height 300 give 540 - 120 = 420.
        /// </summary>
        protected float DefaultBottom
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.Location.Bottom;
                }
                return (Slide.Size.Height - (Slide.Size.Height - this.DefaultSize.Height) / 2);
            }
        }

        /// <summary>
        /// Keeps Top and sets Height so the bottom lands either where it is now or at
        /// DefaultBottom. DefaultBottom is used only when the move was not by the user and neither
        /// user-defined flag is set. OnMoved passes true, so the bottom is kept; title placement
        /// passes false, so an automatically placed interaction snaps back to DefaultBottom.
        /// Example: Top 150 and DefaultBottom 420 give Height 270.
        /// </summary>
        protected virtual void EnsureInteractionSize(bool interactionMovedByUser)
        {
            var defaultBottom = DefaultBottom;
            var userdefinedsize = UserDefinedSize;
            var userdefinedlocation = UserDefinedLocation;

            var h = Bottom;
            if (!interactionMovedByUser && !userdefinedsize && !userdefinedlocation)
            {
                h = defaultBottom;
            }

            Height = h - Top;

            UserDefinedSize = userdefinedsize;
            UserDefinedLocation = userdefinedlocation;
        }

        /// <summary>
        /// Wraps the base layout in OnMoving and OnMoved only when the rectangle actually changes,
        /// so a layout-driven move runs the full OnMoved pipeline. An unchanged rectangle raises
        /// neither call.
        /// </summary>
        public override void PerformLayout(RectangleF layoutRectangle)
        {
            bool moved = this.Location != layoutRectangle;
            if (moved)
            {
                OnMoving(0);
            }
            base.PerformLayout(layoutRectangle);
            if (moved)
            {
                OnMoved(0);
            }
        }

        /// <summary>
        /// Defaults to false, so LayoutChoices stacks choices at their fitted heights.
        /// </summary>
        protected virtual bool UsesUniformLayout
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// doinglayout makes a nested call return at once. The choices are first given one shared
        /// size and then stacked, with each left edge aligned to Left + Margins.Left + the choice's
        /// own left margin.
        /// </summary>
        public virtual void DoUniformLayout()
        {
            if (doinglayout)
            {
                return;
            }

            doinglayout = true;
            try
            {
                if (Children != null)
                {
                    MakeItemSizesUniform();
                    float top = VirtualDisplayRectangle.Top;
                    foreach (var choice in ChoiceShapes)
                    {
                        // A choice that cannot move, or that the user placed, keeps its position,
                        // but the cursor still moves past its bottom.
                        if (choice.CanMove && !choice.UserDefinedLocation)
                        {
                            var margins = GetChoiceOuterMargins(choice);
                            var t = top + margins.Top;
                            float l = Left + Margins.Left + margins.Left;
                            choice.Location = new RectangleF(l, t, choice.Width, choice.Height);
                        }
                        // The gap after each choice uses the default bottom margin from
                        // GetChoiceOuterMargins(null), while placement uses the choice's own top
                        // margin.
                        top = choice.Bottom + GetChoiceOuterMargins(null).Bottom;
                    }
                }
                // Invalidate runs even when Children is null and nothing was placed.
                Invalidate();
            }
            finally
            {
                doinglayout = false;
            }
        }

        /// <summary>
        /// Upper limit on a choice's height in uniform sizing. Choices whose fitted text is taller
        /// are cut to this height.
        /// </summary>
        protected virtual float MaxUniformItemHeight
        {
            get
            {
                return 48;
            }
        }

        /// <summary>
        /// Lower limit on a choice's height in uniform sizing. Shorter choices are raised to this
        /// height.
        /// </summary>
        protected virtual float MinUniformItemHeight
        {
            get
            {
                return 27;
            }
        }

        /// <summary>
        /// When a subclass returns true and no vertical scrollbar is shown, MakeItemSizesUniform
        /// drops the right margin from 20 to 0.
        /// </summary>
        protected virtual bool AdjustRightMarginForVScroll
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gives every choice the same width and height. Example: Width 600, Margins.Left 10, right
        /// margin 20 and inner margins 5 + 5 give a width of 560. The height starts at 1 and grows
        /// to the tallest choice after clamping.
        /// </summary>
        protected virtual void MakeItemSizesUniform()
        {
            var buttons = ChoiceShapes;
            float rightMargin = 20; //this is the distance from the middle of the slide border to the button
            if (AdjustRightMarginForVScroll && !VScroll)
            {
                rightMargin = 0;
            }
            var innerMargins = GetChoiceOuterMargins(null);
            SizeF itemsize = new SizeF(
                Width - (Margins.Left + rightMargin + innerMargins.Left + innerMargins.Right),
                1); // allow height to grow as much as necessary

            // first pass is to determine tallest button
            foreach (ITextBoxBase draggable in buttons)
            {
                // Autofit is switched on just long enough to measure the text at the shared width,
                // then switched off so the clamped height below is kept.
                draggable.Autofit = Autofit.WidthHeight;
                draggable.Width = itemsize.Width;
                draggable.ResizeToFitText();
                draggable.Autofit = Autofit.None;
                // A choice that reaches the maximum gets autofit back in the project's default
                // mode, so its text can still adapt inside the capped box.
                if (draggable.Height >= MaxUniformItemHeight)
                {
                    draggable.Autofit = Project.UseNewAutofitDefaults ? Autofit.WidthOnly : Autofit.WidthAndHeight;
                    draggable.Height = MaxUniformItemHeight;
                }
                else if (draggable.Height < MinUniformItemHeight)
                {
                    draggable.Height = MinUniformItemHeight;
                }
                if (draggable.Height > itemsize.Height)
                {
                    itemsize.Height = draggable.Height;
                }
            }

            // 2nd pass is to make all same height
            foreach (var draggable in buttons)
            {
                // Example: fitted heights 20, 35 and 60 clamp to 27, 35 and 48, so all three
                // choices end up 48 high.
                draggable.Size = itemsize;
            }
        }

        /// <summary>
        /// The widest single-line width over all choices, plus the default inner left and right
        /// margins plus 20. With no choices it is just the margins plus 20.
        /// </summary>
        public int UniformOneLineWidth
        {
            get
            {
                int maxw = 0;
                foreach (ITextBoxBase choice in ChoiceShapes)
                {
                    int w = GetOneLineWidth(choice);
                    if (w > maxw)
                    {
                        maxw = w;
                    }
                }
                var innerMargins = GetChoiceOuterMargins(null);
                maxw += innerMargins.Left + innerMargins.Right + 20;
                return maxw;
            }
        }
         
        /// <summary>
        /// Measures the choice's text in a temporary editor, which the using block disposes, at the
        /// shape's document scale. It adds the widths of the shape's margins, worked out on its
        /// rounded integer bounds, and of its text margins.
        /// </summary>
        private int GetOneLineWidth(ITextBoxBase s)
        {
            using (var e = new TextEditor())
            {
                e.LoadRtfOrState(s.DisplayText, null, null);
                e.Control.Document.Scale = s.DocumentScaleFactor;
                var w = e.Control.GetNaturalWidth(0);
                var loc = Rectangle.Round(s.Location);
                var m = s.GetMargins(loc);
                var tm = s.GetTextMargins();
                return w + (m.Width + tm.Width);
            }
        }

        /// <summary>
        /// Default true; subclasses can turn shuffling off.
        /// </summary>
        public virtual bool SupportsShuffle
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsEmphasisAnimation
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Undo is registered before the model changes so undo brings back the old value. Setting
        /// the same value does nothing.
        /// </summary>
        public virtual bool Shuffle
        {
            get
            {
                return Model.Properties.Shuffle;
            }
            set
            {
                if (Model.Properties.Shuffle != value)
                {
                    this.RegisterUndo(Resources.Shuffle, "Shuffle");
                    Model.Properties.Shuffle = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        public int MaxChoices
        {
            get
            {
                return Model.Properties.MaxChoices;
            }
            set
            {
                Model.Properties.MaxChoices = value;
            }
        }

        /// <summary>
        /// Switching to Interaction hides the previous and next buttons and switching to Scenario
        /// shows them; any other value leaves them as they are. Those nested setters register their
        /// own undo steps.
        /// </summary>
        public InteractionPlaybackType PlaybackType
        {
            get
            {
                return Model.Properties.PlaybackType;
            }
            set
            {
                if (Model.Properties.PlaybackType != value)
                {
                    this.RegisterUndo(Resources.PlaybackType, "PlaybackType");
                    Model.Properties.PlaybackType = value;

                    if (Model.Properties.PlaybackType == InteractionPlaybackType.Interaction)
                    {
                        ShowPrevNextButtons = false;
                    }
                    else if (Model.Properties.PlaybackType == InteractionPlaybackType.Scenario)
                    {
                        ShowPrevNextButtons = true;
                    }

                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// True only when both stored button ids resolve to shapes on the slide.
        /// </summary>
        public bool ShowPrevNextButtons
        {
            get
            {
                if (Slide.GetShape(Model.Properties.PreviousButtonGuid) == null)
                {
                    return false;
                }
                if (Slide.GetShape(Model.Properties.NextButtonGuid) == null)
                {
                    return false;
                }
                return true;
            }
            // The comparison uses the computed getter, so the buttons are created or deleted only
            // when that result would change.
            set
            {
                if (ShowPrevNextButtons != value)
                {
                    this.RegisterUndo(Resources.ShowNavigationButtons, "ShowPrevNextButtons");
                    if (value)
                    {
                        CreatePreviousNextButtons(TitleBox);
                    }
                    else
                    {
                        DeletePreviousNextButtons();
                    }
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        private void CreatePreviousNextButtons(IShape titleBox)
        {

        }

        /// <summary>
        /// Both deletions form one undo step. A button that is not found is skipped.
        /// </summary>
        private void DeletePreviousNextButtons()
        {
            using (UndoManager.BeginUndoGrouping(Resources.DeleteButtons))
            {
                Slide.GetShape(Model.Properties.PreviousButtonGuid)?.Delete();
                Slide.GetShape(Model.Properties.NextButtonGuid)?.Delete();
            }
        }

        /// <summary>
        /// Same pattern as Shuffle: undo is registered first and nothing happens when the value is
        /// unchanged.
        /// </summary>
        public bool ShowStartTip
        {
            get
            {
                return Model.Properties.ShowStartTip;
            }
            set
            {
                if (Model.Properties.ShowStartTip != value)
                {
                    this.RegisterUndo(Resources.ShowStartTip, "ShowStartTip");
                    Model.Properties.ShowStartTip = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// The new text is written into the Text of the stored tip object; the object itself is not
        /// replaced.
        /// </summary>
        public string StartTipText
        {
            get
            {
                return Model.Properties.StartTipText;
            }
            set
            {
                if (Model.Properties.StartTipText != value)
                {
                    this.RegisterUndo(Resources.StartTip, "StartTipText");
                    Model.Properties.StartTipText.Text = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Only text boxes move the interaction, and never during a paste. It is always treated as
        /// a placement that is not the first one.
        /// </summary>
        protected virtual void OnTitleBoxMoved(object sender, EventArgs e)
        {
            if (sender is ITextBox tb && !Pasting)
            {
                SetLocationRelativeToTitle(tb, false);
            }
        }

        protected bool StoryResizing
        {
            get
            {
                return (Project as Story).Resizing;
            }
        }

        /// <summary>
        /// Decides whether the interaction, and any top shape above its choices, should move just
        /// below the title box. It then places the media relative to the same line. The title must
        /// start above the interaction and overlap it horizontally. After the first placement, the
        /// interaction must also not be user-placed.
        /// </summary>
        public virtual void SetLocationRelativeToTitle(ITextBox titleBox, bool initialPlacement)
        {
            if (titleBox != null)
            {
                var nextTop = Top; // Need to account for undo state after clearing title

                // Since the top shape is dependent on the list box, it's location will NOT have been updated unless through layout.
                // So we need to compare title to top shapes "Location" instead of the top shapes "Top".
                
                var topOfTopShape = nextTop;
                // TopShape is null by default, so topOfTopShape then falls back to the
                // interaction's own Top.
                var topShape = TopShape;
                if (topShape != null && !topShape.UserDefinedLocation)
                {
                    topOfTopShape = topShape.Top;
                }

                bool placeUnderTitle = false;
                if (titleBox.Top < Top &&
                    titleBox.Left <= Right &&
                    titleBox.Right >= Left)
                {
                    if (initialPlacement || (!UserDefinedLocation))
                    {
                        if (!initialPlacement && titleBox.Top > topOfTopShape)
                        {
                            // If we are moving the title down, and the top shape is higher up, 
                            // then assume the title box is overlapping the top shape. 
                            // So we still wanna move the interaction down
                            placeUnderTitle = true;
                        }
                        else if (titleBox.Bottom > topOfTopShape - 10
                                 || titleBox.Bottom > Top - 10)
                        {
                            placeUnderTitle = true;
                        }
                        else if (topOfTopShape > titleBox.Bottom + 10)
                        {
                            if (Placeholder != null && Placeholder.Location.Top <= topOfTopShape)
                            {
                                placeUnderTitle = false;
                            }
                            else
                            {
                                placeUnderTitle = true;
                            }
                        }
                    }
                }
                
                // The target line is 10 below the title and is also used for the media even when
                // the interaction does not move. Example: title bottom 80 gives 90; a top shape 40
                // high moved there puts the interaction at 130 plus TopShapeBottomMargin.
                nextTop = titleBox.Bottom + 10;
                if (placeUnderTitle)
                {
                    if (topShape != null && !topShape.UserDefinedLocation)
                    {
                        topShape.Location = new RectangleF(topShape.Left, nextTop, topShape.Width, topShape.Height);
                        topShape.PerformLayout(topShape.Location);
                        nextTop = topShape.Bottom + TopShapeBottomMargin;
                    }
                    var userdefinedsize = UserDefinedSize;
                    var userdefinedlocation = UserDefinedLocation;

                    // Note: be careful with making the height a fixed value. worked well until didn't
                    // (e.g. it would only move the title in editor coords, not model which caused really weird behavior when the title
                    // was located relative to its default location on first save and not relative to adjusted location).
                    var h = Bottom; // Note: here is where height gets preserved when title gets edited.
                    OnMoving(0); // Note: we normally try not to call this explicitly, but the Location setter needs it for centering which produced the weird behavior described above.
                    // Records a history entry before Location changes.
                    AddHistory(Resources.Move);
                    // Keeping h as the bottom means the height shrinks or grows by exactly how far
                    // the top moves.
                    Location = new RectangleF(Left, nextTop, Width, h - nextTop);
                    OnMoved(0);

                    // try to preserve the current height OR default (via the private ensure method) but DON'T
                    // make them fixed
                    UserDefinedSize = userdefinedsize;
                    UserDefinedLocation = userdefinedlocation;

                    // Force this so that immediately after pasting, we won't barfo (or really this is simply defensive programming as I ran into a case
                    // during manual testing that produced non-ideal interaction placements).
                    EnsureInteractionSize(false);
                }

                SetMediaLocationRelativeToTitle(nextTop, initialPlacement);
            }
        }

        /// <summary>
        /// Only pushes the media down, to the given top and never upward, and only when placing for
        /// the first time or when the user has not placed it. Both flags are restored afterwards.
        /// </summary>
        protected void SetMediaLocationRelativeToTitle(float top, bool initialPlacement)
        {
            var media = MediaShape;
            if (media != null)
            {
                if ((initialPlacement || !media.UserDefinedLocation) && top > media.Top)
                {
                    bool userdefinedsize = media.UserDefinedSize;
                    bool userdefinedlocation = media.UserDefinedLocation;
                    media.Location = new RectangleF(media.Left, top, media.Width, media.Height);
                    media.UserDefinedSize = userdefinedsize;
                    media.UserDefinedLocation = userdefinedlocation;
                }
            }
        }

        /// <summary>
        /// Gap between a subclass's top shape and the interaction after title placement; 0 here.
        /// </summary>
        protected virtual float TopShapeBottomMargin
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Subclasses return a shape that sits above the choices and moves with the title; null
        /// here.
        /// </summary>
        protected virtual IShape TopShape
        {
            get
            {
                return null;
            }
        }

        public void NotifyChange()
        {
            Change(false);
        }

        /// <summary>
        /// Scenario playback needs a header, so it falls back to the enum's default value through
        /// the setter, which registers undo and updates the buttons.
        /// </summary>
        public void NotifyHeaderRemoved()
        {
            if (PlaybackType == InteractionPlaybackType.Scenario)
            {
                PlaybackType = default(InteractionPlaybackType);
            }

            NotifyChange();
        }

        /// <summary>
        /// Choice sub-slides are rebuilt only when feedback is given per choice.
        /// </summary>
        public void NotifyChoiceCorrectChanged()
        {
            if (FeedbackType == InteractionFeedbackType.Choice)
            {
                CreateChoiceSubSlides();
            }
        }

        /// <summary>
        /// Scoring changes call Change with true, unlike NotifyChange, which passes false.
        /// </summary>
        protected override void OnScoringDataChanged(EventArgs e)
        {
            base.OnScoringDataChanged(e);
            this.Change(true);
        }
        
        /// <summary>
        /// Children that do not provide scoring data are filtered out. No event is raised while a
        /// choice is being added or during undo and redo.
        /// </summary>
        protected override void OnChildAdded(ShapeEventArgs e)
        {
            base.OnChildAdded(e);
            if (!addingchoice && !UndoManager.IsUndoingOrRedoing)
            {
                OnChoiceAdded(new InteractionChoiceEventArgs(e.Shapes.OfType<IScoringDataProvider>().ToArray()));
            }
        }

        protected override void OnChildRemoved(ShapeEventArgs e)
        {
            base.OnChildRemoved(e);
            if (!addingchoice && !UndoManager.IsUndoingOrRedoing)
            {
                OnChoiceRemoved(new InteractionChoiceEventArgs(e.Shapes.OfType<IScoringDataProvider>().ToArray()));
            }
        }

        /// <summary>
        /// A moved shape that belongs to a shape state is mapped back to its real shape before the
        /// ChoiceShapes check. The event is only raised when at least one moved shape is a choice.
        /// </summary>
        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            base.OnChildMoved(e);
            if (!StoryResizing && !UndoManager.IsUndoingOrRedoing)
            {
                var movedChoices = new List<IShape>();
                foreach (var m in e.Shapes)
                {
                    IShape realShape = m;
                    if (m.Slide is IShapeState slide)
                    {
                        realShape = slide.Shape;
                    }
                    if (ChoiceShapes.Contains(realShape))
                    {
                        movedChoices.Add(realShape);                        
                    }
                }

                if (!addingchoice && movedChoices.Count > 0)
                {
                    OnChoiceMoved(new InteractionChoiceEventArgs(movedChoices.OfType<IScoringDataProvider>().ToArray()));
                }
            }
        }

        /// <summary>
        /// Runs the OnMoved pipeline without a matching OnMoving, so AfterMoved gets the location
        /// from the last OnMoving.
        /// </summary>
        public void ForceChoiceLayout()
        {
            OnMoved(0);
        }

        public override void OnMoving(MoveReason moveReason)
        {
            base.OnMoving(moveReason);
            // Captured here so AfterMoved can compare it with the new location.
            movinglocation = this.Location;
        }

        /// <summary>
        /// The order matters: clamping and minimum size fix the outer box first, choices are then
        /// fitted to its right edge, then stacked, and the height is set last with true so the
        /// current bottom is kept.
        /// </summary>
        public override void OnMoved(MoveReason moveReason)
        {
            EnsureInSlide();
            EnsureMinimumSize();
            base.OnMoved(moveReason);
            AfterMoved(movinglocation);

            EnsureChoicesFit();
            LayoutChoices(null);
            EnsureInteractionSize(true);
        }

        /// <summary>
        /// Determines if choices "should" be removed (at least conceptually). 
        /// This is necessary because choices are derived from child shapes directly.
        /// </summary>
        public bool PreserveSubslidesWhenRemoved { get; set; }

        /// <summary>
        /// Nothing is cleaned up during undo or redo. Sub-slides are removed unless
        /// PreserveSubslidesWhenRemoved is set, and the children are removed in every other case.
        /// </summary>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            if (!UndoManager.IsUndoingOrRedoing)
            {
                if (!PreserveSubslidesWhenRemoved)
                {
                    RemoveChoiceSubSlides(false);
                    RemoveInteractionSubSlides();
                }
                RemoveAllChildren();
            }
        }

        private void RemoveAllChildren()
        {
            foreach (var child in Children.AsReadOnly())
            {
                Remove(child);
            }
        }

        private void Remove(IShape shape)
        {
            foreach (var child in Children.AsReadOnly())
            {
                Remove(child);
            }
            if (Shapes.Contains(shape))
            {
                Shapes.Remove(shape);
            }
        }

        /// <summary>
        /// Slide events are hooked while the interaction has an owner, and the title box is checked
        /// then. They are unhooked when the owner becomes null.
        /// </summary>
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);
            if (Owner != null)
            {
                AttachSlideEvents();
                CheckTitleBox(false);
            }
            else
            {
                DetachSlideEvents();
            }
        }

        private void AttachSlideEvents()
        {
            Slide.ShapeMoved += Slide_ShapeMoved;
            Slide.ShapeAdded += Slide_ShapeAdded;
        }

        private void DetachSlideEvents()
        {
            Slide.ShapeMoved -= Slide_ShapeMoved;
            Slide.ShapeAdded -= Slide_ShapeAdded;
        }

        /// <summary>
        /// Matches the parent interaction type stored on the shape against InteractionTypeId,
        /// ignoring case. A shape without the key never matches.
        /// </summary>
        protected virtual bool IsCompatibleChoiceType(IShape shape)
        {
            if (shape.AdditionalProperties.Contains(ParentInteractionTypeKey) &&
                shape.AdditionalProperties[ParentInteractionTypeKey]
                    .ToString()
                    .Equals(InteractionTypeId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for any shape that carries the parent-type key, whatever interaction type it names.
        /// </summary>
        private bool IsChoiceType(IShape shape)
        {
            if (IsCompatibleChoiceType(shape))
            {
                return true;
            }

            return shape.AdditionalProperties.Contains(ParentInteractionTypeKey);
        }

        /// <summary>
        /// Adopts compatible choice shapes pasted straight onto this slide, outside the
        /// interaction. Undo registration is off for the adoption; the null-conditional leaves a
        /// null disposable, which using accepts.
        /// </summary>
        private void Slide_ShapeAdded(object sender, ShapeEventArgs e)
        {
            //pasting choices on a slide but not in the interaction
            using (UndoManager?.DisableUndoRegistration())
            {
                foreach (var s in e.Shapes)
                {
                    if (s is IShape shape &&
                        shape.Slide == Slide &&
                        IsCompatibleChoiceType(shape))
                    {
                        OnCompatibleChoiceShapeAddedToSlide(shape);
                    }
                }
            }
        }

        /// <summary>
        /// A shape that is already a choice is ignored. Otherwise a non-empty feedback id is
        /// swapped for a new one, so the pasted choice does not keep the id it carried, and the
        /// shape is added as a choice.
        /// </summary>
        protected virtual void OnCompatibleChoiceShapeAddedToSlide(IShape shape)
        {
            if (!Choices.Contains(shape as IScoringDataProvider))
            {
                var data = (shape as IScoringDataProvider).GetScoringDataInstance();
                if (data.FeedbackGuid != Guid.Empty)
                {
                    data.FeedbackGuid = Guid.NewGuid();
                }
                AddChoice(shape as IScoringDataProvider);
            }
        }

        /// <summary>
        /// Ignored while the story is resizing. A text placeholder's move counts as a title move
        /// only when title text is being set, the box is being edited in place, or the move was not
        /// manual, so dragging the title by hand does not move the interaction.
        /// </summary>
        private void Slide_ShapeMoved(object sender, ShapeMoveEventArgs e)
        {
            if (!(Project as Story).Resizing)
            {
                foreach (var shape in e.Shapes)
                {
                    if (shape is ITextBox tb && tb.PlaceholderType == PlaceholderType.Text &&
                        (settingTitleText || IsEditingText(tb) || e.MoveReason != MoveReason.Manual))
                    {
                        OnTitleBoxMoved(tb, e);
                    }
                }
            }
        }

        /// <summary>
        /// True only when this box is in editing mode and the slide view's in-place editor is
        /// visible and bound to this same box.
        /// </summary>
        private bool IsEditingText(ITextBox tb)
        {
            if (tb.IsEditing && tb.HasLayer)
            {
                if (tb.Layer.StageContext is Stage s && s.SlideView is SlideView p)
                {
                    if (p.InplaceEditor is ITextEditor e && e.Control.Control.Visible && e.Shape == tb)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
