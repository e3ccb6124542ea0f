/*
 * Photographic character command that replaces the selected character with another one. It checks
 * the character connection status under a wait cursor, then opens the edit-character dialog with
 * the shape's current configuration. The base class applies a non-null result under the
 * change-character undo name.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonPhotographicCharacterChangeCharacterCommand : RibbonPhotographicCharacterCommand
{
	public override string Text => Design.Properties.Resources.CharacterNewLine;

	public override string ToolTipTitle => global::Zaldaren.Resources.Properties.Resources.InsertCharacterToolTip;

	protected override string TransactionName => Design.Properties.Resources.ChangeCharacter;

	private RibbonPhotographicCharacterChangeCharacterCommand()
	{
		base.QuickAccessKey = "CC";
		base.Image = StockResources.GetSharedImage(StockImages.CharacterId);
	}

	protected override async Task<ICharacterConfiguration> GetNewConfigurationAsync()
	{
		ConnectionStatus characterConnectionConnectionStatus;
		using (new WaitCursor())
		{
			characterConnectionConnectionStatus = await global::Zaldaren.ThreeSixty.Facade.Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(continueOnCapturedContext: true);
		}
		// A null return from the dialog makes the base skip the change.
		return global::Zaldaren.ContentLibrary.View.Factory.View.EditCharacter(MainFormBase.Current, CropType.WideScreen, FormatterContext.CharacterShape.Configuration, characterConnectionConnectionStatus);
	}
}
