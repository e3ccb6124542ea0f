/*
 * Resets the sound chosen in the formatter context. It then updates the loop and
 * play-across-slides commands so their shown state matches the reset sound.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonResetSoundCommand : BaseCommand
	{
		internal RibbonResetSoundCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.SoundCylinder );
			Enabled = true;
			Visible = true;
		}

		public override string Text => Resources.ResetSound;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.ResetSoundToolTip;

		protected override void OnExecute( params object[] values )
		{
			var sound = FormatterContext.Sound;
			// With no sound selected, nothing happens; OnUpdate also disables the command in that
			// case.
			if ( sound != null )
			{
				sound.Reset();

				// These updates come after Reset so the two commands read the sound's new state.
				Command.GetCommand( "RibbonLoopSound" ).Update();
				Command.GetCommand( "RibbonPlaySoundAcrossSlides" ).Update();
			}
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = HasProject && ( FormatterContext.Sound != null );
		}
	}
}
