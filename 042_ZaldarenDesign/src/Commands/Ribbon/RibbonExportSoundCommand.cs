/*
 * Exports the audio of the selected sound as MP3, WAV or both. Execution first waits for pending
 * wave rendering, then resolves the asset and its audio API, then asks for a target file in a save
 * dialog that remembers the last folder and filter. The export writes the chosen formats under
 * that name and opens the folder with the written files selected. A static overload lets other
 * code export any audio asset through a temporary audio API opened on the asset's working wave.
 * The asset and API lookups are virtual.
 */
using System.Linq;
using Zaldaren.Audio;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;
using Instances = Zaldaren.Windows.Forms.Instances;

using System;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Audio.Design;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Properties;

public class RibbonExportSoundCommand : BaseCommand
{
    public override string Text
    {
        get
        {
            return Resources.ExportSound;
        }
    }

    public override string MenuTitle
    {
        get
        {
            return Properties.Resources.ExportAudioDotDotDot;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Zaldaren.Resources.Properties.Resources.ExportSoundToolTip;
        }
    }

    /// <summary>
    /// Starts enabled and visible, and adds shape selection changes to the inherited events.
    /// </summary>
    protected RibbonExportSoundCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ExportSound);

        Enabled = true;
        Visible = true;
        Events |= ProjectEvent.ShapeSelectionChanged;
    }

    /// <summary>
    /// Returns true only when the user confirms the dialog. The out values then hold the chosen
    /// path and the format flags derived from the filter index; otherwise they stay zero and empty.
    /// </summary>
    public static bool ShowDialog(string fileName, IWin32Window parentWindow, out ExportSoundFileTypeFlags fileTypeFlags,
        out string exportFileName)
    {
        // Create file save dialog.
        using var saveFileDialog = new SaveFileDialog();
        {
            fileTypeFlags = (ExportSoundFileTypeFlags)0;
            exportFileName = string.Empty;

            saveFileDialog.Title = Resources.ExportSoundFilesDialogTitle;
            saveFileDialog.Filter =  Instances.EnvironmentSettings.SoundExportFilter;
            saveFileDialog.InitialDirectory = Instances.EnvironmentSettings.SoundDirectory;
            saveFileDialog.FilterIndex = Instances.EnvironmentSettings.SoundFilterIndex;
            saveFileDialog.AddExtension = true;

            // The default suggestion is a unique name, built from the stock sound file name, in
            // the starting folder.
            string fileName2 = FileHelper.GetUniqueFileName(Path.Combine(saveFileDialog.InitialDirectory, Zaldaren.Design.Properties.Resources.SoundFileName));

            // A given file name replaces the default; only its name without extension is kept,
            // made unique in the starting folder.
            if (!string.IsNullOrEmpty(fileName))
            {
                fileName2 = Path.GetFileNameWithoutExtension(fileName);

                try
                {
                    fileName2 = FileHelper.GetUniqueFileName(Path.Combine(saveFileDialog.InitialDirectory, fileName2));
                }
                catch
                {
                    // If making the name unique in the saved folder throws, the dialog falls back
                    // to the user's music folder and retries there.
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    fileName2 = FileHelper.GetUniqueFileName(Path.Combine(saveFileDialog.InitialDirectory, fileName2));
                }
            }
            else
            {
                // With no given name, the default is cut down to its name without extension.
                fileName2 = Path.GetFileNameWithoutExtension(fileName2);
            }

            // Only the file name part goes into the dialog; the folder comes from
            // InitialDirectory.
            saveFileDialog.FileName = Path.GetFileName(fileName2);

            // If a file is selected for saving by user...
            DialogResult dialogResult = (parentWindow == null)
                ? Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(saveFileDialog)
                : Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(saveFileDialog, parentWindow);

            // On OK, the folder and filter index are saved to the environment settings for the
            // next export.
            if (dialogResult == DialogResult.OK)
            {
                Instances.EnvironmentSettings.SoundDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                Instances.EnvironmentSettings.SoundFilterIndex = saveFileDialog.FilterIndex;
                // Filter index 1 means MP3, 2 means WAV and 3 means both. Any other index leaves
                // the flags at zero, so the export writes nothing and returns false.
                switch (saveFileDialog.FilterIndex)
                {
                    case 1:
                        fileTypeFlags = ExportSoundFileTypeFlags.Mp3;
                        break;
                    case 2:
                        fileTypeFlags = ExportSoundFileTypeFlags.Wav;
                        break;
                    case 3:
                        fileTypeFlags = ExportSoundFileTypeFlags.Mp3 | ExportSoundFileTypeFlags.Wav;
                        break;
                }

                exportFileName = saveFileDialog.FileName;
                return true;
            }
        }

        return false;
    }

    public static bool ShowDialogAndExport(IAudioAsset asset, ref string fileName)
    {
        // This temporary audio API is disposed when the method returns, after the export.
        using var audioApi = new AudioApi(Project.TempDirectory);
        if (audioApi.OpenFile(asset.WorkingWave))
        {
            return ShowDialogAndExport(ref fileName, audioApi, Command.MainForm);
        }

        return false;
    }

    /// <summary>
    /// The caller's file name is replaced only when at least one file was written.
    /// </summary>
    private static bool ShowDialogAndExport(ref string fileName, AudioApi audioApi, IWin32Window parentWindow = null)
    {
        // If a file is selected for saving by user...
        if (ShowDialog(fileName, parentWindow, out var fileTypeFlags, out var exportFileName))
        {
            if (ExportAudio(exportFileName, fileTypeFlags, audioApi))
            {
                fileName = exportFileName;
                return true;
            }
        }

        return false;
    }

    protected override void OnExecute(params object[] values)
    {
        // Blocks under a wait cursor until any pending asynchronous wave path work of the current
        // sound completes; a null status skips the wait.
        if (FormatterContext.Sound != null)
        {
            using (new WaitCursor())
            {
                FormatterContext.Sound.SoundTimeLayerContext.SoundTimeLayerRenderer.WavePathAsyncStatus
                    ?.WaitToComplete();
            }
        }

        IAudioAsset asset = GetAsset();

        if (asset == null)
        {
            return;
        }

        // Uses the sound's existing audio API, which this method does not dispose, unlike the
        // static overload.
        var audioApi = GetAudioApi();
        if (audioApi is null)
        {
            return;
        }

        string fileName = asset.ExportFileName;
        // The result is ignored, and the updated name stays in a local variable.
        ShowDialogAndExport(ref fileName, audioApi);
    }

    protected override void OnUpdate()
    {
        IAudioAsset asset = this.GetAsset();
        // Enabled needs an open project and an audio asset that is not missing, and visibility
        // follows the same rule.
        Enabled = (HasProject) && (asset != null && !asset.IsMissing);
        Visible = Enabled;
    }

    protected virtual IAudioAsset GetAsset()
    {
        // Null when no sound is selected or when its asset is not an audio asset.
        return ((ISound)FormatterContext.Sound)?.Asset as IAudioAsset;
    }

    protected virtual AudioApi GetAudioApi()
    {
        return GetSound()
            ?.SoundTimeLayerContext
            ?.AudioAPI;
    }

    private static ISound GetSound()
    {
        return FormatterContext.Sound;
    }

    private static bool ExportAudio(string fileName, ExportSoundFileTypeFlags exportSoundFileType,
        AudioApi audioApi)
    {
        using (new WaitCursor())
        {
            // Both target names come from the chosen path with its extension swapped, so choosing
            // both formats writes two files that share a folder and base name.
            string fileExportWavName = Path.ChangeExtension(fileName, AudioDefaultsSettings.FileExtentionWav);
            string fileExportMp3Name = Path.ChangeExtension(fileName, AudioDefaultsSettings.FileExtentionMp3);

            var exported = new System.Collections.Generic.List<string>();

            try
            {
                // Extract mp3.
                if ((exportSoundFileType & ExportSoundFileTypeFlags.Mp3) == ExportSoundFileTypeFlags.Mp3)
                {
                    audioApi.ExtractMp3(fileExportMp3Name);

                    // A file counts as exported only if it exists afterwards.
                    if (File.Exists(fileExportMp3Name))
                    {
                        exported.Add(fileExportMp3Name);
                    }
                }

                // Extract wav.
                if ((exportSoundFileType & ExportSoundFileTypeFlags.Wav) == ExportSoundFileTypeFlags.Wav)
                {
                    audioApi.SaveWorkingFile(fileExportWavName);

                    if (File.Exists(fileExportWavName))
                    {
                        exported.Add(fileExportWavName);
                    }
                }
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.CantCreateFileErrorX, fileName));
                return false;
            }

            // The shell opens the target folder with the written files selected.
            if (exported.Any())
            {
                shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(fileName), exported.ToArray());
            }

            return exported.Any();
        }
    }
}
