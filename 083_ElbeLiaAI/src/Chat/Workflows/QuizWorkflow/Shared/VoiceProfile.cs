using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// Base values for the source's voice used to create voice-matched questions and options.
/// </summary>
internal record VoiceProfile(
    [property: JsonPropertyOrder(0)]
    [property: MinLength(1)]
    [property: Description("The recurring narrator or speaker persona.")]
    string Persona,

    [property: JsonPropertyOrder(1)]
    [property: Description("The grammatical point of view and the relationship between speaker and learner.")]
    string Perspective,

    [property: JsonPropertyOrder(2)]
    [property: Description("How the learner is addressed, including recurring roles or forms of address.")]
    string LearnerAddress,

    [property: JsonPropertyOrder(3)]
    [property: Description("The recognizable register, including formality, humor, playfulness, snark, etc.")]
    string Register);
