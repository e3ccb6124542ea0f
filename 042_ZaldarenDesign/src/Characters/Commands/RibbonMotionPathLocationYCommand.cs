/*
 * Runs the inherited update, then forces visible, keeping the inherited Enabled value.
 */
using Zaldaren.Design.Commands.Ribbon;

namespace Zaldaren.Design.Characters.Commands;

internal sealed class RibbonMotionPathLocationYCommand : RibbonShapeLocationYCommand
{
	protected override void OnUpdate()
	{
		base.OnUpdate();
		base.Visible = true;
	}
}
