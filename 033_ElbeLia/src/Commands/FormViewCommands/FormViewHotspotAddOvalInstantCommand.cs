/*
 * Adds an oval hotspot to the hotspot question control at once, reusing everything but execution
 * from the oval command it extends.
 */
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.Commands.FormViewCommands
{
	internal sealed class FormViewHotspotAddOvalInstantCommand : FormViewHotspotAddOvalCommand
	{
	    /// <summary>
	    /// The private constructor means other code cannot create instances with new.
	    /// </summary>
	    private FormViewHotspotAddOvalInstantCommand()
		{
		}

		protected override void OnExecute(params object[] values)
		{
			var hotspotControl = GetHotspotControl();
			// When no hotspot control exists, nothing happens.
			if (hotspotControl != null)
			{
				hotspotControl.CreateHotspot(HotspotType.Oval);
			}
		}
	}
}
