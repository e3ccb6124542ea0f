/*
 * Ribbon command that copies the first selected marker's content appearance to every other marker
 * on the same slide, within one undo group. It is always visible and enabled and listens to no
 * project events.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerLabelApplyToAllCommand : Zaldaren.Design.Commands.BaseCommand
{
	public override string Text => ElbeLia.Properties.Resources.ApplyToAll;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.MarkerApplyToAllToolTip;

	#region IToolbarCommand Members

	protected override void OnExecute(params object[] values)
	{
		IReadOnlyList<IShape> shapes = exFormatterContext.Shapes;
		if (shapes.Count > 0)
		{
			// Only the first shape in the context counts; if it is not a marker, nothing happens
			// and no undo group opens.
			IMarkerShape marker = shapes[0] as IMarkerShape;
			if (marker != null)
			{
				using (var undo = Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.MarkerLabelChange))
				{

					foreach (IShape shape in marker.Slide.Shapes)
					{
						IMarkerShape otherMarker = shape as IMarkerShape;
						// The source marker is skipped by reference, so it is never copied onto
						// itself.
						if (otherMarker != null && otherMarker != marker)
						{
							// Each target appearance is added to the undo group before CopyFrom
							// overwrites it, so undoing the group can restore the prior state.
							undo.Add(otherMarker.ContentAppearance);
							otherMarker.ContentAppearance.CopyFrom(marker.ContentAppearance);
						}
					}
				}
			}
		}
	}

	protected override void OnUpdate()
	{
		Visible = true;
		this.Enabled = true;
	}

	#endregion

	internal RibbonMarkerLabelApplyToAllCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.Label16);
		Events = ProjectEvent.None;
		Visible = true;
		Enabled = true;
		QuickAccessKey = "L";
	}
}
