/*
 * Photographic character command that changes the selected character's pose. After the connection
 * status check under a wait cursor, the edit-pose dialog opens with the current configuration. The
 * base class applies a non-null result as an undoable pose change.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonPhotographicCharacterChangePoseCommand : RibbonPhotographicCharacterCommand
{
	public override string Text => Design.Properties.Resources.Pose;

	public override string ToolTipTitle => Design.Properties.Resources.PoseToolTip;

	protected override string TransactionName => Design.Properties.Resources.CharacterPoseChange;

	private RibbonPhotographicCharacterChangePoseCommand()
	{
		base.QuickAccessKey = "CP";
		base.Image = StockResources.GetSharedImage(StockImages.CharacterPose);
	}

	protected override async Task<ICharacterConfiguration> GetNewConfigurationAsync()
	{
		ConnectionStatus characterConnectionConnectionStatus;
		using (new WaitCursor())
		{
			characterConnectionConnectionStatus = await global::Zaldaren.ThreeSixty.Facade.Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(continueOnCapturedContext: true);
		}
		// The cast relies on the base OnUpdate exposing this command only for photographic
		// characters.
		return global::Zaldaren.ContentLibrary.View.Factory.View.EditPhotographicPose(MainFormBase.Current, CropType.WideScreen, (IPhotographicCharacterConfiguration)FormatterContext.CharacterShape.Configuration, characterConnectionConnectionStatus);
	}
}
