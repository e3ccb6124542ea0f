/*
 * Lets the user save the video shape's media asset to a file of their choosing. OnUpdate shows the
 * command only when FormatterContext.Video has a non-null Asset, and enables it for AI avatar
 * videos only when that feature is available. OnExecute then builds a default file name and filter
 * from the asset, shows a save dialog, writes the asset to the chosen path, and on success opens
 * the containing folder with the new file selected.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Configuration;
    using Zaldaren.Design.Properties;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Windows.Forms.VisualStyles;
    using Zaldaren.Resources;
    using System.Windows.Forms;
    using System.IO;
    using System.ComponentModel;
    using Zaldaren.Design.Shapes.AiAvatars;

    public sealed class MovieExportCommand : BaseCommand
    {
        MovieExportCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.ExportVideo);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.ExportVideoDotDotDot; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Visible and Enabled are recomputed from the current video on each update, so the state
        /// follows selection changes.
        /// </summary>
        protected override void OnUpdate()
        {
            var video = FormatterContext.Video;
            var visible = video?.Asset != null;
            Visible = visible;
            // An AI avatar video stays disabled unless AI avatars are available. Other videos are
            // enabled whenever shown.
            Enabled = visible && (!(video is IAiAvatarShape) || Features.AiAvatarsAvailable.IsAvailable());
        }

        protected override void OnExecute(params object[] values)
        {
            // Video and Asset are dereferenced without a null check; OnUpdate shows the command
            // only when both are non-null.
            var asset = FormatterContext.Video.Asset;
            // Prefers the file-name part of the asset's Source path and falls back to DisplayName
            // when Source is null or empty.
            var shortFileName = !string.IsNullOrEmpty(asset.Source) ? Path.GetFileName(asset.Source) : asset.DisplayName;
            // Holds the extension, not a name: for "intro.mp4" this is ".mp4", used both for the
            // filter and as DefaultExt.
            var displayName = Path.GetExtension(shortFileName);
            var saveFilter = Zaldaren.Resources.Properties.Resources.MovieSaveFilter;

            var saveFileFilterWithExtension = ExportOriginalCommand.CreateSaveFileFilterWithExtension(shortFileName, displayName, saveFilter);

            // FilterIndex is one-based in SaveFileDialog, so 2 preselects the second filter entry.
            using var saveFile = new SaveFileDialog
            {
                Title = Design.Properties.Resources.ExportVideoSaveFileDialogTitle,
                FileName = shortFileName,
                Filter = saveFileFilterWithExtension,
                FilterIndex = 2,
                DefaultExt = displayName,
                AddExtension = true
            };

            // Cancelling or closing the dialog returns here, before any file is written.
            if (Dialog.ShowDialog(saveFile) != DialogResult.OK)
                return;

            var filePath = saveFile.FileName;
            // The folder is opened only when SaveAssetToFile reports success.
            if (asset.SaveAssetToFile(filePath))
                shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(filePath), filePath);
        }
    }
}
