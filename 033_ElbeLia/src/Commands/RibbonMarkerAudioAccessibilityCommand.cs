/*
 * Ribbon command that opens the size-and-position dialog on its accessibility tab for the
 * formatter context's shapes. It is enabled only while the marker has an audio asset.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.UI;
using ElbeLia.Design.UI.Ribbon;
using System.Collections.Generic;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerAudioAccessibilityCommand : BaseCommand
{
	public override string Text => Zaldaren.Design.Properties.Resources.AccessibilityCommandText;
	public override string ToolTipTitle => string.Empty;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		IReadOnlyList<IShape> shapes = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;
		// With no shapes in the context, execution does nothing.
		if (shapes.Count > 0)
		{
			SizeAndPosition.Show(shapes, typeof(AccessibilityTab));
		}
	}

	protected override void OnUpdate()
	{
		this.Enabled = exFormatterContext.MarkerAudioAsset != null;
		this.Visible = true;
	}

	#endregion
}
