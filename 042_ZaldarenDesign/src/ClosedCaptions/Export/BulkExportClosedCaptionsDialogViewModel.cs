/*
 * Holds the state behind the bulk caption export dialog: the caption format, the output structure
 * and the destination path, plus the browse and export commands. Choosing a format rebuilds the
 * output choices: SRT offers only a zip of individual files, while WebVTT also offers a combined
 * file. The previous structure is kept when it is still offered. Choosing an output structure
 * rewrites the destination's extension and the save-dialog filter. Export checks the path, asks
 * before accepting a missing folder or overwriting a file, and closes the window with a true
 * result only when every check passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Zaldaren.IO;
using Zaldaren.Wpf;
using System.Linq;
using Zaldaren.Design.Properties;
using Microsoft.Win32;

namespace Zaldaren.Design.ClosedCaptions.Export;

using Resources = Zaldaren.Design.Properties.Resources;
using Window = System.Windows.Window;

internal sealed class BulkExportClosedCaptionsDialogViewModel : NotifyPropertyChangedSource

{
    public event EventHandler? OutputOptionsUpdated;

    /// <summary>
    /// Non-empty only while the destination is blank, which is exactly when the export command is
    /// disabled.
    /// </summary>
    public string ExportHelpText => string.IsNullOrWhiteSpace(DestinationPath)
        ? Resources.BulkExportCaptionsDestinationRequiredHelpText
        : string.Empty;

    public IReadOnlyList<BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportFormat>> FormatOptions { get; }
    public IReadOnlyList<BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>> OutputOptions
    {
        get => outputOptions;
        private set => SetField(ref outputOptions, value);
    }

    public BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportFormat> SelectedFormatOption
    {
        get => selectedFormatOption;
        set
        {
            // A null or unchanged choice does nothing; otherwise the current structure is carried
            // into the rebuilt list. E.g. WebVTT with CombinedFile switched to SRT falls back to
            // IndividualFilesZip, because SRT lists only the zip option.
            if (value is null || !SetField(ref selectedFormatOption, value))
            {
                return;
            }

            ClosedCaptionsBulkExportOutputStructure preferredOutputStructure = selectedOutputOption?.Value ?? ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip;
            UpdateOutputOptions(preferredOutputStructure);
        }
    }

    public BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure> SelectedOutputOption
    {
        get => selectedOutputOption;
        set
        {
            if (value is null || !SetField(ref selectedOutputOption, value))
            {
                return;
            }

            // The extension is changed before the filter notification, so the path and the filter
            // describe the same structure.
            UpdateDestinationExtension();
            NotifyPropertyChanged(nameof(SelectedFilter));
        }
    }

    public ClosedCaptionsBulkExportFormat SelectedFormat => SelectedFormatOption.Value;
    public ClosedCaptionsBulkExportOutputStructure SelectedOutputStructure => SelectedOutputOption.Value;

    public string? DestinationPath
    {
        get => destinationPath;
        set
        {
            if (!SetField(ref destinationPath, value))
            {
                return;
            }

            // The tooltip, the help text and export availability all depend on the path, so all
            // are refreshed on each change.
            NotifyPropertiesChanged(nameof(DestinationToolTip), nameof(ExportHelpText));
            exportCommand.NotifyCanExecuteChanged();
        }
    }

    public string? DestinationToolTip => !string.IsNullOrWhiteSpace(DestinationPath)
        ? DestinationPath
        : null;

    public string? OutputOptionsUpdatedAnnouncement
    {
        get => outputOptionsUpdatedAnnouncement;
        private set => SetField(ref outputOptionsUpdatedAnnouncement, value);
    }

    /// <summary>
    /// Zip output uses the zip filter regardless of format; otherwise the filter follows the
    /// format.
    /// </summary>
    public string SelectedFilter =>
        SelectedOutputStructure == ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip
            ? Resources.BulkExportCaptionsZipFilter
            : SelectedFormat == ClosedCaptionsBulkExportFormat.WebVtt
                ? Resources.BulkExportCaptionsWebVttFilter
                : Resources.BulkExportCaptionsSrtFilter;

    /// <summary>
    /// Falls back to the Documents folder when the supplied directory does not exist; the default
    /// destination is built from this.
    /// </summary>
    public string InitialDirectory => Directory.Exists(initialDirectory)
        ? initialDirectory
        : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

    public bool ShouldConfirmOverwrite => File.Exists(DestinationPath);

    public System.Windows.Input.ICommand BrowseCommand { get; }
    public System.Windows.Input.ICommand ExportCommand => exportCommand;

    /// <summary>
    /// Assigned through UpdateOutputOptions in the constructor, hence the null-forgiving
    /// initializers.
    /// </summary>
    private IReadOnlyList<BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>> outputOptions = null!;
    private BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportFormat> selectedFormatOption;
    private BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure> selectedOutputOption = null!;
    private string? destinationPath;
    private string? outputOptionsUpdatedAnnouncement;
    private readonly IProject project;
    private readonly string initialDirectory;
    private readonly Command exportCommand;

    /// <summary>
    /// Order matters: the format is set before UpdateOutputOptions, which reads SelectedFormat, and
    /// exportCommand exists before DestinationPath is assigned, whose setter notifies it. Output
    /// options are built without an announcement, and no extension is changed then because the path
    /// is still null.
    /// </summary>
    public BulkExportClosedCaptionsDialogViewModel(IProject project, string initialDirectory)
    {
        this.project = project;
        this.initialDirectory = initialDirectory;

        FormatOptions =
        [
            new BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportFormat>(
                Resources.BulkExportCaptionsFormatWebVtt,
                ClosedCaptionsBulkExportFormat.WebVtt),
            new BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportFormat>(
                Resources.BulkExportCaptionsFormatSrt,
                ClosedCaptionsBulkExportFormat.Srt)
        ];
        selectedFormatOption = FormatOptions[0];

        UpdateOutputOptions(ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip, false);

        BrowseCommand = new Command(Browse);
        exportCommand = new Command(Export, _ => !string.IsNullOrWhiteSpace(DestinationPath));

        DestinationPath = CreateDefaultDestinationPath();
    }

    /// <summary>
    /// Fails on a blank path, a segment containing invalid file-name characters, a path the
    /// framework rejects, or a path without a folder part, e.g. a bare "captions.zip".
    /// </summary>
    internal bool TryGetDestinationDirectory(out string? destinationDirectory)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(DestinationPath) || HasInvalidPathSegment(DestinationPath))
            {
                destinationDirectory = null;
                return false;
            }

            destinationDirectory = Path.GetDirectoryName(DestinationPath);
            return !string.IsNullOrWhiteSpace(destinationDirectory);
        }
        catch (Exception ex) when (ex is ArgumentException or PathTooLongException or NotSupportedException)
        {
            destinationDirectory = null;
            return false;
        }
    }

    private void Browse(object? parameter)
    {
        if (parameter is not Window window)
        {
            return;
        }

        // Starts from the current file name and the filter for the current selection; the chosen
        // file becomes the new destination, which also updates export availability.
        var browseDialog = new SaveFileDialog
        {
            Title = Resources.BulkExportCaptionsDialogTitle,
            Filter = SelectedFilter,
            InitialDirectory = InitialDirectory,
            AddExtension = true,
            OverwritePrompt = true,
            FileName = Path.GetFileName(DestinationPath)
        };

        if (browseDialog.ShowDialog(window) is true)
        {
            DestinationPath = browseDialog.FileName;
        }
    }

    private void Export(object? parameter)
    {
        if (parameter is not Window window)
        {
            return;
        }

        if (!TryGetDestinationDirectory(out var destinationDirectory))
        {
            MessageBox.Show(window, string.Format(global::Zaldaren.Resources.Properties.Resources.InvalidPathX, DestinationPath),
                Resources.BulkExportCaptionsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // The folder is not created here; only a Yes lets export continue, and No is the default
        // button.
        if (!Directory.Exists(destinationDirectory) && MessageBox.Show(window,
            string.Format(Resources.FolderXDoesntExistCreateIt, destinationDirectory),
            Resources.BulkExportCaptionsDialogTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) !=
            MessageBoxResult.Yes)
        {
            return;
        }

        if (ShouldConfirmOverwrite && MessageBox.Show(window,
            string.Format(global::Zaldaren.Resources.Properties.Resources.FileOverwritePrompt, Path.GetFileName(DestinationPath)),
            Resources.BulkExportCaptionsDialogTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) !=
            MessageBoxResult.Yes)
        {
            return;
        }

        // Closing with a true result is what lets BulkExportClosedCaptionsDialog.ShowDialog report
        // the choices.
        window.DialogResult = true;
    }

    /// <summary>
    /// Always lists the zip option first and adds the combined option for any format except SRT;
    /// the preferred structure is reselected when present, otherwise the first option. Old and new
    /// value lists are compared, so an announcement is raised only when the choices change, e.g.
    /// [zip, combined] to [zip].
    /// </summary>
    private void UpdateOutputOptions(ClosedCaptionsBulkExportOutputStructure preferredOutputStructure, bool notifyAccessibility = true)
    {
        ClosedCaptionsBulkExportOutputStructure[] previousOptions = OutputOptions?.Select(option => option.Value).ToArray() ?? [];
        BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>[] options =
        [
            new BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>(
                Resources.BulkExportCaptionsOutputIndividualFilesZip,
                ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip),
            .. SelectedFormat == ClosedCaptionsBulkExportFormat.Srt
                ? Array.Empty<BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>>()
                : new[]
                {
                    new BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>(
                        Resources.BulkExportCaptionsOutputCombinedFile,
                        ClosedCaptionsBulkExportOutputStructure.CombinedFile)
                }
        ];

        OutputOptions = options;
        SelectedOutputOption =
            options.FirstOrDefault(option => option.Value == preferredOutputStructure) ??
            options[0];

        if (notifyAccessibility && OutputOptionsChanged(previousOptions, options))
        {
            AnnounceOutputOptionsChanged();
        }
    }

    private void AnnounceOutputOptionsChanged()
    {
        // The text is set before the event fires, so the dialog's binding refresh reads the new
        // text.
        OutputOptionsUpdatedAnnouncement = string.Format(
            Resources.BulkExportCaptionsOutputOptionsUpdatedHelpText,
            SelectedOutputOption.Text);

        OutputOptionsUpdated?.Invoke(this, EventArgs.Empty);
    }

    private static bool OutputOptionsChanged(
        ClosedCaptionsBulkExportOutputStructure[] previousOptions,
        IEnumerable<BulkExportClosedCaptionsOption<ClosedCaptionsBulkExportOutputStructure>> currentOptions)
    {
        return !previousOptions.SequenceEqual(currentOptions.Select(option => option.Value));
    }

    private void UpdateDestinationExtension()
    {
        if (string.IsNullOrWhiteSpace(DestinationPath))
        {
            return;
        }

        // ChangeExtension swaps only the last extension: "C:\out\captions.zip" becomes
        // "C:\out\captions" with the selected extension.
        DestinationPath = Path.ChangeExtension(DestinationPath, GetSelectedDestinationExtension());
    }

    private string CreateDefaultDestinationPath()
    {
        // Illegal characters in the project title are replaced with "-"; a title that leaves
        // nothing falls back to the dialog title text.
        string fileName = FileHelper.MakeLegalFileName(project.GetFileNameFromTitle(), "-");
        if (string.IsNullOrWhiteSpace(fileName))
        {
            fileName = Resources.BulkExportCaptionsDialogTitle;
        }

        string defaultFileName = fileName + GetSelectedDestinationExtension();
        return Path.Combine(InitialDirectory, defaultFileName);
    }

    private string GetSelectedDestinationExtension()
    {
        return SelectedOutputStructure == ClosedCaptionsBulkExportOutputStructure.IndividualFilesZip
            ? ".zip"
            : ClosedCaptionsBulkExportFormatExtensions.GetFileExtension(SelectedFormat);
    }

    private static bool HasInvalidPathSegment(string path)
    {
        // The root is skipped so the colon in "C:\" is not flagged; "C:\out\a?b.zip" splits into
        // "out" and "a?b.zip", and the '?' makes the path invalid.
        var root = Path.GetPathRoot(path);
        var segments = path[(root?.Length ?? 0)..].Split([
            Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar
        ], StringSplitOptions.RemoveEmptyEntries);

        return segments.Any(segment => segment.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0);
    }
}
