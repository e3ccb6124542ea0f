/*
 * A command with an empty caption and tooltip whose execute and update steps do nothing.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
	public sealed class ShapeOpenSpellCheckCommand : BaseCommand
	{
		private ShapeOpenSpellCheckCommand()
		{
		}

		public override string Text => string.Empty;
		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
		}
	}
}
