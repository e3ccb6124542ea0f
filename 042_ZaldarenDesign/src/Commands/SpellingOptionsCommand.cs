/*
 * Opens the options of the application-wide spell checker. The command reacts to no project
 * events, and its update step always leaves it enabled and visible.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public class SpellingOptionsCommand
		: BaseCommand
	{
		protected SpellingOptionsCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;

			Events = ProjectEvent.None;
		}

		public override string Text => Resources.SpellingOptionsCommandText;
        public override string ToolTipTitle => Resources.SpellingOptionsCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
		{
            ZaldarenApplication.SpellChecker.ShowOptions();
		}

		protected override void OnUpdate()
		{
            Enabled = true;
            Visible = Enabled;
        }
    }
}
