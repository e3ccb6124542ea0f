/*
 * Toggle command for picking a transparent color on the stage. Checking it starts the stage's
 * picking mode with two callbacks, and unchecking it or a cancel from the stage ends picking. A
 * picked color is passed to the formatter context. Each change to Checked triggers an update.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonSetTransparentColorCommand : BaseCommand
	{
		internal RibbonSetTransparentColorCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.Picture );
			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
			Enabled = true;
		}

		public override string Text => Resources.SetTransparentColorText;

		public override string ToolTipTitle => Resources.SetTransparentColor;

		/// <summary>
		/// Stage cancel callback; it forwards to the overload that clears Checked.
		/// </summary>
		private void CancelSetTransparentColor( object sender, StageOperationCancelEventArgs e )
        {
            CancelSetTransparentColor();
        }

        /// <summary>
        /// Only clears Checked; OnCheckChanged then runs an update.
        /// </summary>
        private void CancelSetTransparentColor()
        {
			Checked = false;
		}

		/// <summary>
		/// Stage callback that passes the picked color to the formatter context.
		/// </summary>
		private void SetTransparentColor( object sender, SetTransparentColorEventArgs e )
		{
			FormatterContext.SetTransparentColor(e.Color);
		}

		protected override void OnExecute( params object[] values )
		{
			// Without a stage, executing does nothing and Checked is left as it is.
			if ( Stage != null)
			{
				if ( !Checked )
				{
					// Checked is set before picking starts, and the two callbacks passed to the
					// stage handle a picked color and a cancel.
					Checked = true;	
					Stage.StartSetTransparentColor(SetTransparentColor, CancelSetTransparentColor);
				}
				else
				{					
					// Checked is cleared before the stage is told to cancel, so the toggle is off
					// even if the stage also calls the cancel callback.
					Checked = false;
					Stage.CancelSetTransparentColor();
				}
			}
		}

		protected override void OnCheckChanged( System.EventArgs e )
        {
			base.OnCheckChanged( e );
			// Every check change, from a click or from the stage cancel callback, runs Update.
			Update();
		}

		protected override void OnUpdate()
		{
			// Needs an open project, a current slide and a picture in the formatter context.
			Enabled = HasProject && ProjectProvider.CurrentSlide != null && FormatterContext.Picture != null;
			Visible = true;
		}
	}
}
