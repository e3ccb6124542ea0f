/*
 * Defines the pick-many free-form interaction by changing a pick-one base. Its choices are check
 * boxes, their shapes get an empty group id, scoring and feedback can be set per interaction or
 * per choice, and it publishes as a multiple-response type. Publishing walks the choices in order:
 * each one adds a choice, a statement and a response definition. A single shared answer collects
 * an evaluation statement for every correct choice.
 */
#region Using Directives

using Zaldaren;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Resources = ElbeLia.Properties.CaptureResources.Resources;

#endregion


namespace ElbeLia.Shapes.Interactions {

    [Serializable]
    public sealed class FreeFormPickManyInteraction : FreeFormPickOneInteraction,
        IFreeFormPickOneInteractionShape, IFreeFormPickManyInteractionShape {

        /// <summary>
        /// Element name used for this type in XML, returned through XName.
        /// </summary>
        public const string LocalName = "freePickManyIntr";

        protected override XName XName {
            get { return LocalName; }
        }

        #region Constructors

        public FreeFormPickManyInteraction() {
        }

        #region Clone Constructor

        public FreeFormPickManyInteraction(FreeFormPickManyInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions) {
        }

        #endregion

        #region XML Deserialization Constructor

        public FreeFormPickManyInteraction(XElement xelement, IXContext context)
            : base(xelement, context) {
        }

        #endregion

        #region Visual Studio Legacy Serialization Constructor

        private FreeFormPickManyInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        #endregion

        #endregion

        #region Interaction Specific

        public override InteractionType InteractionType => InteractionType.FreeFormPickMany;

        protected override eAccType DefaultChoiceAccType {
            get { return eAccType.checkbox; }
        }

        /// <summary>
        /// Every choice shape gets an empty group id rather than a shared one.
        /// </summary>
        public override void AddGroupId(IShape s) {
            s.GroupId = string.Empty;
        }

        #region DefaultName

        protected override string DefaultName {
            get { return Resources.DefaultNamePickMany; }
        }

        #endregion

        #region InteractionTypeId

        protected override string InteractionTypeId {
            get { return "Pick Many"; }
        }

        /// <summary>
        /// Both feedback and scoring can be set for the whole interaction or per choice.
        /// </summary>
        public override InteractionFeedbackType SupportedFeedbackTypes {
            get { return InteractionFeedbackType.ByInteraction | InteractionFeedbackType.ByChoice; }
        }

        public override InteractionScoreType SupportedScoreTypes {
            get { return InteractionScoreType.ByInteraction | InteractionScoreType.ByChoice; }
        }

        #endregion

        #region Publish Stage

        public override eInteractionType PublishInteractionType {
            get { return eInteractionType.multipleresponse; }
        }

        /// <summary>
        /// The checked action toggles the boolean "_checked" variable, so each click flips a choice
        /// on or off.
        /// </summary>
        protected override bwActAdjustVar GetCheckedToggleAction() {
            return new bwActAdjustVar("_checked", eVarOperator.toggle, eValueType.boolean, string.Empty);
        }

        /// <summary>
        /// Publishes all validated choices through the multiple-response path.
        /// </summary>
        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj) {
            PublishMultipleResponseChoices(service, slide, interactionobj, stageObj);
        }

        public void PublishMultipleResponseChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj) {
            PublishMultipleResponseChoices(service, slide, interactionobj, stageObj, Choices);
        }

        /// <summary>
        /// Every entry in the list must be a free-form choice whose ShapeGuid resolves on the
        /// slide.
        /// </summary>
        public void PublishMultipleResponseChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj, IList<IScoringDataProvider> choices) {
            bwAnswer answer = null;

            //add list of choices to bwStageObject;
            var idobjectref = "-1";
            // These "-1" strings are passed by reference to PublishAddChoice and
            // PublishAddStatement, so each iteration sees whatever values those calls leave
            // behind.
            var statementobjref = "-1";
            var refIndex = "-1";
            var multipleChoiceIndex = "-1";

            for (int i = 0; i < choices.Count; i++) {
                var ffc = choices[i] as IInteractionFreeFormChoice;
                var shape = Slide.GetShape(ffc.ShapeGuid);
                PublishAddChoice(service, slide, interactionobj, stageObj, shape, ref refIndex, ref multipleChoiceIndex);
                PublishAddStatement(service, slide, interactionobj, stageObj, shape, ref statementobjref, ref idobjectref);

                // The answer is created on the first pass, keyed by the first choice's UniqueKey,
                // with status correct for surveys and incorrect otherwise, and carrying
                // CorrectPoints. Every later choice reuses it.
                var sd = choices[i].GetScoringDataInstance();
                if (answer == null)
                    answer = PublishAddAnswer(
                        interactionobj,
                        CorrectPoints,
                        IsSurvey ?
                        eStatusType.correct :
                    eStatusType.incorrect,
                        ffc.UniqueKey);

                var shapeRelKey = Slide.GetRelativeKey(shape, Slide);

                // Only correct choices add a statement to the shared answer, comparing
                // "choices.{refIndex}" with false, using the refIndex PublishAddChoice left for
                // this choice.
                if (sd.Correct)
                    answer.Evaluate.AddStatement(new bwEvalStatementEquals(string.Format("choices.{0}", refIndex), false));

                // Every choice, correct or not, gets a response definition tied to its shape's key
                // relative to the slide.
                PublishAddResponseDefinition(shapeRelKey, refIndex, interactionobj);

                // Variable adjustments and feedback are attached once, from the first choice's
                // scoring data, with feedback marked as correct.
                if (i == 0) {
                    AdjustVars(answer, slide, sd);
                    var feedback = new ShapeScoringData { Correct = true };
                    PublishAddFeedBack(answer, slide, feedback);
                }
            }
        }


        #endregion


        #endregion

    }

}
