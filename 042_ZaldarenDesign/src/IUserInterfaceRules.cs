/*
 * Interface layout rules: minimum widths, right panel width, and a question-list view flag.
 */
namespace Zaldaren.Design;
public interface IUserInterfaceRules
{
    int QuestionControlMinimumWidth { get; }

    bool ProjectViewIsQuestionList { get; }

    int RightSidePanelWidth { get; }

    int LeftPanelMinimumWidth { get; }
}
