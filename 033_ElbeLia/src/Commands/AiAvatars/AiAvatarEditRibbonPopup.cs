/*
 * Hosts one ribbon menu filled with AI avatar edit items. The menu refreshes its items each time
 * before the popup opens and is disposed together with the popup.
 */
using System.ComponentModel;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.AiAvatars;

public sealed class AiAvatarEditRibbonPopup : RibbonPopup
{
	private readonly RibbonMenu menu;

	public AiAvatarEditRibbonPopup()
	{
		menu = new RibbonMenu();
		AiAvatarSimulationMenus.PopulateEditMenu(menu);
		base.Items.Add(menu);
	}

	protected internal override void OnBeforePopup(BeforePopupEventArgs e)
	{
		menu.RefreshItems();
		base.OnBeforePopup(e);
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing)
		{
			((Component)menu).Dispose();
		}
	}
}
