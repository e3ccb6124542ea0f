/*
 * Exposes the designer-editable scoring and navigation settings of an interaction shape and
 * manages the choice shapes it holds. Most setters compare the incoming value with
 * Model.Properties, register an undo entry, write the model, then call MakeDirty and NotifyChange;
 * ScoreType and Attempts instead write through an undo delegate that also rebuilds feedback
 * sub-slides. Choices are read fresh from ChoiceContainer's children on every access, and
 * ChoiceShapes sorts them vertically for layout. Adding a choice runs inside an undo group with
 * stage painting suspended: the choice is initialised, placed below the lowest existing choice,
 * formatted, and the interaction is resized. Removal detaches the shape, and OnChoiceRemoved
 * deletes each removed choice's feedback sub-slide before relaying out the interaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.DataModel.Convertors;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Commands;
using Zaldaren.Design.Shapes.Commands.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Design;
using ElbeLia.Drawing.Imaging;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren.Design.Shapes.Multi.Common.Simple;
using Zaldaren.Design.Scoring;
using System.ComponentModel;
using Zaldaren.Design.DataModel.Commands;
using Zaldaren.Model.Commands;
using Zaldaren.Design.Commands.Properties;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.Properties;
using Zaldaren.Undo;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape where TModel : InteractionBaseShapeModel, new()
    {
        /// <summary> 
        /// Gets or sets a keyboard shortcuts for choice.
        /// </summary> 
        [DecimalProperty(0, 9, 1, 0, 1), PropertyOrder(55), DesignResources("Common_LibraryCategory", "ShortcutKeys_LibraryProperty_HelpText", false)]
        [TypeConverter(typeof(KeysConverter))]
        [ResourcesType(typeof(CaptureResources)), DesignDisplayName("ShortcutKeys_LibraryProperty")]
        public Keys ShortcutKeys
        {
            get { return Model.Properties.ShortcutKeys; }
            set
            {
                if (Model.Properties.ShortcutKeys != value)
                {
                    // The undo entry is registered while the model still holds the previous value,
                    // and is recorded under the property name "ShortcutKeys".
                    this.RegisterUndo(CaptureResources.Resources.ShortcutKeys, "ShortcutKeys");

                    Model.Properties.ShortcutKeys = value;

                    this.NotifyChange();
                }
            }
        }
        /// <summary>
        /// Gets the score types that are supported
        /// </summary>
        public virtual InteractionScoreType SupportedScoreTypes { get { return InteractionScoreType.None | InteractionScoreType.Points | InteractionScoreType.Percentage; } }

        /// <summary>
        /// A plain auto-property held only on this shape instance, not in Model.Properties like the
        /// surrounding settings.
        /// </summary>
        public bool EnableRevisitNavigation { get; set; }

        /// <summary> 
        /// Indicates whether a non-weighted survey (None), a scored survey (Points) or a graded quiz (Percent).
        /// </summary>
        [EnumProperty(40), DesignDisplayName("Score_Type_LibraryProperty"), DesignResources("Common_LibraryCategory", "Score_Type_LibraryProperty_HelpText", false)]
        [ResourcesType(typeof(CaptureResources)), TypeConverter(typeof(EnumExTypeConverter))]
        public InteractionScoreType ScoreType
        {
            get { return Model.Properties.ScoreType; }
            set
            {
                if (Model.Properties.ScoreType != value)
                {
                    // The model is written only inside this delegate, which applies whatever value
                    // it is handed; the getter lambda reports the current value, and the last
                    // argument is the undo label.
                    this.RegisterUndo<InteractionScoreType>(delegate (InteractionScoreType oldValue)
                    {
                        // Read before the write: true when the change crosses to or from None. For
                        // example None to Points or Percentage to None rebuilds the feedback
                        // sub-slides, while Points to Percentage leaves them in place.
                        var updatefeedback = Model.Properties.ScoreType == InteractionScoreType.None || oldValue == InteractionScoreType.None;
                        Model.Properties.ScoreType = oldValue;

                        if (updatefeedback)
                        {
                            // Sub-slides are removed first and ShowDefaultFeedback is cleared
                            // before UpdateSubSlides runs, so the rebuilt set starts from the
                            // reset flag.
                            RemoveInteractionSubSlides();

                            // Reset Show Default Feedback value
                            Model.Properties.ShowDefaultFeedback = false;

                            UpdateSubSlides();
                        }

                        // Runs on every score type change, after the model already holds the new
                        // value, so the Points check inside sees the type just applied.
                        UpdateScoreAfterScoreTypeChange();

                        MakeDirty();
                        NotifyChange();

                    }, () => Model.Properties.ScoreType.Value, value, CaptureResources.Resources.ChangeScoreType);
                }

            }
        }

        /// <summary>
        /// Acts only when ScoreType is Points and the interaction is not a survey; any other
        /// combination leaves choice points unchanged. Each choice that counts as correct but holds
        /// 0 points is given 10. A choice with 5 points keeps 5.
        /// </summary>
        private void UpdateScoreAfterScoreTypeChange()
        {
            if (this.ScoreType == InteractionScoreType.Points && !this.IsSurvey)
            {
                foreach (var scoreprovider in this.Choices)
                {
                    // Button-style choices count as correct when Checked; every other choice needs
                    // scoring data whose Correct flag is set.
                    var buttonscoreprovider = scoreprovider as ICheckedButton;

                    if (buttonscoreprovider != null)
                    {
                        if (buttonscoreprovider.Checked && scoreprovider.GetScoringDataInstance().Points == 0)
                        {
                            scoreprovider.GetScoringDataInstance().Points = 10;
                        }
                    }
                    else if (scoreprovider.HasScoringData && scoreprovider.GetScoringDataInstance().Correct && scoreprovider.GetScoringDataInstance().Points == 0)
                    {
                        scoreprovider.GetScoringDataInstance().Points = 10;
                    }
                }
            }
        }

        /// <summary> 
        /// Gets or sets the points for an entirely correct interaction.
        /// </summary> 
        [Int32Property(MinimumValue = int.MinValue, MaximumValue = int.MaxValue, DecimalPlaces = 0, IncrementValueBySingleClick = 1), PropertyOrder(50), DesignResources("Common_LibraryCategory", "Correct_LibraryProperty_HelpText", false)]
        [ResourcesType(typeof(CaptureResources)), DesignDisplayName("Correct_LibraryProperty")]
        public int CorrectPoints
        {
            get
            {
                // A survey always reports 0 and ignores writes, so a stored value such as 20 stays
                // in the model and is returned again once IsSurvey is false.
                return IsSurvey ? 0 : Model.Properties.CorrectPoints;
            }
            set
            {
                if (IsSurvey)
                {
                    return;
                }

                if (Model.Properties.CorrectPoints != value)
                {
                    // Registered before the write so the undo entry holds the previous point
                    // value.
                    this.RegisterUndo(CaptureResources.Resources.Points, "CorrectPoints");

                    Model.Properties.CorrectPoints = value;

                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary> 
        /// Gets or sets the points for an entirely incorrect interaction.
        /// </summary> 
        [Int32Property(MinimumValue = int.MinValue, MaximumValue = int.MaxValue, DecimalPlaces = 0, IncrementValueBySingleClick = 1), PropertyOrder(51), DesignResources("Common_LibraryCategory", "Incorrect_LibraryProperty_HelpText", false)]
        [ResourcesType(typeof(CaptureResources)), DesignDisplayName("Incorrect_LibraryProperty")]
        public int IncorrectPoints
        {
            get
            {
                return Model.Properties.IncorrectPoints;
            }
            set
            {
                // Unlike CorrectPoints, this value is neither hidden nor blocked for surveys.
                if (Model.Properties.IncorrectPoints != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.Points, "IncorrectPoints");

                    Model.Properties.IncorrectPoints = value;

                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Specifies the number of times that a user may attempt to answer this interaction.
        /// </summary>
        [EnumProperty(20), DesignResources("Common_LibraryCategory", "Attempts_LibraryProperty_HelpText", false),
        DesignDisplayName("Attempts_LibraryProperty"), TypeConverter(typeof(EnumExTypeConverter))]
        [ResourcesType(typeof(CaptureResources))]
        public InteractionAttempts Attempts
        {
            get
            {
                return Model.Properties.Attempts;
            }
            set
            {
                if (Model.Properties.Attempts != value)
                {
                    // As with ScoreType, the model is written only inside this delegate. It reads
                    // the current attempts before writing so it can compare the old and new
                    // values.
                    this.RegisterUndo<InteractionAttempts>(delegate(InteractionAttempts oldValue)
                                                                     {
                                                                         InteractionAttempts currentvalue = this.Attempts;

                                                                         Model.Properties.Attempts = oldValue;

                                                                         // Moving away from One creates the interaction
                                                                         // sub-slides. Moving to One removes the try-again
                                                                         // sub-slide if one exists. For example One to Two
                                                                         // creates them, Two to One removes the try-again
                                                                         // slide, and Two to Three takes neither branch; the
                                                                         // choice sub-slides are refreshed in every case.
                                                                         if (currentvalue == InteractionAttempts.One)
                                                                         {
                                                                             CreateInteractionSubSlides();
                                                                         }
                                                                         else if (oldValue == InteractionAttempts.One && TryAgainFeedbackSubslide != null)
                                                                         {
                                                                             RemoveSubSlide(TryAgainFeedbackSubslide, true);
                                                                         }
                                                                         UpdateChoiceSubSlides();

                                                                         MakeDirty();
                                                                         NotifyChange();

                                                                     }, () => Model.Properties.Attempts.Value, value, CaptureResources.Resources.Attempts);
                }
            }
        }

        /// <summary>
        /// Returns the enum's underlying integer, so the number depends on how InteractionAttempts
        /// assigns values to its members.
        /// </summary>
        public int AttemptsCount { get { return (int)this.Attempts; } }

        /// <summary>
        /// Specifies whether the user can skip the interaction.
        /// </summary>
        [BoolProperty(15), DesignResources("Common_LibraryCategory", "Skip_LibraryProperty_HelpText", false),
        DesignDisplayName("Skip_LibraryProperty")]
        [ResourcesType(typeof(CaptureResources))]
        public bool UserMaySkip
        {
            get
            {
                return Model.Properties.UserMaySkip;
            }
            set
            {
                if (Model.Properties.UserMaySkip != value)
                {
                    // Same pattern as the other setters: undo is recorded with the old value, then
                    // the model is written, marked dirty and change is notified.
                    this.RegisterUndo(CaptureResources.Resources.UserMaySkip, "UserMaySkip");

                    Model.Properties.UserMaySkip = value;

                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// A flags combination; it is virtual so a derived interaction can report a different set
        /// of branch modes.
        /// </summary>
        public virtual InteractionBranchType SupportedBranchTypes { get { return InteractionBranchType.AnyCorrect | InteractionBranchType.AllCorrect | InteractionBranchType.AnyWrong; } }

        /// <summary>
        /// Gets or sets the branch mode.
        /// </summary>
        [EnumProperty(30), DesignDisplayName("BranchType_LibraryProperty"), DesignResources("Common_LibraryCategory", "BranchType_LibraryProperty_HelpText", false)]
        [ResourcesType(typeof(CaptureResources)), TypeConverter(typeof(EnumExTypeConverter))]
        public InteractionBranchType BranchType
        {
            get
            {
                return Model.Properties.BranchType;
            }
            set
            {
                if (Model.Properties.BranchType != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.BranchType, "BranchType");

                    Model.Properties.BranchType = value;

                    MakeDirty();
                    NotifyChange();

                    // Children are invalidated in addition to the change notification, so they
                    // redraw after the branch mode changes.
                    this.InvalidateChildren();
                }
            }
        }

        [Browsable(false)]
        public override HorizontalAlign DefaultHorizontalAlign
        {
            get
            {
                return HorizontalAlign.Left;
            }
        }

        /// <summary>
        /// By default a new choice's text starts from the interaction's own Text.
        /// </summary>
        public virtual string ChoiceDefaultRtf { get { return this.Text; } }

        /// <summary>
        /// Builds the starting text for a feedback slide. It looks up the theme's default feedback
        /// layout for the given type and the root slide's default feedback master. If that layout
        /// has a Content placeholder, the result is an empty document carrying the placeholder's
        /// scale and default font size. Otherwise it falls back to the Text of the storyline
        /// slide's interaction. It returns an empty string when the slide is null or neither source
        /// exists.
        /// </summary>
        public static string GetFeedbackDefaultRtf(FeedbackSlideType feedbacktype, ISlideBase slide)
        {
            if (slide != null)
            {
                var layout = slide.Theme.GetDefaultFeedbackLayout(feedbacktype, slide.RootSlide.DefaultFeedbackMaster);

                if (layout != null)
                {
                    var defaultcontent = layout.GetPlaceholder(PlaceholderType.Content);

                    if (defaultcontent != null)
                    {
                        {
                            var sourcertf = defaultcontent.Text;

                            using (var editor = new TextEditor())
                            {
                                editor.LoadRtfOrState(sourcertf);

                                // The scale is applied before the text is cleared, and the size is
                                // set afterwards on the empty selection. The returned state
                                // therefore keeps the placeholder's scale and font size with no
                                // text.
                                editor.Control.Document.Scale = defaultcontent.DocumentScaleFactor;
                                editor.Control.SelectAll();
                                editor.Control.Document.Selection.Text = string.Empty;
                                editor.Control.Document.Selection.Font.Size = defaultcontent.GetDefaultFontSize();

                                return editor.Control.Document.State;
                            }
                        }
                    }
                }

                // Fallback reached only when there is no layout, no Content placeholder, or the
                // slide is not a storyline slide.
                var storylineslide = slide as IStorylineSlideBase;
                if (storylineslide != null)
                {
                    var interaction = storylineslide.GetInteraction();

                    if (interaction != null)
                    {
                        return interaction.Text;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Choice shapes are never removed through this check; every other shape is decided by the
        /// base class.
        /// </summary>
        protected override bool ShouldRemoveShape(IShape shape)
        {
            if (ChoiceShapes.Contains(shape))
            {
                return false;
            }

            return base.ShouldRemoveShape(shape);
        }

        /// <summary>
        /// Gets whether the add button should be shown.
        /// </summary>
        public virtual bool ShowAddButton
        {
            get
            {
                // Compares the live choice count with MaxChoices. With MaxChoices 5, four choices
                // show the button and five hide it.
                return this.Choices.Count < this.MaxChoices;
            }
        }

        /// <summary>
        /// Gets the point where the add button should reside.
        /// </summary>
        public virtual PointF AddButtonPoint
        {
            get
            {
                // With a vertical scrollbar, the button sits 10 below the interaction's bottom
                // edge. Otherwise it sits 30 in from the left edge and 10 below the lowest choice,
                // or 10 below Top when there are no choices.
                if (VScroll)
                {
                    return this.BottomOfInteractionAddButtonPoint;
                }
                return new PointF(this.Left + 30, GetBottomOfChoices(null) + 10);
            }
        }

        protected PointF BottomOfInteractionAddButtonPoint
        {
            get
            {
                return new PointF(this.Left, this.Bottom + 10);
            }
        }

        /// <summary>
        /// Returns Top when there are no other choices. Otherwise it returns the lowest choice's
        /// Bottom plus the bottom outer margin; for example, choices ending at 120 and 180 with a
        /// bottom margin of 5 give 185.
        /// </summary>
        protected virtual float GetBottomOfChoices(IShape excludeMe)
        {
            float bottom = this.Top;
            var shape = GetBottomChoice(excludeMe);
            if (shape != null)
            {
                bottom = shape.Bottom + GetChoiceOuterMargins().Bottom;
            }
            return bottom;
        }

        /// <summary>
        /// A linear scan over the vertically sorted ChoiceShapes that skips excludeMe, so a choice
        /// being positioned is not measured against itself. On equal bottoms the first shape in
        /// sorted order is kept.
        /// </summary>
        private IShape GetBottomChoice(IShape excludeMe)
        {
            IShape bottomChoice = null;

            foreach (var choice in this.ChoiceShapes)
            {
                if (choice != excludeMe)
                {
                    if (bottomChoice == null) { bottomChoice = choice; }
                    if (choice.Bottom > bottomChoice.Bottom)
                    {
                        bottomChoice = choice;
                    }
                }
            }

            return bottomChoice;
        }

        [Browsable(false)]
        public virtual List<IShape> ChoiceShapes
        {
            get
            {
                // A new list is built on each access, so changing it does not affect the
                // interaction; choices that are not shapes are left out.
                var result = new List<IShape>();

                foreach (var choice in this.Choices)
                {
                    var shape = choice as IShape;

                    if (shape != null)
                    {
                        result.Add(shape);
                    }
                }

                result.Sort(new VerticalChoiceComparer());

                return result;
            }
        }

        /// <summary>
        /// Returns the choice shapes whose scoring data Correct flag equals getcorrect, in Choices
        /// order and unsorted. Choices whose scoring data is null are left out of both the correct
        /// and the incorrect lists.
        /// </summary>
        public List<IShape> GetChoiceShapes(bool getcorrect)
        {
            var result = new List<IShape>();

            foreach (var choice in this.Choices)
            {
                var shape = choice as IShape;

                if (shape != null)
                {
                    var scoringdata = choice.GetScoringDataInstance();
                    if (scoringdata != null && scoringdata.Correct == getcorrect)
                    {
                        result.Add(shape);
                    }
                }
            }
            return result;
        }

        [Browsable(false)]
        public virtual IList<IScoringDataProvider> Choices
        {
            get
            {
                // Reads ChoiceContainer's children in their stored order and returns an empty list
                // when there is no container.
                var result = new List<IScoringDataProvider>();

                if (this.ChoiceContainer != null)
                {
                    foreach (var shape in this.ChoiceContainer.Children.AsReadOnly())
                    {
                        if (IsCompatibleChoiceType(shape))
                        {
                            // The cast throws InvalidCastException if IsCompatibleChoiceType
                            // accepts a shape that does not implement IScoringDataProvider.
                            result.Add((IScoringDataProvider)shape);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Fires when when Choice(s) Properties> is clicked.
        /// </summary>
        /// <remarks>
        /// Inheritors should override this method and display the Choices dialog.
        /// </remarks>
        public virtual void ChoicePropertiesClicked(IShape choice)
        {
        }


        /// <summary>
        /// Begin importing choices, called before choices are added.
        /// </summary>
        public void BeginImporting()
        {
            // A counter rather than a flag, so nested import blocks are supported; each
            // BeginImporting must be paired with one EndImporting. Two begins and one end still
            // leave Importing true.
            importingCount++;
        }

        /// <summary>
        /// End importing choices, called after choices are added.
        /// </summary>
        public void EndImporting()
        {
            importingCount--;
        }

        /// <summary>
        /// Indicates if this interaction is importing choices.
        /// </summary>
        protected bool Importing
        {
            get
            {
                return importingCount > 0;
            }
        }

        /// <summary>
        /// Indicates if this interaction is pasting choices.
        /// </summary>
        protected bool Pasting
        {
            get
            {
                // Each link in the slide-to-scene chain is checked, so any missing link yields
                // false instead of throwing.
                return this.Slide != null && this.Slide.Slides != null && this.Slide.Slides.Scene != null && this.Slide.Slides.Scene.SlidePasting;
            }
        }


        /// <summary>
        /// Begin adding choice, called before choice is added.
        /// </summary>
        protected void BeginAddingChoice()
        {
            // A plain boolean, not a counter. Painting is suspended through Invoke on the stage's
            // UI thread, and this is skipped when there is no stage or its handle has not been
            // created yet.
            addingchoice = true;

            var stage = BaseCommand.Stage;

            if (stage != null && stage.IsHandleCreated)
            {
                stage.Invoke(new StageHandler(stage.SuspendPaint));
            }
        }

        /// <summary>
        /// End adding choice, called after choice is added.
        /// </summary>
        protected void EndAddingChoice()
        {
            // Clears the flag and resumes stage painting under the same stage conditions as
            // BeginAddingChoice.
            addingchoice = false;

            var stage = BaseCommand.Stage;

            if (stage != null && stage.IsHandleCreated)
            {
                stage.Invoke(new StageHandler(stage.ResumePaint));
            }
        }

        /// <summary>
        /// Defaults to the interaction itself. Overriding it changes both where Choices looks for
        /// choices and where InitScoringDataProvider parents new ones.
        /// </summary>
        protected virtual IShape ChoiceContainer { get { return this; } }

        /// <summary>
        /// Adds a new choice.
        /// </summary>
        public virtual IScoringDataProvider AddChoice()
        {
            // This outer group wraps the group opened by AddChoice(null), so the user sees a
            // single Add Choice undo step that also covers turning ShowFeedback off on the new
            // choice.
            using (this.UndoManager.BeginUndoGrouping(CaptureResources.Resources.AddChoice))
            {
                IScoringDataProvider result = AddChoice(null);

                result.GetScoringDataInstance().ShowFeedback = false;

                return result;
            }
        }

        protected bool AddingChoice
        {
            get
            {
                return addingchoice;
            }
        }

        public void MakeShapeCompatibleChoice(IShape shape)
        {
            // The tag is added only when absent, so an existing interaction type id on the shape
            // is kept.
            if (!shape.AdditionalProperties.Contains(ParentInteractionTypeKey))
            {
                shape.AdditionalProperties.Add(ParentInteractionTypeKey, this.InteractionTypeId);
            }
        }

        /// <summary>
        /// Adds a new choice.
        /// </summary>
        protected IScoringDataProvider AddChoice(IScoringDataProvider choice)
        {

            // The selection is cleared first; after the undo group closes, the new choice is
            // scrolled into view and becomes the only selection.
            this.Select(SelectionReason.ClearAll);

            IScoringDataProvider result = null;
            IShape newchoice;

            using (var undo = this.UndoManager.BeginUndoGrouping(CaptureResources.Resources.AddChoice))
            {
                // The shapes collection is recorded before anything is added, so undo can restore
                // it without the new choice.
                undo.Add(this.Shapes);
                BeginAddingChoice();

                try
                {
                    if (choice == null)
                    {
                        // Without a supplied choice, the factory creates one and runs
                        // InitScoringDataProvider as its initialise step.
                        result = AddChoiceInternal(InitScoringDataProvider);
                    }
                    else
                    {
                        result = choice;
                    }

                    newchoice = result as IShape;

                    // A supplied choice was not made by the factory, so it is recorded in the undo
                    // group and then initialised directly.
                    if (choice != null)
                    {
                        if (newchoice != null)
                        {
                            undo.Add(newchoice);
                        }

                        InitScoringDataProvider((IShape)choice);
                    }

                    EnsureInteractionSize(false);

                    // The interaction is resized before subscribers hear of the addition.
                    OnChoiceAdded(new InteractionChoiceEventArgs(new List<IScoringDataProvider> { result }));
                }
                finally
                {
                    // Painting is resumed and the adding flag is cleared even if creating or
                    // initialising the choice throws.
                    EndAddingChoice();
                }
            }


            // Null when the result is not a shape; in that case scrolling and selection are
            // skipped.
            if (newchoice != null)
            {
                this.ScrollShapeIntoView(newchoice, true);
                newchoice.SelectOnly(ShapeSelectionReason.Added);
            }

            return result;
        }

        /// <summary>
        /// Prepares a choice in a fixed order: ensure scoring data, tag it with the interaction
        /// type, parent it to ChoiceContainer and send it to back, then position it, save its
        /// location, format it, and clear UserDefinedSize. Positioning comes before
        /// SaveChoiceLocation, so the saved location is the computed one.
        /// </summary>
        private void InitScoringDataProvider(IShape scoringDataProvider)
        {
            // Ensures the scoring data exists.
            ((IScoringDataProvider)scoringDataProvider).GetScoringDataInstance();

            if (scoringDataProvider != null)
            {
                var shape = (IShape)scoringDataProvider;

                if (!shape.AdditionalProperties.Contains(ParentInteractionTypeKey))
                {
                    shape.AdditionalProperties[ParentInteractionTypeKey] = this.InteractionTypeId;
                }

                shape.Parent = ChoiceContainer;
                shape.SendToBack();

                PositionChoiceInternal(shape);
                SaveChoiceLocation(shape);
                FormatChoice(shape);

                shape.UserDefinedSize = false;
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the choice's layer is not a Layer.
        /// </summary>
        private void SaveChoiceLocation(IShape choice)
        {
            ((Layer)choice.Layer).SaveLocation();
        }

        /// <summary>
        /// Override this method and return a new choice.
        /// </summary>
        protected virtual IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // The default choice is a RadioButtonShape. The delegate parents it to the interaction
            // before the caller's initialise action runs, and that action may re-parent it to
            // ChoiceContainer.
            return (IScoringDataProvider)ShapeFactory.Create(typeof(RadioButtonShape), Slide, delegate (IShape choice) 
            {
                choice.Parent = this;
                initializeAction?.Invoke(choice);
            });
        }

        /// <summary>
        /// Zero by default; these margins are used both when placing a choice and when measuring
        /// the bottom of the choices.
        /// </summary>
        protected virtual IMargins GetChoiceOuterMargins(IShape choice = null)
        {
            return new Margins(0, 0, 0, 0);
        }

        /// <summary>
        /// Stacks the choice under the others and spans the interaction's width less the side
        /// margins, keeping its height. For example, with Left 100, Width 400, margins 10/4/10, and
        /// others ending at 185, the choice is placed at (110, 189, 380, h).
        /// </summary>
        protected virtual void PositionChoiceInternal(IShape choice)
        {
            float top = GetBottomOfChoices(choice);

            IMargins margins = GetChoiceOuterMargins(choice);

            choice.Location = new RectangleF(
                Left + margins.Left,
                top + margins.Top,
                Width - (margins.Left + margins.Right),
                choice.Height);

            SizeChoiceToFitText(choice);

            // With uniform layout, the whole set is re-laid out after this choice is placed.
            if (this.UsesUniformLayout)
            {
                this.DoUniformLayout();
            }
        }

        protected virtual void FormatChoice(IShape choice)
        {
            // Null is ignored.
            if (choice == null)
            {
                return;
            }

            choice.PlaceholderType = PlaceholderType.Custom;

            // The location is restored after the placeholder type and text change, so the choice
            // keeps its computed position and size.
            RectangleF location = choice.Location;

            ITextBoxBase textbox = choice as ITextBoxBase;

            // Only an empty text box gets text. It receives the interaction's own Text with every
            // paragraph's reading direction set to the interaction's RightToLeft, and the box's
            // RightToLeft is set to match.
            if (textbox != null && textbox.PlainText.Length == 0)
            {

                using (TextEditor editor = new TextEditor())
                {
                    editor.LoadRtfOrState(this.Text);

                    editor.Control.SelectAll();
                    editor.Control.Document.Selection.Paragraph.RightToLeft = this.RightToLeft;
                    choice.Text = editor.Control.Document.State;
                }

                textbox.RightToLeft = this.RightToLeft;
            }

            choice.Location = location;

            ResetChoiceStates(choice);
        }

        /// <summary>
        /// Clears the user-placed placeholder flag on every non-default state's shape, then
        /// restores the choice's location in case those changes moved it.
        /// </summary>
        public void ResetChoiceStates(IShape choice)
        {
            RectangleF location = choice.Location;

            foreach (var state in choice.States)
            {
                if (!state.IsDefault)
                {
                    state.DefaultShape.UserPlaceholderLocation = false;
                }
            }

            choice.Location = location;

        }

        /// <summary>
        /// The base reaction is only a change notification; subclasses may add more.
        /// </summary>
        protected virtual void OnChoiceAdded(InteractionChoiceEventArgs e)
        {
            NotifyChange();
        }

        /// <summary>
        /// With addToHistory false, no undo group is opened, for callers that handle undo
        /// themselves. Otherwise the interaction and its shapes collection are recorded before
        /// removal.
        /// </summary>
        public void RemoveChoice(IScoringDataProvider choice, bool addToHistory = true)
        {
            if (addToHistory)
            {
                using (var undo = this.UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveChoice))
                {
                    undo.Add(this);
                    undo.Add(Shapes);

                    RemoveChoiceInternal(choice); 
                }
            }
            else
            {
                RemoveChoiceInternal(choice);
            }
        }

        /// <summary>
        /// Detaches the shape and drops it from Shapes. Choices that are not shapes are ignored,
        /// and no choice-removed handling runs here; NotifyChoiceRemoved triggers that separately.
        /// </summary>
        protected virtual void RemoveChoiceInternal(IScoringDataProvider choice)
        {
            var shape = choice as IShape;

            if (shape != null)
            {
                shape.Parent = null;

                Shapes.Remove(shape);
            }
        }

        public void NotifyChoiceRemoved(InteractionChoiceEventArgs e)
        {
            OnChoiceRemoved(e);
        }

        protected virtual void OnChoiceRemoved(InteractionChoiceEventArgs e)
        {
            using (var undo = this.UndoManager.BeginUndoGrouping(CaptureResources.Resources.RemoveChoice))
            {

                // This return leaves the whole method, not just the undo block. With
                // PreserveSubslidesWhenRemoved set, no sub-slide is deleted and the resize,
                // layout, selection and notification below are also skipped.
                if (PreserveSubslidesWhenRemoved)
                {
                    return;
                }

                foreach (var provider in e.Choices)
                {
                    var scoringdata = provider.GetScoringDataInstance();

                    if (scoringdata != null)
                    {

                        var guid = scoringdata.FeedbackGuid;

                        // An empty FeedbackGuid means the choice has no feedback sub-slide to
                        // delete.
                        if (!guid.Equals(Guid.Empty))
                        {
                            var storylineslide = this.Slide as ISlide;

                            if (storylineslide != null)
                            {

                                var feedbackslide = storylineslide.SubSlides.GetSlide(guid);

                                if (feedbackslide != null)
                                {
                                    // The sub-slide collection is recorded before each removal so
                                    // undo can restore the deleted feedback slide.
                                    undo.Add(storylineslide.SubSlides);
                                    storylineslide.SubSlides.Remove(feedbackslide);
                                }

                            }

                        }
                    }
                }
            }

            // After sub-slide cleanup, the interaction is resized, choices are laid out with no
            // particular moved choice, and the interaction becomes the only selection.
            this.EnsureInteractionSize(false);

            this.LayoutChoices(null);

            this.SelectOnly(ShapeSelectionReason.ChildRemoved);
            PerformLayout(this.Location);

            NotifyChange();

        }

        public void NotifyChoiceMoved(InteractionChoiceEventArgs e)
        {
            OnChoiceMoved(e);
        }

        protected virtual void OnChoiceMoved(InteractionChoiceEventArgs e)
        {
            //Rule: The moved Choice must not be outside the boundaries of the InteractionShape.
            foreach (var provider in e.Choices)
            {
                // Each moved choice is clamped, laid out and followed by a resize in turn, so a
                // move of several choices resizes the interaction once per choice.
                var shape = provider as IShape;

                if (shape != null)
                {
                    EnforceMovedChoiceRules(shape);
                    LayoutChoices(shape);
                    EnsureInteractionSize(false);
                }

            }
        }

        /// <summary>
        /// Clamps a moved choice horizontally to the interaction's Left and Width and vertically to
        /// the top of VirtualDisplayRectangle; the bottom is not limited. For example, with Left
        /// 100 and Width 300, a choice at X 350 with width 100 moves to X 300. A choice at X 50
        /// with width 350 moves to X 100 and is then narrowed to 300.
        /// </summary>
        private void EnforceMovedChoiceRules(IShape movedChoice)
        {
            RectangleF movedLocation = movedChoice.Location;

            RectangleF boundary = this.VirtualDisplayRectangle;
            boundary.Width = Width;
            boundary.X = Left;

            // Item is crossing borders.
            if (movedLocation.Right > this.Right)
            {
                movedLocation.X = boundary.Right - movedLocation.Width;
            }
            // Item is crossing borders.
            if (movedLocation.Left < boundary.Left)
            {
                movedLocation.X = boundary.Left;
            }
            // Item is crossing borders.
            if (movedLocation.Top < boundary.Top)
            {
                movedLocation.Y = boundary.Top;
            }
            // Item is wider than the boundary.
            if (movedLocation.Width > boundary.Width)
            {
                movedLocation.Width = boundary.Width;
            }

            movedChoice.Location = movedLocation;
        }

        protected virtual void SizeChoiceToFitText(IShape choice)
        {

            ITextBoxBase textbox = choice as ITextBoxBase;

            // Labeled drop-downs fall to the layout branch below even though they are text boxes.
            if (textbox != null && !(textbox is ILabeledDropDownShape))
            {
                ((IShape)textbox).SuspendLayout();
                try
                {
                    // Text boxes whose Autofit is not Container are left as they are, with no
                    // resize and no layout pass.
                    if (textbox.Autofit == Autofit.Container)
                    {
                        bool userdefinedsize = textbox.UserDefinedSize;

                        // UserDefinedSize is forced on only around ResizeToFitText and then put
                        // back to its earlier value.
                        textbox.UserDefinedSize = true;

                        textbox.ResizeToFitText();

                        textbox.UserDefinedSize = userdefinedsize;

                    }
                }
                finally
                {
                    ((IShape)textbox).ResumeLayout();
                }
            }
            else if (choice != null)
            {
                // A shape that is not a text box, or is a labeled drop-down, just runs layout at
                // its current location.
                choice.PerformLayout(choice.Location);
            }

        }

        /// <summary>
        /// Shortcut for the overload with no particular moved choice, the same call OnChoiceRemoved
        /// makes.
        /// </summary>
        public void LayoutChoices()
        {
            this.LayoutChoices(null);
        }
    }
}
