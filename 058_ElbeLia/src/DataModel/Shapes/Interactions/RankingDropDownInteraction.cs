/*
 * Publishes a ranking interaction, built on the drop-down sequence base, into the player model.
 * For each choice shape it adds a choice, then a statement whose LMS text is replaced by the
 * choice's one-based position, then a response definition. After the loop it adds one tally answer
 * with an "other" evaluation statement, adjusts its variables and attaches survey feedback. Last,
 * it publishes the sequence control and its bindings.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Translation;

namespace ElbeLia.DataModel.Shapes.Interactions;

[Serializable]
public sealed class RankingDropDownInteraction : SequenceDropDownInteraction<RankingDropDownInteractionShapeModel>,
    IRankingDropDownInteractionShape
{
    public RankingDropDownInteraction()
        : base(new RankingDropDownInteractionShapeModel())
    {
    }

    public RankingDropDownInteraction(RankingDropDownInteractionShapeModel model)
        : base(model)
    {
    }

    /// <summary>
    /// The deserialization constructor is private because the class is sealed; it only forwards to
    /// the base.
    /// </summary>
    private RankingDropDownInteraction(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override string DefaultName => CaptureResources.Resources.DefaultNameRankingDropDown;

    protected override string InteractionTypeId => "Ranking Drop-down";

    public override InteractionType InteractionType => InteractionType.RankingDropDown;

    public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj,
        bwStageObject stageObj)
    {
        var items = ChoiceShapes;

        // These reference strings start at "-1" and are passed by ref, so each publish step can
        // hand the values it produced to the steps after it.
        string sequenceData = "-1";
        string statementData = "-1";

        string descriptionRef = "-1";
        string descriptionResponseRef = "-1";

        for (var i = 0; i < items.Count; i++)
        {
            // The choice must be added before the statement, because descriptionResponseRef may be
            // set here and is read below.
            PublishAddChoice(service, slide, interactionobj, stageObj, items[i], ref descriptionRef,
                ref descriptionResponseRef);

            PublishAddStatement(service, slide, interactionobj, stageObj, items[i],
                ref statementData, ref sequenceData);

            // Overwrite Statements. Costs -> Original description, etc...
            interactionobj.Statements[i].LMSText = (i + 1).ToString();

            // Pairs the response reference from PublishAddChoice with the statement id from
            // PublishAddStatement in this same iteration, so the order choice, statement, response
            // has to stay as it is.
            PublishAddResponseDefinition(descriptionResponseRef, statementData, interactionobj);
        }

        // A single answer at index 0 with Tally status covers every ordering. AdjustVars and the
        // feedback use the same index and status.
        var answer = PublishAddAnswer(interactionobj, 0, eStatusType.Tally, UniqueKey);
        answer.Evaluate.AddStatement(new bwEvalStatementOther());
        AdjustVars(answer, slide, 0, eStatusType.Tally);
        AddSurveyFeedback(answer, slide);

        // Runs after the loop so that the control is bound once all statements exist; it takes the
        // stage object's tab index and tab-enabled flag.
        PublishSequenceControlAndBindings(service, slide, interactionobj, stageObj.TabIndex, stageObj.TabEnabled);
    }

    protected override IFeature ScientistFeature => Features.ScientistSequenceInteractions;

    /// <summary>
    /// The global:: qualifier picks the ElbeLia.Shapes class that has this same name, not this
    /// DataModel class.
    /// </summary>
    protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
    {
        return new global::ElbeLia.Shapes.Interactions.RankingDropDownInteraction(xelement, context);
    }
}
