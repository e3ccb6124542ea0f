/*
 * Context popup listing three hotspot-adding commands in order: oval, rectangle and freeform.
 */
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands;

public sealed class HotspotChoiceContextMenu : RibbonMenuContextPopup
{
	public HotspotChoiceContextMenu()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		BuildMenu();
	}

	private void BuildMenu()
	{
		// Clearing first keeps a rebuild from duplicating items.
		base.Menu.Items.Clear();
		AddItem("AddHotspotOval");
		AddItem("AddHotspotRectangle");
		AddItem("AddHotspotFreeform");
	}
}
