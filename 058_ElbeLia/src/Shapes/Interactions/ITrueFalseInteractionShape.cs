namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// A true/false question, a multiple choice question of two choices.
/// </summary>
public interface ITrueFalseInteractionShape : IMultipleChoiceInteractionShape
{
}
