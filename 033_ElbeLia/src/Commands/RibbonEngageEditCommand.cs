/*
 * Exports the interaction file of the single selected Engage shape. The asset is unzipped to a
 * temporary folder, and the first top-level file there with the .intr extension is offered in a
 * save dialog. That file is copied to the chosen path and then shown selected in its folder. The
 * chosen folder is stored in the environment settings and used as the dialog's starting directory
 * on the next export.
 */
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageEditCommand : BaseCommand
	{
		public override string Text { get { return Properties.Resources.ExportInteraction; } }

		public override string ToolTipTitle { get { return Properties.Resources.ExportInteractionTooltip; } }

		private RibbonEngageEditCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.Export_16xLG);
		}

		protected override void OnUpdate()
		{
		}

		protected override void OnExecute(params object[] values)
		{
			var shape = GetShape();

			if (shape != null && shape.EngageAsset != null)
			{
				// If no ".intr" file is found, fileName stays the unzip folder path and nothing
				// is exported.
				string fileName = shape.EngageAsset.UnzipToTempFolder();

				// Directory.GetFiles is not recursive, so only files directly inside the unzip
				// folder are checked.
				foreach (string file in Directory.GetFiles(fileName))
				{
					// Lowercasing the extension makes the match case-insensitive, so ".INTR" also
					// qualifies.
					if (Path.GetExtension(file)?.ToLower() == ".intr")
					{
						fileName = file;
						break;
					}
				}

				// File.Exists is false for a directory, so this return also covers the case where
				// no .intr file was found and fileName is still the folder path.
				if (!File.Exists(fileName)) return;

				using var sfd = new SaveFileDialog
				{
					Title = Text.StripMnemonic().Replace("...", ""),
					Filter = Properties.Resources.EngageFilter,
					FilterIndex = 2,
					DefaultExt = ".intr",
					AddExtension = false,
					InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.EngageDirectory,
					FileName = Path.GetFileName(fileName)
				};

				if (Dialog.ShowDialog(sfd) != DialogResult.OK) return;

				string destFilename = sfd.FileName;

				// Stored before the copy so the next export opens in this folder even if the copy
				// fails.
				Zaldaren.Windows.Forms.Instances.EnvironmentSettings.EngageDirectory = Path.GetDirectoryName(destFilename);

				// The overwrite flag is true, so an existing file at the destination is replaced.
				File.Copy(fileName, destFilename, true);

				if (File.Exists(destFilename))
				{
					shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(destFilename), new[] { destFilename });
				}
			}
		}

		/// <summary>
		/// Returns null unless exactly one shape is selected and that shape is an Engage web
		/// object.
		/// </summary>
		private IEngageWebObjectShape GetShape()
		{
			if (ProjectProvider.CurrentSlideBase == null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
			{
				return null;
			}

			return ProjectProvider.CurrentSlideBase.SelectedShapes[0] as IEngageWebObjectShape;
		}
	}
}
