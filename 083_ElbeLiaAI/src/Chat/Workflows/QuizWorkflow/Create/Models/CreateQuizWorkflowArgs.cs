/*
 * Holds the arguments for one quiz-creation request: the slides to draw from, instructions for the
 * whole quiz, the per-type distribution, where the questions are placed, how many to make, and
 * whether to only check the parameters. The Description attributes attach readable explanations to
 * individual fields.
 */
using System.ComponentModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;

public record CreateQuizWorkflowArgs
{
    public string[] SourceSlideIDs { get; init; }

    [Description(
        "Special instructions the user has given for this quiz as a whole. examples: 'Make the questions easy to solve', 'Avoid trick questions', 'Keep questions under 20 words', etc")]
    public string SpecialInstructions { get; init; }

    public Distribution[] Distribution { get; init; }

    [Description(
        """
        Where the questions go: how they are added, and the scene, question bank, or slide they go in or next to.
        """)]
    public QuestionPlacementTarget Destination { get; init; }

    public int TotalQuestions { get; init; }
    
    [Description("True will return any errors with the parameters, false runs the quiz generation.")]
    public bool PlanMode { get; init; }
    /// <summary>
    /// Each parameter has the same name as its property, so the assignments need this. to reach the
    /// property. Callers that leave out the last two arguments get five questions and PlanMode
    /// true, which by its description only returns parameter errors.
    /// </summary>
    public CreateQuizWorkflowArgs(
        string[] SourceSlideIDs,
        string SpecialInstructions,
        Distribution[] Distribution,
        QuestionPlacementTarget Destination,
        int TotalQuestions = 5,
        bool PlanMode = true)
    {
        this.SourceSlideIDs = SourceSlideIDs;
        this.SpecialInstructions = SpecialInstructions;
        this.Distribution = Distribution;
        this.Destination = Destination;
        this.TotalQuestions = TotalQuestions;
        this.PlanMode = PlanMode;
    }
}
