/*
 * Records the analysis of a quiz's source material: its language, subject, one to twenty learning
 * objectives, the voice to imitate and the content to leave out. Each positional parameter becomes
 * a property, and the attributes attach a description and length bounds to it. QuizVoiceProfile
 * extends VoiceProfile with Mannerisms and Avoid lists, and its JsonPropertyOrder values of 4 and
 * 5 place them after the base's four properties, which are ordered 0 to 3. ContentToAvoid holds
 * any number of QuizContentExclusion entries.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// Describes the course and source language to be used for question generation.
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
    QuizSourceAnalysis.QuizVoiceProfile VoiceProfile,

    [property: Description("Instructionally ineligible source content.")]
    QuizSourceAnalysis.QuizContentExclusion[] ContentToAvoid)
{
    /// <summary>
    /// Describes the source material's voice and perspective.
    /// </summary>
    internal sealed record QuizVoiceProfile(
        string Persona,
        string Perspective,
        string LearnerAddress,
        string Register,

        [property: JsonPropertyOrder(4)]
        [property: Description(
            "Recognizable framing patterns based on the persona's motives, reactions, demands, priorities, or worldview.")]
        string[] Mannerisms,

        [property: JsonPropertyOrder(5)]
        [property: Description("Generic or source-inconsistent framing and wording patterns to avoid.")]
        string[] Avoid) : VoiceProfile(Persona, Perspective, LearnerAddress, Register);

    /// <summary>
    /// Both members are nullable, so an exclusion can name whole slides by SourceIds, describe one
    /// passage within eligible material, or do both.
    /// </summary>
    internal sealed record QuizContentExclusion(
        [property: Description("IDs of source slides whose entire content is instructionally ineligible.")]
        string[]? SourceIds,

        [property: Description("Specific instructionally ineligible content within otherwise eligible source material.")]
        string? Description);
}
