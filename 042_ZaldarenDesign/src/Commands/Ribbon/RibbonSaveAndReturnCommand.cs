using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public class RibbonSaveAndReturnCommand : BaseCommand
	{
		public RibbonSaveAndReturnCommand()
		{
			Image = StockResources.GetSharedImage( StockImages.Save );
			QuickAccessKey = "Q";
		}

		public override string Text => Resources.RibbonSaveAndReturnCommandText;

		public override string ToolTipTitle => Resources.RibbonSaveAndReturnCommandToolTipTitle;

		/// <summary>
		/// Returns true when there is no project. When saving, the project is closed and disposed
		/// only if no unsaved changes remain after the attempt.
		/// </summary>
		public static bool SaveAndReturn( bool save )
		{

			if ( ProjectFile.Current != null )
			{
				// With save false the project is closed without saving.
				var saved = !save;
				if ( !saved )
				{
					if ( ProjectFile.Current.IsDirty )
					{
						ProjectFile.Current.Save();
					}

					//	User may have cancelled saved...
					//	Also, User may have saved with dialog, which switches projects...
					if ( ProjectFile.Current.IsDirty )
					{
						Command.GetCommand( "Save" ).Execute();
					}
					saved = !ProjectFile.Current.IsDirty;
				}

				// Slide pages close before the project is disposed, then the current project is
				// cleared.
				if ( saved )
				{
					MainForm?.CloseSlidePages();
					ProjectFile.Current.Dispose();
					ProjectFile.Current = null;
				}
				return saved;
			}
			return true;
		}

		protected override void OnExecute( params object[] values )
		{
			if ( MainForm != null )
			{
				// The main form is disabled during save so no input reaches a project that is
				// being closed.
				MainForm.Enabled = false;
			}

			using ( new WaitCursor() )
			{
				if ( SaveAndReturn( true ) )
				{
					MainForm?.Close();
				}
				else if ( MainForm != null )
				{
					MainForm.Enabled = true;
				}
			}
		}

		protected override void OnUpdate()
		{
			// Always disabled and hidden.
			Enabled = false;
			Visible = Enabled;
			Refresh();
		}
	}
}
