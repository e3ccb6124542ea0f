/*
 * Command contract for an accessibility issue count that can be set directly or recalculated, and
 * for showing the checker.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.ErrorList.Commands
{
    public interface IAccessibilityCheckerCountCommand : ICommand
    {
        int IssueCount { get; }

        void UpdateAccessibilityIssuesCount(int count);

        void CalculateAndUpdateAccessibilityIssueCount();
        
        void DisplayAccessibilityChecker();
    }
}
