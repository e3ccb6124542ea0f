/*
 * Command exposing the accessibility issue count, with ways to set it asynchronously, recompute
 * it, and open the checker with a source name.
 */
using System.Threading.Tasks;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.AccessibilityChecker;

public interface IAccessibilityCheckerCountCommand : ICommand
{
    int IssueCount { get; }

    Task UpdateAccessibilityIssuesCountAsync(int count);
    void CalculateAndUpdateAccessibilityIssueCount();
    void DisplayAccessibilityChecker(string sourceName);
}
