using System.IO;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Package;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Saves the captions of the selected media to a file the user picks; the name offered is the
/// media's original file name with the captions file's extension.
/// </summary>
public abstract class RibbonAccessibilityExportCaptionsCommand<T> : RibbonClosedCaptionsCommandBase<T>
    where T : IClosedCaptionedMedia<T>
{
    protected RibbonAccessibilityExportCaptionsCommand()
    {
        Image = Zaldaren.Resources.Properties.Resources.ClosedCaptionExport;
    }

    public override string Text => string.Empty;

    public override string ToolTipTitle => Resources.ClosedCaptionsExportToolTip;

    protected override void OnExecute(params object[] values)
    {
        var media = Media;
        if (media is null || media.CaptionableMediaAsset == null || ClosedCaptionsAsset is not { } captionsAsset)
        {
            return;
        }

        var defaultName = Path.ChangeExtension(media.CaptionableMediaAsset.OriginalFilename,
            MediaDataPartTypeInfo.GetTargetExtension(MediaDataPartType.Vtt));
        if (ShowDialog(defaultName, null, out var filename))
        {
            captionsAsset.SaveAssetToFile(filename);
        }
    }

    protected override void OnUpdate()
    {
        Visible = Media is not null && SupportsClosedCaptions;
        Enabled = ClosedCaptionsAsset is not null;
    }

    /// <summary>
    /// Asks where to save captions, starting in the captions folder with the name given; the
    /// folder chosen is remembered. False when the user cancels.
    /// </summary>
    public static bool ShowDialog(string defaultFileName, IWin32Window parentWindow, out string filename)
    {
        filename = string.Empty;

        using (var dialog = new SaveFileDialog())
        {
            dialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsExportFilter;
            dialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsDirectory;
            dialog.FileName = Path.GetFileName(defaultFileName ?? string.Empty);
            dialog.OverwritePrompt = true;

            if (Dialog.ShowDialog(dialog, parentWindow) != DialogResult.OK)
            {
                return false;
            }

            filename = dialog.FileName;
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsDirectory = Path.GetDirectoryName(filename);
            return true;
        }
    }
}
