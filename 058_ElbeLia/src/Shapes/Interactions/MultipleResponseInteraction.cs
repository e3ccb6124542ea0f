/*
 * Provides the checkbox form of the multiple-choice interaction, where several choices can be
 * correct and scoring, branching and feedback are set per choice. It takes its styling and layout
 * from MultipleChoiceInteraction but overrides AddGroupId to do nothing, so its choices get no
 * group id. Publishing runs in two passes, correct choices first and then incorrect ones. Each
 * pass writes a choice, a statement and a response definition for every choice. It builds one
 * correct answer when it meets its first correct choice, and every correct choice adds an equality
 * test to that answer.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public class MultipleResponseInteraction
    : MultipleChoiceInteraction, 
    IMultipleResponseInteractionShape
{
    #region Constructors
    
    public MultipleResponseInteraction()
    {
        
    }

    public MultipleResponseInteraction(MultipleResponseInteraction other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MultipleResponseInteraction(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected MultipleResponseInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
    #region Public Members

    /// <summary>
    /// `new` hides the base constant, and the XName override below returns this one, so these
    /// interactions save under their own element name.
    /// </summary>
    public new const string LocalName = "multiRespIntr";

    protected override XName XName => LocalName;

    protected override eAccType DefaultChoiceAccType => eAccType.checkbox;

    public override InteractionType InteractionType => InteractionType.MultiResponse;

    public override InteractionBranchType SupportedBranchTypes => InteractionBranchType.ByChoice;

    public override InteractionFeedbackType SupportedFeedbackTypes => InteractionFeedbackType.ByChoice;
    
    public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.ByChoice;
    

    protected override string DefaultName => Properties.CaptureResources.Resources.DefaultNameMultipleResponse;

    protected override string InteractionTypeId => "Multiple Response";
    
    public override eInteractionType PublishInteractionType => eInteractionType.multipleresponse;

    public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
    {
        PublishMultipleResponseChoices(service, slide, interactionobj, stageObj);
    }

    public void PublishMultipleResponseChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj,
        bwStageObject stageObj)
    {
        // Each call keeps its own answer and statement state, so the correct list builds the
        // correct answer, and the incorrect list starts again with no answer.
        PublishMultipleResponseChoices(service, slide, interactionobj, stageObj, GetChoiceShapes(true)); //Correct First.
        PublishMultipleResponseChoices(service, slide, interactionobj, stageObj, GetChoiceShapes(false)); //Then Incorrect.
    }

    public void PublishMultipleResponseChoices(IPlayerService service, bwSlide slide, bwInteraction interactionobj,
        bwStageObject stageObj, List<IShape> choices)
    {
        // The statement values start at "-1" and are passed by ref so that PublishAddChoice and
        // PublishAddStatement can replace them; stmtText is then used in the evaluation test and
        // the response definition.
        bwAnswer correctanswer = null;
        string stmtAccessible = "-1";
        string stmtTooltip = "-1";
        string stmtText = "-1";
        string stmtId = "-1";

        for (int idx = 0; idx < choices.Count; idx++)
        {
            PublishAddChoice(service, slide, interactionobj, stageObj, choices[idx], ref stmtText, ref stmtId);
            PublishAddStatement(service, slide, interactionobj, stageObj, choices[idx], ref stmtTooltip, ref stmtAccessible);

            IScoringData scoringdata = choices[idx].GetScoringDataInstance();

            // Only the first correct choice creates the answer; later correct choices add their
            // tests to it.
            if (correctanswer == null)
            {
                if (scoringdata.Correct)
                {
                    correctanswer = PublishAddAnswer(interactionobj, scoringdata);
                }
            }

            string choiceShapeKey = Slide.GetRelativeKey(choices[idx], Slide);
            if (scoringdata.Correct)
            {
                // correctanswer is set here, since a correct choice that finds it null creates it
                // just above. The test compares against "choices." plus that choice's statement
                // text.
                correctanswer.Evaluate.AddStatement(new bwEvalStatementEquals("choices." + stmtText));
                
                PublishAddResponseDefinition(choiceShapeKey, stmtText, interactionobj);
            }
            else
            {
                // Incorrect choices still get a response definition; they just add no test to the
                // correct answer.
                PublishAddResponseDefinition(choiceShapeKey, stmtText, interactionobj);
            }

            // Variables and feedback are set once per list, from the first choice's scoring data;
            // feedback is added only when an answer exists, which in the incorrect pass it
            // normally does not.
            if (idx == 0)
            {
                AdjustVars(correctanswer, slide, scoringdata);
                if (correctanswer != null) 
                    PublishAddFeedBack(correctanswer, slide, scoringdata);
            }
        }
    }
    
    /// <summary>
    /// Checkbox choices are left ungrouped, unlike the radio choices in the base class, where this
    /// method assigns a group id.
    /// </summary>
    public override void AddGroupId(IShape s)
    {
        // no group id
    }
    #endregion
}
