using System;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.Design.Dialogs;

/// <summary>
/// The Publish dialog of the video editor: where the edited video is written (folder and title)
/// and with which encoding setting. Publish encodes the package there, showing the progress, and
/// the dialog closes with OK once the video is written; Cancel stops a running encoding. The editor
/// also reads the chosen setting and output location from it without showing it.
/// </summary>
public sealed class PublishDialog : Form
{
    /// <summary>Whether the dialog publishes an edited video or imports one.</summary>
    public enum DisplayMode
    {
        Publish,
        Import
    }

    private readonly TextBox textBoxFolder = new() { Width = 300 };
    private readonly TextBox textBoxTitle = new() { Width = 300 };
    private readonly ComboBox comboBoxEncodingSettings = new() { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly ProgressBar progressBar = new() { Width = 300, Maximum = 100, Visible = false };
    private readonly Button buttonPublish = new() { AutoSize = true };
    private readonly Button buttonCancel = new() { Text = "Cancel", AutoSize = true };

    /// <summary>The folder offered when no earlier one applies.</summary>
    private readonly string defaultOutputFolder =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My Zaldaren Projects");

    private IVideoPlayer video;
    private IEncodingPackage package;
    private bool isCaptured;
    private IEncoder currentEncoder;

    public PublishDialog()
        : this(DisplayMode.Publish)
    {
    }

    public PublishDialog(DisplayMode mode)
    {
        Text = mode == DisplayMode.Import ? "Import Video" : "Publish Video";
        buttonPublish.Text = mode == DisplayMode.Import ? "Import" : "Publish";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;

        var buttonBrowse = new Button { Text = "...", AutoSize = true };
        buttonBrowse.Click += (_, _) =>
        {
            using var browser = new FolderBrowserDialog { SelectedPath = textBoxFolder.Text };
            if (browser.ShowDialog(this) == DialogResult.OK)
            {
                textBoxFolder.Text = browser.SelectedPath;
            }
        };
        buttonPublish.Click += (_, _) => Publish();
        buttonCancel.Click += (_, _) => Cancel();
        CancelButton = buttonCancel;

        var layout = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
        AddRow(layout, "Title:", textBoxTitle, null);
        AddRow(layout, "Folder:", textBoxFolder, buttonBrowse);
        AddRow(layout, "Encoding setting:", comboBoxEncodingSettings, null);
        AddRow(layout, string.Empty, progressBar, null);
        AddRow(layout, string.Empty, new FlowLayoutPanel { AutoSize = true, Controls = { buttonPublish, buttonCancel } }, null);
        Controls.Add(layout);

        EncodingSettings.LoadComboBoxWithEncodingSettings(comboBoxEncodingSettings, EncodingSettings.DefaultSettingName);
    }

    /// <summary>The player of the video being published; null when the package alone is published.</summary>
    public IVideoPlayer Video
    {
        set { video = value; }
    }

    /// <summary>The encoding package to publish.</summary>
    public IEncodingPackage Package
    {
        set { package = value; }
    }

    /// <summary>A captured video (a temp file) is offered the default folder, not its own.</summary>
    public bool IsCaptured
    {
        set { isCaptured = value; }
    }

    public ExportVideoFormat OutputFormat { get; set; }

    /// <summary>The name of the chosen encoding setting; the default one while none is chosen.</summary>
    public string SettingName =>
        (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary)?.Name ?? EncodingSettings.DefaultSettingName;

    /// <summary>
    /// The full path of the published video: the folder (else the default folder), the title (else
    /// the source file's name) and the extension of the output format, e.g. "C:\Out\clip.mp4".
    /// </summary>
    public string OutputFileLocation
    {
        get
        {
            string folder = string.IsNullOrEmpty(textBoxFolder.Text) ? defaultOutputFolder : textBoxFolder.Text;
            string title = string.IsNullOrEmpty(textBoxTitle.Text)
                ? Path.GetFileNameWithoutExtension(package?.InputFileLocation ?? video?.SourceVideoFileName ?? string.Empty)
                : textBoxTitle.Text;
            return Path.Combine(folder, title + FileHelper.GetFileExtensionFromOutputFormat(OutputFormat));
        }
    }

    /// <summary>The output location; setting it fills in the folder and the title.</summary>
    public string OutputLocation
    {
        get { return OutputFileLocation; }
        set
        {
            textBoxFolder.Text = Path.GetDirectoryName(value) ?? string.Empty;
            textBoxTitle.Text = Path.GetFileNameWithoutExtension(value) ?? string.Empty;
        }
    }

    /// <summary>
    /// Prepares a new publishing session: the package's last output folder is offered again (not
    /// for a changed or captured video, nor when that folder is gone), the title is the source
    /// file's name, and the package's encoding setting is selected.
    /// </summary>
    public void Initialize(bool isChange)
    {
        string lastFolder = package != null && !isChange && !string.IsNullOrEmpty(package.OutputFileLocation)
            ? Path.GetDirectoryName(package.OutputFileLocation)
            : null;
        textBoxFolder.Text = !isCaptured && lastFolder != null && Directory.Exists(lastFolder) ? lastFolder : defaultOutputFolder;

        string source = package?.InputFileLocation ?? video?.SourceVideoFileName;
        textBoxTitle.Text = string.IsNullOrEmpty(source) ? string.Empty : Path.GetFileNameWithoutExtension(source);

        EncodingSettings.LoadComboBoxWithEncodingSettings(comboBoxEncodingSettings,
            string.IsNullOrEmpty(package?.EncodingSetting) ? EncodingSettings.DefaultSettingName : package.EncodingSetting);

        progressBar.Visible = false;
        progressBar.Value = 0;
    }

    /// <summary>
    /// Encodes the package (or, without one, the player's video) with the chosen setting into the
    /// output location.
    /// </summary>
    private void Publish()
    {
        if (currentEncoder != null)
        {
            return;
        }

        string outputFile = OutputFileLocation;
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(outputFile));

            if (package?.Encoder != null)
            {
                if (package.EncodingSetting != SettingName)
                {
                    EncodingSettings.CopyNewEncodingSettingToPackage(package, SettingName);
                    package.EncodingSetting = SettingName;
                }
                currentEncoder = package.Encoder;
            }
            else if (video != null)
            {
                currentEncoder = EncodingSettings.CreateEncoderFromUi(video, SettingName, OutputFormat);
            }
            else
            {
                return;
            }

            currentEncoder.VideoEncodingFormat = OutputFormat;
            currentEncoder.OutputFileLocation = outputFile;
            if (package != null)
            {
                package.OutputFileLocation = outputFile;
            }

            currentEncoder.EncodingInProgress += Encoder_EncodingInProgress;
            currentEncoder.EncodingComplete += Encoder_EncodingComplete;
            progressBar.Value = 0;
            progressBar.Visible = true;
            buttonPublish.Enabled = false;

            if (!currentEncoder.EncodeASync(true, true))
            {
                Finish();
                MessageBox.Show(this, "The video could not be published.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        catch (Exception ex) when (ex is EncodingException or EncodingPackageException or IOException or UnauthorizedAccessException)
        {
            Finish();
            MessageBox.Show(this, ex is EncodingException encodingException
                ? EncodingPackage.EncodingExceptionToErrorString(encodingException)
                : ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>Stops a running encoding; without one, closes the dialog.</summary>
    private void Cancel()
    {
        if (currentEncoder == null)
        {
            DialogResult = DialogResult.Cancel;
            return;
        }

        currentEncoder.EncodeASyncAbort();
        Finish();
    }

    private void Finish()
    {
        if (currentEncoder != null)
        {
            currentEncoder.EncodingInProgress -= Encoder_EncodingInProgress;
            currentEncoder.EncodingComplete -= Encoder_EncodingComplete;
            currentEncoder = null;
        }

        progressBar.Visible = false;
        buttonPublish.Enabled = true;
    }

    // The encoder reports from its own thread; the form is updated on its own.
    private void Encoder_EncodingInProgress(object sender, EncodingInProgressEventArgs e)
    {
        if (IsHandleCreated)
        {
            BeginInvoke(new Action(() => progressBar.Value = Math.Max(0, Math.Min(100, (int)e.PercentComplete))));
        }
    }

    /// <summary>A result value of 0 is success: the output is flushed and the dialog closes with OK.</summary>
    private void Encoder_EncodingComplete(object sender, EncodingCompleteEventArgs e)
    {
        var encoder = (IEncoder)sender;
        bool success = e.EncodingResultValue == 0 && encoder.EncodeFlush();
        void Complete()
        {
            Finish();
            if (success)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, string.IsNullOrEmpty(e.EncodingResultMessage) ? "The video could not be published." : e.EncodingResultMessage,
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        if (IsHandleCreated)
        {
            BeginInvoke(new Action(Complete));
        }
        else
        {
            Complete();
        }
    }

    private static void AddRow(TableLayoutPanel layout, string label, Control control, Control extra)
    {
        layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
        layout.Controls.Add(control);
        layout.Controls.Add(extra ?? new Label { AutoSize = true });
    }
}
