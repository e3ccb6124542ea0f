/*
 * Project shortcut whose tooltip title becomes the question view text when the project view is a
 * question list.
 */
using static Zaldaren.Design.Rules;

namespace ElbeLia.Commands
{
    public sealed class RibbonProjectShortcutCommand :
        Zaldaren.Design.Commands.Ribbon.RibbonProjectShortcutCommand
    {
        public override string ToolTipTitle =>
            UserInterfaceRules.ProjectViewIsQuestionList ? ElbeLia.Properties.Resources.QuestionView : base.ToolTipTitle;
    }
}
