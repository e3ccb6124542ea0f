/*
 * Choices for where a created quiz is saved; None is the zero default.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models
{
    public enum QuizSaveLocations
    {
        [Description("Choose when you want a preview of a question")]
        None = 0,
        NewSlide = 1,
        QuestionBank = 2,
        CurrentScene = 3
    }
}
