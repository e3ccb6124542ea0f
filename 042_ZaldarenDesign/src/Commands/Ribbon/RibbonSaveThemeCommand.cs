/*
 * Saves the current slide's theme as a user theme file. It proposes a unique default name in the
 * user themes folder and lets the user choose the path in a save dialog. It then writes a clone of
 * the theme with its name cleared. If the write succeeds, it reloads the file and registers the
 * result as a custom theme.
 */
using Zaldaren.Design.Properties;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Dialog = Zaldaren.Windows.Forms.VisualStyles.Dialog;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonSaveThemeCommand : BaseCommand
	{
		internal RibbonSaveThemeCommand()
		{
			ShowF1 = false;
			Shortcut = Shortcut.None;
			Image = StockResources.GetSharedImage( StockImages.SaveCurrentTheme );
			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
		}

		public override string Text => Resources.SaveCurrentThemeDotDotDot;

		public override string ToolTipTitle => Resources.SaveCurrentThemeToolTipTitle;

		protected override void OnExecute( params object[] values )
		{
			// The user themes folder is both where the default name is made unique and the
			// dialog's starting directory in Browse.
			var path = ThemesProvider.Current.UserThemesPath;

			// The unique name starts from "Theme" plus the theme extension in that folder. A null
			// result, which the existing comment ties to too many existing files, skips the whole
			// save.
			var fileName = FileHelper.GetUniqueFileName( Path.Combine( path, "Theme" + ThemesProvider.Current.ThemeExtension ));
			if ( fileName != null )	//	Happens when too many ...
			{
				// The extension is removed so the dialog shows only the base name, and
				// SaveFileDialog adds its DefaultExt back when the user types none.
				fileName = Path.Combine( path, Path.GetFileNameWithoutExtension( fileName ) );
				// Without a current slide there is no theme to save, so no dialog is shown.
				if ( ProjectProvider.CurrentSlide != null && Browse( ref fileName ) )
				{
					using ( new WaitCursor() )
					{
						// The save works on a clone of the slide's theme, and only the clone's
						// name is cleared.
						var theme = ( ITheme ) ProjectProvider.CurrentSlide.Theme.Clone();

						//	Make name as blank on construction...
						theme.Name = string.Empty;

						// SaveToFile reports success; when it returns false, nothing is
						// registered.
						var saved = theme.SaveToFile( fileName );

						if ( saved )
						{
							// Registers the theme read back from the saved file, not the in-memory
							// clone.
							theme = ThemesProvider.Current.LoadCustomTheme( fileName );
							ThemesProvider.Current.AddCustomTheme( theme );
						}
					}
				}
			}
		}

		protected override void OnUpdate()
		{
			// Needs only an open project; OnExecute checks separately for a current slide.
			Enabled = HasProject;
			Visible = true;
		}

		/// <summary>
		/// Shows the save dialog, filtered to theme files and seeded with the file-name part of
		/// fileName. On OK it writes the chosen full path back through fileName and returns true;
		/// otherwise it leaves fileName unchanged and returns false.
		/// </summary>
		public static bool Browse( ref string fileName )
		{
			using ( var fd = new SaveFileDialog() )
			{
				fd.Title = Resources.SaveCurrentThemeDialogTitle;
				fd.Filter = Workspace.ThemeSaveFilter;
				fd.FilterIndex = 1;
				fd.DefaultExt = ThemesProvider.Current.ThemeExtension;
				fd.InitialDirectory = ThemesProvider.Current.UserThemesPath;
				fd.FileName = Path.GetFileName( fileName );
				if ( Dialog.ShowDialog( fd ) == DialogResult.OK )
				{
					fileName = fd.FileName;
					return true;
				}
				return false;
			}
		}
	}
}
