/*
 * Describes one selectable answer that carries a correctness flag, optional per-answer points and
 * learner feedback, and can be duplicated through a copy constructor chaining through TextOption
 * and Option.
 */
using Zaldaren;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

internal class Choice : TextOption
{
    /// <summary>
    /// These bounds feed the Range check on Points, so a value such as 1500 fails it while a null
    /// Points passes.
    /// </summary>
    internal const int MinimumPoints = -1000;
    internal const int MaximumPoints = 1000;
    
    public bool Correct { get; set; }

    [Range(MinimumPoints, MaximumPoints)]
    [Description("Point value for this answer when the question uses by-choice scoring. Leave null when answer-level scoring is not used.")]
    public int? Points { get; set; }

    [Description("Displays when the learner selects this answer, give a short explanation of why this specific answer is right or wrong")]
    public string? Feedback { get; set; }

    public Choice()
    {
    }

    public Choice(Choice other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        Correct = other.Correct;
        Points = other.Points;
        Feedback = other.Feedback;
    }
}
