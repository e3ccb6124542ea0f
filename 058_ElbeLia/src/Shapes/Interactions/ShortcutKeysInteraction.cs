/*
 * Publishes a free-form interaction that is answered by pressing a set key combination.
 * PublishAddChoicesCore adds several items: a string variable on the slide, and a slide-level
 * any-key event that copies the pressed key's string into that variable and then submits the
 * interaction. It also adds one choice holding the expected combination as text, a response
 * definition that reads the variable, and a single correct answer evaluated against that choice.
 * GetChoiceString turns ShortcutKeys into that text, and GetSubmitAction builds the evaluation
 * action the key event uses.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class ShortcutKeysInteraction : FreeFormInteractionBase, IShortcutKeysInteractionShape
    {
        public const string LocalName = "shortcutIntr";

        #region Implementation

        protected override XName XName
        {
            get { return ShortcutKeysInteraction.LocalName; }
        }

        #endregion

        #region Constructor

        public ShortcutKeysInteraction()
        {
        }

        public ShortcutKeysInteraction(ShortcutKeysInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public ShortcutKeysInteraction(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private ShortcutKeysInteraction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Capture properties

        public override InteractionType InteractionType => InteractionType.FreeFormShortcutKey;

        public override bool SlideSupportsInteraction => true;

        #endregion

        #region Display Properties

        protected override string DefaultName => CaptureResources.Resources.DefaultNameShortcutKeys;

        protected override string InteractionTypeId => "Shortcut Keys";

        #endregion

        #region Supported Settings

        public override bool SupportsShuffle => false;

        public override InteractionScoreType SupportedScoreTypes => (InteractionScoreType.ByInteraction | InteractionScoreType.ByChoice);

        public override InteractionFeedbackType SupportedFeedbackTypes => (InteractionFeedbackType.None | InteractionFeedbackType.ByInteraction);

        #endregion

        #region Publish Free form interactions

        /// <summary>
        /// The action targets this interaction's InteractionID. A non-empty relativePath is joined
        /// with it through PlayerUtils.BuildPath, and the trigger argument is not used.
        /// </summary>
        public override bwAction GetSubmitAction(ITrigger itrigger, string relativePath)
        {
            return new Zaldaren.Bridgewater.Player.Actions.Quizzing.bwActEvalInteraction(string.IsNullOrEmpty(relativePath) ? this.InteractionID : PlayerUtils.BuildPath(relativePath, this.InteractionID));
        }

        /// <summary>
        /// Published as a fill-in interaction, so the recorded response is the key string written
        /// to the result variable.
        /// </summary>
        public override Zaldaren.Bridgewater.Player.Quizzing.eInteractionType PublishInteractionType => eInteractionType.fillin;

        protected override bool PublishInteraction => true;

        /// <summary>
        /// Splits ShortcutKeys into modifier flags and a key code, then asks bwConstants for the
        /// string for that combination. For example, Ctrl+Shift+S gives key code 83 with ctrl and
        /// shift true and alt false.
        /// </summary>
        private string GetChoiceString()
        {
            var keyData = this.ShortcutKeys;

            var modifiers = keyData & Keys.Modifiers;
            // Masking with 0x0000FFFF keeps the key code and drops the modifier bits, which in
            // Keys lie above the low 16 bits.
            var keyCode = (int)keyData & 0x0000FFFF;

            var ctrl = false;
            var alt = false;
            var shift = false;

            if ((modifiers & Keys.Control) > 0)
            {
                ctrl = true;
            }

            if ((modifiers & Keys.Alt) > 0)
            {
                alt = true;
            }

            if ((modifiers & Keys.Shift) > 0)
            {
                shift = true;
            }

            // The argument order is ctrl, shift, alt, which differs from the order the flags are
            // set above.
            return bwConstants.GetKeyCodeString(keyCode, ctrl, shift, alt);
        }

        public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            // The variable name is built from UniqueKey, e.g. a key "abc" gives "abc_keyvalue".
            // The key event writes this variable and the response definition reads it.
            string resultid = $"{this.UniqueKey}_keyvalue";

            slide.AddVariable(resultid, eVarType.str, string.Empty, true);

            // construct an event to capture any key (except the reserved ones)
            // when a key is pressed, set the variable to the new value and submit this shape
            bwEvtAnyKeyPressed lastKeyCode = new bwEvtAnyKeyPressed();

            // only capture in a trigger if it is not a reserved key - this will submit the interaction
            bwCondition cond = new bwCondition();

            // don't capture escapes, deletes or navigation keys
            bwAnd notReservedKeyScan = new bwAnd();
            // The actions run only when the player variable LastKeyCode is not equal to the string
            // "-1".
            notReservedKeyScan.AddCompare(eCompareOp.noteq, "LastKeyCode", eValueType.var, "-1", eValueType.str);
            cond.Statement = notReservedKeyScan;

            bwActIfThen ifThen = new bwActIfThen();
            ifThen.Condition = cond;

            // The then-actions run in order: LastKeyCodeString is first copied into the result
            // variable and the interaction is then submitted, so the evaluation sees the new key
            // value.
            bwActAdjustVar adjustResult = new bwActAdjustVar(resultid, eVarOperator.assign, eValueType.var, "LastKeyCodeString");
            ifThen.AddThenAction(adjustResult);
            // With a null trigger and an empty path, the submit action targets the bare
            // InteractionID.
            ifThen.AddThenAction(this.GetSubmitAction(null, string.Empty));
            lastKeyCode.AddAction(ifThen);
            // The event is attached to the slide rather than to a stage object, so key presses are
            // caught at slide level.
            slide.AddEvent(lastKeyCode);

            // get the shortcut combination - needed when showing feedback to the user
            string choiceId = $"{this.UniqueKey}_choice";
            string shortcutText = this.GetChoiceString();
            // This is the only choice. It holds the expected combination as text, and the correct
            // answer below refers to it by choiceId.
            interactionobj.AddChoice(choiceId, shortcutText);

            // Add a response definition to the response condition when a statement matches a choice
            interactionobj.ResponseDefinition.AddAction(new bwActAddResponse(interactionobj.Id, resultid, eValueType.str));

            // evaluate right if it is lax evnet property of fill in
            bwAnswer correctResult = new bwAnswer($"{this.UniqueKey}_correct", CorrectPoints, eStatusType.neutral);
            correctResult.Evaluate = new bwEvaluate();
            correctResult.Evaluate.AddStatement(new bwEvalStatementEquals($"choices.{choiceId}", false));
            interactionobj.AddAnswer(correctResult);

            // The action list is created if it is still null, so the resume-and-branch actions
            // have a list to go into. The feedback path is given the answer itself.
            if (null == correctResult.Actions)
            {
                correctResult.Actions = new bwActionList();
            }

            if (null == this.CorrectFeedbackSubslideForPublish)
            {
                this.ResumeAndBranchOnEvalAnswer(correctResult.Actions, slide, correctResult, true);
            }
            else
            {
                this.AddFeedBack(correctResult, this.CorrectFeedbackSubslideForPublish, slide, true);
            }
        }

        #endregion
    }
}
