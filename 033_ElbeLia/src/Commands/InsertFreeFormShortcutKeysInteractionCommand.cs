/*
 * Free-form insert command that supplies a ShortcutKeysInteraction from the shape factory for the
 * base command's execute to place on the target slide.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertFreeFormShortcutKeysInteractionCommand : InsertFreeFormInteractionCommandBase
{
	public override string Text => Resources.ShortcutKeys;

	protected InsertFreeFormShortcutKeysInteractionCommand()
	{
	}

	protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return ShapeFactory.Create<ShortcutKeysInteraction>(slide);
	}
}
