/*
 * Where quiz output is saved; the description on None ties that value to previewing a question.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow
{
    public enum QuizSaveLocations
    {
        [Description("Choose when you want a preview of a question")]
        None,
        NewSlide,
        QuestionBank
    }
}
