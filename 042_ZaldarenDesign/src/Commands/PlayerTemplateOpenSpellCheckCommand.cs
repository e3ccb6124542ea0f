/*
 * Provides a command with empty text and tooltip whose execute and update methods do nothing. Its
 * constructor is private.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class PlayerTemplateOpenSpellCheckCommand : BaseCommand
    {
        private PlayerTemplateOpenSpellCheckCommand()
        {
            
        }

        public override string Text { get { return string.Empty; } }

        public override string ToolTipTitle { get { return string.Empty; } }

        protected override void OnExecute(params object[] values)
        {
            
        }

        protected override void OnUpdate()
        {
            
        }
    }
}
