using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Zaldaren.Common.Video.Encoding;
using Zaldaren.Windows.Forms;
using kernel32 = Zaldaren.Runtime.InteropServices.kernel32;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;
using Zaldaren.Runtime.Remoting;

namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Displays dialog for publishing a video to Flash Video (FLV)
	/// </summary>
	public partial class PublishDialog : BaseDialogForm
	{
		#region Private Fields

		// Event handler signature for encoding
		private delegate void EncodingExceptionDelegate(EncodingException encodingException);

		// Event handler signature for setting UI
		private delegate void OpenAfterPublishHandler();

		// Event handler signature for setting UI
		private delegate void RestartBatchProgressHandler(string videoName, int videoNumber, int totalNumberOfVideos);
		private delegate bool CheckOutputPathDelegate(string outputPath, string outputName);
		private System.Threading.ManualResetEvent batchVideoCompleteEvent = new ManualResetEvent(false);
		private Point batchDialogLocation = Point.Empty;
		private Size batchDialogSize = Size.Empty;

		private delegate void PublishSuccessDelegate();
		private delegate void ProgressHandler(int value);
		private const int UPPER_PROGRESS_LABEL_VERTICAL_POSITION = 144;
		private const int LOWER_PROGRESS_LABEL_VERTICAL_POSITION = 168;
		private delegate void UpdateTimeHandler(TimeSpan span, EncodingInProgressEventArgs e);
		private delegate void UpdateTimeCompleteHandler();

		private Video video;
		private EncodingPackage package;
		private string encodedVideoFile = null;
		private bool isCaptured = false;
		private AdvancedEncodingDialog advancedEncodingDialog = null;
		private bool batchMode = false;
		private int batchAttemptCount = 0;
		private int batchSuccessCount = 0;
		private string[] batchSourceFiles;
		private string[] batchOutputNames;
		private Encoder currentEncoder;
		private bool startedPublishing = false;
		private bool publishing = false;
		private bool cancelled = false;
		private bool quit = false;
		private bool cleanedUp = false;
		private const string CLOSE_FLV_PLAYER = "7B25F037-503C-44cb-9F29-C5CC9D6A18A1_CLOSE_FLV_PLAYER";

		/// <summary>
		/// Time when the current publishing started
		/// </summary>
		private DateTime publishStartTime;

		/// <summary>
		/// User specified file name of the published video
		/// </summary>
		private string outputName;

		/// <summary>
		/// User specified path where the published video will be placed
		/// </summary>
		private string outputFolder;

		/// <summary>
		/// Default folder for output files.
		/// </summary>
		private string defaultOutputFolder;

		/// <summary>
		/// User specified setting to encode the video
		/// </summary>
		private string encodingSetting;

		/// <summary>
		/// Original folder in the text box, as it is loaded in the first place.
		/// </summary>
		private string originalFolder;

		/// <summary>
		/// Original title in the text box, as it is loaded in the first place.
		/// </summary>
		private string originalTitle;

		/// <summary>
		/// Original setting in the combo box, as it is loaded in the first place.
		/// </summary>
		private string originalSetting;

		/// <summary>
		/// Indicator if the batch mode is after the form is load.
		/// </summary>
		private bool originalBatchMode;

		private Thread encodingThread;

		private string batchSourceFile;
		private string batchOutputName;

		#endregion

		#region Public Properties

		/// <summary>
		/// Sets the video to be published
		/// </summary>
		public Video Video
		{
			set { video = value; }
		}

		/// <summary>
		/// Sets the encoding package to be published
		/// </summary>
		public EncodingPackage Package
		{
			set { package = value; }
		}

		/// <summary>
		/// Gets the full path to final encoded video file.
		/// </summary>
		public string EncodedVideoFile
		{
			get { return encodedVideoFile; }
		}

		/// <summary>
		/// Sets whether the video being published was captured from an application
		/// or made with Menu Builder. This is important when determining the default
		/// video output name.
		/// </summary>
		public bool IsCaptured
		{
			set { isCaptured = value; }
		}

		/// <summary>
		/// Gets the name of the setting to use for encoding
		/// </summary>
		public string SettingName
		{
			get
			{
				// Default to "Default" if the combo box item hasn't been selected
				if (comboBoxEncodingSettings.SelectedItem != null)
					return (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name;
				else
					return EncodingSettings.DefaultSettingName;
			}
		}

		/// <summary>
		/// Gets the full path to the location/filename for the output video.
		/// </summary>
		public string OutputFileLocation
		{
			get
			{
				string outputFolder;
				if (string.IsNullOrEmpty(textBoxFolder.Text))
					outputFolder = defaultOutputFolder;
				else
					outputFolder = textBoxFolder.Text;

				string outputName;
				if (string.IsNullOrEmpty(textBoxTitle.Text))
					outputName = Path.GetFileNameWithoutExtension(video.SourceVideoInfo.FileName);
				else
					outputName = textBoxTitle.Text;

				// For example, the folder "C:\Out" and the title "clip" give "C:\Out\clip.flv". An
				// empty folder or title falls back to the default folder or to the source file
				// name.
				return Path.Combine(outputFolder, outputName + ".flv");
			}
		}

		/// <summary>
		/// Gets the advanced encoding dialog.
		/// </summary>
		public AdvancedEncodingDialog AdvancedDialog
		{
			get { return advancedEncodingDialog; }
		}

		/// <summary>
		/// Gets the batch processing mode. <c>True</c> to encode multiple files
		/// specified at <see cref="PublishDialog.BatchSourceFiles"/> with
		/// <see cref="PublishDialog.BatchOutputNames"/>.
		/// </summary>
		public bool BatchMode
		{
			get { return batchMode; }
		}

		/// <summary>
		/// Gets the number of batch attempts.
		/// </summary>
		public int BatchAttemptCount
		{
			get { return batchAttemptCount; }
		}

		/// <summary>
		/// Gets the number of batch successful encoding.
		/// </summary>
		public int BatchSuccessCount
		{
			get { return batchSuccessCount; }
		}

		/// <summary>
		/// Gets or sets the batch source files to be encoded.
		/// </summary>
		/// <remarks>
		/// Returns a list containing a single path if <see cref="BatchMode"/> is <Code>false</Code>.
		/// </remarks>
		public string[] BatchSourceFiles
		{
			get
			{
				// Outside batch mode the loaded video is returned as a one-item list, so callers
				// can treat both modes alike.
				if (batchMode)
					return batchSourceFiles;
				else
					return new string[] { video.SourceVideoInfo.FileName };
			}
			set { batchSourceFiles = value; }
		}

		/// <summary>
		/// Gets or sets the batch output names to be encoded.
		/// </summary>
		/// <value>The batch output names.</value>
		/// <remarks>
		/// Returns a list containing a single name if <see cref="BatchMode"/> is <Code>false</Code>.
		/// </remarks>
		public string[] BatchOutputNames
		{
			get
			{
				// Outside batch mode the current title is returned as a one-item list, matching
				// BatchSourceFiles.
				if (batchMode)
					return batchOutputNames;
				else
					return new string[] { textBoxTitle.Text };
			}
			set { batchOutputNames = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PublishDialog"/> class.
		/// </summary>
		public PublishDialog()
		{
			InitializeComponent();
			this.HelpIndex = 5;

			// Default folder for output files.
			string myDocsPath = Zaldaren.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			defaultOutputFolder = Path.Combine(myDocsPath, "My Zaldaren Projects");

			// Registered here so that CloseFLVPlayerToRemoveFileLock can send on this name later.
			RemotingServices.Register(CLOSE_FLV_PLAYER);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initializes dialog visuals and values for display as a new publishing session.
		/// </summary>
		public void Initialize(bool isChange)
		{
			batchMode = false;

			// if we already have an EncodingPackage, use the last locations used and
			// check if its there, if not default to user's default publish location
			if (package != null && !isChange)
				textBoxFolder.Text = Path.GetDirectoryName(package.OutputFileLocation);
			else if (!isChange)
			{
				string lastPublishLocation = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultPublishLocation");

				// A saved location that has been removed falls back to the default folder.
				if (!String.IsNullOrEmpty(lastPublishLocation) && Directory.Exists(lastPublishLocation))
					textBoxFolder.Text = lastPublishLocation;
				else
					textBoxFolder.Text = defaultOutputFolder;
			}

			// if we already have an EncodingPackage, use the last locations used
			if (package != null && !isChange)
				textBoxTitle.Text = Path.GetFileNameWithoutExtension(package.OutputFileLocation);
			else if (isCaptured)
				textBoxTitle.Text = "CapturedVideo";
			else
				textBoxTitle.Text = Path.GetFileNameWithoutExtension(video.SourceVideoInfo.FileName);

			// set up the AdvancedEncodingDialog but don't show it, use it for summary text
			advancedEncodingDialog = new AdvancedEncodingDialog(video.SourceVideoInfo, comboBoxEncodingSettings);

			// check if we have an encoding package
			if (package != null)
				advancedEncodingDialog.PopulateUI(package.Encoder, false);

			// Load the combox with encoding settings
			string lastUserSetting;
			if (package != null)
				lastUserSetting = package.EncodingSetting;
			else
			{
				string lastPublishSetting = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultPublishSetting");

				if (!string.IsNullOrEmpty(lastPublishSetting))
					lastUserSetting = lastPublishSetting;
				else
					lastUserSetting = EncodingSettings.DefaultSettingName;
			}
			EncodingSettings.LoadComboBoxWithEncodingSettings(comboBoxEncodingSettings, lastUserSetting);

			// update the summary text and size indicator
			UpdateSummaryTextAndSizeIndicator();

		}

		private void PublishDialog_Load(object sender, EventArgs e)
		{
			originalFolder = textBoxFolder.Text;
			originalTitle = textBoxTitle.Text;
			// Requires a selected preset. Initialize loads the combo box with a chosen setting
			// before the form is shown.
			originalSetting = (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name;
			originalBatchMode = batchMode;

			// reset the UI views
			ToggleProgress(false);

			// reset publish flags
			publishing = false;
			cancelled = false;
			quit = false;
			cleanedUp = false;
			startedPublishing = false;
		}

		/// <summary>
		/// Confirms if the output path and file name are valid.
		/// </summary>
		/// <param name="outputPath">The full path to the output file.</param>
		/// <param name="outputName">The file's name.</param>
		/// <returns>
		/// Returns <c>true</c> if succeed.
		/// </returns>
		private bool CheckOutputPath(string outputPath, string outputName)
		{
			// Construct the full path with the file name
			string path = outputPath + (outputPath.EndsWith("\\") ?
				outputName + ".flv" : "\\" + outputName + ".flv");

			// Folder checks below use the outputFolder field, not the outputPath argument. An
			// empty folder falls back to the default.
			if (string.IsNullOrEmpty(outputFolder))
				outputFolder = defaultOutputFolder;

			// Check if the path is valid
			if (!Zaldaren.IO.PathHelper.IsLegalName(path))
			{
				MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_PATH_INVALID_CHARACTERS, path),
					MessageBoxButtons.OK);
				return false;
			}

			// Check if it's on a valid, writable drive
			string rootPath = Path.GetPathRoot(outputFolder);
			// A path with no root, or one on a CD-ROM drive, cannot be written to and is rejected
			// before anything is created.
			if (string.IsNullOrEmpty(rootPath) ||
				kernel32.GetDriveType(rootPath) == Zaldaren.Runtime.InteropServices.DriveType.CdRom)
			{
				MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_DRIVE_INVALID, rootPath),
					MessageBoxButtons.OK);
				return false;
			}

			// Write permission can only be checked on an existing folder. A missing folder is
			// offered for creation further down.
			if (Directory.Exists(outputFolder))
			{
				if (!Zaldaren.IO.PathHelper.HasWritePermission(outputFolder))
				{
					MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_PATH_READONLY, outputFolder),
						MessageBoxButtons.OK);
					return false;
				}
			}

			// check for valid file name
			if (!Zaldaren.IO.FileHelper.IsLegalName(outputName + ".flv"))
			{
				MessageBoxEx.ShowWarning(string.Format(
					Properties.Resources.ERROR_FILE_INVALID,
					outputName), MessageBoxButtons.OK);
				return false;
			}

			try
			{
				// Check if folder already exists, or prompt to create it
				DirectoryInfo dirInfo = new DirectoryInfo(outputFolder);
				if (dirInfo != null && !dirInfo.Exists)
				{
					string message = String.Format(Properties.Resources.PROMPT_PATH_CREATE, dirInfo.FullName);
					DialogResult result = MessageBoxEx.ShowWarning(message, MessageBoxButtons.YesNo);
					if (result == DialogResult.Yes)
						dirInfo.Create();
					else
						return false;
				}
				// Check if output file already exists
				if (File.Exists(path))
				{
					string message = string.Format(Properties.Resources.PROMPT_FILE_OVERWRITE, path);
					DialogResult overwriteConfirmResult = MessageBoxEx.ShowWarning(message, MessageBoxButtons.YesNo);

					// Make sure file is not locked
					if (DialogResult.No == overwriteConfirmResult)
						return false;

					FileStream fileStream = null;
					try
					{
						// Opening for read and write with only delete sharing fails with an
						// IOException while another process has the file open. The stream is
						// closed straight away, because it is only a probe.
						fileStream = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Delete);
					}
					catch (IOException)
					{
						// Asks the player to release the file. The overwrite is refused only if
						// the file is still locked after that.
						if (!CloseFLVPlayerToRemoveFileLock(path))
						{
							string error = String.Format(Properties.Resources.ERROR_FILE_LOCKED, path);
							MessageBoxEx.ShowWarning(error, MessageBoxButtons.OK);
							return false;
						}
					}
					finally
					{
						if (fileStream != null)
							fileStream.Close();
					}
				}

				return true;
			}
			catch (PathTooLongException pathTooLongException)
			{
				MessageBoxEx.ShowWarning(pathTooLongException.Message, MessageBoxButtons.OK);
				return false;
			}
			catch (ArgumentException argumentException)
			{
				// Check for being a colon without a drive letter or slash before it
				if (argumentException.Message.Equals("Illegal characters in path."))
				{
					MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_PATH_INVALID_CHARACTERS, outputFolder), MessageBoxButtons.OK);
				}
				else
				{
					MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_PATH_INVALID_GENERAL, outputFolder), MessageBoxButtons.OK);
				}
				
				return false;
			}
			catch // Unknown Exception
			{
				//There's apparently no directory or file, so show message, and let the gentleman enter the path all over again.
				MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_PATH_INVALID_GENERAL, outputFolder), MessageBoxButtons.OK);
				return false;
			}
		}
		
		/// <summary>
		/// Checks to see if file is in use
		/// </summary>
		/// <remarks>
		/// MSDN For more information, see Handling IOExceptions 
		/// (http://msdn.microsoft.com/msdnmag/issues/04/09/NetInsights/default.aspx)
		/// </remarks>
		private bool IsFileLocked(string fileName)
		{
			FileStream fileStream = null;
			try
			{
				// exclude the share delete permission so that the file won't be removed
				// and the FLV file player won't freeze
				fileStream = File.Open(fileName, FileMode.Open,
					FileAccess.ReadWrite, FileShare.Delete);
				// locked is false since we were able to successfully open the file
				return false;
			}
			catch (IOException)
			{
				// file is locked so exception was thrown
				return true;
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();
			}
		}

		/// <summary>
		/// Closes Flash player to remove lock on file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		private bool CloseFLVPlayerToRemoveFileLock(string fileName)
		{
			object fileNameObject = fileName;
			// The file name is sent under the CLOSE_FLV_PLAYER name registered in the constructor.
			// DoEvents and the one-second sleep give the receiver time to close before the lock is
			// checked again.
			RemotingServices.Send(CLOSE_FLV_PLAYER, ref fileNameObject);
			Application.DoEvents();
			Thread.Sleep(1000);

			return ! IsFileLocked(fileName);
		}

		#endregion

		#region UI Control Event Handlers

		private void zaldarenButtonBrowse_Click(object sender, EventArgs e)
		{
			string output = textBoxFolder.Text;
			if (Browse.ForFolder("Select a destination folder", ref output))
				textBoxFolder.Text = output;
		}

		private void comboBoxEncodingSettings_SelectedIndexChanged(object sender, EventArgs e)
		{
			// update the text and size indicator to the latest encoding settings
			UpdateSummaryTextAndSizeIndicator();
		}

		/// <summary>
		/// Updates vital text fields for the latest encoding settings and also handles
		/// drawing out a size indicator as an accurate visual representation of the video size
		/// </summary>
		private void UpdateSummaryTextAndSizeIndicator()
		{
			EncodingSettingSummary summary =
				EncodingSettings.GetSelectedEncodingSettingSummary(comboBoxEncodingSettings, advancedEncodingDialog);

			// if you hit cancel on the advanced encoding dialog, this will be null, which is fine, as it doesn't change anything
			if (summary != null)
			{
				// summary text to the right of combo box
				labelVideoDimensionsSummary.Text = String.Format("Fits inside {0}x{1}\r\n{2}kb bit rate\r\n{3} audio at {4}kbps",
				                                                 summary.Size.Width,
				                                                 summary.Size.Height,
				                                                 summary.VideoBitRate,
				                                                 summary.AudioChannels,
				                                                 summary.AudioBitRate);

				// size indicator that shows a to-scale rectangle of the video size
				videoSizeIndicator.VideoWidth = summary.Size.Width;
				videoSizeIndicator.VideoHeight = summary.Size.Height;
				videoSizeIndicator.Invalidate();
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			startedPublishing = true;

			if (batchMode)
			{
				// Only get the output folder and settings once
				outputFolder = textBoxFolder.Text;
				// In batch mode the folder and preset are read once here. Per-file names come from
				// BatchOutputNames, and paths are checked per file inside BatchEncode.
				encodingSetting = (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name;

				// Setup the UI for the first time
				RestartBatchProgress(Path.GetFileName(BatchSourceFiles[0]), 1, BatchSourceFiles.Length);

				// Show encoding time controls
				ToggleProgress(true);

				// Close the video because we're going to mess with the timing file.
				video.CloseBeforePublish();

				// Start encoding thread immediately
				encodingThread = new Thread(BatchEncode);
				encodingThread.Start();
			}
			else
			{
				// capture user settings
				outputName = textBoxTitle.Text;
				outputFolder = textBoxFolder.Text;
				encodingSetting = (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name;

				// check the user's specified output settings
				if (!CheckOutputPath(outputFolder, outputName))
					return;

				progressBar.Value = 0;
				labelRemainingTimeValue.Text = "Calculating...";

				// reset publish flags
				publishing = true;
				// This is the base time that vidEncoder_EncodingInProgress uses for the
				// time-remaining estimate.
				publishStartTime = DateTime.Now;

				// show encoding time controls
				ToggleProgress(true);

				// close the video because we're going to mess with the timing file.
				video.CloseBeforePublish();

				// start encoding thread immediately
				encodingThread = new Thread(Encode);
				encodingThread.Start();
			}
		}

		/// <summary>
		/// Cleans up UI for abort or successful publish
		/// </summary>
		private void CleanUp()
		{
			// Don't continue if cleaning up once already
			if (cleanedUp)
				return;

			//if publishing isn't yet started, i.e. user can still change parameters: just leave.
			if (!startedPublishing)
			{
				// Before publishing starts the dialog is only hidden, and the values captured in
				// PublishDialog_Load are put back so that reopening shows the same settings.
				Hide();	//only hide the dialog if it hasn't started publishing yet
							//this effectively postpones disposing, as well as sending the results to the app

				// restore original settings.
				textBoxFolder.Text = originalFolder;
				textBoxTitle.Text = originalTitle;
				batchMode = originalBatchMode;
				int settingIndex = comboBoxEncodingSettings.FindStringExact(originalSetting);

				if (settingIndex >= 0)
					comboBoxEncodingSettings.SelectedIndex = settingIndex;
			}
			else	//else, i.e. publishing is underway - let's abort
			{
				if (publishing)
					CancelEncoding(true);
			}
			// Set after both branches, so OnClosed running after a Cancel click does not restore
			// or abort a second time.
			cleanedUp = true;
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			CleanUp();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			CleanUp();
		}

		private void linkLabelExCustomize_Click(object sender, EventArgs e)
		{
			// only show advanced dialog if a settings entry is selected.
			if (comboBoxEncodingSettings.Enabled && (comboBoxEncodingSettings.SelectedItem != null))
			{
				// load up the machine settings
				advancedEncodingDialog.LoadSettings(Path.Combine(EncodingSettings.UserSettingsPath, (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name + ".xml"));
				// if user selected modify and hit OK, then update summary text and size indicator
				if (advancedEncodingDialog.ShowDialog() == DialogResult.OK)
					UpdateSummaryTextAndSizeIndicator();
			}
		}

		#endregion

		#region Publishing

		/// <summary>
		/// Encounters an error. Show the error message and wind down the dialog.
		/// </summary>
		/// <param name="encodingException">The exception encountered.</param>
		private void EncodingExceptionHandler(EncodingException encodingException)
		{
			string errorMessage = EncodingExceptionToErrorString(encodingException);
			MessageBoxEx.ShowError(errorMessage);
			CancelEncoding();
		}

		/// <summary>
		/// Updates the time.
		/// </summary>
		/// <param name="span">The span.</param>
		/// <param name="e">The <see cref="Zaldaren.Common.Video.Encoding.EncodingInProgressEventArgs"/> instance containing the event data.</param>
		private void UpdateTime(TimeSpan span, EncodingInProgressEventArgs e)
		{
			// lineal approximation for time remaining
			double remainingTimeInMilliseconds = (100 - e.PercentComplete) / (e.PercentComplete / span.TotalMilliseconds);
			TimeSpan remainingTime = new TimeSpan(0, 0, 0, 0, (int)Math.Round(remainingTimeInMilliseconds));

			// convert time remaining timespan to friendly format
			string friendlyStr = labelRemainingTimeValue.Text;

			// Only the largest whole unit is shown: 1 h 40 min reads "1 Hour", and 90 s reads "1
			// Minute". Under one second no branch matches, so the previous label text is kept.
			if (remainingTime.Hours > 1)
				friendlyStr = remainingTime.Hours.ToString() + " Hours";
			else if (remainingTime.Hours == 1)
				friendlyStr = remainingTime.Hours.ToString() + " Hour";
			else if (remainingTime.Minutes > 1)
				friendlyStr = remainingTime.Minutes.ToString() + " Minutes";
			else if (remainingTime.Minutes == 1)
				friendlyStr = remainingTime.Minutes.ToString() + " Minute";
			else if (remainingTime.Seconds > 1)
				friendlyStr = remainingTime.Seconds.ToString() + " Seconds";
			else if (remainingTime.Seconds == 1)
				friendlyStr = remainingTime.Seconds.ToString() + " Second";

			labelRemainingTimeValue.Text = friendlyStr;
		}

		/// <summary>
		/// Labels the complete.
		/// </summary>
		private void UpdateTimeComplete()
		{
			labelRemainingTimeValue.Text = "Complete!";
		}

		/// <summary>
		/// Updates <see cref="P:progressBar.Value"/> with the specified value. 
		/// </summary>
		/// <param name="value">A number from 0 to 100 representing the progress.</param>
		private void UpdateProgress(int value)
		{
			progressBar.Value = value;
		}

		/// <summary>
		/// Restarts the progress bar for the next encoding session.
		/// </summary>
		private void RestartBatchProgress(string videoName, int videoNumber, int totalNumberOfVideos)
		{
			// reset flags and settings
			publishing = true;
			cancelled = false;
			publishStartTime = DateTime.Now;

			// clear progress bar and time remaining
			progressBar.Value = 0;
			labelRemainingTimeValue.Text = "Calculating...";
			labelBatchVideoStatus.Text = String.Format("Publishing video '{0}' ({1} of {2})",
				videoName, videoNumber, totalNumberOfVideos);
		}

		/// <summary>
		/// Prepares the modal and settings for showing the client
		/// </summary>
		private void PublishSuccessHandler()
		{
			// un-wire events for singular abort to occur while the user is in the 
			// final tweaking of the video size and presets.
			currentEncoder.EncodingInProgress -= vidEncoder_EncodingInProgress;
			currentEncoder.EncodingComplete -= vidEncoder_EncodingComplete;

			// record the user settings
			RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath,
				"DefaultPublishLocation", outputFolder);
			RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath,
				"DefaultPublishSetting", encodingSetting);

			// declare success and bail out
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Opens the finalized video.
		/// </summary>
		private void OpenAfterPublish()
		{
			video.OpenAfterPublish();
		}

		/// <summary>
		/// Performs the encoding on a background thread.
		/// </summary>
		private void Encode()
		{
			try
			{
				// When the batch entry is the video already open in the dialog, the encoder is
				// built from that video's own source; any other file is passed in by path.
				if (batchMode == false || batchSourceFile == video.SourceVideoInfo.FileName)
				{
					// create the encoder from the ui
					currentEncoder = EncodingSettings.CreateEncoderFromUI(video, encodingSetting);
				}
				else
				{
					// create the encoder from the ui
					currentEncoder = EncodingSettings.CreateEncoderFromUI(video, batchSourceFile, encodingSetting);
				}

				// hook into events
				currentEncoder.EncodingInProgress += vidEncoder_EncodingInProgress;
				currentEncoder.EncodingComplete += vidEncoder_EncodingComplete;

				// begin encoding
				bool encoderStarted = currentEncoder.EncodeASync(true, true);
				if (false == encoderStarted)
				{
					EncodingExceptionDelegate exceptionHandler = EncodingExceptionHandler;
					// A refused start is reported the same way as a thrown encoding exception,
					// which also ends with CancelEncoding.
					BeginInvoke(exceptionHandler,
						new EncodingException(EncodingExceptionReason.UNKNOWN, "Failed to start encoding."));
				}
			}
			catch (EncodingException encodingException)
			{
				// show the exception details.
				EncodingExceptionDelegate exceptionHandler = EncodingExceptionHandler;
				BeginInvoke(exceptionHandler, encodingException);
			}
			catch (Exception exception)
			{
				// show the exception details.
				EncodingExceptionDelegate exceptionHandler = EncodingExceptionHandler;
				// Any other exception is wrapped as an UNKNOWN encoding exception, so the user
				// gets the general failure message.
				BeginInvoke(exceptionHandler, new EncodingException(EncodingExceptionReason.UNKNOWN, exception.Message));
			}
		}

		/// <summary>
		/// Cancels the encoding process.
		/// </summary>
		private void CancelEncoding()
		{
			CancelEncoding(false);
		}

		/// <summary>
		/// Cancels the encoding process.
		/// </summary>
		/// <param name="cancelAll">if set to <c>true</c> cancel all batch processes.</param>
		private void CancelEncoding(bool cancelAll)
		{
			// This does nothing unless an encode is running, so a second cancel, or a cancel after
			// completion, has no effect.
			if (publishing)
			{
				// The flags are changed after aborting and before signalling, so the batch loop
				// wakes up with cancelled and quit already set.
				if (currentEncoder != null)
					currentEncoder.EncodeASyncAbort();
				publishing = false;
				cancelled = true;
				quit = cancelAll;

				// In batch mode this releases BatchEncode's wait. If cancelAll is false, the loop
				// moves on to the next file instead of closing the dialog.
				if (batchMode)
					batchVideoCompleteEvent.Set();

				if (!batchMode || cancelAll)
				{
					// Waits for the thread that started the encode before reopening the video and
					// closing the dialog. In single mode that thread ends as soon as EncodeASync
					// returns.
					while (!encodingThread.Join(100))
						Application.DoEvents();
					video.OpenAfterPublish();
					DialogResult = DialogResult.Cancel;
				}
			}
		}

		/// <summary>
		/// Batches the encoding.
		/// </summary>
		private void BatchEncode()
		{
			// The attempt count is every selected file, including files skipped because their
			// output path was rejected.
			batchSuccessCount = 0;
			batchAttemptCount = BatchSourceFiles.Length;

			for (int i = 0; i < BatchSourceFiles.Length; i++)
			{
				batchSourceFile = BatchSourceFiles[i];
				batchOutputName = BatchOutputNames[i];

				// Check output path.
				CheckOutputPathDelegate checkOutputPathDelegate = CheckOutputPath;

				// Invoke, not BeginInvoke. CheckOutputPath shows message boxes and may create the
				// folder, so it must run on the UI thread, and this background loop needs its
				// result before going on.
				bool pathOK = (bool)Invoke(checkOutputPathDelegate,
					outputFolder, batchOutputName);

				if (pathOK)
				{
					// Reset before starting the next encode so that a Set left over from the
					// previous video cannot release the WaitOne below early.
					batchVideoCompleteEvent.Reset();

					// update UI for new batch
					RestartBatchProgressHandler restartBatchProgressHandler = RestartBatchProgress;
					Invoke(restartBatchProgressHandler,
						Path.GetFileName(batchSourceFile),
						i + 1,
						BatchSourceFiles.Length);

					// Stop if user cancelled all encoding while the UI was being updated
					if (quit)
						return;

					// open up the video and convert it and save it
					Encode();

					// blocks until an encode completes
					batchVideoCompleteEvent.WaitOne();

					// Wait until this encoding finishes, then record as a success.
					if (!cancelled)
						batchSuccessCount++;

					// Stop if user cancels all encoding
					if (quit)
						return;
				}
			}

			// Cleared before reopening the video so that late encoder events stop updating the UI.
			publishing = false;

			// restore state
			video.Invoke(new OpenAfterPublishHandler(OpenAfterPublish));


			// update UI
			if (batchSuccessCount > 0)
				BeginInvoke(new PublishSuccessDelegate(PublishSuccessHandler));
			else
				BeginInvoke(new MethodInvoker(delegate { DialogResult = DialogResult.Cancel; }));
		}
		
		/// <summary>
		/// Handles the EncodingComplete event of vidEncoder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Zaldaren.Common.Video.Encoding.EncodingCompleteEventArgs"/> instance containing the event data.</param>
		private void vidEncoder_EncodingComplete(object sender, EncodingCompleteEventArgs e)
		{
			// only send completion event if we haven't cancelled the encoding
			if (publishing)
			{
				// A result of zero means success. Any other value is reported through
				// EncodingExceptionHandler with the encoder's reason and message.
				if (e.EncodingResultValue == 0)
				{
					// Update progress to 100%. Remote object doesn't return 100%, so we fake it here.
					try
					{
						// Marshalled to the UI thread. The encoder never reports 100% itself, so
						// the bar and label are completed here.
						BeginInvoke(new UpdateTimeCompleteHandler(UpdateTimeComplete));
						BeginInvoke(new UpdateProgressDelegate(UpdateProgress), 100);

						// all complete, update the locations if everything succeeds
						Encoder encoder = (Encoder)sender;
						// The encoder is flushed before its output file is copied, so the copy
						// holds the finished data.
						encoder.EncodeFlush();

						// construct output path to produced file
						if (!batchMode)
							encodedVideoFile = Path.Combine(outputFolder, outputName + ".flv");
						else
							encodedVideoFile = Path.Combine(outputFolder, batchOutputName + ".flv");

						// perform the copy and overwrite the destination
						File.Copy(currentEncoder.OutputFileLocation, encodedVideoFile, true);

						if (!batchMode)
						{
							publishing = false;

							// restore state
							video.Invoke(new OpenAfterPublishHandler(OpenAfterPublish));

							// now update UI
							BeginInvoke(new PublishSuccessDelegate(PublishSuccessHandler));
						}
						else
							batchVideoCompleteEvent.Set();
					}
					catch (Exception exception)
					{
						// show the exception details.
						EncodingExceptionDelegate exceptionHandler = EncodingExceptionHandler;
						BeginInvoke(exceptionHandler,
							new EncodingException(EncodingExceptionReason.UNKNOWN, exception.Message));
					}
				}
				else
				{
					// the encoding process ended with results other than success lets show to the user
					// about the correct dialogs indicating the correct status.
					EncodingExceptionDelegate exceptionHandler = EncodingExceptionHandler;
					BeginInvoke(exceptionHandler, new EncodingException(e.ExceptionReason, e.EncodingResultMessage));
				}
			}
		}

		/// <summary>
		/// Encoding progress event
		/// </summary>
		private void vidEncoder_EncodingInProgress(object sender, EncodingInProgressEventArgs e)
		{
			// only update the UI while publishing
			if (publishing)
			{
				// update time based on amount completed
				DateTime currentTime = DateTime.Now;
				TimeSpan encodeTime = currentTime - publishStartTime;

				UpdateTimeHandler updateTimeHandler = UpdateTime;
				// Progress events are marshalled to the UI thread with BeginInvoke, so the encoder
				// is not blocked by painting.
				BeginInvoke(updateTimeHandler, encodeTime, e);

				// update progress bar
				ProgressHandler progressHandler = UpdateProgress;
				// The progress bar takes whole numbers, so 42.6% becomes 43.
				BeginInvoke(progressHandler, (int)Math.Round(e.PercentComplete));
			}
		}

		/// <summary>
		/// Converts the encoding exception to error string.
		/// </summary>
		/// <param name="encodingException">The encoding exception.</param>
		/// <returns>Returns a error message to be displayed from an encoding exception.</returns>
		private string EncodingExceptionToErrorString(EncodingException encodingException)
		{
			// Three different invalid-video reasons share the "no video" message. Unlisted reasons
			// fall back to the general failure text.
			switch (encodingException.Reason)
			{
				case EncodingExceptionReason.FILE_SAVE_FAILURE:
					return Properties.Resources.ERROR_ENCODING_SAVEFAILURE;
				case EncodingExceptionReason.IMAGE_OVERLAY_NOT_FOUND:
					return Properties.Resources.ERROR_ENCODING_IMAGEOVERLAYNOTFOUND;
				case EncodingExceptionReason.INVALID_VIDEO_FRAME_RATE:
					return Properties.Resources.ERROR_ENCODING_INVALIDFRAMERATE;
				case EncodingExceptionReason.INVALID_VIDEO_FORMAT_VIDEO_STREAM_MISSING:
				case EncodingExceptionReason.INVALID_VIDEO_INCOMPLETE:
				case EncodingExceptionReason.INVALID_VIDEO_NO_FRAMES:
					return Properties.Resources.ERROR_ENCODING_NOVIDEO;
				case EncodingExceptionReason.OUT_OF_MEMORY:
					return Properties.Resources.ERROR_ENCODING_OUTOFMEMORY;
				case EncodingExceptionReason.VIDEO_FILE_NOT_FOUND:
					return Properties.Resources.ERROR_ENCODING_VIDEONOTFOUND;
				default:
					return Properties.Resources.ERROR_ENCODING_GENERALFAILURE;
			}
		}

		#endregion

		#region UI Management

		/// <summary>
		/// Toggles the enabling/visibility of controls
		/// </summary>
		private void ToggleProgress(bool showProgress)
		{
			// enable/disable controls
			okButton.Enabled = !showProgress;

			// properties group
			labelPublish.Visible = !showProgress;
			labelFolder.Visible = !showProgress;
			textBoxFolder.Visible = !showProgress;
			zaldarenButtonBrowse.Visible = !showProgress;
			labelProperties.Visible = !showProgress;
			labelTitle.Visible = !showProgress;
			// The title box stays hidden in batch mode, because names come from the batch list.
			textBoxTitle.Visible = !showProgress && !batchMode;
			labelQuality.Visible = !showProgress;
			comboBoxEncodingSettings.Visible = !showProgress;
			videoSizeIndicator.Visible = !showProgress;
			labelVideoDimensionsSummary.Visible = !showProgress;
			linkLabelExCustomize.Visible = !showProgress;

			// progress group
			labelProgress.Visible = showProgress;
			progressBar.Visible = showProgress;
			labelRemainingTime.Visible = showProgress;
			labelRemainingTimeValue.Visible = showProgress;

			if (showProgress)
			{
				// Batch mode shows a status line at the upper position, so the time labels move 24
				// pixels lower, from 144 to 168.
				if (batchMode)
				{
					// Progress control is lower in batch mode because textbox is gone
					labelRemainingTime.Location = new Point(labelRemainingTime.Location.X,
						LOWER_PROGRESS_LABEL_VERTICAL_POSITION);
					labelRemainingTimeValue.Location = new Point(labelRemainingTimeValue.Location.X,
						LOWER_PROGRESS_LABEL_VERTICAL_POSITION);
				}
				else
				{
					// Progress control is higher in single mode because textbox is there
					labelRemainingTime.Location = new Point(labelRemainingTime.Location.X,
						UPPER_PROGRESS_LABEL_VERTICAL_POSITION);
					labelRemainingTimeValue.Location = new Point(labelRemainingTimeValue.Location.X,
						UPPER_PROGRESS_LABEL_VERTICAL_POSITION);
				}
			}

			// batch encoding
			linkLabelExBatchEncoding.Visible = !showProgress && !batchMode;
			linkLabelExBatchVideos.Visible = !showProgress && batchMode;
			labelBatchVideoStatus.Visible = showProgress && batchMode;

			// First control we want to jump to.
			if (!showProgress)
				textBoxFolder.Select();

		}

		private void linkLabelExBatchEncoding_Click(object sender, EventArgs e)
		{
			ShowBatchDialog();
		}

		private void linkLabelExBatchVideos_Click(object sender, EventArgs e)
		{
			ShowBatchDialog();	
		}

		private void ShowBatchDialog()
		{
			using (BatchEncodingDialog dialog = new BatchEncodingDialog(
				BatchSourceFiles,
				BatchOutputNames))
			{
				// Empty values mean the batch dialog has not been shown yet, so it opens at its
				// default position the first time.
				if (batchDialogLocation != Point.Empty &&
					batchDialogSize != Size.Empty)
				{
					dialog.StartPosition = FormStartPosition.Manual;
					dialog.Location = batchDialogLocation;
					dialog.Size = batchDialogSize;
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					string[] batchSourceFiles = dialog.SourceFiles;
					string[] batchOutputNames = dialog.OutputNames;

					// Choosing a single file in the batch dialog returns to single mode and uses
					// its name as the title.
					if (batchSourceFiles.Length > 1)
					{
						batchMode = true;
						BatchSourceFiles = batchSourceFiles;
						BatchOutputNames = batchOutputNames;

						StringBuilder sb = new StringBuilder();

						sb.AppendFormat("{0} videos: ", batchOutputNames.Length);

						for (int i = 0; i < batchOutputNames.Length; i++)
						{
							sb.Append(batchOutputNames[i] + ", ");
						}

						// The last two characters drop the trailing ", ". Three names a, b and c
						// give "3 videos: a, b, c".
						linkLabelExBatchVideos.Text = sb.ToString(0, sb.Length - 2);
						linkLabelExBatchVideos.Visible = true;
						textBoxTitle.Visible = false;
						linkLabelExBatchEncoding.Visible = false;
					}
					else
					{
						batchMode = false;
						textBoxTitle.Text = batchOutputNames[0];
						linkLabelExBatchVideos.Visible = false;
						textBoxTitle.Visible = true;
						linkLabelExBatchEncoding.Visible = true;
					}
				}
				// Position and size are kept whether the user pressed OK or cancelled, so the next
				// opening reuses them.
				batchDialogLocation = dialog.Location;
				batchDialogSize = dialog.Size;
			}
		}
		#endregion
	}
}
