using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// A results slide of the project, the target of the quiz trigger actions.
    /// </summary>
    internal sealed class ResultsSlideContextModel
    {
        [Description("Results slide id for SubmitQuizSL, ReviewQuizSL, ResetQuizSL and PrintQuizResultsSL targetId.")]
        public required string Id { get; init; }

        [Description("Display name of the results slide.")]
        public string? Name { get; init; }

        [Description("Id of the scene holding the results slide.")]
        public string? SceneId { get; init; }
    }
}
