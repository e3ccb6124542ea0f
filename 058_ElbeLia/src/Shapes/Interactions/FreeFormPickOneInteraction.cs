/*
 * Publishes a pick-one (radio-style) free-form quiz interaction and wires up its choice shapes on
 * the slide. At publish time it walks the choices in their stored order and, for each one, adds to
 * the player interaction its evaluation, stored response, statement, answer, evaluation pairs,
 * variable adjustments and feedback. When the slide base is written, each choice's stage object
 * that has no "Selected" state gets a "_checked" variable, an action group that clears "_checked"
 * on the other choices with the same GroupId, and a group that sets its own "_checked". A release
 * event runs those two groups in that order. Choices are matched to shapes by ShapeGuid, and
 * shapes to stage objects by UniqueKey.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Globalization;
using Zaldaren.ThreeSixty.Design;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using ElbeLia.Properties;
using Zaldaren.Collections;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable()]
    public class FreeFormPickOneInteraction : FreeFormInteractionBase, IFreeFormPickOneInteractionShape
    {

        /// <summary>
        /// Element name for this interaction; XName returns it through the implicit string-to-XName
        /// conversion.
        /// </summary>
        public const string LocalName = "freePickOneIntr";

        protected override XName XName => LocalName;

        public FreeFormPickOneInteraction() { }

        /// <summary>
        /// Copy constructor; all copying is done by the base.
        /// </summary>
        public FreeFormPickOneInteraction(FreeFormPickOneInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions) { }

        public FreeFormPickOneInteraction(XElement xelement, IXContext context) 
            : base(xelement, context) { }

        /// <summary>
        /// Deserialization constructor used by runtime serialization of this [Serializable] type.
        /// </summary>
        protected FreeFormPickOneInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public override InteractionType InteractionType => InteractionType.FreeFormPickOne;

        protected override eAccType DefaultChoiceAccType => eAccType.radio;

        public override void PublishAddChoicesCore(Zaldaren.Player.IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
        {
            // Choices are used in stored order; no shuffling happens here.
            IList<IScoringDataProvider> unorderedChoices = Choices;

            bwAnswer answer;

            // These IDs are declared outside the loop and passed by ref, so the helpers can
            // replace them and values carry over between choices; eventID from PublishAddChoice is
            // read later by PublishAddResponseDefinition and PublishAddEvaluationPairs in the same
            // pass.
            string originalStudioID = "-1";
            string shapeStudioID = "-1";
            string eventID = "-1";
            string responseID = "-1";
            for (int i = 0; i < unorderedChoices.Count; i++)
            {
                // Every choice must implement IInteractionFreeFormChoice; otherwise the as cast
                // gives null and reading ShapeGuid throws.
                IInteractionFreeFormChoice choice = unorderedChoices[i] as IInteractionFreeFormChoice;
                IShape shape = Slide.GetShape(choice.ShapeGuid);

                //   Add evaluation object
                PublishAddChoice(service, slide, interactionobj, stageObj, shape, ref eventID, ref responseID);

                //  Add store response
                responseID = Slide.GetRelativeKey(shape, Slide);
                PublishAddResponseDefinition(responseID, eventID, interactionobj);

                //  Add statement object
                PublishAddStatement(service, slide, interactionobj, stageObj, shape, ref shapeStudioID, ref originalStudioID);

                // One scoring-data instance is fetched per choice and shared by the answer, the
                // variable adjustment and the feedback, so all three read the same values.
                var scoringData = unorderedChoices[i].GetScoringDataInstance();
                answer = PublishAddAnswer(interactionobj, scoringData);

                //   Add evaluation pairs
                PublishAddEvaluationPairs(eventID, answer);

                //adjust scores with the answer's scoring data
                AdjustVars(answer, slide, scoringData);

                //   Add feedback for this answer
                PublishAddFeedBack(answer, slide, scoringData);
            }
        }

        protected override string DefaultName => CaptureResources.Resources.DefaultNamePickOne;

        protected override string InteractionTypeId => "Pick One";

        protected override List<IShape> GetShuffleShapes()
        {
            return GetDefaultShuffleShapes();
        }

        /// <summary>
        /// Virtual, so subclasses can change what the check group does; here it assigns "_checked"
        /// the boolean string for true.
        /// </summary>
        protected virtual bwActAdjustVar GetCheckedToggleAction()
        {
            return new bwActAdjustVar("_checked", eVarOperator.assign, eValueType.str, BridgeWaterValueHelper.GetBooleanString(true));
        }

        protected override void OnSlideBaseWrite(bwSlideBase slideBase)
        {
            base.OnSlideBaseWrite(slideBase);

            // Each choice scans all choices again to find its group, so the work grows with the
            // square of the choice count.
            foreach (IInteractionFreeFormChoice shape in Choices)
            {
                var shapeToConfigure = Slide.GetShape(shape.ShapeGuid);

                if (shapeToConfigure != null)
                {
                    //find the other choices in the same group
                    List<IShape> groupedShapes = new List<IShape>();
                    // An empty GroupId means the shape is ungrouped: groupedShapes stays empty and
                    // the uncheck group is still added, but with no actions.
                    if (shapeToConfigure.GroupId != string.Empty)
                    {
                        foreach (IInteractionFreeFormChoice groupedShape in Choices)
                        {
                            var groupShape = Slide.GetShape(groupedShape.ShapeGuid);

                            // The shape itself is excluded by reference, as are choices whose
                            // shape is missing from the slide.
                            if (groupShape != null && groupShape != shapeToConfigure && groupShape.GroupId == shapeToConfigure.GroupId)
                            {
                                groupedShapes.Add(groupShape);
                            }
                        }
                    }

                    var stageObjectToConfigure = slideBase.FindObject(shapeToConfigure.UniqueKey);

                    //only do these Actions if there is not another another default select action already being handled by the shape.
                    if (stageObjectToConfigure != null)
                    {
                        // Shapes that have a "Selected" state are skipped entirely and get none of
                        // the variables, groups or events below.
                        if (!shapeToConfigure.SupportsStates || !shapeToConfigure.States.Contains("Selected"))
                        {
                            //add the checked variable
                            stageObjectToConfigure.AddVariable("_checked", eVarType.str, "false", true);

                            //*************************************************************
                            //add uncheck checkbox logic for the targetStageObject
                            const string UncheckActionGroupId = "ActGrpUncheckGroup";
                            var uncheckGroup = stageObjectToConfigure.AddActionGroup(UncheckActionGroupId);
                            foreach (var groupedShape in groupedShapes)
                            {
                                // The "_parent" path lets this object reach the sibling's
                                // "_checked" variable, e.g. _parent / siblingKey / _checked.
                                string checkedVar = PlayerUtils.BuildPath("_parent", groupedShape.UniqueKey, "_checked");

                                //clear other checkboxes in the group
                                bwActIfThen createFreeFormActivityResultsAction = new bwActIfThen(new bwCondition(new bwCompare(eCompareOp.eq, checkedVar, eValueType.boolean, "true", eValueType.str)));
                                createFreeFormActivityResultsAction.AddThenAction(
                                    new bwActAdjustVar(checkedVar, eVarOperator.assign, eValueType.str, "false"));

                                //add to action
                                uncheckGroup.AddAction(createFreeFormActivityResultsAction);

                                //******* setstate logic

                                //run the set-states action group of the unchecked object
                                var groupedStageObject = slideBase.FindObject(groupedShape.UniqueKey);
                                // Only the first action group named "_setstates" on the sibling is
                                // used; a sibling without one is cleared without refreshing its
                                // states.
                                if (groupedStageObject != null && groupedStageObject.ActionGroups != null)
                                {
                                    foreach (var actionGroup in groupedStageObject.ActionGroups)
                                    {
                                        if (actionGroup.Name == "_setstates")
                                        {
                                            string createSetStateActionGroup = PlayerUtils.BuildPath("_parent", groupedShape.UniqueKey, "_setstates");
                                            createFreeFormActivityResultsAction.AddThenAction(
                                                new bwActExeActionGroup(createSetStateActionGroup));
                                            break;
                                        }
                                    }
                                }
                            }

                            //*************************************************************
                            //add checked logic for the targetStageObject
                            const string CheckboxActionGroupId = "ActGrpSetCheckedVar";

                            var checkActionGroup = stageObjectToConfigure.AddActionGroup(CheckboxActionGroupId);

                            //set the checked variable
                            checkActionGroup.AddAction(GetCheckedToggleAction());

                            //*************************************************************
                            //add the release event to the targetStageObject

                            bwEvtRelease releaseEvent = new bwEvtRelease();
                            // Order matters: siblings are cleared first, then this shape's own
                            // "_checked" is set.
                            releaseEvent.AddAction(new bwActExeActionGroup(UncheckActionGroupId));
                            releaseEvent.AddAction(new bwActExeActionGroup(CheckboxActionGroupId));
                            stageObjectToConfigure.AddEvent(releaseEvent);
                        }
                    }
                }
            }
        }
    }
}
