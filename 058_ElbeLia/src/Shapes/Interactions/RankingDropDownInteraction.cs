using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
namespace ElbeLia.Shapes.Interactions {

    using Zaldaren.Design;
    using ElbeLia.Quiz;
    using ElbeLia.Properties;
    using Zaldaren.Bridgewater.Player.Quizzing;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;

    /// <summary>
    /// The RankingDropDownInteraction shape.
    /// </summary>
    [global::System.Serializable]
    public sealed class RankingDropDownInteraction : SequenceDropDownInteraction, IRankingDropDownInteractionShape {

        #region Public Constants

        /// <summary>
        /// Element name this shape is written under in the project XML; changing it would stop
        /// saved files from loading back into this class.
        /// </summary>
        public const string LocalName = "rankingDropDownIntr";

        #endregion Public Constants

        #region Protected Properties

        protected override global::System.Xml.Linq.XName XName {
            get {
                return LocalName;
            }
        }

        #endregion Protected Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the RankingDropDownInteraction class.
        /// </summary>
        public RankingDropDownInteraction() {
        }

        /// <summary>
        /// Initializes a new instance of the RankingDropDownInteraction class.
        /// </summary>
        public RankingDropDownInteraction(RankingDropDownInteraction other, CopyOptions copyOptions) : base(other,copyOptions) {
        }

        /// <summary>
        /// Initializes a new instance of the RankingDropDownInteraction class.
        /// <param name="xelement">The XML element.</param>
        /// <param name="context">The initial context.</param>
        /// </summary>
        public RankingDropDownInteraction(global::System.Xml.Linq.XElement xelement, global::Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context) {
        }

        /// <summary>
        /// Initializes a new instance of the RankingDropDownInteraction class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        RankingDropDownInteraction(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Gets the default name.
        /// </summary>
        protected override string DefaultName {
            get { return CaptureResources.Resources.DefaultNameRankingDropDown; }
        }

        /// <summary>
        /// Get the Interaction Type Id (Needed by Reporting Data for Saving)
        /// </summary>
        protected override string InteractionTypeId {
            // Fixed, untranslated id saved with reporting data, so it must stay the same across
            // languages and releases.
            get { return "Ranking Drop-down"; }
        }

        public override InteractionType InteractionType {
            get { return InteractionType.RankingDropDown; }
        }

        #endregion Protected Methods

        /// <summary>
        /// Same publish steps as the drag-and-drop ranking: each choice gives an item and a
        /// statement, then one correct answer for the whole sequence.
        /// </summary>
        public override void PublishAddChoicesCore(global::Zaldaren.Player.IPlayerService service, global::Zaldaren.Bridgewater.Player.Objects.bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj) {

            var choiceshapes = ChoiceShapes;
            // The "-1" ref ids are seeds that each publish call replaces with the id it creates;
            // later calls in the same pass read those new ids.
            string statementRefid = "-1";
            string sourceRefid = "-1";
            string targetRefid = "-1";
            string responseRefid = "-1";

            // The choice comes before its statement and both before the response definition, which
            // links the ids the two calls just set.
            for (var i = 0; i < choiceshapes.Count; i++) {
                //Publish Possible Targets/Possible Sources
                this.PublishAddChoice(service, slide, interactionobj, stageObj, choiceshapes[i], ref targetRefid, ref responseRefid);

                //Publish Statements/Target
                this.PublishAddStatement(service, slide, interactionobj, stageObj, choiceshapes[i], ref statementRefid, ref sourceRefid);

                // set lms correct response data
                // this doesn't align with the the statref/respref numbers above, so we need to set it.
                interactionobj.Statements[i].LMSText = (i + 1).ToString(); // one based

                //Response Definition
                PublishAddResponseDefinition(responseRefid, statementRefid, interactionobj);
            }

            // A single correct answer with index 0; the evaluation statement added to it leaves
            // judging the order to the sequence control.
            var successAnswer = this.PublishAddAnswer(interactionobj, 0, eStatusType.correct, this.UniqueKey);
            successAnswer.Evaluate.AddStatement(new bwEvalStatementOther());
            AdjustVars(successAnswer, slide, 0, eStatusType.correct);
            AddSurveyFeedback(successAnswer, slide);

            // Runs last so the control can bind to all choices and the answer with the stage
            // object's tab order.
            this.PublishSequenceControlAndBindings(service, slide, interactionobj, stageObj.TabIndex, stageObj.TabEnabled);
        }
    }
}
