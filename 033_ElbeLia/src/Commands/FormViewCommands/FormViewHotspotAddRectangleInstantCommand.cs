/*
 * Adds a rectangle hotspot to the hotspot question control at once, reusing everything but
 * execution from the rectangle command it extends.
 */
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewHotspotAddRectangleInstantCommand : FormViewHotspotAddRectangleCommand
	{
	    /// <summary>
	    /// The private constructor means other code cannot create instances with new.
	    /// </summary>
	    private FormViewHotspotAddRectangleInstantCommand()
		{
		}

		protected override void OnExecute(params object[] values)
		{
			var hotspotControl = GetHotspotControl();
			if (hotspotControl != null)
			{
				// This is skipped when no hotspot control instance exists.
				hotspotControl.CreateHotspot(HotspotType.Rectangle);
			}
		}
	}
}
