using Zaldaren.Resources;
using ElbeLia.Forms.FormView;
using ElbeLia.Forms.FormView.QuestionControls;
using ElbeLia.Properties;

namespace ElbeLia.Commands.FormViewCommands
{
	/// <summary>
	/// Starts drawing of a rectangle hotspot; the shape is made by later mouse input on the hotspot
	/// control.
	/// </summary>
	internal class FormViewHotspotAddRectangleCommand : FormViewHotspotBaseCommand
	{
		public override string Text
		{
			get { return Properties.Resources.QM_HotspotAddRectangleFormViewCommandText; }
		}

		public FormViewHotspotAddRectangleCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.HotspotRectangle32x32);
		}

		/// <summary>
		/// Left empty on purpose, so Enabled and Visible keep their current values.
		/// </summary>
		protected override void OnUpdate()
		{
		}

		protected override void OnExecute(params object[] values)
		{
			var hotspotControl = GetHotspotControl();
			if (hotspotControl != null)
			{
				hotspotControl.BeginCreateMode(HotspotCreateMode.Rectangle);
			}
		}
	}
}
