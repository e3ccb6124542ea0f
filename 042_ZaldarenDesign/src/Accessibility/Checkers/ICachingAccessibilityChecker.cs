/*
 * Extends the accessibility checker contract with one parameterless Reset method.
 */
namespace Zaldaren.Design.Accessibility.Checkers;

public interface ICachingAccessibilityChecker : IAccessibilityChecker
{
    void Reset();
}
