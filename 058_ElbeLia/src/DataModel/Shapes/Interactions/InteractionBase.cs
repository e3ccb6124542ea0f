/*
 * Holds the shared behavior of quiz interaction panels, generic over a model type that stores the
 * interaction's properties. On initialization the shape takes the interaction placeholder
 * settings, sizes and centers itself, creates a submit trigger on its slide unless it is a results
 * interaction, and copies question defaults from the story's quiz manager into its model. Layout
 * work moves the slide onto a named question layout, adopts that layout's placeholder and aligns
 * against the title box. The title box is resolved by a stored guid, or found or created under an
 * undo group. Feedback changes store the new type and rebuild the sub slides that match it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Capture;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.DataModel;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Extensions;
using Zaldaren.Design.Shapes.Extensions.Geometry;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Model.Drawing;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Slides;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shapes.Simple;
using ElbeLia.Slides;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.Behaviors;
using Zaldaren.Design.TextStyles;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Model.Text;
using ElbeLia.DataModel.Shapes.Simple;
using Zaldaren.Design.ErrorList;

#endregion

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public abstract partial class InteractionBase<TModel> : DragDropPanel<TModel>, IInteractionBaseShape
        where TModel : InteractionBaseShapeModel, new()
    {
        /// <summary>
        /// Subtype that InitializeShape assigns to this shape and that GetDefaultPlaceholder looks
        /// for first when choosing a layout placeholder.
        /// </summary>
        private const string InteractionPlaceholderSubType = "Interaction";
        /// <summary>
        /// Set only while the TitleText setter writes into the title box, and reset in a finally
        /// block even if that write throws.
        /// </summary>
        private bool settingTitleText;
        private bool showInteractionReviewFeedback;
        private const string Correctame = "Correct";
        private const string Incorrectname = "Incorrect";
        private const string Thankyouname = "Thank you";
        private const string TryAgainName = "Try Again";
        private const string ReviewName = "Review";

        #region IInteraction Members      
        public abstract InteractionType InteractionType { get; }
        #endregion

        #region Fields

        private bool creatingSubSlide;
        private int importingCount;
        private bool addingchoice;
        private bool resizingchoice;
        private bool doinglayout;
        private string interactionId;

        #endregion

        #region Scientist

        protected abstract override IFeature ScientistFeature { get; }

        protected abstract override IShape CreateExperimentCandidate(System.Xml.Linq.XElement xelement, IXContext context);

        #endregion

        #region Properties

        /// <summary>
        /// Keeps the base placeholder only when it already carries the interaction subtype.
        /// Otherwise, for a shape whose placeholder type is not None, it looks for a layout
        /// placeholder of that type with the interaction subtype. If that also fails, it takes the
        /// tallest placeholder of that type. With PlaceholderType.None, the base result is returned
        /// unchanged, which may be null or of another subtype.
        /// </summary>
        protected override IPlaceholder GetDefaultPlaceholder()
        {
            IPlaceholder placeholder = base.GetDefaultPlaceholder();
            if (placeholder == null || placeholder.PlaceHolderSubType != InteractionPlaceholderSubType)
            {
                if (PlaceholderType != PlaceholderType.None)
                {
                    // The subtype lookup runs only when this shape has a non-empty subtype. If it
                    // does not run, a non-null base placeholder with another subtype survives and
                    // skips the height search below.
                    if (!string.IsNullOrEmpty(PlaceHolderSubType))
                    {
                        placeholder = Slide.Layout.GetPlaceholder(PlaceholderType, InteractionPlaceholderSubType);
                    }

                    if (placeholder == null)
                    {
                        //find any placeholders and choose the one with the largest height
                        foreach (IPlaceholder item in Slide.Layout.GetPlaceholders(PlaceholderType))
                        {
                            if (placeholder != null)
                            {
                                // Only a strictly greater height replaces the current pick, so
                                // ties keep the earlier placeholder. Heights 200, 350 and 350 end
                                // on the second placeholder.
                                if (!(item.Location.Height > placeholder.Location.Height))
                                {
                                    continue;
                                }
                            }
                            placeholder = item;
                        }
                    }
                }
            }

            return placeholder;
        }

        /// <summary>
        /// Direct cast, so reading it throws InvalidCastException when the slide is not an
        /// IStorylineSlideBase.
        /// </summary>
        public IStorylineSlideBase ExSlideBase => (IStorylineSlideBase)Slide;
        #endregion

        #region Layout

        /// <summary>
        /// Overridable entry point for layout changes; the base only forwards to
        /// ApplyLayoutInternal.
        /// </summary>
        public virtual void ApplyLayout(PlaceholderType type)
        {
            ApplyLayoutInternal(type);

        }

        /// <summary>
        /// Picture-content requests use the with-media question layout name and every other type
        /// uses the plain one. The layout is searched on the slide's current master first, then on
        /// each master of the project's default theme, and the slide switches to the first master
        /// that has it. Nothing happens when no layout is found or the slide already uses it.
        /// </summary>
        protected void ApplyLayoutInternal(PlaceholderType type)
        {
            string questionLayoutName = type == PlaceholderType.PictureContent ? QuestionWithMediaLayoutName : QuestionLayoutName;
            ILayout questionLayout = Slide.MasterSlide.FindLayoutByName(questionLayoutName);

            if (questionLayout == null)
            {
                //check to see if our theme has the interaction we are looking for
                foreach (IMasterSlide m in Slide.Project.DefaultTheme.MasterSlides)
                {
                    questionLayout = m.FindLayoutByName(questionLayoutName);
                    if (questionLayout != null)
                    {
                        Slide.MasterSlide = m;
                        break;
                    }
                }
            }

            if (questionLayout != null && Slide.Layout != questionLayout)
            {
                // Clearing the user-defined flags lets the shape take the new placeholder's bounds
                // instead of keeping its own location and size.
                UserDefinedLocation = false;
                UserDefinedSize = false;
                // The layout switch and relocation sit between OnMoving and OnMoved, so handlers
                // of OnMoved see the final placeholder bounds. Placeholder is read only after
                // Slide.Layout has been replaced.
                OnMoving(MoveReason.Undefined);
                Slide.Layout = questionLayout;
                IPlaceholder placeholder = Placeholder;
                if (placeholder != null)
                {
                    Location = placeholder.Location;
                }
                if (placeholder != null)
                {
                    SetPlaceholder(placeholder);
                    Appearance.CopyFrom(placeholder.Appearance);
                    // A placeholder still owned by a layout is detached by nulling its owner,
                    // after its location and appearance have been copied.
                    if (placeholder.Owner is IBaseLayout)
                    {
                        placeholder.Owner = null;
                    }
                }
                OnMoved(MoveReason.Undefined);
                // After aligning to the title, the user-defined flags are cleared a second time,
                // here and on the media shape, so the final state stays layout-driven whatever the
                // steps above left.
                SetLocationRelativeToTitle(TitleBox as ITextBox, true);
                UserDefinedLocation = false;
                UserDefinedSize = false;
                IShape m = MediaShape;
                if (m != null)
                {
                    m.UserDefinedLocation = false;
                    m.UserDefinedSize = false;
                }
            }
        }

        /// <summary>
        /// Public hook whose only reaction is to realign this shape against the current title box;
        /// PositionMediaShape calls it after placing media.
        /// </summary>
        public void NotifyLayoutChanged()
        {
            OnLayoutChanged();
        }

        void OnLayoutChanged()
        {
            SetLocationRelativeToTitle(TitleBox as ITextBox, true);
        }
        #endregion

        #region Z-Order

        /// <summary>
        /// Sorts a copy of the children with ChoiceZOrderComparer and writes each sorted index as
        /// that child's ZOrder. This leaves a gapless range, so three children get 0, 1 and 2.
        /// </summary>
        protected void UpdateChoiceZOrder()
        {
            List<IShape> choices = new List<IShape>(Children.AsReadOnly());
            choices.Sort(new ChoiceZOrderComparer());

            for (int i = 0; i < choices.Count; i++)
            {
                choices[i].ZOrder = i;
            }
        }

        protected virtual eAccType DefaultChoiceAccType => eAccType.button;

        /// <summary>
        /// Only shapes that pass ShapeIsInteractive get the onrelease default action and the
        /// accessibility type from DefaultChoiceAccType, which is button unless a derived class
        /// overrides it. Other shapes are left untouched.
        /// </summary>
        public virtual void AssignAccessibility(IAccessibleShape shape, bwIAccessibility accObj)
        {
            if (ShapeIsInteractive(shape))
            {
                accObj.AssignDefaultAction("onrelease");
                accObj.AssignAccType(this.DefaultChoiceAccType);
            }
        }

        /// <summary>
        /// Switches to the with-media layout, records the media guid and looks up the
        /// picture-content placeholder. If the slide lacks one, it applies the content layout and
        /// then the media layout again before retrying. Switching away first defeats
        /// ApplyLayoutInternal's same-layout check, so the media layout is really reapplied. If
        /// there is still no placeholder, the media shape is left where it is.
        /// </summary>
        public virtual void PositionMediaShape(IShape mediaShape)
        {
            ApplyLayout(PlaceholderType.PictureContent);

            MediaShape = mediaShape;

            IPlaceholder placeholder = Slide.GetPlaceholder(PlaceholderType.PictureContent);
            if (placeholder == null)
            {
                ApplyLayout(PlaceholderType.Content);
                ApplyLayout(PlaceholderType.PictureContent);
                placeholder = Slide.GetPlaceholder(PlaceholderType.PictureContent);
            }

            if (placeholder != null)
            {
                mediaShape.Placeholder = placeholder.Placeholder;
                mediaShape.Center(placeholder.Location, false);
                // When the media appearance supports an outline stroke, its top is moved down by
                // the stroke width. For example, a placeholder top of 100 with a 4 px stroke gives
                // a top of 104.
                mediaShape.Top = mediaShape.Appearance.SupportsEffect(VisualEffect.OutlineColorStroke) ? placeholder.Location.Top + (mediaShape.Appearance.StrokeWidthInPixels) : placeholder.Location.Top;
                placeholder.Owner = null;
                NotifyLayoutChanged();
            }
        }

        /// <summary>
        /// Interactivity is membership in ChoiceShapes. The drag and drop queries in this class
        /// return false and are left for derived types to answer.
        /// </summary>
        public virtual bool ShapeIsInteractive(IShape s)
        {
            return this.ChoiceShapes.Contains(s);
        }

        public virtual bool ShapeIsDragDropInteractive(IShape shape)
        {
            return false;
        }

        /// <summary>
        /// Routes a feedback text edit on a sub slide through the overridable
        /// OnFeedbackTextChanged, which by default updates the review sub slide.
        /// </summary>
        public void NotifyFeedbackTextChanged(ISubSlide subSlide, string text)
        {
            OnFeedbackTextChanged(subSlide, text);
        }

        protected virtual void OnFeedbackTextChanged(ISubSlide subSlide, string text)
        {
            UpdateReviewSubSlide(subSlide, text);
        }
        public virtual bool ShapeIsDragItem(IShape shape)
        {
            return false;
        }

        public virtual bool ShapeIsDropTarget(IShape shape)
        {
            return false;
        }

        #endregion

        #region IInteraction Members

        public override bool CanChangeShapeType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A shape hidden through InternalHidden reports false, and any other shape reports true.
        /// </summary>
        public override bool CanShowDuringConditionalEndTime
        {
            get
            {
                return !InternalHidden;
            }
        }

        /// <summary>
        /// InteractionName and Name both read DefaultName, so a value assigned to Name goes to the
        /// base but is not what the getter returns.
        /// </summary>
        public string InteractionName
        {
            get
            {
                return DefaultName;
            }
        }

        #endregion

        #region IPanelShape Members

        public override string Name
        {
            get
            {
                return InteractionName;
            }
            set
            {
                base.Name = value;
            }
        }

        #endregion

        #region IFeedbackShape

        public virtual bool EditableOnInsert
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Tags the given shape with this interaction's DefaultName as its group id.
        /// </summary>
        public virtual void AddGroupId(IShape shape)
        {
            shape.GroupId = DefaultName;
        }
        #endregion

        #region ISlideEventManager Members

        /// <summary>
        /// Each public notification forwards to a protected virtual handler. In the base only a
        /// slide resize does work, and it re-runs LayoutChoices.
        /// </summary>
        public void NotifySlideAdded(ISlideBase slide)
        {
            OnSlideAdded(slide);
        }

        protected virtual void OnSlideAdded(ISlideBase slide)
        {

        }

        public void NotifySlideRemoved(ISlideBase slide)
        {
            OnSlideRemoved(slide);
        }

        protected virtual void OnSlideRemoved(ISlideBase slide)
        {

        }

        public void NotifySlideResized()
        {
            OnSlideResized();
        }

        protected virtual void OnSlideResized()
        {
            LayoutChoices();
        }

        public virtual void OnSlidePasted(bool isImport)
        {

        }

        #endregion

        #region Constructor

        protected InteractionBase(TModel model)
            : base(model)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// After base initialization it sets the interaction subtype and Content placeholder type,
        /// then empties the model name so Name comes from DefaultName. Next it takes DefaultSize
        /// and centers, creates the submit trigger and copies quiz defaults. The user-defined flags
        /// are cleared last, after Size and Center have run.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            AllowDrop = false;
            PlaceHolderSubType = InteractionPlaceholderSubType;
            PlaceholderType = PlaceholderType.Content;
            Model.Name = string.Empty;
            Size = DefaultSize;
            Center();
            CreateSubmitTriggers();
            ApplyDefaults(Slide.Project as Story);
            UserDefinedLocation = false;
            UserDefinedSize = false;
            AutoScrollMargin = new SizeF(0, 0);
        }

        /// <summary>
        /// Shuffle is copied only when supported. Surveys take the skip permission and the survey
        /// feedback default, while graded questions take points, attempts and the graded feedback
        /// default. Feedback becomes Immediate when the matching default is on and Never otherwise.
        /// ShowDefaultFeedback is cleared, so the FeedbackType getter returns this stored value
        /// instead of following the story defaults.
        /// </summary>
        protected virtual void ApplyDefaults(Story story)
        {
            if (SupportsShuffle)
            {
                Model.Properties.Shuffle = story.QuizManager.QuestionDefaults.Shuffle;
            }

            if (IsSurvey)
            {
                Model.Properties.UserMaySkip = story.QuizManager.QuestionDefaults.AllowSkip;
                Model.Properties.FeedbackType = story.QuizManager.QuestionDefaults.ShowFeedbackSurvey ? InteractionFeedbackType.Immediate : InteractionFeedbackType.Never;
            }
            else
            {
                Model.Properties.CorrectPoints = story.QuizManager.QuestionDefaults.PointsAwarded;
                Model.Properties.Attempts = story.QuizManager.QuestionDefaults.Attempts;
                Model.Properties.FeedbackType = story.QuizManager.QuestionDefaults.ShowFeedbackGraded ? InteractionFeedbackType.Immediate : InteractionFeedbackType.Never;
            }

            Model.Properties.ShowDefaultFeedback = false;
        }

        bool showinteractionthankyoufeedback = true;
        protected string defaultchoicefeedbacktext = CaptureResources.Resources.PleaseAddYourFeedbackTextHere;
        private readonly Size minimumsize = new Size(30, 30);
        private RectangleF movinglocation = RectangleF.Empty;

        /// <summary>
        /// Does nothing for results interactions or shapes without a slide. An existing submit
        /// trigger bound to this guid is kept. Otherwise a submit trigger bound to Guid.Empty is
        /// claimed by writing this guid into it. Only when neither exists is a new OnClick submit
        /// trigger built, grouped under the slider control with the submit button frame action
        /// guid, inserted first and announced to the project file. A second call therefore finds
        /// the bound trigger and adds nothing.
        /// </summary>
        public virtual void CreateSubmitTriggers()
        {
            if (Slide != null && !(this is IResultsInteraction))
            {
                ITriggerBase trigger = Slide.Triggers.FindTriggerByAction(Zaldaren.Design.Triggers.Action.SubmitInteraction, Guid);
                if (trigger == null)
                {
                    trigger = Slide.Triggers.FindTriggerByAction(Zaldaren.Design.Triggers.Action.SubmitInteraction, Guid.Empty);
                    if (trigger != null)
                    {
                        //we found an existing one, update its guid
                        trigger.Data.SubmitInteractionGuid = Guid;
                    }
                    else
                    {
                        //we didn't find one, create it
                        trigger = Zaldaren.Design.Triggers.TriggerBaseCreator.Create("SubmitInteraction", TriggerType.Action, data =>
                        {
                            data.OnStringEvent = "OnClick";
                            data.Action = Zaldaren.Design.Triggers.Action.SubmitInteraction;
                            data.SubmitInteractionGuid = this.Guid;
                        });

                        trigger.Group = TriggerGroup.SliderControl;
                        trigger.Data.FrameActionGuid = TriggerCollection.submitbuttonTriggerGuid;
                        Slide.Triggers.Insert(0, trigger);
                        ProjectFile.Current.NotifyTriggerAdded(trigger);
                    }
                }
            }
        }

        /// <summary>
        /// With forceCreate false, nothing happens beyond the lookup. With true, a missing title is
        /// created, or this shape is realigned against the existing one.
        /// </summary>
        public void CheckTitleBox(bool forceCreate)
        {
            ITextBox titleBox = FindTitleBoxOrPlaceholder();
            if (titleBox == null && forceCreate)
            {
                CreateTitlePlaceholder();
            }
            else if (forceCreate)
            {
                SetLocationRelativeToTitle(titleBox, true);
            }
        }

        /// <summary>
        /// Prefers the slide's legacy title placeholder. If that placeholder is not a text box, the
        /// cast gives null and the shape scan is not tried. Otherwise the first slide shape typed
        /// as Title is returned, or null.
        /// </summary>
        protected ITextBox FindTitleBoxOrPlaceholder()
        {
            IPlaceholder placeholder = Slide.GetPlaceholderLegacy(PlaceholderType.Title);
            if (placeholder != null)
            {
                return placeholder as ITextBox;
            }
            return Slide.Shapes.Where(s => s.PlaceholderType == PlaceholderType.Title).Select(s => s as ITextBox).FirstOrDefault();
        }

        /// <summary>
        /// Resolves the model's title guid on the slide. Failing that, it uses a title-typed shape
        /// among this panel's own shapes, but discards it when it is still a bare placeholder.
        /// Assigning null stores Guid.Empty.
        /// </summary>
        public IShape TitleBox
        {
            get
            {
                IShape titleBox = Slide.GetShape(Model.Properties.TitleBoxGuid);
                if (titleBox == null)
                {
                    titleBox = this.Shapes.GetShape(PlaceholderType.Title);
                    if (titleBox is IPlaceholder)
                    {
                        titleBox = null;
                    }
                }

                return titleBox;
            }
            set
            {
                Model.Properties.TitleBoxGuid = value != null ? value.Guid : Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the bound title's text when there is one. Otherwise, a found placeholder's text
        /// is loaded into a temporary TextEditor with the placeholder's default styles applied, and
        /// that document state is returned. Another found title shape gives its own text, and
        /// finding nothing gives an empty string. The setter creates or adopts a title through
        /// CreateTitlePlaceholder when none is bound.
        /// </summary>
        public virtual string TitleText
        {
            get
            {
                IShape titleBox = TitleBox;
                if (titleBox != null)
                {
                    return titleBox.Text;
                }

                titleBox = FindTitleBoxOrPlaceholder();
                IPlaceholderShape placeholder = titleBox as IPlaceholderShape;
                if (placeholder != null)
                {
                    using (TextEditor tb = new TextEditor())
                    {
                        tb.LoadRtfOrState(placeholder.Text);
                        TextStylesHelper.ApplyPlaceholderDefaults(tb, placeholder);
                        return tb.Control.Document.State;
                    }
                }
                else if (titleBox != null)
                {
                    return titleBox.Text;
                }

                return string.Empty;
            }
            set
            {
                settingTitleText = true;

                try
                {
                    (TitleBox ?? CreateTitlePlaceholder()).Text = value;
                }
                finally
                {
                    settingTitleText = false;
                }
            }
        }

        /// <summary>
        /// Reads only the bound title box. Unlike TitleText, it has no placeholder fallback, so an
        /// unbound title or a non-text box yields an empty string.
        /// </summary>
        public string TitlePlainText
        {
            get
            {
                ITextBoxBase titlebox = TitleBox as ITextBoxBase;
                if (titlebox == null)
                {
                    return string.Empty;
                }
                return titlebox.PlainText;
            }
        }

        /// <summary>
        /// Opens an undo group and registers the slide's shape collection in it before any change.
        /// A missing title is built by CreateTitlePlaceHolderCore, bound by guid, typed as Title,
        /// positioned and marked user-defined. A found placeholder is replaced by a new text box
        /// that takes its placeholder link and appearance; the placeholder is then detached and the
        /// new box bound. A found real text box is reused but not bound here.
        /// </summary>
        protected ITextBox CreateTitlePlaceholder()
        {
            using (IUndoGroup undo = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TitleTransactionName))
            {
                undo.Add(Slide.Shapes);

                ITextBox titleBox = FindTitleBoxOrPlaceholder();

                if (titleBox == null)
                {
                    ITextBox newTitleBox = CreateTitlePlaceHolderCore();
                    Model.Properties.TitleBoxGuid = newTitleBox.Guid;
                    newTitleBox.PlaceholderType = PlaceholderType.Title;
                    RectangleF rect = DefaultTitleLocation;
                    // Only the left, top and width come from DefaultTitleLocation; the box keeps
                    // its own height, so the default height of 10 is never applied.
                    newTitleBox.Location = new RectangleF(rect.Left, rect.Top, rect.Width, newTitleBox.Height);
                    newTitleBox.UserDefinedLocation = true;
                    newTitleBox.UserDefinedSize = true;
                    titleBox = newTitleBox;
                }
                else if (titleBox is IPlaceholder)
                {
                    //just sync the placeholder settings again
                    ITextBox titleshape = ShapeFactory.CreateShape<ITextBox>(titleBox.Slide);
                    titleshape.SetPlaceholder(titleBox as IPlaceholder);
                    titleshape.Appearance.CopyFrom(titleBox.Appearance);
                    titleBox.Owner = null;
                    Model.Properties.TitleBoxGuid = titleshape.Guid;
                    titleBox = titleshape;
                }

                SetLocationRelativeToTitle(titleBox, true);
                return titleBox;
            }
        }

        /// <summary>
        /// When HasHeaderShape is true, the title is an InteractionHeaderShape linked to this
        /// interaction's guid, with previous and next buttons when HasNavigationButtonsInHeader is
        /// true; that property defaults to HasHeaderShape. Otherwise the title is a plain
        /// InteractionTitleTextBox, and the base reports no header.
        /// </summary>
        protected virtual ITextBox CreateTitlePlaceHolderCore()
        {
            if (HasHeaderShape)
            {
                var header = ShapeFactory.Create<InteractionHeaderShape>(Slide, null);
                header.InteractionGuid = Guid;
                if (HasNavigationButtonsInHeader)
                {
                    CreatePreviousNextButtons(header);
                }
                return header;
            }
            return ShapeFactory.Create<InteractionTitleTextBox>(Slide, null);
        }

        protected virtual bool HasHeaderShape
        {
            get { return false;  }
        }

        protected virtual bool HasNavigationButtonsInHeader
        {
            get { return HasHeaderShape; }
        }

        /// <summary>
        /// Centers a band 30 narrower than the slide, 15 from the top. A 720-wide slide gives x 15
        /// and width 690.
        /// </summary>
        protected virtual RectangleF DefaultTitleLocation
        {
            get
            {                
                float titlewidth = Slide.Size.Width - 30;
                return new RectangleF((Slide.Size.Width - titlewidth) / 2, 15, titlewidth, 10);
            }
        }

        /// <summary>
        /// Looked up by the model's media guid among this panel's shapes, unlike TitleBox which
        /// also searches the slide. Assigning null stores Guid.Empty.
        /// </summary>
        public IShape MediaShape
        {
            get
            {
                return this.Shapes.GetShape(this.Model.Properties.MediaGuid);
            }
            set
            {
                this.Model.Properties.MediaGuid = value != null ? value.Guid : Guid.Empty;
            }
        }

        public Guid SoundGuid
        {
            get
            {
                return Model.Properties.SoundGuid;
            }
            // Only a real change registers undo, stores the guid and marks the shape dirty and
            // changed. Assigning the current value does nothing.
            set
            {
                if (Model.Properties.SoundGuid != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.Sound, nameof(SoundGuid));
                    Model.Properties.SoundGuid = value;
                    MakeDirty();
                    NotifyChange();
                }
            }
        }

        public override bool IsScored
        {
            get
            {
                return true;
            }
        }

        #region Size

        /// <summary>
        /// Slide size less 60 in each dimension, so a 720 by 540 slide gives 660 by 480.
        /// </summary>
        public override System.Drawing.Size DefaultSize
        {
            get
            {
                return new System.Drawing.Size(Slide.Size.Width - 60, Slide.Size.Height - 60);
            }
        }

        #endregion

        public override string PluralTriggerDescription
        {
            get
            {
                return CaptureResources.Resources.TheInteractions;
            }
        }

        protected override string DefaultTypeName
        {
            get { return this.DefaultName; }
        }

        #endregion

        #region ILayerProvider Members

        protected override Type LayerType
        {
            get
            {
                return typeof(InteractionBaseLayer);
            }
        }

        #endregion

        #region Validation Issues

        public bool IsAnyChildSelectedInHeirarchy => this.GetAnyChildSelectedInHierarchy();

        #endregion

        public override bool CanCopy
        {
            get { return false; }
        }

        public override bool CanCut
        {
            get { return false; }
        }

        /// <summary>
        /// Examines shapes in order and stops early. Any interaction or incompatible choice refuses
        /// the paste, and the first non-choice shape accepts it at once, skipping the capacity
        /// check and the remaining shapes. If every shape is a compatible choice, the paste fits
        /// only when existing choices plus pasted ones stay within MaxChoices. For example, 3
        /// existing plus 2 pasted against a maximum of 5 passes, while 3 pasted fails. An empty
        /// list only compares the current count with the maximum.
        /// </summary>
        public virtual bool CanPaste(IReadOnlyList<IShape> shapes)
        {
            int count = 0;
            foreach (IShape s in shapes)
            {
                if (s is IInteractionBaseShape)
                {
                    return false;
                }
                if (IsChoiceType(s))
                {
                    if (IsCompatibleChoiceType(s))
                    {
                        count++;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }

            return (this.Choices.Count + count <= this.Model.Properties.MaxChoices);
        }

        /// <summary>
        /// Returns false as soon as one shape is among the listed item kinds and true otherwise,
        /// including for an empty list.
        /// </summary>
        public static bool CanPasteWithoutInteraction(IReadOnlyList<IShape> shapes)
        {
            foreach (IShape s in shapes)
            {
                if (s is ILikertStatementShape || s is IWordBankItemShape || s is ISequenceDragDropItemShape || s is IMatchingDragDropItemShape || s is ILabeledDropDownShape || s is IComboBoxSequenceShape)
                {
                    return false;
                }
            }
            return true;
        }

        #region Feedback
        /// <summary>
        /// Bitwise union of the three feedback modes the base accepts; derived types can override
        /// it with a narrower set.
        /// </summary>
        public virtual InteractionFeedbackType SupportedFeedbackTypes { get { return InteractionFeedbackType.Never | InteractionFeedbackType.Immediate | InteractionFeedbackType.ImmediatePerChoice;  } }

        /// <summary>
        /// Invalidates each child with DirtyReason.Change; UpdateSubSlides calls this as its last
        /// step.
        /// </summary>
        void InvalidateChildren()
        {
            foreach (IShape s in this.Children.AsReadOnly())
            {
                s.Invalidate(DirtyReason.Change);
            }
        }

        /// <summary>
        /// While ShowDefaultFeedback is on, the stored type is ignored: the story's survey or
        /// graded default picks Immediate, and anything else, including a non-Story project, gives
        /// Never. The setter compares against this effective value, then registers undo, stores the
        /// type and rebuilds sub slides. It does not clear ShowDefaultFeedback, so with that flag
        /// on the getter keeps reporting the default.
        /// </summary>
        public InteractionFeedbackType FeedbackType
        {
            get
            {
                if (Model.Properties.ShowDefaultFeedback)
                {
                    if (Project is Story story)
                    {
                        if (IsSurvey)
                        {
                            if (story.QuizManager.QuestionDefaults.ShowFeedbackSurvey)
                            {
                                return InteractionFeedbackType.Immediate;
                            }
                        }
                        else
                        {
                            if (story.QuizManager.QuestionDefaults.ShowFeedbackGraded)
                            {
                                return InteractionFeedbackType.Immediate;
                            }
                        }
                    }

                    return InteractionFeedbackType.Never;
                }
                return Model.Properties.FeedbackType;
            }
            set
            {
                if (FeedbackType != value)
                {
                    this.RegisterUndo(CaptureResources.Resources.FeedbackType, nameof(FeedbackType));
                    Model.Properties.FeedbackType = value;
                    UpdateSubSlides();
                }
            }
        }

        /// <summary>
        /// Works from the stored type. Immediate creates interaction-level sub slides and removes
        /// per-choice ones. Never forces one attempt per quiz and removes both kinds.
        /// ImmediatePerChoice swaps the interaction-level sub slides for per-choice ones. Any other
        /// value only marks the shape dirty, notifies and invalidates the children.
        /// </summary>
        void UpdateSubSlides()
        {
            if (Model.Properties.FeedbackType == InteractionFeedbackType.Immediate)
            {
                CreateInteractionSubSlides();
                RemoveChoiceSubSlides(false);
            }
            else if (Model.Properties.FeedbackType == InteractionFeedbackType.Never)
            {
                this.Attempts = InteractionAttempts.OnePerQuiz;
                RemoveInteractionSubSlides();
                RemoveChoiceSubSlides(false);
            }
            else if (Model.Properties.FeedbackType == InteractionFeedbackType.ImmediatePerChoice)
            {
                RemoveInteractionSubSlides();
                CreateChoiceSubSlides();
            }

            MakeDirty();
            NotifyChange();
            InvalidateChildren();
        }

        #endregion

    }
}
