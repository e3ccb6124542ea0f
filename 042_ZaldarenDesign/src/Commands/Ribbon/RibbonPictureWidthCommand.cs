/*
 * Picture-tab variant of the shape width command; it adds nothing beyond an internal constructor.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureWidthCommand : RibbonShapeWidthCommand
{
	internal RibbonPictureWidthCommand()
	{
	}
}
