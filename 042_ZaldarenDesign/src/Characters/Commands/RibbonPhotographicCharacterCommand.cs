/*
 * Template for ribbon commands that swap the selected photographic character's configuration.
 * Subclasses supply a dialog-driven GetNewConfigurationAsync and an undo name, while this class
 * handles visibility and applies the result. A null configuration means nothing changes. Otherwise
 * one CharacterConfigurationChanger call runs inside a named undo group, followed by a
 * shape-selection notification.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

internal abstract class RibbonPhotographicCharacterCommand : AsyncBaseCommand
{
	protected abstract string TransactionName { get; }

	protected abstract Task<ICharacterConfiguration> GetNewConfigurationAsync();

	protected RibbonPhotographicCharacterCommand()
	{
		Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
	}

	protected override void OnUpdate()
	{
		base.Visible = HasProject && ProjectProvider.CurrentSlideBase != null && FormatterContext.CharacterShape != null && FormatterContext.CharacterShape.Configuration.CharacterType == CharacterType.Photographic;
		// Enabled simply follows Visible; no editing-state check is made here.
		base.Enabled = base.Visible;
	}

	protected override async Task OnExecuteAsync(params object[] values)
	{
		ICharacterConfiguration characterConfiguration = await GetNewConfigurationAsync().ConfigureAwait(continueOnCapturedContext: true);
		if (characterConfiguration != null)
		{
			// The callback given to the undo group raises a selection-change notification, and the
			// same notification is sent again after the group closes.
			using (IUndoGroup undoGroup = CommandBase.UndoManager.BeginUndoGrouping(TransactionName, delegate
			{
				Command.NotifyShapeSelectionChanged();
			}))
			{
				new CharacterConfigurationChanger(global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory).Change(undoGroup, FormatterContext.CharacterShape, characterConfiguration, global::Zaldaren.ContentLibrary.View.Factory.CharacterUsages);
			}
			Command.NotifyShapeSelectionChanged();
		}
	}
}
