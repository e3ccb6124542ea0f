/*
 * Outcome codes for validating a decision, with OK as the zero default.
 */
namespace Zaldaren.Design.Shapes
{
    public enum DecisionValidationResult
    {
        OK,
        NoTitle,
        TooFewChoices,
        NoCorrectChoice,
        IncompleteChoice
    }
}
