/*
 * Defines an immutable, nested record shape for analysing quiz source material: the language,
 * subject, learning objectives and voice profile of eligible content, plus the content to exclude.
 * Each positional parameter carries a Description and sometimes length limits. The property:
 * target places these attributes on the generated properties, where reflection-based readers find
 * them.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared
{
    /// <summary>
    /// The nested records are named with the outer type as a prefix because they are declared
    /// inside it. Record equality compares the ContentToAvoid array by reference, not element by
    /// element.
    /// </summary>
    internal sealed record QuizGenerationAnalysis(
        [property: Description("The language, subject, learning objectives, and voice profile of the eligible instructional source content.")]
        QuizGenerationAnalysis.QuizSourceAnalysis SourceAnalysis,
        [property: Description("Instructionally ineligible source content.")]
        QuizGenerationAnalysis.QuizContentExclusion[] ContentToAvoid)
    {
        /// <summary>
        /// MinLength(1) and MaxLength(20) are metadata only. Constructing the record with 21
        /// objectives succeeds, and only a DataAnnotations validation run would reject it.
        /// </summary>
        internal sealed record QuizSourceAnalysis(
            [property: Description("The dominant language of the eligible instructional source material.")]
            string SourceLanguage,
            [property: Description("The durable subject learners are expected to understand or apply.")]
            string CourseSubject,
            [property: Description("Distinct durable outcomes learners should know, decide, explain, or do after studying the eligible instructional source.")]
            [property: MinLength(1)]
            [property: MaxLength(20)]
            string[] LearningObjectives,
            [property: Description("The narrator, perspective, learner address, register, mannerisms, and wording patterns of the eligible instructional source.")]
            QuizGenerationAnalysis.QuizVoiceProfile VoiceProfile);

        /// <summary>
        /// Only Persona has a length rule, so the other strings may be empty, and Mannerisms and
        /// Avoid have no size bounds.
        /// </summary>
        internal sealed record QuizVoiceProfile(
            [property: Description("The eligible instructional source's recurring narrator or speaker persona.")]
            [property: MinLength(1)]
            string Persona,
            [property: Description("The source's grammatical point of view and relationship between speaker and learner.")]
            string Perspective,
            [property: Description("How the source addresses the learner, including recurring roles or forms of address.")]
            string LearnerAddress,
            [property: Description("The source's recognizable register, including formality, humor, playfulness, snark, etc.")]
            string Register,
            [property: Description("Recognizable framing patterns based on the persona's motives, reactions, demands, priorities, or worldview.")]
            string[] Mannerisms,
            [property: Description("Generic or source-inconsistent framing and wording patterns to avoid.")]
            string[] Avoid);

        /// <summary>
        /// Each entry holds both fields: SourceIds for whole ineligible slides, and Description for
        /// specific parts of eligible material. Nothing here requires either one to be filled.
        /// </summary>
        internal sealed record QuizContentExclusion(
            [property: Description("IDs of source slides whose entire content is instructionally ineligible.")]
            string[] SourceIds,
            [property: Description("Specific instructionally ineligible content within otherwise eligible source material.")]
            string Description);
    }
}
