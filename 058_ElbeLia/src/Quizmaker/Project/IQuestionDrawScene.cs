namespace ElbeLia.Quizmaker.Project;

/// <summary>
/// The scene of a quiz whose slides draw questions from the question banks.
/// </summary>
public interface IQuestionDrawScene : ISimulationScene
{
}
