/*
 * Presents one choice of an interaction as an editable grid row of five values (correct flag,
 * text, feedback, matching text and points) and writes edits back to the choice. The constructor
 * reads the choice's shape, scoring data and feedback subslide to seed those values, and only then
 * subscribes the change handlers. After that, each edit flows from a grid value into the shape,
 * the freeform choice or the scoring data, and is reported to the owning
 * GridListInteractionTranslator. Hotspot rows also keep their clickable area as fractions of the
 * slide size, which SetHotspotProperties and CommitHotspotItem turn into a new shape.
 * GetComboValues supplies the shape options for freeform and drag-drop rows, and the spelling
 * members expose text and feedback to the spell checker.
 */
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    [Serializable]
    public sealed class GridListChoiceTranslator : CollectionItem, IGridListItem, IGenericTextBlockClient, IHyperlinkSource, IFeedbackProvider
    {
        #region Private Fields

        /// <summary>
        /// Data IDs label each grid value. GetComboValues compares the text and matching IDs
        /// against GridListItemValue.DataID to tell which column a shape was picked in.
        /// </summary>
        public const string DataIdCorrectCheck = "dataIDCorrectCheck";
        public const string DataIdInteractionText = "dataIDInteractionText";
        public const string DataIdInteractionFeedback = "dataIDInteractionFeedback";
        public const string DataIdInteractionPoints = "dataIDInteractionPoints";
        public const string DataIdInteractionOppositePoints = "dataIDInteractionOppositePoints";
        public const string DataIdInteractionMatchingText = "dataIDMatchingText";
        /// <summary>
        /// Cache of candidate shapes for the combo lists. GetComboValues fills it only while it is
        /// empty, so after the first fill it is not rebuilt for this row.
        /// </summary>
        private readonly List<FreeFormItemValue> freeformvalues = [];

        /// <summary>
        /// Entry with no shape, appended at the end of every drag-drop combo list. Picking it makes
        /// GlivTextValueChanged set the freeform choice's ShapeGuid to Guid.Empty.
        /// </summary>
        private readonly FreeFormItemValue nulldragdropvalue = new(null);
        private readonly IInteractionBaseShape interaction;
        private readonly GridListInteractionTranslator interactiontranslator;

        private readonly GridListItemValue glivChecked;

        private readonly GridListItemValue glivFeedback;

        private readonly GridListItemValue glivMatchingText;

        private readonly GridListItemValue glivPoints;

        private readonly GridListItemValue glivText;

        private readonly GridListItemValues vals;
        private IScoringDataProvider choice;
        /// <summary>
        /// Lazily created key that ID returns for choices that are not shapes. Once generated, it
        /// stays the same for the life of this translator.
        /// </summary>
        private Guid guid = Guid.Empty;

        private IBranchingData sd;
        private SoundFile soundFile;

        private readonly IHyperlinkList feedbackhyperlinks;
        private readonly List<ITriggerBase> triggers;

        private bool hotspotcorrect;
        /// <summary>
        /// Hotspot bounds as fractions of the slide's width and height, not pixels. The constructor
        /// computes them and PositionHotspotShape converts them back.
        /// </summary>
        private RectangleF hotspotpctrectangle =  Rectangle.Empty;

        /// <summary>
        /// Freeform hotspot outline. The constructor stores each point multiplied by 1000 and
        /// truncated to an int.
        /// </summary>
        private List<Point> hotspotpoints;
        private float hotspotrotation;
        private HotspotType hotspottype;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The grid values are assigned while the handlers are still unsubscribed. As a result,
        /// seeding them here writes nothing back to the model and sends no notifications to the
        /// translator.
        /// </summary>
        public GridListChoiceTranslator(IScoringDataProvider choice, IInteractionBaseShape interaction, GridListInteractionTranslator interactionTranslator)
        {
            this.choice = choice;
            this.interaction = interaction;
            interactiontranslator = interactionTranslator;

            #region Init GridListItemValues
            glivChecked = new GridListItemValue(DataIdCorrectCheck);
            // Only the text and matching-text values are GridListChoiceItemValue built with this
            // row. The constructor reads ComboValues from them for freeform interactions.
            glivText = new GridListChoiceItemValue(this, DataIdInteractionText);
            glivFeedback = new GridListItemValue(DataIdInteractionFeedback);
            glivMatchingText = new GridListChoiceItemValue(this, DataIdInteractionMatchingText);
            glivPoints = new GridListItemValue(DataIdInteractionPoints);
            // this will be the default - will be overridden below
            ISubSlide feedback = null;
            #endregion Init GridListItemValues

            #region Init Initial Values
            // These defaults are what remains when choice is null, because the scoring branch
            // below is skipped.
            glivPoints.Value = 0;
            glivChecked.Value = false;
            #endregion Init Initial Values

            feedbackhyperlinks = new HyperlinkTable(this); // needed for hyperlinks within feedback text

            triggers = [];// needed for triggers in feedback text

            #region Business logic for default grid list values
            // A null choice is handled in the else branch further down. There the text gets the
            // interaction's default RTF and the branching data is left empty.
            if (choice != null)
            {
                if (choice is IShape shp)
                {
                    glivText.Value = shp.Text;
                    // A matching drag-drop item shows its drop area as the text and its drag item
                    // as the matching text. If either part is null, the chain falls through to the
                    // dropdown and hotspot checks.
                    if (shp is IMatchingDragDropItemShape ds && ds.DropArea != null && ds.DragItem != null)
                    {
                        glivText.Value = ds.DropArea.Text;
                        glivMatchingText.Value = ds.DragItem.Text;
                    }
                    else if (shp is IInteractionLabeledDropDownShape lds)
                    {
                        glivMatchingText.Value = lds.DropDown.Text;
                    }
                    else if (interaction is IFreeFormHotspotInteractionShape hs)
                    {
                        glivText.Value = shp.Name;
                        if (shp is IClickableAreaOvalShape)
                        {
                            hotspottype = HotspotType.Oval;
                        }
                        else if (shp is IClickableAreaRectangleShape)
                        {
                            hotspottype = HotspotType.Rectangle;
                        }
                        else
                        {
                            hotspottype = HotspotType.Freeform;
                            // Any hotspot shape that is neither oval nor rectangle is cast to the
                            // freeform interface. A shape of another kind would make this cast
                            // throw InvalidCastException.
                            var clickableareafreeform = (IClickableAreaFreeformShape)shp;
                            List<Point> points = [];
                            foreach (var pt in clickableareafreeform.Points)
                            {
                                // Example: a point at (0.1234, 0.5) is stored as (123, 500). The
                                // fractional part beyond three decimals is dropped by the int
                                // cast.
                                points.Add(new Point((int)(pt.X * 1000), (int)(pt.Y * 1000)));
                            }
                            hotspotpoints = points;
                        }

                        hotspotrotation = shp.Rotation;
                        // calculate relative to rectangle of entire screen

                        var rectCanvas = new RectangleF(0, 0, hs.Slide.Size.Width, hs.Slide.Size.Height);
                        var rectChildPct = RectangleF.Empty;
                        // The shape's location is normalized first, and then each edge is divided
                        // by the slide size, which is the canvas at origin (0,0).
                        var rectChild = ImagingHelper.NormalizeRectangle(shp.Location);

                        // Example: on an 800x600 slide, a shape at (200,150) sized 400x300 gives
                        // X=0.25, Y=0.25, Width=0.5, Height=0.5. PositionHotspotShape multiplies
                        // these back out.
                        rectChildPct.X = (rectChild.Left - rectCanvas.Left) / rectCanvas.Width;
                        rectChildPct.Y = (rectChild.Top - rectCanvas.Top) / rectCanvas.Height;
                        rectChildPct.Width = rectChild.Width / rectCanvas.Width;
                        rectChildPct.Height = rectChild.Height / rectCanvas.Height;
                        hotspotpctrectangle = rectChildPct;
                    }
                }
                else if (interaction is IFreeFormInteractionBaseShape)
                {
                    // this is for standard and freeform dragdrop questions
                    // the choice type is IInteractionFreeFormChoice
                    if (choice is IInteractionFreeFormChoice ffc)
                    {
                        // A freeform choice stores only shape guids. Each guid is resolved to a
                        // slide shape and then matched by reference against the combo entries.
                        // When no entry holds that shape, the value stays null.
                        var shpcorrect = ((IShape)interaction).Slide.GetShape(ffc.ShapeGuid);
                        FreeFormItemValue correctValue = null;
                        foreach (FreeFormItemValue ffiv in (object[])glivText.ComboValues)
                        {
                            if (ffiv.Shape == shpcorrect)
                            {
                                correctValue = ffiv;
                                break;
                            }
                        }
                        glivText.Value = correctValue;

                        var shpmatch = ((IShape)interaction).Slide.GetShape(ffc.MatchShapeGuid);
                        FreeFormItemValue matchValue = null;
                        foreach (FreeFormItemValue ffiv in (object[])glivMatchingText.ComboValues)
                        {
                            if (ffiv.Shape == shpmatch)
                            {
                                matchValue = ffiv;
                                break;
                            }
                        }
                        glivMatchingText.Value = matchValue;

                        // If neither guid resolves to a shape, the choice carries plain text, and
                        // that text replaces the null combo value.
                        if (shpcorrect == null && shpmatch == null)
                        {
                            // freeform and no shapes but has text
                            glivText.Value = ffc.Text;
                        }
                    }
                }


                // The scoring data is read once here and supplies the correct flag, the feedback
                // guid and the points.
                var scoreproperties = choice.GetScoringDataInstance();

                // When scoring is per interaction, the row's correct flag is shown as false
                // whatever the choice's own data says.
                if (this.interaction.ScoreType == InteractionScoreType.ByInteraction)
                {
                    glivChecked.Value = false;
                }
                else
                {
                    // A checked button reports its Checked state; any other choice reports the
                    // Correct flag from its scoring data.
                    ICheckedButton cb = choice as ICheckedButton;
                    glivChecked.Value = cb != null ? cb.Checked : scoreproperties.Correct;
                }




                // The feedback subslide is searched among the subslides of
                // ProjectProvider.CurrentSlide. GetFeedbackSubSlide and GlivFeedbackValueChanged
                // search interaction.Slide.RootSlide instead.
                var feedbackguid = scoreproperties.FeedbackGuid;
                if (feedbackguid != Guid.Empty)
                {
                    var s = ProjectProvider.CurrentSlide;
                    if (s != null)
                    {
                        foreach (var f in s.SubSlides)
                        {
                            if (f.Guid == feedbackguid)
                            {
                                feedback = f;
                                break;
                            }
                        }
                    }
                }

                // The guid assigned here is only temporary. Both branches below replace it with
                // feedback text, either from the subslide's text box or the default RTF.
                glivFeedback.Value = feedbackguid;
                glivPoints.Value = scoreproperties.Points;

                if (feedback != null)
                {
                    // When the subslide has a feedback text box, its text, hyperlinks and triggers
                    // are loaded. Otherwise the default RTF is chosen from the correctness and
                    // survey state.
                    var tb = InteractionBase.GetSubSlideFeedbackTextBox(feedback);
                    if (tb != null)
                    {
                        glivFeedback.Value = tb.Text;
                        LoadFeedbackHyperlinks(tb);
                    }
                    else
                    {
                        glivFeedback.Value = GetDefaultFeedbackRtf(choice, interaction);
                    }
                    // The branching data is filled from the subslide as Correct-type feedback, and
                    // any sound is taken from that same subslide.
                    sd = new ShapeBranchingData();
                    InteractionBase.PopulateShapeBranchingData(feedback, ref sd, FeedbackSlideType.Correct);

                    soundFile = InteractionBase.GetSubSlideSoundFile(feedback);
                }
                else
                {
                    glivFeedback.Value = GetDefaultFeedbackRtf(choice, interaction);
                    sd = new ShapeBranchingData();
                }
            }
            else
            {
                // For null choices on interactions other than drag-drop, both text columns start
                // with the interaction's default choice RTF.
                if (!(interaction is IDragDropInteractionShape))
                {
                    // for question, of type dragdrop, we don't need to set defaults because we inherit from Zaldaren shapes
                    glivText.Value = interaction.ChoiceDefaultRtf;
                    glivMatchingText.Value = interaction.ChoiceDefaultRtf;
                }
                sd = new ShapeBranchingData();
            }
            /*
             * When there is no choice - as would be the case in any interactions that does not have associated choices like Matching for example -
             * 
             * the defaulttvalue for DataIDInteractionFeedback is incorrectly the 'Response correct' message , always.  
             * 
             * the following block of code fixes this
             */
            if (feedback == null)
            {
                // feedback is null when choice is null or when no subslide matched the guid. In
                // either case GetDefaultFeedbackRtf gives Incorrect, Correct or ThankYou text;
                // with a null choice, Incorrect or ThankYou.
                glivFeedback.Value = GetDefaultFeedbackRtf(choice, interaction);
            }
            else
            {
                // This repeats the lookup made in the choice branch, so the final feedback value
                // is the text box text whenever one exists.
                var fdbktb = InteractionBase.GetSubSlideFeedbackTextBox(feedback);
                glivFeedback.Value = fdbktb != null ? fdbktb.Text : GetDefaultFeedbackRtf(choice, interaction);
            }

            #endregion Business logic for default grid list values

            // The five values are grouped in this order into the collection that the Values getter
            // hands to the grid.
            vals = new GridListItemValues(
                [
                    glivChecked, glivText, glivFeedback, glivMatchingText, glivPoints
                ]);
            // value changed events
            glivText.ValueChanged += GlivTextValueChanged;
            // The handlers are attached only now, so every later assignment to these values goes
            // through them.
            glivFeedback.ValueChanged += GlivFeedbackValueChanged;
            glivPoints.ValueChanged += GlivPointsValueChanged;
            glivChecked.ValueChanged += GlivCheckedValueChanged;
            glivMatchingText.ValueChanged += GlivMatchingTextValueChanged;
        }

        #endregion Public Constructors

        #region Private Properties

        /// <summary>
        /// This is null for choices that are not shapes, such as freeform choices. Every setter
        /// uses it to decide where an edit is written.
        /// </summary>
        private IShape ChoiceShape => choice as IShape;

        #endregion Private Properties

        #region Public Properties

        // Used by dragdrop matching text
        public string MatchingText => glivMatchingText.Value as string;

        /// <summary>
        /// Getter: a checked button gives its Checked state, any other choice gives its scoring
        /// Correct flag, and a null choice gives false.
        /// </summary>
        public bool Checked
        {
            get
            {
                var ret = false;

                if (ChoiceShape is ICheckedButton button)
                {
                    ret = (bool)button.Checked;
                }
                else if (choice != null)
                {
                    ret = choice.GetScoringDataInstance().Correct;
                }
                return ret;
            }
            set
            {
                // The setter does nothing when the value is unchanged, so it opens no undo group
                // and sends no notification.
                if (Checked != value)
                {
                    if (ChoiceShape is ICheckedButton button)
                    {
                        if (button.Checked != value)
                        {
                            // Before the button's state is flipped, every shape in
                            // ChoiceShape.Shapes except the button is recorded in one Checked undo
                            // group.
                            using (var undo = ChoiceShape.UndoManager.BeginUndoGrouping(
                                ElbeLia.Properties.CaptureResources.Resources.Checked))
                            {
                                foreach (var shape in ChoiceShape.Shapes)
                                {
                                    if (shape != button)
                                    {
                                        undo.Add(shape);
                                    }
                                }
                                button.Checked = value;
                                interactiontranslator.NotifyCorrectChanged(this);
                            }
                        }
                    }
                    else
                    {
                        // Every choice of the interaction that supports IHistoryData is recorded
                        // first, so the flag change and the subslide update undo together.
                        using (var undo = interaction.UndoManager.BeginUndoGrouping(
                                ElbeLia.Properties.CaptureResources.Resources.Checked))
                        {
                            // Inside this loop, choice is a local that hides the field. The null
                            // check after the loop refers to the field again.
                            foreach (var choice in interaction.Choices)
                            {
                                if (choice is IHistoryData hd)
                                {
                                    undo.Add(hd);
                                }
                            }
                            // Both branches set Correct and then call UpdateChoiceSubSlides. If
                            // choice is null, only the translator is notified.
                            if (ChoiceShape != null)
                            {
                                ChoiceShape.GetScoringDataInstance().Correct = value;
                                interaction.UpdateChoiceSubSlides();
                            }
                            else if (choice != null)
                            {
                                choice.GetScoringDataInstance().Correct = value;
                                interaction.UpdateChoiceSubSlides();
                            }
                            interactiontranslator.NotifyCorrectChanged(this);
                        }
                    }
                }
            }
        }

        public IScoringDataProvider Choice
        {
            get => choice;
            set => choice = value;
        }

        public SoundFile SoundFile
        {
            get => soundFile;
            set => soundFile = value;
        }

        public IBranchingData Branching => sd;

        /// <summary>
        /// Surveys always use survey feedback text. Otherwise the text type follows the current
        /// Checked state.
        /// </summary>
        InteractionFeedbackTextType IFeedbackProvider.FeedbackTextType => interaction.IsSurvey
            ? InteractionFeedbackTextType.Survey
            : Checked ? InteractionFeedbackTextType.Correct
                : InteractionFeedbackTextType.Incorrect;

        FeedbackSlideType IFeedbackProvider.FeedbackSlideType => interaction.IsSurvey
            ? FeedbackSlideType.ThankYou
            : Checked ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect;

        IHyperlinkList IFeedbackProvider.FeedbackHyperlinks => FeedbackHyperlinks;

        /// <summary>
        /// With force, ShowFeedback is switched on and the choice subslides are created before the
        /// lookup, so the matching subslide can be found. Without force, the result may be null.
        /// </summary>
        ISubSlide IFeedbackProvider.GetFeedbackSubSlide(bool force)
        {
            if (force)
            {
                choice.GetScoringDataInstance().ShowFeedback = true;
                interaction.CreateChoiceSubSlides();
            }
            return GetFeedbackSubSlide();
        }

        /* since sorting possibilities exist for itemvalues in the treelistview we cannot rely on setting values in this file only -
         * see the BoolComparer class in GridListViewSorter */
        private void GlivPointsValueChanged(object sender, EventArgs e)
        {
            // glivPoints.Value is unboxed as int. The constructor seeds it with 0 or with the
            // scoring data's Points value.
            Choice.GetScoringDataInstance().Points = (int)glivPoints.Value;
        }

        private void GlivTextValueChanged(object sender, EventArgs e)
        {
            // An undo group is opened only when none is open yet; C# allows using on null. Nested
            // edits therefore join the outer group.
            using (interaction.UndoManager.IsGrouping
                ? null
                : interaction.UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.EditChoice))
            {
                if (ChoiceShape != null)
                {
                    // Where the text goes depends on the shape: a matching drag-drop item writes
                    // its drop area, a clickable area writes its name as plain text, and any other
                    // shape writes its Text.
                    if (ChoiceShape is IMatchingDragDropItemShape ds)
                    {
                        ds.DropArea.Text = glivText.Value as string;
                    }
                    else if (ChoiceShape is IClickableArea)
                    {
                        ChoiceShape.Name = Answer.GetPlainText(glivText.Value as string);
                    }
                    else
                    {
                        ChoiceShape.Text = glivText.Value as string;
                    }
                }
                else
                {
                    // For a freeform choice, Text receives the value only when it is a string; an
                    // `as` cast of a FreeFormItemValue yields null. ShapeGuid follows the picked
                    // combo entry.
                    if (Choice is IInteractionFreeFormChoice ffc && interaction is IFreeFormInteractionBaseShape)
                    {
                        ffc.Text = glivText.Value as string;

                        if (glivText.Value is FreeFormItemValue value)
                        {
                            if (value.Shape != null)
                            {
                                ffc.ShapeGuid = value.Shape.Guid;
                            }
                            else
                            {
                                // this allows user to choose a drag drop option
                                ffc.ShapeGuid = Guid.Empty;
                            }
                        }
                    }
                }
                // After any text edit, the drag order is adjusted through the translator, and then
                // the translator is notified of the change.
                AdjustDragDropDragOrder();
                interactiontranslator.NotifyAddComplete(this);
                interactiontranslator.NotifyChoiceTextChanged(this);
            }
        }

        private void GlivFeedbackValueChanged(object sender, EventArgs e)
        {
            // Only shape choices and freeform choices update their feedback here.
            // NotifyAddComplete is sent in every case.
            if (ChoiceShape != null || Choice is IInteractionFreeFormChoice)
            {
                FeedbackHelper.UpdateFeedbackText(glivFeedback, interaction, this, ref sd);

                // FeedbackHelper.UpdateFeedbackText runs first. Hyperlinks and triggers are then
                // reloaded from whichever subslide now matches the choice's feedback guid.
                var feedback = Choice.GetScoringDataInstance().FeedbackGuid;
                foreach (var f in interaction.Slide.RootSlide.SubSlides)
                {
                    if (f.Guid == feedback)
                    {
                        var tb = InteractionBase.GetSubSlideFeedbackTextBox(f);
                        if (tb != null)
                        {
                            LoadFeedbackHyperlinks(tb);
                        }
                    }
                }
            }
            interactiontranslator.NotifyAddComplete(this);
        }

        private void GlivMatchingTextValueChanged(object sender, EventArgs e)
        {
            if (ChoiceShape != null)
            {
                // The matching text goes to the drag item, to the dropdown, or otherwise to the
                // shape's own Text. The first two writes are wrapped in a Text undo group.
                if (ChoiceShape is IMatchingDragDropItemShape ms && ms.DragItem != null)
                {
                    using (ms.UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.Text))
                    {
                        ms.DragItem.Text = glivMatchingText.Value as string;
                    }
                }
                else if (ChoiceShape is IInteractionLabeledDropDownShape lds && lds.DropDown != null)
                {
                    using (lds.UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.Text))
                    {
                        lds.DropDown.Text = glivMatchingText.Value as string;
                    }
                }
                else
                {
                    ChoiceShape.Text = glivMatchingText.Value as string;
                }
            }
            else if (Choice is IInteractionFreeFormChoice ffc)
            {
                if (glivMatchingText.Value is FreeFormItemValue value)
                {
                    if (value.Shape != null)
                    {
                        ffc.MatchShapeGuid = value.Shape.Guid;
                        // When a match shape is picked while the text column holds an empty
                        // string, the text becomes a shape-less entry. That assignment runs
                        // GlivTextValueChanged, which sets ShapeGuid to Guid.Empty.
                        if (glivText.Value is string && string.IsNullOrEmpty(glivText.Value as string))
                        {
                            glivText.Value = new FreeFormItemValue(null);
                        }
                    }
                    else
                    {
                        ffc.MatchShapeGuid = Guid.Empty;
                    }
                }
            }
        }

        private void GlivCheckedValueChanged(object sender, EventArgs e)
        {
            // The assignment goes through the Checked setter, which handles undo and
            // notifications. Afterwards Checked is read back from the model, and only a true
            // result sends NotifyAddComplete.
            Checked = (bool)glivChecked.Value;
            if (Checked)
            {
                interactiontranslator.NotifyAddComplete(this);
            }
        }

        public IHyperlinkList FeedbackHyperlinks => feedbackhyperlinks;

        public List<ITriggerBase> Triggers => triggers;

        /// <summary>
        /// Link up the hyperlinks and triggers in the shapefeedbacktextbox (in studio 2) to the gridlistitem.feedback property
        /// </summary>
        /// <param name="tb"></param>
        private void LoadFeedbackHyperlinks(ITextBox tb)
        {
            // The existing links and triggers are replaced, not appended to. Any trigger that is
            // not an ITriggerBase is added as null by the `as` cast.
            if (tb != null)
            {
                feedbackhyperlinks.Clear();
                foreach (var th in tb.Hyperlinks)
                {
                    feedbackhyperlinks.Add(th);
                }
                feedbackhyperlinks.MakeDirty();

                triggers.Clear();
                foreach (var trigger in tb.Triggers)
                {
                    triggers.Add(trigger as ITriggerBase);
                }
            }
        }

        public HotspotType HotspotType
        {
            get => hotspottype;
            set => hotspottype = value;
        }

        public RectangleF HotspotPctRectangle
        {
            get => hotspotpctrectangle;
            set
            {
                // The shape is moved only when the rectangle changes. SetHotspotProperties writes
                // the field directly, so it moves nothing.
                if (hotspotpctrectangle != value)
                {
                    hotspotpctrectangle = value;
                    PositionHotspotShape(ChoiceShape);
                }
            }
        }

        public List<Point> HotspotPoints
        {
            get => hotspotpoints;
            set => hotspotpoints = value;
        }

        public float HotspotRotation
        {
            get => hotspotrotation;
            set => hotspotrotation = value;
        }

        /// <summary>
        /// Correctness is kept in hotspotcorrect because the shape does not exist yet.
        /// CommitHotspotItem applies it to the new shape.
        /// </summary>
        public void SetHotspotProperties(bool correct, HotspotType type, RectangleF pctRect)
        {
            // more updates are needed after choice shape has been processed - Method CommitHotspotItem
            // host will call CommitHotspotItem after calling SetHotspotProperties
            glivChecked.Value = correct;
            hotspotcorrect = correct;
            hotspotpctrectangle = pctRect;
            HotspotType = type;
        }

        public void CommitHotspotItem()
        {
            // This requires a hotspot interaction; the cast throws for any other kind. The root
            // slide is ensured before a choice shape is added.
            var hotspot = (IFreeFormHotspotInteractionShape)interaction;
            QuestionControlBase.EnsureRootSlide();
            IShape newitem;
            if (HotspotType == HotspotType.Oval)
            {
                newitem = hotspot.AddOvalChoice() as IShape;
            }
            else if (HotspotType == HotspotType.Rectangle)
            {
                newitem = hotspot.AddRectangleChoice() as IShape;
            }
            else
            {
                var pts = new List<PointF>();
                foreach (var pt in HotspotPoints)
                {
                    var ptf = new PointF(pt.X, pt.Y);
                    pts.Add(ptf);
                }
                // Freeform hotspots need HotspotPoints to be set. Each stored int point is passed
                // on unchanged as a PointF.
                newitem = hotspot.AddFreeformChoice([.. pts]) as IShape;
            }

            if (newitem != null)
            {
                // The new shape gets the stored correct flag, its name goes into the text column,
                // and its appearance changes are grouped under FormatHotspot.
                newitem.GetScoringDataInstance().Correct = hotspotcorrect;
                glivText.Value = newitem.Name;
                using (var undo = UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.FormatHotspot))
                {
                    undo.Add(newitem.Appearance);
                    ClickableAreaHelper.PopulateClickableShapeProperties(newitem, hotspotcorrect);
                }
                // Text reads back glivText, so the shape's name passes through the grid value
                // before it is written to the shape.
                newitem.Name = Text;
                // From here on, the new shape is the choice, so later edits and
                // PositionHotspotShape act on it.
                choice = newitem;
                PositionHotspotShape(newitem);
            }
        }

        /// <summary>
        /// This reverses the constructor's fraction math. Example: X=0.25 on an 800-wide slide
        /// gives 200, and Width=0.5 gives 400. The move is recorded under MoveHotspot, and the
        /// shape is brought to the front.
        /// </summary>
        private void PositionHotspotShape(IShape s)
        {
            using (var undo = UndoManager.BeginUndoGrouping(ElbeLia.Properties.CaptureResources.Resources.MoveHotspot))
            {
                undo.Add(s);
                var rectCanvas = new RectangleF(0, 0, s.Slide.Size.Width, s.Slide.Size.Height);
                var rectChild = RectangleF.Empty;

                rectChild.X = rectCanvas.Left + (HotspotPctRectangle.X * rectCanvas.Width);
                rectChild.Y = rectCanvas.Top + (HotspotPctRectangle.Y * rectCanvas.Height);
                rectChild.Width = HotspotPctRectangle.Width * rectCanvas.Width;
                rectChild.Height = HotspotPctRectangle.Height * rectCanvas.Height;
                s.Location = rectChild;
                s.BringToFront();
                interactiontranslator.NotifyChoiceTextChanged(this);
            }
        }

        #endregion Public Properties

        #region IGenericTextBlockClient members

        /// <summary>
        /// The setter assigns only when the text differs, so an unchanged spelling pass does not
        /// run GlivTextValueChanged.
        /// </summary>
        public string SpellingText
        {
            get => glivText.Value as string;
            set
            {
                if ((glivText.Value as string) != value)
                {
                    glivText.Value = value;
                }
            }
        }

        /// <summary>
        /// Feedback is offered for spell checking only when the translator's feedback is ByChoice.
        /// Otherwise the getter returns an empty string.
        /// </summary>
        public string SpellingFeedback
        {
            get
            {
                if (interactiontranslator.FeedbackType == InteractionFeedbackType.ByChoice)
                {
                    return glivFeedback.Value as string;
                }
                return string.Empty;
            }
            set
            {
                if ((glivFeedback.Value as string) != value)
                {
                    glivFeedback.Value = value;
                }
            }
        }

        /// <summary>
        /// The two blocks refer to the spelling properties by name, which is how corrections are
        /// read from and written back to this row.
        /// </summary>
        public void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            blocks.Add(new GenericTextBlock(this, nameof(SpellingText)));
            blocks.Add(new GenericTextBlock(this, nameof(SpellingFeedback)));
        }

        public Guid BlockGuid => Guid;

        public string SpellingLink => string.Empty;

        public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
        }

        #endregion IGenericTextBlockClient members

        #region IGridListItem Members

        /// <summary>
        /// Each read refreshes the feedback icon. Audio plus branching, audio only, branching only
        /// or neither each pick a different image. The constructor assigns sd on every path, so it
        /// is not null here.
        /// </summary>
        public GridListItemValues Values
        {
            get
            {
                // this is so that there can be a visual inidcator
                // that the question is both branching or sound dependent
                bool hasaudio = SoundFile != null && SoundFile.HasAudio;
                // Branching counts only when its type is neither NextSlide nor Unassigned.
                bool hasbranching = sd.BranchingType != ShapeBranchingType.NextSlide && sd.BranchingType != ShapeBranchingType.Unassigned;

                if (hasaudio && hasbranching)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.BranchingWithAudio);
                }
                else if (hasaudio)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.Speaker);
                }
                else if (hasbranching)
                {
                    glivFeedback.RightImage = StockResources.GetSharedImage(StockImages.Branching);
                }
                else
                {
                    glivFeedback.RightImage = null;
                }
                return vals;
            }
        }

        /// <summary>
        /// Example: a choice included in the shuffle shows none. Setting any value with the
        /// anchored bit sets IncludeInShuffle to false.
        /// </summary>
        public GridListItemLinkType Link
        {
            get => Choice.GetScoringDataInstance().IncludeInShuffle ? GridListItemLinkType.none : GridListItemLinkType.anchored;
            set => Choice.GetScoringDataInstance().IncludeInShuffle = (value & GridListItemLinkType.anchored) == 0;
        }

        /// <summary>
        /// Shape choices use the shape's UniqueKey. Other choices get a GUID in "D" format,
        /// generated on first read.
        /// </summary>
        public string ID
        {
            get
            {
                if (choice is not IShape shape)
                {
                    if (guid == Guid.Empty)
                    {
                        guid = Guid.NewGuid();
                    }
                    return guid.ToString("D");
                }

                return shape.UniqueKey;
            }
        }

        /// <summary>
        /// Rows always report themselves as visible, and the setter ignores its value.
        /// </summary>
        public bool Visible
        {
            get => true;
            set
            {
            }
        }

        /// <summary>
        /// Only ButtonClicked is handled. sd and soundFile are passed by ref so the feedback form
        /// can replace them.
        /// </summary>
        public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            if (eventType == GridListItemEvent.ButtonClicked)
            {
                // used to display feedback operations. 
                // template will open , and corresponding subslide will be 'gotoguid'
                FeedbackHelper.ShowFeedbackForm(glivFeedback, interaction, this, ref sd, ref soundFile, choice
                    .GetScoringDataInstance(), choice as ITriggerProvider);
            }
        }

        #endregion IGridListItem Members

        #region Explorer Members

        public string Text => glivText.Value as string;

        #endregion Explorer Members

        #region Player Members

        public RectangleF Bounds => RectangleF.Empty;


        /// <summary>
        /// This requires interaction.Layer to be a Layer; the stage context comes from its layer
        /// collection.
        /// </summary>
        public IImageContext ImageContext => ((Layer)interaction.Layer).Layers.StageContext;

        public void PaintText(PaintLayerEventArgs e)
        {
        }

        #endregion Player Members

        /// <summary>
        /// The candidate shapes exclude the interaction itself, grouped, non-visual, video and dial
        /// shapes. Interactions that are not freeform get an empty array.
        /// </summary>
        public object[] GetComboValues(string dataId)
        {
            if (freeformvalues.Count == 0)
            {
                foreach (var shp in interaction.Slide.Shapes)
                {
                    if (shp != interaction && !shp.IsGrouped && !shp.IsNonVisual && !(shp is IVideoShape))
                    {
                        if (shp.DialData.DialType == DialType.None)
                        {
                            freeformvalues.Add(new FreeFormItemValue(shp));
                        }
                    }
                }
            }

            if (interaction is IFreeFormInteractionBaseShape)
            {
                // For drag-drop, first every row's picked text shapes and matching shapes are
                // collected, together with this row's own picks.
                if (interaction is IDragDropInteractionShape)
                {
                    var text = new List<IShape>();
                    var matching = new List<IShape>();
                    IShape foundtextshape = null;
                    IShape foundmatchshape = null;
                    foreach (IGridListItem ggli in interactiontranslator.GridListItems)
                    {
                        var found = ggli.Equals(this);
                        foreach (GridListItemValue gliv in ggli.Values)
                        {
                            if (gliv.Value is FreeFormItemValue ffiv)
                            {
                                if (gliv.DataID == DataIdInteractionText)
                                {
                                    text.Add(ffiv.Shape);
                                    if (found)
                                    {
                                        foundtextshape = ffiv.Shape;
                                    }
                                }

                                else if (gliv.DataID == DataIdInteractionMatchingText)
                                {
                                    matching.Add(ffiv.Shape);
                                    if (found)
                                    {
                                        foundmatchshape = ffiv.Shape;
                                    }
                                }
                            }
                        }
                    }
                    var retlist = new List<object>();
                    foreach (var val in freeformvalues)
                    {
                        var ok = true;
                        // Example: if row A uses shape S as text, then row B's text list omits S,
                        // and so does its matching list. This row always keeps its own current
                        // pick.
                        if (dataId == DataIdInteractionText)
                        {
                            if (val.Shape != foundtextshape)
                            {
                                ok = !(text.Contains(val.Shape) || matching.Contains(val.Shape));
                            }
                        }
                        else if (dataId == DataIdInteractionMatchingText)
                        {
                            if (val.Shape != foundmatchshape)
                            {
                                ok = !text.Contains(val.Shape);
                            }
                        }

                        if (ok)
                        {
                            retlist.Add(val);
                        }
                    }
                    // Every drag-drop list ends with the shape-less entry, so a pick can be
                    // cleared.
                    retlist.Add(nulldragdropvalue);
                    return retlist.ToArray();
                }

                // For other freeform interactions, dataId is ignored. A shape is offered only if
                // no other row holds it in any value.
                var freeformlist = new List<object>();
                foreach (var val in freeformvalues)
                {
                    var found2 = false;
                    foreach (IGridListItem ggli in interactiontranslator.GridListItems)
                    {
                        var meself = ggli.Equals(this);
                        foreach (GridListItemValue gliv in ggli.Values)
                        {
                            if (gliv.Value is FreeFormItemValue ffiv && ffiv.Shape == val.Shape)
                            {
                                if (!meself)
                                {
                                    found2 = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!found2)
                    {
                        freeformlist.Add(val);
                    }
                }
                return freeformlist.ToArray();
            }
            return [];
        }


        /// <summary>
        /// A null provider counts as incorrect. Example: a checked button in a graded question
        /// gives the Correct default, and any survey gives ThankYou.
        /// </summary>
        private string GetDefaultFeedbackRtf(IScoringDataProvider scoringDataProvider, IInteractionBaseShape interactionBase)
        {
            var correct = false;
            if (scoringDataProvider != null)
            {
                if (scoringDataProvider is ICheckedButton cb)
                {
                    correct = cb.Checked;
                }
                else
                {
                    correct = scoringDataProvider.GetScoringDataInstance().Correct;
                }
            }

            if (!interactionBase.IsSurvey)
            {
                return !correct
                ? InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.Incorrect, interactionBase.Slide)
                : InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.Correct, interactionBase.Slide);
            }

            return InteractionBase.GetFeedbackDefaultRtf(FeedbackSlideType.ThankYou, interactionBase.Slide);
        }

        /// <summary>
        /// The drag order is managed by the translator across all rows, not by this row.
        /// </summary>
        private void AdjustDragDropDragOrder()
        {
            interactiontranslator.AdjustDragDropDragOrder();
        }

        /// <summary>
        /// Only shape choices and freeform choices supply a feedback guid. For any other choice the
        /// search runs with Guid.Empty, and null is returned when no subslide matches.
        /// </summary>
        private ISubSlide GetFeedbackSubSlide()
        {
            var choicedata = ChoiceShape;
            var feedback = Guid.Empty;
            if (choicedata != null)
            {
                feedback = choicedata.GetScoringDataInstance().FeedbackGuid;
            }
            else
            {
                if (choice is IInteractionFreeFormChoice ffc)
                {
                    feedback = ffc.GetScoringDataInstance().FeedbackGuid;
                }
            }
            foreach (var f in interaction.Slide.RootSlide.SubSlides)
            {
                if (f.Guid == feedback)
                {
                    return f;
                }
            }
            return null;
        }

        #region Hotspot Settings

        /// <summary>
        /// These static fields are shared by every row and initialised from ControlPaint's hotspot
        /// settings.
        /// </summary>
        public static Color hotspotCorrectColor = ControlPaint.HotspotCorrectColor;
        public static Color hotspotIncorrectColor = ControlPaint.HotspotIncorrectColor;
        public static int hotspotLineThickness = (int)ControlPaint.HotspotLineThickness;
        public static int hotspotMargin = ControlPaint.HotspotMargin;

        #endregion
    }
}
