/*
 * Shared base for the hotspot commands, which reach the single hotspot control instance and show
 * no tooltip title.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.FormView.QuestionControls;

namespace ElbeLia.Commands.FormViewCommands
{
	internal abstract class FormViewHotspotBaseCommand : BaseCommand
	{
		protected HotspotQuestionHotspotControl GetHotspotControl()
		{
			// This may be null, so every caller checks it before use.
			return HotspotQuestionHotspotControl.Instance;
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}
    }
}
