/*
 * A radio-button version of the shape quick-styles ribbon command, with its own gallery and quick
 * access key.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioButtonQuickStylesCommand : RibbonShapeQuickStylesCommand
	{
		internal RibbonRadioButtonQuickStylesCommand()
		{
			QuickAccessKey = "RS";
		}

		protected override QuickStylesGallery CreateGalleryInstance()
		{
			return new RadioButtonQuickStylesGallery();
		}
	}
}
