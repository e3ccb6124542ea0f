/*
 * Declares two read-only strings, one for the review mode variable and one for the retry mode
 * variable.
 */
namespace Zaldaren.Design.Shapes;

public interface IReviewRetryModeVars
{
    string ReviewModeVar { get; }
    string RetryModeVar { get; }
}
