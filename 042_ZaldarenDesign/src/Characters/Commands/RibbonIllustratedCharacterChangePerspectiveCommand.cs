/*
 * Ribbon popup command that lets the user pick a new perspective for the selected illustrated
 * character from a gallery. The popup and its gallery provider are built lazily, the first time
 * Popup is read. The provider gets delegates that build the shape's current configuration and
 * render its image. Before each opening, the popup resets the slide view and refuses to open if
 * the illustrated character factory is not valid. Picking an item applies the perspective through
 * CharacterConfigurationChanger with the shared undo manager. Executing the command itself does no
 * work.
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

internal sealed class RibbonIllustratedCharacterChangePerspectiveCommand : RibbonIllustratedCharacterCommand, IRibbonPopupCommand
{
	/// <summary>
	/// Nothing is built until Popup is first read, and Dispose only touches the popup if that has
	/// happened.
	/// </summary>
	private readonly Lazy<CharacterPopup<IIllustratedCharacterConfiguration>> popup;

	public override string Text => Design.Properties.Resources.PerspectiveNewLine;

	public override string ToolTipTitle => Design.Properties.Resources.PerspectiveToolTip;

	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup => popup.Value;

	internal RibbonIllustratedCharacterChangePerspectiveCommand()
	{
		base.QuickAccessKey = "CP";
		base.Image = StockResources.GetSharedImage(StockImages.CharacterPerspective);
		popup = new Lazy<CharacterPopup<IIllustratedCharacterConfiguration>>(delegate
		{
			// Delegates are passed rather than values, so the provider reads whichever character
			// shape is selected when it calls them, not when the popup is built.
			ICharacterGalleryProvider<IIllustratedCharacterConfiguration> characterGalleryProvider = CharacterGalleryProviderFactory.CreateIllustratedCharacterPerspectivesGalleryProvider(GetIllustratedCharacterConfiguration, () => FormatterContext.CharacterShape.GetImage(), new Size(300, 120), 90);
			CharacterPopup<IIllustratedCharacterConfiguration> characterPopup = new CharacterPopup<IIllustratedCharacterConfiguration>(characterGalleryProvider);
			characterPopup.BeforePopup += delegate(object sender, Zaldaren.Ribbon.BeforePopupEventArgs args)
			{
				if (Design.Commands.BaseCommand.SlideView != null)
				{
					Design.Commands.BaseCommand.SlideView.Reset();
				}
				// When the factory is invalid, the error is shown and setting Cancel keeps the
				// popup closed.
				if (!global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.IsValid)
				{
					MessageBoxEx.ShowError(Design.Properties.Resources.WeAreUnableToConnect);
					args.Cancel = true;
				}
			};
			characterGalleryProvider.Selected += delegate(object sender, Zaldaren.ThreeSixty.Model.EventArgs<IIllustratedCharacterConfiguration> args)
			{
				// Each selection creates a fresh changer and applies the chosen perspective to the
				// shape selected at that moment.
				new CharacterConfigurationChanger(global::Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory).ChangePerspective(CommandBase.UndoManager, FormatterContext.CharacterShape, args.Value, global::Zaldaren.ContentLibrary.View.Factory.CharacterUsages);
			};
			return characterPopup;
		});
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Checking IsValueCreated avoids forcing the Lazy to build a popup just to dispose it.
		if (disposing && popup.IsValueCreated)
		{
			popup.Value.Dispose();
		}
	}

	protected override Task OnExecuteAsync(params object[] values)
	{
		return Task.FromResult(result: true);
	}
}
