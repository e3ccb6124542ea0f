using static Zaldaren.Design.Rules;

namespace ElbeLia.Commands
{
    public sealed class RibbonProjectShortcutCommand :
        Design.Commands.Ribbon.RibbonProjectShortcutCommand
    {
        /// <summary>
        /// In question list mode the tooltip names the question view instead of the inherited
        /// title.
        /// </summary>
        public override string ToolTipTitle =>
            UserInterfaceRules.ProjectViewIsQuestionList ? Storyline.Properties.Resources.QuestionView : base.ToolTipTitle;
    }
}
