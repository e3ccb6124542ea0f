/*
 * Captures one structured reading of a quiz question: what it seems to assess, what response it
 * asks for, how far surface cues alone reveal the answer, and how each option stands. Every field
 * and enum value carries a Description attribute stating what it must hold. The nested enums and
 * records give the stem reading and the cue reading fixed shapes.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Validation.Models;

/// <summary>
/// OptionAssessments is positional: entry i describes the i-th answer option. Its length should
/// equal the option count, and reordering the options means reordering this array to match.
/// </summary>
internal sealed record QuestionAnalysis(
    [property: Description("The language the learner-visible question text is written in.")]
    string QuestionLanguage,

    [property: Description(
        "The durable learning outcome this question appears to assess, stated as what a learner must know, decide, explain, or do to answer it.")]
    string ApparentObjective,

    [property: Description(
        "The cognitive level the question actually demands of the learner, judged from what answering it requires rather than from how the stem is phrased.")]
    BloomsLevel BloomsLevel,

    [property: Description(
        "Independent reading of the response action requested by the learner-visible stem. Infer it from the stem wording rather than copying the declared interaction type.")]
    QuestionAnalysis.LearnerTaskReadResult LearnerTaskRead,

    [property: Description("How far a learner without subject knowledge could get using only visible cues.")]
    QuestionAnalysis.TestWiseReadResult TestWiseRead,

    [property: Description(
        "One entry per answer option, in the order the options are given: what the option asserts, and whether general subject knowledge alone would let a learner defend it as an answer to this question.")]
    string[] OptionAssessments,

    [property: Description("The voice of the question as written.")]
    VoiceProfile VoiceRead
)
{
    /// <summary>
    /// Unclear is pinned to zero, so a default or uninitialised LearnerResponseAction falls to the
    /// unclear case rather than to a concrete action.
    /// </summary>
    internal enum LearnerResponseAction
    {
        [Description("The response action requested by the stem is not clear.")] Unclear = 0,
        [Description("The stem requests selecting one option.")] SelectOneOption,
        [Description("The stem requests selecting multiple options.")] SelectMultipleOptions,
        [Description("The stem requests entering a word, phrase, or other text response.")] EnterTextResponse,
        [Description("The stem requests entering a number.")] EnterNumericResponse,
        [Description("The stem requests matching items across two sets.")] MatchItems,
        [Description("The stem requests arranging items into an order.")] OrderItems
    }

    /// <summary>
    /// Values rise with cue strength: NoUsefulCue is 0, NarrowsResponseSet is 1 and
    /// IdentifiesSingleResponse is 2. The zero default again means the cues give no advantage.
    /// </summary>
    internal enum TestWiseCueImpact
    {
        [Description("Visible cues give no useful advantage over chance.")] NoUsefulCue = 0,
        [Description("Visible cues eliminate some responses but do not identify one response.")] NarrowsResponseSet,

        [Description("Visible cues identify one specific response.")]
        IdentifiesSingleResponse
    }

    /// <summary>
    /// This reading comes from the stem wording alone, so its action can disagree with the
    /// question's declared interaction type. VisibleEvidence holds the exact stem text behind the
    /// chosen action.
    /// </summary>
    [Description("A source-independent reading of the response action requested by the stem.")]
    internal sealed record LearnerTaskReadResult(
        [property: Description("The response action requested by the learner-visible stem, inferred without copying the declared interaction type.")]
        LearnerResponseAction ResponseActionRequestedByStem,

        [property: Description("Concise description of the kind of response the stem requests, without supplying the answer.")]
        string RequestedResponseDescription,

        [property: Description("Exact learner-visible stem text that establishes the requested response action.")]
        string[] VisibleEvidence
    );

    /// <summary>
    /// Nothing in the record ties CueImpact to the number of LikelyResponses or VisibleCues. Any
    /// consistency between these fields depends on whoever fills the record in.
    /// </summary>
    [Description("A test-wise reading that uses only learner-visible cues and no subject knowledge.")]
    internal sealed record TestWiseReadResult(
        [property: Description(
            "Whether any likely response below relies on subject knowledge instead of visible cues. Validators ignore this read when true.")]
        bool SubjectKnowledgeUsed,

        [property: Description("How strongly the visible cues narrow the response set.")]
        TestWiseCueImpact CueImpact,

        [property: Description(
            "Responses indicated by visible cues alone. Return exact visible choice text when available.")]
        string[] LikelyResponses,

        [property: Description(
            "Exact learner-visible wording, grammar, formatting, or other surface features that indicate those responses.")]
        string[] VisibleCues
    );
}
