/*
 * Ribbon popup command that lets the user pick a new pose for the selected illustrated character
 * from a gallery. On first access to Popup, it lazily creates a poses gallery provider and wraps
 * it in a CharacterPopup. Each time the popup is about to open, the slide view is reset and a
 * connection error cancels the opening. A gallery selection applies the pose through
 * CharacterConfigurationChanger, recorded with the shared undo manager. Disposal releases the
 * popup only if it was ever created.
 */
using System.Drawing;
using Zaldaren.Design.Characters.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonIllustratedCharacterChangePoseCommand : RibbonIllustratedCharacterCommand, IRibbonPopupCommand
{
	private readonly Lazy<CharacterPopup<IIllustratedCharacterConfiguration>> popup;

	public override string Text => Design.Properties.Resources.PoseNewLine;

	public override string ToolTipTitle => Design.Properties.Resources.PoseToolTip;

	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup => popup.Value;

	internal RibbonIllustratedCharacterChangePoseCommand()
	{
		base.QuickAccessKey = "PO";
		base.Image = StockResources.GetSharedImage(StockImages.CharacterPose);
		popup = new Lazy<CharacterPopup<IIllustratedCharacterConfiguration>>(delegate
		{
			// The configuration and image are supplied as delegates, so they are evaluated against
			// the current selection whenever the provider asks.
			ICharacterGalleryProvider<IIllustratedCharacterConfiguration> characterGalleryProvider = CharacterGalleryProviderFactory.CreateIllustratedCharacterPosesGalleryProvider(GetIllustratedCharacterConfiguration, () => FormatterContext.CharacterShape.GetImage(), new Size(758, 616), 180);
			CharacterPopup<IIllustratedCharacterConfiguration> characterPopup = new CharacterPopup<IIllustratedCharacterConfiguration>(characterGalleryProvider);
			characterPopup.BeforePopup += delegate(object sender, Zaldaren.Ribbon.BeforePopupEventArgs args)
			{
				if (Design.Commands.BaseCommand.SlideView != null)
				{
					Design.Commands.BaseCommand.SlideView.Reset();
				}
				// An invalid illustrated character factory yields an error message, and
				// args.Cancel stops the popup from opening.
				if (!global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.IsValid)
				{
					MessageBoxEx.ShowError(Design.Properties.Resources.WeAreUnableToConnect);
					args.Cancel = true;
				}
			};
			characterGalleryProvider.Selected += delegate(object sender, Zaldaren.ThreeSixty.Model.EventArgs<IIllustratedCharacterConfiguration> args)
			{
				// The pose is applied to FormatterContext.CharacterShape as it is when the
				// selection fires, not when the popup was created.
				new CharacterConfigurationChanger(global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory).ChangePose(CommandBase.UndoManager, FormatterContext.CharacterShape, args.Value, global::Zaldaren.ContentLibrary.View.Factory.CharacterUsages);
			};
			return characterPopup;
		});
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && popup.IsValueCreated)
		{
			popup.Value.Dispose();
		}
	}

	protected override Task OnExecuteAsync(params object[] values)
	{
		// Completes at once; pose changes happen only through gallery selection.
		return Task.FromResult(result: true);
	}
}
