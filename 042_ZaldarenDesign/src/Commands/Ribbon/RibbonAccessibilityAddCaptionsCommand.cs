/*
 * Lets the user choose a closed-captions file and attach it to the current media, replacing any
 * asset already there. Execution happens only when the media supports captions.
 * ImportClosedCaptions opens a single-file dialog through Browse and checks the file with a
 * captions file service. It then builds an asset, or warns and returns null when the file is not
 * supported. The tooltip says add or replace depending on whether an asset already exists.
 */
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Doubles.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class RibbonAccessibilityAddCaptionsCommand<T> : RibbonClosedCaptionsCommandBase<T>
    where T : IClosedCaptionedMedia<T>
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => ClosedCaptionsAsset is null
        ? Resources.ClosedCaptionsAddTooltip
        : Resources.ClosedCaptionsReplaceTooltip;

    protected RibbonAccessibilityAddCaptionsCommand()
    {
        Image = global::Zaldaren.Resources.Properties.Resources.ClosedCaptionImport;
        QuickAccessKey = "D";
    }

    protected override void OnExecute(params object[] values)
    {
        if (SupportsClosedCaptions)
        {
            var asset = ImportClosedCaptions();

            // Null means the user cancelled or the file failed the check; in both cases the
            // existing captions asset is kept.
            if (asset is not null)
            {
                ClosedCaptionsAsset = asset;
            }
        }
    }

    /// <summary>
    /// Static, so it imports without a command instance. It returns null on cancel, and also on an
    /// unsupported file after showing the warning.
    /// </summary>
    public static IAsset ImportClosedCaptions()
    {
        if (Browse(out var file))
        {
            var service = new ClosedCaptionsFileService(Project, new PathWrapper(), new FileSystemWrapper());

            if (service.IsValidClosedCaptionsFile(file))
            {
                return service.CreateClosedCaptionsAsset(file);
            }

            Assets.WarnUnsupportedCaptionsFile(file);
        }

        return null;
    }

    protected override void OnUpdate()
    {
        Visible = Media is not null && SupportsClosedCaptions;
        // Visibility depends on having media. Enabling also needs no generation in progress and
        // permission to change captions for the display language.
        Enabled = SupportsClosedCaptions && IsNotGenerating && CanModifyClosedCaptionsForDisplayLanguage;
    }

    private static bool Browse(out string file, IWin32Window parentWindow = null)
    {
        // Assigned first because an out parameter must be set on every path, including cancel.
        file = string.Empty;

        using (var dialog = new OpenFileDialog())
        {
            dialog.Title = Resources.AddClosedCaptions;
            dialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsOpenFilter;
            dialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsDirectory;
            // FilterIndex counts from one, so the second entry of the filter string is
            // preselected.
            dialog.FilterIndex = 2;
            dialog.Multiselect = false;

            if (Dialog.ShowDialog(dialog, parentWindow) == System.Windows.Forms.DialogResult.OK)
            {
                file = dialog.FileName;
                // Stores the chosen folder so the next dialog opens where this file came from.
                Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ClosedCaptionsDirectory = Path.GetDirectoryName(dialog.FileName);
                return true;
            }
        }

        return false;
    }
}
