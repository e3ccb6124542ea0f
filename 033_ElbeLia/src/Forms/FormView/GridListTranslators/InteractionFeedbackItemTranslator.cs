/*
 * Backs one feedback row of an interaction in the grid list: the Correct, Incorrect, Try Again,
 * Review or survey Thank You feedback, chosen by the type passed in. The constructor calls Load,
 * which fills the type, feedback, points and opposite-points cells from the matching subslide and
 * then reads its branching. Only after that are the ValueChanged handlers attached, so loading
 * does not write back. From then on, edits to points go to the interaction's score properties.
 * Edits to the feedback text first copy the cached hyperlinks and triggers into the subslide's
 * text box and then go through FeedbackHelper, all inside one undo group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Enums;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using ElbeLia.Shapes;
using Zaldaren.Collections;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Forms.FormView.GridListTranslators;

public sealed class InteractionFeedbackItemTranslator : CollectionItem, IGridListItem, IGenericTextBlockClient, IHyperlinkSource, IFeedbackProvider
{
    /// <summary>
    /// Same data id string that the type cell below is created with.
    /// </summary>
    public const string DataIdType = "dataIDType";
    private readonly IInteractionBaseShape interaction;
    private readonly GridListInteractionTranslator interactiontranslator;
    private readonly InteractionFeedbackTextType itemtype;
    /// <summary>
    /// Branching data for this row; it is passed by ref to FeedbackHelper and InteractionBase,
    /// which may replace the instance.
    /// </summary>
    private IBranchingData sd;
    /// <summary>
    /// Audio attached to the feedback subslide; Values reads it to pick the row icon, and the
    /// feedback form may replace it through its ref parameter.
    /// </summary>
    private SoundFile soundFile;
    private readonly IHyperlinkList hyperlinks;
    private readonly List<ITriggerBase> triggers;
    protected override XName XName => throw new NotImplementedException();

    public IBranchingData Branching => sd;

    /// <summary>
    /// The next two cells carry the same data id as feedback, so Values can put either one in the
    /// feedback slot as a read-only label.
    /// </summary>
    private readonly GridListItemValue customfeedback = new("dataIDInteractionFeedback");
    private readonly GridListItemValue nofeedback = new("dataIDInteractionFeedback");
    /// <summary>
    /// Points for the opposite outcome: Incorrect points on the Correct row and Correct points on
    /// the Incorrect row. No handler is attached to it.
    /// </summary>
    private readonly GridListItemValue oppositepoints = new("dataIDInteractionOppositePoints");
    private GridListItemValue feedback = new("dataIDInteractionFeedback");
    private GridListItemValue points = new("dataIDInteractionPoints");

    private GridListItemValue type = new("dataIDType");

    public InteractionFeedbackItemTranslator(IInteractionBaseShape interaction, GridListInteractionTranslator interactionTranslator,
                                             InteractionFeedbackTextType type)
    {
        this.interaction = interaction;
        this.interactiontranslator = interactionTranslator;
        this.itemtype = type;
        // Starts empty; LoadBranching fills it from the subslide, or gives Try Again a default.
        this.sd = new ShapeBranchingData();
        this.hyperlinks = new HyperlinkTable(this);
        this.triggers = new List<ITriggerBase>();

        // Runs before the handlers are attached, so the values assigned while loading never reach
        // PointsValueChanged or FeedbackValueChanged.
        this.Load();

        this.feedback.ValueChanged += this.FeedbackValueChanged;
        this.points.ValueChanged += this.PointsValueChanged;
    }

    InteractionFeedbackTextType IFeedbackProvider.FeedbackTextType => this.itemtype;

    FeedbackSlideType IFeedbackProvider.FeedbackSlideType => GetFeedbackSlideType(this.itemtype);

    IHyperlinkList IFeedbackProvider.FeedbackHyperlinks => this.hyperlinks;

    ISubSlide IFeedbackProvider.GetFeedbackSubSlide(bool force)
    {
        return this.GetSubSlide(force);
    }

    #region IGenericTextBlockClient Members

    public Guid BlockGuid => this.Guid;

    public string SpellingLink => string.Empty;

    public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
    {
    }

    public GridListItemLinkType Link
    {
        get => GridListItemLinkType.none;
        set { }
    }

    public bool Visible
    {
        get => true;
        set { }
    }

    #endregion IGenericTextBlockClient Members

    #region IGridListItem Members

    /// <summary>
    /// Rebuilt on every read. It first sets the feedback cell's icon from the current audio and
    /// branching state, then picks which cell fills the feedback column.
    /// </summary>
    public GridListItemValues Values
    {
        get
        {
            // True only when a sound file was loaded and it actually holds audio.
            var audio = this.soundFile != null && this.soundFile.HasAudio;
            var branching = this.HasBranching;
            if (audio && branching)
            {
                this.feedback.RightImage = StockResources.GetSharedImage(StockImages.BranchingWithAudio);
            }
            else if (audio)
            {
                this.feedback.RightImage = StockResources.GetSharedImage(StockImages.SoundVolume);
            }
            else if (branching)
            {
                this.feedback.RightImage = StockResources.GetSharedImage(StockImages.Hyperlink16x16);
            }
            else
            {
                this.feedback.RightImage = null;
            }

            var fb = this.feedback;
            // A non-survey Correct or Incorrect row shows the read-only "-" cell unless the
            // interaction is a free-form hotspot. Because this test catches every non-survey
            // Correct and Incorrect row, the custom Correct and Incorrect branches below are
            // reached only when the translator reports a survey.
            if (!this.interactiontranslator.IsSurvey &&
                (this.itemtype == InteractionFeedbackTextType.Correct ||
                 this.itemtype == InteractionFeedbackTextType.Incorrect))
            {
                if (!(this.interaction is IFreeFormHotspotInteractionShape))
                {
                    fb = this.nofeedback;
                }
            }
            else if (this.itemtype == InteractionFeedbackTextType.Correct && this.interaction.CorrectFeedbackSubslide == null &&
                     this.interaction.CustomCorrectFeedbackSubslide != null)
            {
                fb = this.customfeedback;
            }
            else if (this.itemtype == InteractionFeedbackTextType.Incorrect && this.interaction.IncorrectFeedbackSubslide == null &&
                     this.interaction.CustomIncorrectFeedbackSubslide != null)
            {
                fb = this.customfeedback;
            }
            else if (this.itemtype == InteractionFeedbackTextType.Survey && this.interaction.ThankYouFeedbackSubslide == null &&
                     this.interaction.CustomThankYouFeedbackSubslide != null)
            {
                fb = this.customfeedback;
            }
            else if (this.itemtype == InteractionFeedbackTextType.TryAgain && this.interaction.TryAgainFeedbackSubslide == null &&
                     this.interaction.CustomTryAgainFeedbackSubslide != null)
            {
                fb = this.customfeedback;
            }
            else if (this.itemtype == InteractionFeedbackTextType.Review && this.interaction.ReviewFeedbackSubslide == null &&
                     this.interaction.CustomReviewFeedbackSubslide != null)
            {
                fb = this.customfeedback;
            }

            // Column order is type, feedback (or its substitute), points, opposite points.
            return new GridListItemValues
                   {
                       this.type,
                       fb,
                       this.points,
                       this.oppositepoints
                   };
        }
    }

    /// <summary>
    /// The enum name, e.g. "TryAgain", so each row of the group has a distinct id.
    /// </summary>
    public string ID => this.itemtype.ToString();

    /// <summary>
    /// Only a button click is handled. It opens the feedback form on the real feedback cell and
    /// passes sd and soundFile by ref so the form can replace them. The text box is passed as a
    /// trigger provider only when it implements ITriggerProvider; otherwise null is passed.
    /// </summary>
    public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
    {
        if (eventType == GridListItemEvent.ButtonClicked)
        {
            FeedbackHelper.ShowFeedbackForm(this.feedback, this.interaction, this, ref this.sd, ref this.soundFile, null, this.TextBox as ITriggerProvider);
        }
    }

    #endregion IGridListItem Members

    #region IGenericTextBlockClient Members

    public RectangleF Bounds => RectangleF.Empty;

    /// <summary>
    /// Direct cast; it throws if the interaction's layer is not a Layer.
    /// </summary>
    public IImageContext ImageContext => ((Layer)this.interaction.Layer).Layers.StageContext;

    public void PaintText(PaintLayerEventArgs e)
    {
    }

    /// <summary>
    /// Reads and writes the feedback cell, so setting it raises the same feedback update path as a
    /// grid edit. The getter returns null when the value is not a string.
    /// </summary>
    public string Text
    {
        get => this.feedback.Value as string;
        set => this.feedback.Value = value;
    }

    #endregion IGenericTextBlockClient Members

    /// <summary>
    /// Maps the row type to the interaction's subslide. With forceCreate, it first switches on the
    /// matching Show flag and then reads the property, so the caller can get a subslide that did
    /// not exist before. Returns null for any other type.
    /// </summary>
    private ISubSlide GetSubSlide(bool forceCreate)
    {
        switch (this.itemtype)
        {
            case InteractionFeedbackTextType.Correct:
                if (forceCreate)
                {
                    this.interaction.ShowInteractionCorrectFeedback = true;
                }

                return this.interaction.CorrectFeedbackSubslide;

            case InteractionFeedbackTextType.Incorrect:
                if (forceCreate)
                {
                    this.interaction.ShowInteractionIncorrectFeedback = true;

                    // By-choice incorrect feedback also needs the per-choice subslides created.
                    if (this.interaction.FeedbackType == InteractionFeedbackType.ByChoice)
                    {
                        this.interaction.CreateChoiceSubSlides();
                    }
                }

                var s = this.interaction.IncorrectFeedbackSubslide;
                // With no single incorrect subslide, by-choice feedback falls back to the one
                // wrong-choice subslide, if any.
                if (s == null && this.interaction.FeedbackType == InteractionFeedbackType.ByChoice)
                {
                    s = this.interaction.GetSingleWrongChoiceSubslide();
                }

                return s;

            case InteractionFeedbackTextType.Survey:
                if (forceCreate)
                {
                    this.interaction.ShowInteractionThankYouFeedback = true;
                }

                return this.interaction.ThankYouFeedbackSubslide;
            case InteractionFeedbackTextType.Review:
                if (forceCreate)
                {
                    this.interaction.ShowInteractionReviewFeedback = true;
                }

                return this.interaction.ReviewFeedbackSubslide;
            case InteractionFeedbackTextType.TryAgain:
                if (forceCreate)
                {
                    this.interaction.ShowInteractionTryAgainFeedback = true;
                }

                return this.interaction.TryAgainFeedbackSubslide;
        }

        return null;
    }

    /// <summary>
    /// Fills the fixed label cells, then the cells for this row's type. Each branch sets soundFile
    /// twice: first by LoadAudio, then by GetAudioFile, whose result is the one kept.
    /// </summary>
    private void Load()
    {
        this.nofeedback.Value = "-";
        this.nofeedback.Editable = false;
        this.customfeedback.Value = Resources.CustomSlideLayer;
        this.customfeedback.Editable = false;
        if (this.itemtype == InteractionFeedbackTextType.Correct)
        {
            this.type.Value = Resources.InteractionFeedbackTextTypeCorrect;
            var sd = this.interaction.CorrectFeedbackSubslide;
            this.feedback.Value = this.GetFeedbackText(sd, false);
            this.LoadAudio(sd);
            this.soundFile = GetAudioFile(sd);
            this.points.Value = this.interaction.CorrectPoints;
            this.oppositepoints.Value = this.interaction.IncorrectPoints;
        }
        else if (this.itemtype == InteractionFeedbackTextType.Incorrect)
        {
            this.type.Value = Resources.InteractionFeedbackTextTypeIncorrect;
            var sd = this.interaction.IncorrectFeedbackSubslide;
            // A free-form hotspot with by-choice feedback reads its incorrect text from the
            // subslide named by the scoring data's FeedbackGuid. If the slide is not an ISlide,
            // IncorrectFeedbackSubslide is kept.
            if (this.interaction is IFreeFormHotspotInteractionShape && this.interaction.FeedbackType == InteractionFeedbackType.ByChoice)
            {
                var guid = this.interaction.GetScoringDataInstance().FeedbackGuid;
                var s = this.interaction.Slide as ISlide;
                if (s != null)
                {
                    sd = s.SubSlides.GetSlide(guid);
                }
            }

            this.feedback.Value = this.GetFeedbackText(sd, false);
            this.LoadAudio(sd);
            this.soundFile = GetAudioFile(sd);
            this.points.Value = this.interaction.IncorrectPoints;
            this.oppositepoints.Value = this.interaction.CorrectPoints;
        }
        else if (this.itemtype == InteractionFeedbackTextType.TryAgain)
        {
            this.type.Value = Resources.InteractionFeedbackTextTypeTryAgain;
            var sd = this.interaction.TryAgainFeedbackSubslide;
            // Try Again has no score of its own, so points is locked to "-"; oppositepoints is
            // left unset.
            this.points.Editable = false;
            this.points.Value = "-";
            // With a single attempt, fillDefault is true, so a missing text box yields the default
            // wording instead of bare default RTF.
            var fillprev = this.interaction.Attempts == InteractionAttempts.One;
            this.feedback.Value = this.GetFeedbackText(sd, fillprev);
            this.LoadAudio(sd);
            this.soundFile = GetAudioFile(sd);
        }
        else if (this.itemtype == InteractionFeedbackTextType.Review)
        {
            this.type.Value = Resources.InteractionFeedbackTextTypeReview;
            var sd = this.interaction.ReviewFeedbackSubslide;
            this.points.Editable = false;
            this.points.Value = "-";
            // Review locks both score cells to "-".
            this.oppositepoints.Editable = false;
            this.oppositepoints.Value = "-";
            var fillprev = this.interaction.Attempts == InteractionAttempts.One;
            this.feedback.Value = this.GetFeedbackText(sd, fillprev);
            this.LoadAudio(sd);
            this.soundFile = GetAudioFile(sd);
        }
        else
        {
            this.type.Value = Resources.InteractionFeedbackTextTypeFeedback;
            var sd = this.interaction.ThankYouFeedbackSubslide;
            this.feedback.Value = this.GetFeedbackText(sd, false);
            this.LoadAudio(sd);
            this.soundFile = GetAudioFile(sd);
            // Survey thank-you rows show 0 points; PointsValueChanged does not write this type
            // back.
            this.points.Value = 0;
        }

        // Runs last, using the subslide as it stands without forcing creation.
        this.LoadBranching();
    }

    /// <summary>
    /// Passing null skips the text-box path of GetFeedbackText, so when fillDefault is true the
    /// type's default text is built. Assigning Text goes through the feedback cell, whose
    /// ValueChanged handler is attached by now.
    /// </summary>
    public void LoadDefaultTextIfEmpty()
    {
        if (string.IsNullOrEmpty(this.Text))
        {
            this.Text = this.GetFeedbackText(null, true);
        }
    }

    /// <summary>
    /// Any type not listed maps to Invalid.
    /// </summary>
    public static FeedbackSlideType GetFeedbackSlideType(InteractionFeedbackTextType itemType)
    {
        switch (itemType)
        {
            case InteractionFeedbackTextType.Correct:
                return FeedbackSlideType.Correct;
            case InteractionFeedbackTextType.Incorrect:
                return FeedbackSlideType.Incorrect;
            case InteractionFeedbackTextType.Survey:
                return FeedbackSlideType.ThankYou;
            case InteractionFeedbackTextType.TryAgain:
                return FeedbackSlideType.TryAgain;
            case InteractionFeedbackTextType.Review:
                return FeedbackSlideType.Review;
            default:
                return FeedbackSlideType.Invalid;
        }
    }

    /// <summary>
    /// Disposes the type, feedback and points cells and nulls them. The null checks make a second
    /// call do nothing.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (this.type != null)
        {
            this.type.Dispose();
            this.type = null;
        }

        if (this.feedback != null)
        {
            this.feedback.Dispose();
            this.feedback = null;
        }

        if (this.points != null)
        {
            this.points.Dispose();
            this.points = null;
        }
    }

    protected override void DisposeUnmanagedResources()
    {
        //Unused
    }

    #region IGenericTextBlockClient Members

    /// <summary>
    /// Only survey rows expose text to the spell checker; other rows return an empty string, so
    /// there is nothing to check.
    /// </summary>
    public string SpellingText
    {
        get
        {
            if (this.interactiontranslator.IsSurvey)
            {
                return this.feedback.Value as string;
            }

            return string.Empty;
        }
        set
        {
            // Writes only when the text differs, so an unchanged spelling pass does not trigger
            // the feedback update.
            if ((this.feedback.Value as string) != value)
            {
                this.feedback.Value = value;
            }
        }
    }

    /// <summary>
    /// Registers this item by the name of SpellingText; nameof keeps the name in step with the
    /// property.
    /// </summary>
    public void AddBlocksToSpellCheck(BlockCollection blocks)
    {
        blocks.Add(new GenericTextBlock(this, nameof(this.SpellingText)));
    }

    #endregion IGenericTextBlockClient Members

    /// <summary>
    /// Only Correct and Incorrect scores are stored on the interaction. The unboxing cast needs the
    /// cell to hold an int. Try Again and Review hold "-", but they never reach a cast.
    /// </summary>
    private void PointsValueChanged(object sender, EventArgs e)
    {
        if (this.itemtype == InteractionFeedbackTextType.Correct)
        {
            this.interaction.CorrectPoints = (int)this.points.Value;
        }
        else if (this.itemtype == InteractionFeedbackTextType.Incorrect)
        {
            this.interaction.IncorrectPoints = (int)this.points.Value;
        }
    }

    private void FeedbackValueChanged(object sender, EventArgs e)
    {
        // Groups the hyperlink copy and the text update into one undo step.
        using (this.interaction.UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.Feedback))
        {
            // Hyperlinks and triggers go into the existing text box before the text update, which
            // may rebuild the subslide and replace sd.
            var ntb = FeedbackHelper.GetSubSlideTextBox(this.GetSubSlide(false));
            if (ntb != null)
            {
                this.SaveHyperlinks(ntb);
            }

            FeedbackHelper.UpdateFeedbackText(this.feedback, this.interaction, this, ref this.sd);
        }
    }

    /// <summary>
    /// Null when there is no subslide or it has no text box; the subslide is never forced into
    /// existence here.
    /// </summary>
    internal ITextBox TextBox => FeedbackHelper.GetSubSlideTextBox(this.GetSubSlide(false));

    /// <summary>
    /// Three paths. An existing text box gives its text and refreshes the hyperlink and trigger
    /// caches. With fillDefault, the type's default RTF is loaded and its content replaced by the
    /// type's default plain text. Otherwise only the default RTF is returned. The starting value
    /// interaction.Text survives only when the type matches no case.
    /// </summary>
    public string GetFeedbackText(ISubSlide subslide, bool fillDefault)
    {
        string text;
        var tb = FeedbackHelper.GetSubSlideTextBox(subslide);
        if (tb != null)
        {
            text = tb.Text;
            this.LoadHyperlinks(tb);
        }
        else if (fillDefault)
        {
            var defaultrtf = this.interaction.Text;
            var deftext = string.Empty;

            switch (this.itemtype)
            {
                case InteractionFeedbackTextType.Correct:
                    defaultrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.Correct, this.interaction.Slide);
                    deftext = InteractionBase.GetFeedbackText(FeedbackSlideType.Correct);
                    break;
                case InteractionFeedbackTextType.Incorrect:
                    defaultrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.Incorrect, this.interaction.Slide);
                    deftext = InteractionBase.GetFeedbackText(FeedbackSlideType.Incorrect);
                    break;
                case InteractionFeedbackTextType.Survey:
                    defaultrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.ThankYou, this.interaction.Slide);
                    deftext = InteractionBase.GetFeedbackText(FeedbackSlideType.ThankYou);
                    break;
                case InteractionFeedbackTextType.TryAgain:
                    defaultrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.TryAgain, this.interaction.Slide);
                    deftext = InteractionBase.GetFeedbackText(FeedbackSlideType.TryAgain);
                    break;
                case InteractionFeedbackTextType.Review:
                    defaultrtf = InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.Review, this.interaction.Slide);
                    deftext = InteractionBase.GetFeedbackText(FeedbackSlideType.Review);
                    break;
            }

            using (var te = new TextEditor())
            {
                te.LoadRtfOrState(defaultrtf);
                // Selecting everything and assigning the selection text replaces the whole content
                // with deftext inside the editor document built from the default RTF.
                te.Control.SelectAll();
                te.Control.Document.Selection.Text = deftext;
                // The editor's document state, not plain text, is what the feedback cell stores.
                text = te.Control.Document.State;
            }
        }
        else
        {
            text = this.GetDefaultFeedbackRtf(this.interaction, GetFeedbackSlideType(this.itemtype));
        }

        return text;
    }

    private string GetDefaultFeedbackRtf(IInteractionBaseShape interactionBase, FeedbackSlideType feedbackType)
    {
        return InteractionBase.GetFeedbackDefaultRtf(feedbackType,
                                                interactionBase.Slide);
    }

    private SoundFile GetAudioFile(ISubSlide subSlide)
    {
        return InteractionBase.GetSubSlideSoundFile(subSlide);
    }

    /// <summary>
    /// With no sound on the subslide, soundFile is cleared. A sound whose asset is not an
    /// IAudioAsset leaves soundFile as it was.
    /// </summary>
    private void LoadAudio(ISubSlide subslide)
    {
        var snd = FeedbackHelper.GetSubSlideSound(subslide);
        if (snd != null)
        {
            var wav = snd.Asset as IAudioAsset;
            if (wav != null)
            {
                this.soundFile = new SoundFile(wav.WorkingWave, wav.OriginalFilename);
            }
        }
        else
        {
            this.soundFile = null;
        }
    }

    /// <summary>
    /// False when the row has no subslide yet. Otherwise FeedbackHelper decides for this feedback
    /// slide type.
    /// </summary>
    private bool HasBranching
    {
        get
        {
            var branching = false;
            var sdb = this.GetSubSlide(false);
            if (sdb != null)
            {
                branching = FeedbackHelper.HasBranching(sdb, GetFeedbackSlideType(this.itemtype));
            }

            return branching;
        }
    }

    /// <summary>
    /// With a subslide, branching is read from it into sd. A Try Again row without one defaults to
    /// branching to a slide with an empty guid. Other types keep sd unchanged.
    /// </summary>
    private void LoadBranching()
    {
        var layer = this.GetSubSlide(false);
        if (layer != null)
        {
            InteractionBase.PopulateShapeBranchingData(layer, ref this.sd, GetFeedbackSlideType(this.itemtype));
        }
        else if (this.itemtype == InteractionFeedbackTextType.TryAgain)
        {
            this.sd.BranchingType = ShapeBranchingType.Slide;
            this.sd.BranchGuid = Guid.Empty;
        }
    }

    #region IHyperlinkSource Members

    public IHyperlinkList Hyperlinks => this.hyperlinks;

    public List<ITriggerBase> Triggers => this.triggers;

    /// <summary>
    /// Replaces both caches with the text box's current entries, so links from a previous subslide
    /// do not carry over.
    /// </summary>
    private void LoadHyperlinks(ITextBox tb)
    {
        if (tb != null)
        {
            this.hyperlinks.Clear();
            foreach (var h in tb.Hyperlinks)
            {
                this.hyperlinks.Add(h);
            }

            this.triggers.Clear();
            foreach (var t in tb.Triggers)
            {
                this.triggers.Add(t);
            }
        }
    }

    public void SaveHyperlinks(ITextBox tb)
    {
        if (tb != null)
        {
            // Rewritten only when either side has entries, which leaves the box untouched when
            // both are empty. Only the hyperlink list is marked dirty afterwards.
            if (tb.Hyperlinks.Count > 0 || this.Hyperlinks.Count > 0)
            {
                tb.Hyperlinks.Clear();
                foreach (var h in this.Hyperlinks)
                {
                    tb.Hyperlinks.Add(h);
                }

                tb.Hyperlinks.MakeDirty();
            }

            if (tb.Triggers.Count > 0 || this.Triggers.Count > 0)
            {
                tb.Triggers.Clear();
                foreach (var t in this.Triggers)
                {
                    tb.Triggers.Add(t);
                }
            }
        }
    }

    #endregion IHyperlinkSource Members
}
