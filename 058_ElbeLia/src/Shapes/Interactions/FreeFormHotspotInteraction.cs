/*
 * Runs a free-form hotspot interaction whose choices are clickable-area shapes (rectangles, ovals
 * or freeform outlines) that sit directly in the slide's shape collection. Because of that,
 * Choices is rebuilt from Slide.Shapes on every read, and ChoicesToPersist is always empty. While
 * authoring, new choices are layered above the interaction, scored so that only the first one
 * starts correct, and tagged with the interaction type id. At publish time it adds a transparent
 * full-slide shape and two numeric slide variables that start at -1; mouse events write the click
 * position into them, may show a marker, and submit through a guarded evaluate action. The
 * response definition is an if/else chain of hit tests, one per choice, ending in an incorrect
 * response; the hand-cursor setting travels through copying, XML markup and binary serialization.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using TriggerAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes.Interactions
{
    #region Free Form Hotspot Interaction Shape
    /// <summary>
    /// Serializable for the binary path; GetObjectData and SetObjectData below add the hand-cursor
    /// flag on top of the base state.
    /// </summary>
    [Serializable]
    public class FreeFormHotspotInteraction : FreeFormInteractionBase, IFreeFormHotspotInteractionShape
    {
        /// <summary>
        /// Element name used for this shape's markup; the XName override returns it through the
        /// implicit string conversion.
        /// </summary>
        public const string LocalName = "freeHotSpotIntr";

        #region Overrides

        protected override XName XName
        {
            get { return LocalName; }
        }

        /// <summary>
        /// Runs base initialization first, so the three ByInteraction settings below are the ones
        /// left in place afterwards.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);

            FeedbackType = InteractionFeedbackType.ByInteraction;
            ScoreType = InteractionScoreType.ByInteraction;
            BranchType = InteractionBranchType.ByInteraction;
            ((TimeManagerCollectionItem)this).Name = "Hotspot Interaction";
        }

        #endregion

        /// <summary>
        /// Defaults to true, and the copy constructor, CreateXElement/ReadXElement and
        /// GetObjectData/SetObjectData carry it over; it also decides the hotspot's hand cursor at
        /// publish time.
        /// </summary>
        private bool showhandcursor = true;
        /// <summary>
        /// Written only through the LastInsertedChoiceGuid setter; AddChoice() reads it after
        /// running the AddHotspotChoice command to find the new shape.
        /// </summary>
        private Guid lastinsertedchoiceguid = Guid.Empty;

        public FreeFormHotspotInteraction()
        {
            
        }

        /// <summary>
        /// Copies only the hand-cursor flag here; the last-inserted choice guid starts as
        /// Guid.Empty in the copy.
        /// </summary>
        public FreeFormHotspotInteraction(FreeFormHotspotInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            showhandcursor = other.showhandcursor;
        }

        /// <summary>
        /// The hand-cursor flag is restored in ReadXElement, which the base markup path is expected
        /// to call.
        /// </summary>
        public FreeFormHotspotInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// The hand-cursor flag is restored entry by entry in SetObjectData.
        /// </summary>
        protected FreeFormHotspotInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Choices are placed where the author draws them, so there is no fitting or automatic
        /// layout step; both overrides are empty.
        /// </summary>
        protected override void EnsureChoicesFit() { }
        protected override void LayoutChoices(IShape movedShape) { }
        /// <summary>
        /// Every shape is accepted for a review-mode action, with no per-shape filtering.
        /// </summary>
        protected override bool ShouldAddReviewModeAction(IShape shape) { return true; }

        /// <summary>
        /// After the base work, each current choice shape is flagged as supporting review, so
        /// review mode can act on all of them.
        /// </summary>
        protected override void OnGettingSlide()
        {
            base.OnGettingSlide();

            foreach (var choice in ChoiceShapes)
            {
                choice.SupportsReview = true;
            }
        }

        protected override string DefaultName { get { return CaptureResources.Resources.DefaultNameHotspot; } }
        /// <summary>
        /// This id is also written into each choice's AdditionalProperties by InitChoice, which is
        /// how a choice is tied back to this interaction type.
        /// </summary>
        protected override string InteractionTypeId { get { return "Hotspot"; } }
        public override InteractionType InteractionType { get { return InteractionType.FreeFormHotspot; } }
        /// <summary>
        /// New choices get no accessibility type by default.
        /// </summary>
        protected override eAccType DefaultChoiceAccType { get { return eAccType.none; } }
        public override bool EditableOnInsert { get { return true; } }
        public override bool SlideSupportsInteraction { get { return true; } }

        public bool ShowHandCursor
        {
            get { return showhandcursor; }
            set { showhandcursor = value; }

        }

        public override void PositionMediaShape(IShape mediaShape)
        {
            // Position choice in center of the free form hotspot, then send to back to we can still interact.
            mediaShape.Center(Location,false);
            mediaShape.SendToBack();

            // Stored only after positioning, so MediaShape refers to the already centered and
            // back-layered shape.
            MediaShape = mediaShape;
        }

        /// <summary>
        /// When a clickable area lands on the slide outside an import, it becomes correct only if
        /// no other choice is already correct. For example, the first area is correct and later
        /// ones are incorrect; if the only correct area was deleted, the next added area becomes
        /// correct again. Feedback is always turned off for it. Imports are skipped so the stored
        /// scoring is kept as loaded.
        /// </summary>
        protected override void OnCompatibleChoiceShapeAddedToSlide(IShape s)
        {
            base.OnCompatibleChoiceShapeAddedToSlide(s);

            if (!Importing)
            {
                var correctWasSelected = false;

                foreach (var existingChoice in ChoiceShapes)
                {
                    // The new shape may already be in ChoiceShapes, so it is excluded to avoid
                    // counting its own flag.
                    if (!ReferenceEquals(s, existingChoice))
                    {
                        if (existingChoice.GetScoringDataInstance().Correct)
                        {
                            correctWasSelected = true;
                            break;
                        }
                    }
                }

                var choiceScoring = s.GetScoringDataInstance();
                if (choiceScoring.FeedbackGuid != Guid.Empty)
                {
                    // If a new choice is added, but it already has a feedback slide, setting it's feedback guid to a new value
                    // should prevent it from linking it to the old feedback slide.
                    choiceScoring.FeedbackGuid = Guid.NewGuid();
                }

                choiceScoring.ShowFeedback = false;
                // Written last so it overrides any Correct value the shape arrived with.
                choiceScoring.Correct = !correctWasSelected;
            }
        }

        /// <summary>
        /// Any IClickableArea counts as a choice, whichever shape created it.
        /// </summary>
        protected override bool IsCompatibleChoiceType(IShape s)
        {
            return s is IClickableArea;
        }

        /// <summary>
        /// Creates a FreeForm Hotspot and add a clickableArea.
        /// This is an internal method. Use this.AddChoice() to add a correctly linked new choice.
        /// </summary>
        /// <returns></returns>
        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null)
        {
            // The initializer runs in a fixed order: Initialize, then InitChoice, then the
            // caller's action. This lets the caller's action override the default scoring,
            // layering and tag.
            return ShapeFactory.Create<ClickableAreaRectangleShape>(choice =>
            {
                choice.Initialize(this.Slide, NewChoiceIsCorrect);
                InitChoice(choice);

                initializeAction?.Invoke(choice);
            });
        }


        /// <summary>
        /// Prepares a choice for this interaction: it raises the choice above the interaction, sets
        /// its scoring from NewChoiceIsCorrect, and tags it with the parent interaction type.
        /// </summary>
        protected void InitChoice(IShape choice)
        {
            // Layer the choices over the interaction shape so you can add new ones by clicking on top of the
            // interaction
            choice.BringToFront();

            var scoring = choice.GetScoringDataInstance();
            scoring.Correct = NewChoiceIsCorrect;
            // Correct choices get the interaction's correct points and incorrect ones get zero points.
            scoring.Points = scoring.Correct ? CorrectPoints : 0;
            scoring.ShowFeedback = false;

            // Since the FreeformChoices collection is read-only we need needed to find another way to tell the freeform inter from the choices.
            // This should do it.
            if (!choice.AdditionalProperties.Contains(FreeFormInteractionBase.ParentInteractionTypeKey))
            {
                choice.AdditionalProperties[InteractionBase.ParentInteractionTypeKey] = InteractionTypeId;
            }

        }

        /// <summary>
        /// True only while Choices is empty. Choices counts every clickable area on the slide, so
        /// after the first area is placed every later one starts incorrect, whatever the existing
        /// areas' Correct flags are.
        /// </summary>
        public bool NewChoiceIsCorrect
        {
            get
            {
                // If there are no choices force the first one to be correct.
                return Choices.Count == 0;
            }
        }

        /// <summary>
        /// Adds a shape to the FreeForm Hotspot choices collection Automatically sets feedbackType, scoring and toggles feedback off.
        /// It is assumed the choice shape is already added to ChoiceShapes. Ensures the choice supports IScoringDataProvider
        /// </summary>
        /// <param name="choice"></param>
        /// <returns></returns>
        public void AddHotspotChoice(IShape choice)
        {
            // Scoring and the parent tag are set before base.AddChoice runs, so the base sees an
            // already initialized choice.
            InitChoice(choice);
            base.AddChoice(choice);            
        }

        /// <summary>
        /// Creates a FreeForm Hotspot and add a clickableRectangle.
        /// </summary>
        /// <returns></returns>
        public IScoringDataProvider AddRectangleChoice()
        { 
            // Same setup as AddChoiceInternal, but without a caller initializer; the shape is
            // centered later by PositionChoiceInternal.
            return ShapeFactory.Create<ClickableAreaRectangleShape>(shape =>
               {
                   shape.Initialize(base.Slide, NewChoiceIsCorrect);
                    InitChoice(shape);
               });
        }

        /// <summary>
        /// Creates a FreeForm Hotspot and add a clickableOval.
        /// </summary>
        /// <returns></returns>
        public IScoringDataProvider AddOvalChoice()
        { 
            // Oval variant; like the rectangle, it is centered on the interaction by
            // PositionChoiceInternal.
            return ShapeFactory.Create<ClickableAreaOvalShape>(shape =>
            {
                shape.Initialize(base.Slide, NewChoiceIsCorrect);
                InitChoice(shape);
            });
        }

        /// <summary>
        /// Creates a FreeForm Hotspot and add a clickableFreeform.
        /// Note: This method has been maintained for round tripping old projects.
        /// </summary>
        /// <returns></returns>
        public IScoringDataProvider AddFreeformChoice(PointF[] points)
        { 
            // The outline comes from the given points, so PositionChoiceInternal leaves this shape
            // where those points put it.
            return ShapeFactory.Create<ClickableAreaFreeformShape>(shape =>
            {
                shape.Initialize(Slide, points, NewChoiceIsCorrect);
                InitChoice(shape);
            });

        }

        /// <summary>
        /// Rectangles and ovals are centered on the interaction's location; freeform areas are
        /// skipped because their geometry comes from their own points.
        /// </summary>
        protected override void PositionChoiceInternal(IShape choice)
        {
            if (!(choice is IClickableAreaFreeformShape))
            {
                choice.Center(Location,false);
            }
        }

        /// <summary>
        /// Adds a freeform choice to the interaction
        /// </summary>
        /// <returns></returns>
        public override IScoringDataProvider AddChoice()
        {
            // Goes through the named command rather than creating the shape here. The result then
            // depends on LastInsertedChoiceGuid matching the Guid of the child the command
            // inserted.
            Command.GetCommand("AddHotspotChoice").Execute(this);

            return this.Children.Find(shape => shape.Guid.Equals(LastInsertedChoiceGuid));
        }

        /// <summary>
        /// Rebuilt on each read from every rectangle, oval or freeform clickable area on the slide,
        /// so it reflects the slide itself. The list is a fresh copy; with no slide it is a new
        /// empty list.
        /// </summary>
        public override IList<IScoringDataProvider> Choices
        {
            get
            {
                if (Slide != null)
                {
                    return Slide.Shapes.AsReadOnly()
                              .Where(shape => shape is IClickableAreaFreeformShape || shape is IClickableAreaOvalShape ||
                                              shape is IClickableAreaRectangleShape)
                              .Cast<IScoringDataProvider>()
                              .ToList();
                }
                return new List<IScoringDataProvider>();
            }
        }

        public Guid LastInsertedChoiceGuid
        {
            get { return lastinsertedchoiceguid; }
            set { lastinsertedchoiceguid = value; }
        }

        /// <summary>
        /// Creates a rectangle choice, which is centered first, then replaces its location with the
        /// given rectangle, so the caller's placement wins.
        /// </summary>
        public IScoringDataProvider AddChoice(RectangleF location)
        {
            var choice = AddRectangleChoice() as IClickableAreaRectangleShape;           
            choice.Location = location;
            return choice;
        }

        /// <summary>
        /// Maintains one interaction-level feedback subslide keyed by the interaction's
        /// FeedbackGuid. Any archived subslide with that guid is restored first. If none exists and
        /// this is not a survey, a Correct or Incorrect subslide is created and its guid stored. In
        /// a survey, an existing subslide is removed and none is made. Nothing here runs while
        /// importing or when the slide is not an ISlide; the base step always runs afterwards.
        /// </summary>
        public override void CreateChoiceSubSlides()
        {
            var scoringData = GetScoringDataInstance();

            var fguid = scoringData.FeedbackGuid;
            var slide = Slide as ISlide;
            if (slide != null && !Importing)
            {
                RestoreArchivedChoiceFeedbackSubSlides(new[] { fguid });

                var feedbackSubSlide = slide.SubSlides.GetSlide(fguid);

                if (feedbackSubSlide == null)
                {
                    if (!IsSurvey)
                    {
                        // The slide type follows the interaction's own Correct flag: true gives a
                        // Correct feedback slide, false an Incorrect one.
                        feedbackSubSlide = CreateSubSlide(scoringData.Correct ? FeedbackSlideType.Correct : FeedbackSlideType.Incorrect);
                        scoringData.FeedbackGuid = feedbackSubSlide.Guid;
                    }
                }
                else
                {
                    if (IsSurvey)
                    {
                        RemoveSubSlide(feedbackSubSlide, true);
                    }
                }
            }

            base.CreateChoiceSubSlides();
        }

        /// <summary>
        /// After the base removes per-choice subslides, this also removes the interaction-level
        /// feedback subslide found by the interaction's FeedbackGuid.
        /// </summary>
        protected override void RemoveChoiceSubSlides(bool unshownOnly)
        {
            base.RemoveChoiceSubSlides(unshownOnly);

            var slide = Slide as ISlide;
            if (slide != null)
            {
                var guid = GetScoringDataInstance().FeedbackGuid;
                var subSlide = slide.SubSlides.GetSlide(guid);
                RemoveSubSlide(subSlide, false);
            }
        }

        /// <summary>
        /// After the base update, the interaction-level feedback subslide is refreshed with the
        /// interaction's Correct flag, but only if it exists.
        /// </summary>
        public override void UpdateChoiceSubSlides()
        {
            base.UpdateChoiceSubSlides();

            var slide = Slide as ISlide;
            if (slide != null)
            {
                var sd = GetScoringDataInstance();
                var guid = sd.FeedbackGuid;
                var subSlide = slide.SubSlides.GetSlide(guid);

                if (subSlide != null)
                {
                    UpdateChoiceSubSlide(subSlide, sd.Correct);
                }
            }
        }

        /// <summary>
        /// Branching may be off, per interaction or per choice.
        /// </summary>
        public override InteractionBranchType SupportedBranchTypes
        {
            get { return
                InteractionBranchType.None |
                InteractionBranchType.ByInteraction |
                InteractionBranchType.ByChoice;
            }
        }

        /// <summary>
        /// Feedback may be per interaction, per choice, or off.
        /// </summary>
        public override InteractionFeedbackType SupportedFeedbackTypes
        {
            get
            {
                return InteractionFeedbackType.ByInteraction |
                       InteractionFeedbackType.ByChoice |
                       InteractionFeedbackType.None;
            }
        }

        /// <summary>
        /// Scoring may be off, per choice or per interaction.
        /// </summary>
        public override InteractionScoreType SupportedScoreTypes
        {
            get { return InteractionScoreType.None | InteractionScoreType.ByChoice | InteractionScoreType.ByInteraction; }
        }

        /// <summary>
        /// Shuffling is reported as unsupported for this interaction.
        /// </summary>
        public override bool SupportsShuffle
        {
            get { return false; }
        }

        #region Markup Handling

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement retVal = base.CreateXElement(writer);
            // Always written, so a saved element carries the flag explicitly, for example
            // showHand="false" when the hand cursor is off.
            retVal.Add(new XAttribute("showHand", showhandcursor));
            
            return retVal;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // A missing showHand attribute keeps the current value.
            showhandcursor = (bool?)xelement.Attribute("showHand") ?? showhandcursor;
            
            // Clears the base choices collection after the base has read the element; choices for
            // this interaction are derived from the slide's clickable areas instead.
            choices.Clear();
        }

        /// <summary>
        /// Not used by Freeform interactions. Everything is stored in the Slide.Shapes collection.
        /// </summary>
        public override IList<IScoringDataProvider> ChoicesToPersist
        {
            // A new empty list on each call, so no choice entries are written into markup.
            get { return new List<IScoringDataProvider>(); }
        }
        #endregion

        #region Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored under the same key that SetObjectData looks for on the way back in.
            info.AddValue("showhandcursor", showhandcursor);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Returns true as soon as the entry is consumed, by the base first and then by the
            // hand-cursor key; any other entry returns false.
            if (base.SetObjectData(entry, c, context)) return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "showhandcursor", ref showhandcursor)) return true;
            return false;
        }
        #endregion

        #region Publishing
        /// <summary>
        /// Gets a condition indicating that the hotspot was clicked
        /// </summary>
        /// <param name="itrigger"></param>
        /// <returns></returns>
        protected override bwCondition GetValidCondition(ITrigger itrigger)
        {
            // The trigger is ignored; the condition is built with no path prefix.
            return GetValidCondition(string.Empty);
        }

        /// <summary>
        /// Builds a condition that holds only when the x-position variable is greater than -1.
        /// Because the variable starts at -1, it becomes true only after a click position has been
        /// stored. With pathToRoot "_parent", the compared variable is that name qualified by
        /// "_parent" through PlayerUtils.BuildPath.
        /// </summary>
        protected bwCondition GetValidCondition(string pathToRoot)
        {
            var condition = new bwCondition();

            var xvar = XVar;
            if (!string.IsNullOrEmpty(pathToRoot))
                xvar = PlayerUtils.BuildPath(pathToRoot,xvar);

            var compare = new bwCompare(eCompareOp.gt, xvar, eValueType.num, "-1", eValueType.num);

            condition.Statement = compare;

            return condition;
        }

        public override eInteractionType PublishInteractionType
        {
            get
            {
                return eInteractionType.hotspot;
            }
        }

        /// <summary>
        /// The choice's LMS text is the choice shape's name, set after the base data so it
        /// overrides any earlier value.
        /// </summary>
        protected override void PublishExtraChoiceData(IPlayerService service, bwInteraction interactionobj, bwInteractionData choiceData, IShape choiceShape)
        {
            base.PublishExtraChoiceData(service, interactionobj, choiceData, choiceShape);
            choiceData.LMSText = choiceShape.Name;
        }

        public override void PublishAddStatement(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IShape choice, ref string statementid, ref string dropareaid)
        {
            // No statement required for free form hotspot.
        }

        /// <summary>
        /// The base method still runs, but its result is discarded, so no stage object is returned
        /// for the interaction itself.
        /// </summary>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase)
        {
            base.GetStageObject(service, slidebase);

            // Freeform hotspot doesn't have a stage object
            return null;
        }

        public override bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide, bwStageObject stageObj)
        {
            var obj = base.GetInteractionObject(service, slide, stageObj);

            // The full-slide hotspot shape, its variables and the marker are added to the slide
            // along with the interaction object.
            InternalPublishHotspotImage(service, slide, obj);

            return obj;
        }

        /// <summary>
        /// With per-interaction feedback, the wrong-choice subslide is the interaction-level
        /// subslide kept by CreateChoiceSubSlides, looked up by the interaction's FeedbackGuid.
        /// </summary>
        public override ISubSlide GetSingleWrongChoiceSubslide()
        {
            // Hotspot interaction has a different wrong choice feedback property.
            if (FeedbackType == InteractionFeedbackType.ByInteraction)
                return GetSubSlide(this.GetScoringDataInstance().FeedbackGuid);
            else
                return base.GetSingleWrongChoiceSubslide();
        }

        /// <summary>
        /// Builds the answer only from the given id, status and points and attaches it to the
        /// interaction object, which is the value returned.
        /// </summary>
        public override bwAnswer PublishAddAnswer(bwInteraction interactionobj, int points, eStatusType answerstatus, string id)
        {
            var answer = new bwAnswer();
            answer.Id = id;
            answer.Status = answerstatus;
            answer.Points = points;
            interactionobj.AddAnswer(answer);
            return answer;
        }

        /// <summary>
        /// Hotspot interactions synchronizes the image markup position with the eval interaction.
        /// It does this by adding variables for xpos and ypos.
        /// These are set to -1 by the  interaction image upon load of the slide.
        /// A free form submit trigger will set the variables based on a target hotspot that was clicked.
        /// Each choice is hit tested against these variables; a click outside every choice responds as incorrect.
        /// </summary>
        /// <param name="interactionobj"></param>
        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            // Chains one if/then per published choice as an else-if of the previous one. The first
            // one is added to the response definition, and the chain ends with an incorrect
            // response. For choices A and B, the chain reads: if the point hits A, respond A; else
            // if it hits B, respond B; else if x is above -1, respond incorrect.
            base.PublishAddChoicesCore(service, slide, interactionobj, stageObj);

            bwActIfThen first = null;

            foreach (bwInteractionData choiceData in interactionobj.Choices)
            {
                // Removes the "choice_" prefix to recover the shape id used for hit testing; for
                // example, "choice_abc" gives "abc".
                var choice = choiceData.Id.Replace("choice_", "");
                var ifthen = GetIfThen(choice, choiceData.Id, interactionobj);

                if (first == null)
                    interactionobj.ResponseDefinition.AddAction(ifthen);
                else
                    first.AddElseAction(ifthen);

                // The variable tracks the last link in the chain, so each new test is hung off the
                // previous one's else branch.
                first = ifthen;
            }

            // The incorrect choice is added after the loop, so it is never hit tested itself; it
            // only exists for the final fallback response.
            var incorrectChoice = new bwInteractionData("choice_incorrect", "Incorrect");
            interactionobj.AddChoice(incorrectChoice);

            // With no published choices there is no chain, so no fallback test is added.
            if (first != null)
            {
                // if error, respond with invalid response.
                var ifthen = new bwActIfThen(
                    new bwCompare(eCompareOp.gt,
                                  XVar,
                                  eValueType.num, "-1", eValueType.num)
                    );

                ifthen.AddThenAction(new bwActAddResponse(interactionobj.Id, "choices.choice_incorrect"));

                first.AddElseAction(ifthen);
            }
        }

        /// <summary>
        /// Builds a test of whether the stored x/y variables fall inside the shape with the given
        /// id, and if so adds a response naming "choices." followed by the choice id.
        /// </summary>
        private bwActIfThen GetIfThen(string relativeShapeId, string choiceId, bwInteraction interaction)
        {

            var ifthen = new bwActIfThen(new bwHitTestPoint(new bwValueRef(eValueType.str, relativeShapeId), 
                                                            new bwValueRef(eValueType.num, XVar),
                                                            new bwValueRef(eValueType.num, YVar)));

            ifthen.AddThenAction(new bwActAddResponse(interaction.Id,  "choices." + choiceId));
            return ifthen;
        }

        public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
        {
            // Handled by PublishAddChoicesCore
            return;
        }

        #endregion

        #region Publish Hotpost
        /// <summary>
        /// Looks up an event of the given type on the stage object through FindEvent with true. It
        /// also resets the object's hand-cursor flag each time it is called.
        /// </summary>
        private bwEvent AddBwMouseEvent(Type eventType, bwStageObject bws)
        {
            var mouseevt = bws.FindEvent(eventType,true);

            bws.UseHandCursor = ShouldUseHandCursor(bws);

            return mouseevt;
        }

        /// <summary>
        /// The hand cursor is shown when the setting is on, or when the object already has a press,
        /// release, right-press, right-release or double-click event.
        /// </summary>
        private bool ShouldUseHandCursor(bwStageObject bws)
        {
            // The setting says always use hand cursor
            if (ShowHandCursor)
            {
                return true;
            }

            // Check for any press triggers
            if (bws.FindEvent(typeof(bwEvtPress), false) != null)
            {
                return true;
            }

            // Check for any release triggers
            if (bws.FindEvent(typeof(bwEvtRelease), false) != null)
            {
                return true;
            }

            // Check for any right-press triggers
            if (bws.FindEvent(typeof(bwEvtRightPress), false) != null)
            {
                return true;
            }

            // Check for any right-release triggers
            if (bws.FindEvent(typeof(bwEvtRightRelease), false) != null)
            {
                return true;
            }

            // Check for any double click triggers
            if (bws.FindEvent(typeof(bwEvtDoubleClick), false) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives every remaining slide shape that has a published object a release event, which
        /// stores the mouse position. It also adds a submit event matching the submission type:
        /// click uses release, double click uses double-click, and right click uses right-release.
        /// With click submission the same release event does both jobs. Interaction shapes and
        /// shapes excluded by ShouldExcludeShapeFromMouseEvents are skipped.
        /// </summary>
        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            // Retain existing object events
            foreach (var shape in Slide.Shapes)
            {
                // Shapes whose own click already shows or hides a subslide or jumps to a slide get
                // no hotspot mouse handling.
                if (ShouldExcludeShapeFromMouseEvents(shape)) continue;

                // Shapes with no object in the published slide are skipped.
                var obj = slideBase.FindObject(shape.UniqueKey);

                if (obj != null && !(shape is IInteractionBaseShape))
                {
                    bwEvent customSubmitEvent = null;

                    // Add submit event that this shape will trigger if it corresponds to a correct answer
                    if (SubmissionType == InteractionSubmissionType.OnClick)
                    {
                        customSubmitEvent = AddBwMouseEvent(typeof(bwEvtRelease), obj);
                    }
                    if (SubmissionType == InteractionSubmissionType.OnDoubleClick)
                    {
                        customSubmitEvent = AddBwMouseEvent(typeof(bwEvtDoubleClick), obj);
                    }
                    else if (SubmissionType == InteractionSubmissionType.OnRightClick)
                    {
                        customSubmitEvent = AddBwMouseEvent(typeof(bwEvtRightRelease), obj);
                    }

                    // Always add a mouse release event regardless of the submission type
                    var mouseEvent = customSubmitEvent ?? AddBwMouseEvent(typeof (bwEvtRelease), obj);

                    bool unused;

                    // Always hook up the events regardless of the submission type
                    HookUpMouseEvents(obj, mouseEvent, customSubmitEvent, out unused);
                }
            }
        }

        /// <summary>
        /// Check a shape to determine whether it should be excluded from the free form mouse events being added
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private bool ShouldExcludeShapeFromMouseEvents(IShape shape)
        {
            // Clickable areas are never excluded. For other shapes, only an exact, case-sensitive
            // "OnClick" trigger with one of the three actions below excludes them.
            if (shape is IClickableArea) return false;

            return shape.Triggers.Where(trigger => trigger.Data.OnStringEvent.Equals("OnClick", StringComparison.Ordinal))
                .Any(trigger =>
                {
                    var action = trigger.Data.Action;
                    return action == TriggerAction.showSubSlide ||
                           action == TriggerAction.hideSubSlide ||
                           action == TriggerAction.jumpToSlide;
                });
        }

        /// <summary>
        /// After encountering a correct answer #freeform_XPos and #freeform_YPos will be set to the unadjusted XY of
        /// the mouse relative to the interaction image. Show the cursor marker and submit the interaction.
        /// </summary>
        /// <param name="bwobj"></param>
        /// <param name="releaseEvent"></param>
        private void HookUpMouseEvents(bwStageObject bwobj, bwEvent releaseEvent, bwEvent customSubmitEvent, out bool showMarker)
        {
            // Both variable paths are qualified with "_parent", so the actions attached to the
            // clicked object's events address the variables through that prefix.
            var xvar = PlayerUtils.BuildPath("_parent",XVar);
            var yvar = PlayerUtils.BuildPath("_parent", YVar);

            var setVariableAction = new bwActGetMousePos(xvar, yvar);

            // The position capture always becomes the first action, whether the event is empty or
            // already has actions. Later actions in the same event then read the fresh
            // coordinates.
            if (releaseEvent.Actions == null || releaseEvent.Actions.Actions.Count == 0)
            {
                releaseEvent.AddAction(setVariableAction);
            }
            else
            {
                releaseEvent.InsertAction(0, setVariableAction);
            }

            showMarker = true;

            if (customSubmitEvent != null)
            {                
                // The submit action is built with the "_parent" path, so its validity check also
                // reads the "_parent"-qualified x variable.
                var evalObject = GetSubmitAction(null, "_parent");

                // Submission runs only while the interaction's AttemptCount property is at most
                // AttemptsCount. For example, with AttemptsCount 2, a count of 2 still submits and
                // a count of 3 does not.
                var ifthen = new bwActIfThen(new bwCompare(eCompareOp.lte,
                                                           PlayerUtils.BuildPath("_parent", InteractionID, "AttemptCount"),
                                                           eValueType.property,
                                                           AttemptsCount.ToString(),
                                                           eValueType.num));

                ifthen.AddThenAction(evalObject);

                customSubmitEvent.AddAction(ifthen);

                // Don't add the event if it's already added
                if (bwobj.Events == null || !bwobj.Events.Contains(customSubmitEvent))
                {
                    bwobj.AddEvent(customSubmitEvent);
                }

                // Don't show the marker, since the props are already where the mouse is at this point
                showMarker = false;
            }

            // The marker actions go at positions 1 and 2, straight after the position capture at
            // 0, so the marker is shown and moved to the coordinates just stored.
            if (showMarker)
            {
                releaseEvent.InsertAction(1, new bwActShow(PlayerUtils.BuildPath("_parent", MarkerId)));
                releaseEvent.InsertAction(2, new bwActMoveTo { ObjectRef = new bwValueRef(eValueType.str, PlayerUtils.BuildPath("_parent", MarkerId)), 
                                                               XPos = new bwValueRef(eValueType.num, xvar),
                                                               YPos = new bwValueRef(eValueType.num, yvar)});                
            }
        }

        /// <summary>
        /// Wraps the evaluate action in the valid-position check, so nothing is evaluated until a
        /// click has been stored. Otherwise the else branch shows the invalid-response message. The
        /// "unified" player type gets a prompt action; any other player jumps to the
        /// InvalidPromptSlide in the message scene, shown in the MessageWnd window.
        /// </summary>
        public override bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
        {
            var path = string.IsNullOrEmpty(relativePath)
                           ? InteractionID
                           : PlayerUtils.BuildPath(relativePath, InteractionID);

            var eval = new bwActEvalInteraction(path);

            var pathToRoot = string.Empty;

            // Any "_parent" in the evaluate path also qualifies the variable in the validity
            // condition, so both resolve from the same place.
            if (path.Contains("_parent"))
                pathToRoot = "_parent";

            // Do not submit the eval interaction unless an action has been taken.
            var ifthen = new bwActIfThen(GetValidCondition(pathToRoot));

            ifthen.AddThenAction(eval);

            bwAction action;

            if (((IPlayerContentProvider)Project).PlayerFrameData.PlayerType == "unified")
            {
                action = new bwPrompt(bwPromptType.InvalidPrompt, null);
            }
            else
            {
                action = new bwActGotoAndPlay(PlayerUtils.BuildPath("_player", 
                                                            base.Project.MessageSceneName,
                                                            "InvalidPromptSlide"),
                                              eSlideMapLinkType.slide, 
                                              "MessageWnd", 
                                              eWndType.normal);
            }

            ifthen.AddElseAction(action);

            return ifthen;
        }

        /// <summary>
        /// All four ids come from UniqueKey; for example, key "k" gives "hotspot_k",
        /// "hotspot_k_xpos", "hotspot_k_ypos" and "hotspot_k_marker".
        /// </summary>
        private string XVar { get { return HotspotId + "_xpos"; } }
        private string YVar { get { return HotspotId + "_ypos"; } }
        private string HotspotId { get { return "hotspot_" + UniqueKey; } }
        private string MarkerId { get { return HotspotId + "_marker"; } }

        /// <summary>
        /// Publishes the interaction image as a transparent vector rectangle that covers the whole
        /// slide from 0,0 at depth -99, so a click anywhere on the slide can be captured. It then
        /// adds the two position variables at -1, the submit event, the marker, a review-mode
        /// action, and a show action at time 0 on the slide timeline.
        /// </summary>
        private void InternalPublishHotspotImage(IPlayerService service, bwSlide slide, bwInteraction interaction)
        {
            if (interaction == null) return; // short-circuit to avoid huge indentation

            var hotspot = new bwVectorShape(OverrideDrawingTheme(slide.DrawingTheme)) { Id = HotspotId, 
                                                                Width = slide.Width,
                                                                Height = slide.Height,
                                                                Depth = -99, 
                                                                XPos = 0,
                                                                YPos = 0,
                                                                UseHandCursor = ShowHandCursor,
                                                                Resume = true,
                                                                FriendlyName = "Hotspot"};

            var vectorData = new bwVectorData();
            vectorData.SetDefaultShapeHot();
            vectorData.StartSolidFill(Color.Transparent);

            vectorData.DrawRectangle(new RectangleF(0, 0, slide.Width, slide.Height));

            hotspot.Data = new bwObjectData { VectorData = vectorData };

            // Both variables start at -1, which is the value that the "greater than -1" checks in
            // the validity condition and the response chain treat as no click yet.
            slide.AddVariable(XVar, eVarType.num, "-1", true);
            slide.AddVariable(YVar, eVarType.num, "-1", true);
            
            bwEvent evt = null;

            if (SubmissionType == InteractionSubmissionType.OnClick)
            {
                evt = new bwEvtRelease();
            }
            else if (SubmissionType == InteractionSubmissionType.OnDoubleClick)
            {
                evt = new bwEvtDoubleClick();
            }
            else if (SubmissionType == InteractionSubmissionType.OnRightClick)
            {
                evt = new bwEvtRightRelease();
                // Right-click submission also tells the player service to enable right-click
                // support.
                service.SupportRightClick = true;
            }

            var mouseEvent = evt;

            // With no recognized submission type, a plain release event is created and attached to
            // the hotspot here. A recognized one is passed on as the submit event and attached in
            // HookUpMouseEvents.
            if (mouseEvent == null)
            {
                mouseEvent = new bwEvtRelease();
                hotspot.AddEvent(mouseEvent);
            }

            // Draw a marker
            AddMarker(slide, hotspot, mouseEvent, evt);

            // Review-mode actions are collected in the slide's ReviewModeActGroup action group,
            // which is created if needed, and review mode is switched on for the hotspot shape
            // there.
            var reviewBehaviors = TriggerPublish.FindActionGroup(slide, ReviewModeActGroup, true);

            var revMode = new bwActSetReviewMode(eValueType.str, hotspot.Id, eValueType.boolean, "true");
            reviewBehaviors.AddAction(revMode);

            slide.AddObject(hotspot);
            slide.Timeline.AddAction(0, PlayerUtils.GetShowAction(hotspot.Id));
        }

        private void AddMarker(bwSlide slide, bwVectorShape hotspot, bwEvent mouseevt, bwEvent evt)
        {
            // The out value tells whether the click path shows the marker itself; it is false when
            // a submit event was hooked up, and it is passed to the marker shape.
            HookUpMouseEvents(hotspot, mouseevt, evt, out var showRing);

            // The marker is a 10 by 10 shape starting at -30,-30, left of and above the slide's
            // 0,0 corner, until a move action repositions it.
            var ring = new bwVectorShape(MarkerId, -30, -30, 10, 10, 2147483548, showRing);
            ring.FriendlyName = "HotspotMarker";
            ring.Data = new bwObjectData { VectorData = new bwVectorData() };
            
            slide.AddObject(ring);
        }
        #endregion

        #region Review Mode

        /// <summary>
        /// In review mode, the marker is shown and moved to the recorded x/y variables. The -5
        /// offsets centre the 10 by 10 marker on the point; for example, a stored x of 200 puts its
        /// left edge at 195.
        /// </summary>
        protected override List<bwAction> GetAdditionalReviewModeActions()
        {
            var actions = base.GetAdditionalReviewModeActions();

            if (HasReviewMode)
            {
                // Show and position the marker if recorded in the quiz data
                actions.Add(new bwActShow(MarkerId));
                actions.Add(new bwActMoveTo
                {
                    ObjectRef = new bwValueRef(eValueType.str, MarkerId),
                    XPos = new bwValueRef(eValueType.num, XVar),
                    YPos = new bwValueRef(eValueType.num, YVar),
                    XOffset = new bwValueRef(eValueType.num, "-5"),
                    YOffset = new bwValueRef(eValueType.num, "-5")
                });
            }

            return actions;
        }
        #endregion
    }
    #endregion
}
