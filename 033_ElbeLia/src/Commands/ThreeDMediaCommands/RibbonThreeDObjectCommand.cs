/*
 * Ribbon command that lets the user pick a .glb file and copies it to a uniquely named file in the
 * temp folder. It then registers that copy as a project 3D asset and inserts a 3D object shape for
 * it on the current slide inside one undo group. ProcessFile can also take other extensions by
 * running assimp.exe to export them as binary glTF, although the dialog filter lists only .glb.
 * Copy and conversion errors are logged and reported as false, so no shape is inserted.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using SerilogTracing;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Diagnostics;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using Zaldaren.IO;
using Zaldaren.Media;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Commands.ThreeDMediaCommands;

public sealed class RibbonThreeDObjectCommand : BaseCommand, IRibbonPopupCommand
{
    private RibbonContextPopup? popup;

    public RibbonThreeDObjectCommand()
    {
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.TimeManagerChanged;
        Image = StockResources.GetSharedImage(StockImages.ThreeDObject);
    }

    public override string Text => Resources.RibbonThreeDObjectCommandText + Environment.NewLine;

    public override string ToolTipTitle => Resources.RibbonThreeDObjectCommandTextTooltip;

    protected override void OnUpdate()
    {
        var available = Features.Object3d.IsAvailable();

        Enabled = available && EditingSlide;
        Visible = available;
    }

    protected override void OnExecute(params object[] values)
    {
        using var openFileDialog = new OpenFileDialog
        {
            Filter = @"Binary GL Transmission Format (*.glb)|*.glb", 
            Multiselect = false
        };

        // Cancelling the dialog, or having no current slide once it closes, ends the command
        // without changes.
        if (openFileDialog.ShowDialog() == DialogResult.OK && ProjectProvider.CurrentSlide != null)
        {
            var filePath = openFileDialog.FileName;

            if (!string.IsNullOrEmpty(filePath))
            {
                if (ProcessFile(filePath, out var glbAsset))
                {
                    // The slide is added to the group before the shape is created inside the using
                    // block, so the whole insert falls under one named transaction.
                    using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.RibbonThreeDObjectTransactionName))
                    {
                        undoGroup.Add(ProjectProvider.CurrentSlideBase);

                        // The shape is named after the file without its folder, e.g.
                        // C:\models\chair.glb becomes chair.glb.
                        ShapeFactory.CreateShape<IThreeDObjectShape>(shape =>
                        {
                            ((ThreeDObject)shape).Initialize(
                                slide: ProjectProvider.CurrentSlideBase, 
                                asset: glbAsset,
                                customName: Path.GetFileName(filePath), 
                                aiGenerated: false,
                                browser: null);
                        });
                    }
                }
            }
        }
    }

    private bool ProcessFile(string filePath, out IThreeDObjectAsset? glbAsset)
    {
        var inputFile = filePath;
        // Each import gets a new GUID written as 32 hex digits without hyphens, so importing the
        // same file twice yields two separate copies.
        var outputFile = Path.Combine(PathHelper.GetOrCreateTempPath(), $"{Guid.NewGuid():N}.glb");

        // The extension test ignores case, so MODEL.GLB is also copied directly instead of
        // converted.
        if (inputFile.EndsWithIgnoreCase(".glb"))
        {
            return ProcessGlbFile(inputFile, outputFile, out glbAsset);
        }

        // Export this scene as GL2 compatible binary .glb
        var startInfo = new ProcessStartInfo()
        {
            FileName = "assimp.exe",
            ArgumentList = { "export", inputFile, outputFile, "-f", "glb2", "-embtex" },
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true,
        };

        // Any exception from starting the process or reading its pipes is logged, and the method
        // then returns false.
        try
        {
            using var process = new Process();

            process.StartInfo = startInfo;
            process.Start();

            // Stderr is drained in the background while stdout is read to the end, so neither
            // pipe can fill up and block the converter.
            var errorTask = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            // Result blocks until stderr has been read to its end, which happens once the
            // converter closes that pipe.
            string error = errorTask.Result;

            // The process must have exited before ExitCode can be read below.
            process.WaitForExit();

            Loggers.Object3d.LogInformation("Assimp.exe output: " + output);

            // Success requires both an empty stderr and a zero exit code.
            if (!string.IsNullOrEmpty(error) || process.ExitCode != 0)
            {
                // On failure the user sees the input path in a message box, and stderr goes to the
                // log.
                MessageBox.Show("Failed to load model:\n " + filePath);
                Loggers.Object3d.LogError("Error running assimp.exe: " + error);
            }
            else
            {
                // The asset is built from the converted output file, not from the original input.
                glbAsset = ProjectProvider.Current.Assets.CreateThreeDObjectAsset(outputFile);
                return true;
            }
        }
        catch (Exception ex)
        {
            Loggers.Object3d.LogError($"Error running assimp.exe: {ex}");
        }

        // Both the failure branch and the catch block end here with a null asset.
        glbAsset = null;

        return false;
    }

    private bool ProcessGlbFile(string inputFile, string outputFile, out IThreeDObjectAsset glbAsset)
    {
        try
        {
            // File.Copy without overwrite throws if the target already exists. Any such error is
            // logged and yields false.
            File.Copy(inputFile, outputFile);
            glbAsset = ProjectProvider.Current.Assets.CreateThreeDObjectAsset(outputFile);

            return true;
        }
        catch (Exception ex)
        {
            Loggers.Object3d.LogError($"Error failed to copy glb file: {ex}");
        }

        glbAsset = null;

        return false;
    }

    /// <summary>
    /// The popup is created on first access and reused afterwards.
    /// </summary>
    public IRibbonPopup? Popup => popup ??= new ThreeDObjectRibbonPopup();
}
