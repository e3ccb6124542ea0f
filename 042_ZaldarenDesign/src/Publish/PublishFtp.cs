/*
 * Shows a modal dialog that collects FTP server, port, user, password and remote directory, tests
 * the connection and uploads a list of local files. Show seeds the dialog from an FtpAction, Load
 * copies its settings into the controls, and the OK handler writes them back after the upload.
 * ConnectAsync does the shared validation, login and directory setup for both the test and upload
 * paths and hands an open connection to its caller. The uploading and cancelled flags tie the
 * upload to the close and cancel handlers, so the dialog asks before it stops mid-upload.
 */
using Zaldaren.IO;
using Zaldaren.Net.Sockets;
using Zaldaren.Resources;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AxImpl = Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Publish
{
	public sealed class PublishFtp : Windows.Forms.BaseDialogForm
	{
		AxImpl.MetroTextBox textBoxServer;
		AxImpl.MetroTextBox textBoxUser;
		AxImpl.MetroLabel labelUser;
		AxImpl.MetroTextBox textBoxPassword;
		AxImpl.MetroLabel labelPassword;
		AxImpl.MetroTextBox textBoxDirectory;
		AxImpl.MetroLabel labelDirectory;
		AxImpl.MetroButton buttonTest;
		AxImpl.MetroNumericUpDown textBoxPort;
		AxImpl.MetroLabel labelPort;
		AxImpl.MetroCheckBox checkBoxSavePassword;
		AxImpl.MetroLabel labelServer;
		Panel panelSuccess;
		PictureBox pictureBoxSuccess;
		AxImpl.MetroLabel labelSuccess;
		AxImpl.MetroProgressBar progressBar;
		readonly IContainer components;

		/// <summary>
		/// Source of the saved settings read in Load and target of the settings written after the
		/// upload.
		/// </summary>
		Actions.FtpAction action;
		List<string> files;
		/// <summary>
		/// True while ShowProgress(true) is in effect; the closing, cancel and WM_CLOSE handlers
		/// read it.
		/// </summary>
		bool uploading;
		/// <summary>
		/// Set when the upload's token is cancelled or when the user confirms stopping in
		/// CheckCancel; once true, closing is no longer blocked.
		/// </summary>
		bool cancelled;

		protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.PublishFtp;
		PublishFtp()
		{
			InitializeComponent();
			Icon = Windows.Forms.ZaldarenApplication.Icon;
			textBoxPassword.PasswordChar = '●';
			ShowHelpLink = true;
			pictureBoxSuccess.Image = StockResources.GetSharedImage(StockImages.HappyFace);
		}

		/// <summary>
		/// Copies the file list so that the Sort in Load does not reorder the caller's list;
		/// returns true only when the upload path set DialogResult.OK.
		/// </summary>
		public static bool Show(Actions.FtpAction action, IList<string> files)
		{
			using var dlg = new PublishFtp
			{
				action = action,
				files = new List<string>(files)
			};

			return dlg.ShowDialog(ActiveForm) == DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both dialog buttons use DialogResult.None, so the dialog closes only when a handler sets
		/// DialogResult; the port box is limited to 1–65535 and starts at 21.
		/// </summary>
		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishFtp));
			this.labelServer = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.textBoxServer = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
			this.textBoxUser = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
			this.labelUser = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.textBoxPassword = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
			this.labelPassword = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.textBoxDirectory = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
			this.labelDirectory = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.buttonTest = new Zaldaren.Windows.Forms.Metro.MetroButton();
			this.checkBoxSavePassword = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
			this.textBoxPort = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
			this.labelPort = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.panelSuccess = new Panel();
			this.progressBar = new Zaldaren.Windows.Forms.Metro.MetroProgressBar();
			this.labelSuccess = new Zaldaren.Windows.Forms.Metro.MetroLabel();
			this.pictureBoxSuccess = new System.Windows.Forms.PictureBox();
			this.bottomPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPort)).BeginInit();
			this.panelSuccess.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSuccess)).BeginInit();
			this.SuspendLayout();
			// 
			// bottomPanel
			// 
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// learnMoreLabel
			// 
			resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
			// 
			// labelServer
			// 
			resources.ApplyResources(this.labelServer, "labelServer");
			this.labelServer.Name = "labelServer";
			// 
			// textBoxServer
			// 
			resources.ApplyResources(this.textBoxServer, "textBoxServer");
			this.textBoxServer.Name = "textBoxServer";
			// 
			// textBoxUser
			// 
			resources.ApplyResources(this.textBoxUser, "textBoxUser");
			this.textBoxUser.Name = "textBoxUser";
			// 
			// labelUser
			// 
			resources.ApplyResources(this.labelUser, "labelUser");
			this.labelUser.Name = "labelUser";
			// 
			// textBoxPassword
			// 
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			// 
			// labelPassword
			// 
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.labelPassword.Name = "labelPassword";
			// 
			// textBoxDirectory
			// 
			resources.ApplyResources(this.textBoxDirectory, "textBoxDirectory");
			this.textBoxDirectory.Name = "textBoxDirectory";
			this.textBoxDirectory.Leave += new System.EventHandler(this.textBoxDirectory_Leave);
			// 
			// labelDirectory
			// 
			resources.ApplyResources(this.labelDirectory, "labelDirectory");
			this.labelDirectory.Name = "labelDirectory";
			// 
			// buttonTest
			// 
			resources.ApplyResources(this.buttonTest, "buttonTest");
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			// 
			// checkBoxSavePassword
			// 
			resources.ApplyResources(this.checkBoxSavePassword, "checkBoxSavePassword");
			this.checkBoxSavePassword.Name = "checkBoxSavePassword";
			this.checkBoxSavePassword.WordWrap = false;
			// 
			// textBoxPort
			// 
			resources.ApplyResources(this.textBoxPort, "textBoxPort");
			this.textBoxPort.BackColor = System.Drawing.Color.FromArgb(232, 234, 236);
			this.textBoxPort.Increment = 1;
			this.textBoxPort.Indeterminate = false;
			this.textBoxPort.Maximum = 65535;
			this.textBoxPort.Minimum = 1;
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Value = 21;
			this.textBoxPort.ValueAsFloat = 21F;
			// 
			// labelPort
			// 
			resources.ApplyResources(this.labelPort, "labelPort");
			this.labelPort.Name = "labelPort";
			// 
			// panelSuccess
			// 
			resources.ApplyResources(this.panelSuccess, "panelSuccess");
			this.panelSuccess.BackColor = System.Drawing.Color.Transparent;
			this.panelSuccess.Controls.Add(this.progressBar);
			this.panelSuccess.Controls.Add(this.labelSuccess);
			this.panelSuccess.Controls.Add(this.pictureBoxSuccess);
			this.panelSuccess.Name = "panelSuccess";
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// labelSuccess
			// 
			resources.ApplyResources(this.labelSuccess, "labelSuccess");
			this.labelSuccess.Name = "labelSuccess";
			// 
			// pictureBoxSuccess
			// 
			resources.ApplyResources(this.pictureBoxSuccess, "pictureBoxSuccess");
			this.pictureBoxSuccess.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxSuccess.Name = "pictureBoxSuccess";
			this.pictureBoxSuccess.TabStop = false;
			// 
			// PublishFtp
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelSuccess);
			this.Controls.Add(this.textBoxPort);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.checkBoxSavePassword);
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.textBoxDirectory);
			this.Controls.Add(this.labelDirectory);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxUser);
			this.Controls.Add(this.labelUser);
			this.Controls.Add(this.textBoxServer);
			this.Controls.Add(this.labelServer);
			this.Name = "PublishFtp";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublishFtp_Closing);
			this.Load += new System.EventHandler(this.PublishFtp_Load);
			this.Controls.SetChildIndex(this.labelServer, 0);
			this.Controls.SetChildIndex(this.textBoxServer, 0);
			this.Controls.SetChildIndex(this.labelUser, 0);
			this.Controls.SetChildIndex(this.textBoxUser, 0);
			this.Controls.SetChildIndex(this.labelPassword, 0);
			this.Controls.SetChildIndex(this.textBoxPassword, 0);
			this.Controls.SetChildIndex(this.labelDirectory, 0);
			this.Controls.SetChildIndex(this.textBoxDirectory, 0);
			this.Controls.SetChildIndex(this.buttonTest, 0);
			this.Controls.SetChildIndex(this.checkBoxSavePassword, 0);
			this.Controls.SetChildIndex(this.labelPort, 0);
			this.Controls.SetChildIndex(this.textBoxPort, 0);
			this.Controls.SetChildIndex(this.panelSuccess, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.bottomPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPort)).EndInit();
			this.panelSuccess.ResumeLayout(false);
			this.panelSuccess.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSuccess)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Returns a logged-in connection in binary mode, already in the chosen remote directory,
		/// which the caller must dispose; returns null after it has already told the user why
		/// (missing server or user, failed login, or declined folder creation).
		/// </summary>
		async Task<Ftp> ConnectAsync(CancellationToken token)
		{
			// Reads controls and shows message boxes, so it has to run on the UI thread even when
			// the upload calls it from the thread pool.
			await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
			string server = textBoxServer.Text;
			if (server.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
				server = server.Substring(6);
			string username = textBoxUser.Text;
			string password = textBoxPassword.Text;

			if (server.Trim().Length == 0)
			{
				Windows.Forms.MessageBoxEx.ShowWarning(Properties.Resources.FTPServerNameMissing);
				textBoxServer.Focus();
				return null;
			}

			if (username.Trim().Length == 0)
			{
				Windows.Forms.MessageBoxEx.ShowWarning(Properties.Resources.FTPUsernameMissing);
				textBoxUser.Focus();
				return null;
			}

			int port;
			// A port that cannot be parsed falls back to the standard FTP port 21.
			if (!int.TryParse(textBoxPort.Text, out port))
				port = 21;

			var ftp = new Ftp(server, username, password, 10, port);
			try
			{
				using (new Windows.Forms.WaitCursor())
					await ftp.LoginAsync(token).ConfigureAwait(true);
			}
			catch (Exception ex)
			{
				// The connection is disposed here because it never reaches a caller's using block.
				ftp.Dispose();
				Windows.Forms.MessageBoxEx.ShowError(ex.Message);
				return null;
			}

			// First of the two connection steps counted by the "2" in the OK handler's progress
			// total.
			progressBar.PerformStep();

			// Now try to switch to the specified directory.
			string remotePath = FormatPath(textBoxDirectory.Text);
			ftp.RemotePath = remotePath;

			try
			{
				// Try to switch to the desired path. If this fails, prompt to
				// create the directory.
				await ftp.ChangeDirAsync(ftp.RemotePath, token).ConfigureAwait(true);
			}
			catch
			{
				// Prompt to create directory...
				if (Windows.Forms.MessageBoxEx.Show(string.Format(
					Properties.Resources.FolderXDoesntExistCreateIt, remotePath),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Exceptions from creating or entering the folder are not caught here and
					// reach the caller.
					await ftp.ForceDirAsync(remotePath, token).ConfigureAwait(true);
					await ftp.ChangeDirAsync(remotePath, token).ConfigureAwait(true);
				}
				else
				{
					await ftp.CloseAsync(token).ConfigureAwait(true);
					return null;
				}
			}
			progressBar.PerformStep();
			ftp.Binary = true;
			return ftp;
		}
		/// <summary>
		/// Disables every input and OK, but leaves Cancel enabled so the user can still ask to
		/// stop.
		/// </summary>
		void ShowProgress(bool show)
		{
			uploading = show;
			if (show)
			{
				panelSuccess.Visible = false;
				progressBar.ResetProgress();
				progressBar.Step = 1;
				progressBar.Visible = true;
			}
			else
			{
				progressBar.Visible = false;
			}

			labelServer.Enabled = !show;
			textBoxServer.Enabled = !show;
			labelPort.Enabled = !show;
			textBoxPort.Enabled = !show;
			labelUser.Enabled = !show;
			textBoxUser.Enabled = !show;
			labelPassword.Enabled = !show;
			textBoxPassword.Enabled = !show;
			labelDirectory.Enabled = !show;
			textBoxDirectory.Enabled = !show;
			buttonTest.Enabled = !show;
			checkBoxSavePassword.Enabled = !show;
			learnMoreLabel.Enabled = !show;
			okButton.Enabled = !show;
		}

		void buttonTest_Click(object sender, EventArgs e)
		{
			panelSuccess.Visible = false;
			// Fire-and-forget: FtpException is reported in the dialog, and the success panel is
			// shown only after login and the directory change both succeed.
			ThreadHelper.JoinableTaskFactory.RunAsync(async () =>
			{
				try
				{
					using (var ftp = await ConnectAsync(CancellationToken.None).ConfigureAwait(false))
					{
						if (ftp == null)
							return;

						await ftp.CloseAsync(CancellationToken.None).ConfigureAwait(false);

						await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
						panelSuccess.Visible = true;
					}
				}
				catch (FtpException ex)
				{
					await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
					Windows.Forms.MessageBoxEx.ShowError(ex.Message);
				}
			}).Forget();
		}

		void okButton_Click(object sender, EventArgs e)
		{
			// One step for each file plus three others: for example, 3 files give a maximum of 2 +
			// 3 + 1 = 6, with two steps for connecting, one for each file and one after the loop.
			var threadedProgress = new Zaldaren.Threading.ThreadedWaitDialogProgressData
			{
				CurrentStep = 1,
				IsCancelable = true,
				TotalSteps = progressBar.Maximum = 2 + files.Count + 1
			};
			// Only the first file that already exists on the server triggers the overwrite
			// question; after the user answers Yes, later files are overwritten without asking.
			bool prompt = true;

			cancelled = false;
			ShowProgress(true);

			try
			{
				string ftpServer = string.Empty;
				string ftpRemotePath = string.Empty;
				bool shouldExit = false; 

				try
				{
					ThreadHelper.JoinableTaskFactory.RunWithProgress(async (progress, token) =>
					{
						// Moves the FTP work off the UI thread; ConnectAsync switches back itself
						// for its checks.
						await TaskScheduler.Default;
						using var ftp = await ConnectAsync(token).ConfigureAwait(false);
						if (ftp == null)
						{
							shouldExit = true;
							return;
						}

						foreach (string path in files)
						{
							token.ThrowIfCancellationRequested();
							// Ensure file exists first...
							if (File.Exists(path))
							{
								string name = string.Empty;

								// With a base RelativePath, each file goes into a matching
								// subfolder under the remote directory, which is created when it
								// cannot be entered.
								if (action.RelativePath.Length > 0)
								{
									var relativePath = PathHelper.GetRelativePath(action.RelativePath, path);
									name = FormatPath(Path.GetDirectoryName(relativePath));
									ftp.RemotePath = name;

									try
									{
										await ftp.ChangeDirAsync(ftp.RemotePath, token).ConfigureAwait(false);
									}
									catch
									{
										await ftp.ForceDirAsync(ftp.RemotePath, token).ConfigureAwait(false);
										await ftp.ChangeDirAsync(name, token).ConfigureAwait(false);
									}
								}

								if (prompt)
								{
									if (await ftp.FileExistsAsync(Path.GetFileName(path), token).ConfigureAwait(false))
									{
										prompt = false;
										// The question needs the UI thread; the upload then
										// returns to the thread pool below.
										await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync(token);
										if (Windows.Forms.MessageBoxEx.ShowWarning(string.Format(
												Properties.Resources.FTPOverwrite, Path.GetFileName(path)), MessageBoxButtons.YesNo) == DialogResult.No)
										{
											shouldExit = true;
											return;
										}
										await TaskScheduler.Default;
									}
								}

								await ftp.UploadAsync(path, token).ConfigureAwait(false);

								// Switch back...
								if (action.RelativePath.Length > 0)
								{
									// Need to switch back...
									foreach (string d in Ftp.ParseDir(name))
										await ftp.ChangeDirAsync("..", token).ConfigureAwait(false);
								}
							}

							// Runs for missing local files too, so the bar still reaches its
							// total.
							threadedProgress = threadedProgress with { CurrentStep = threadedProgress.CurrentStep + 1 };
							progress.Report(threadedProgress);
						}

						// RemotePath holds the last value assigned, which with a base RelativePath
						// is the last file's subfolder.
						ftpServer = ftp.Server;
						ftpRemotePath = ftp.RemotePath;

						await ftp.CloseAsync(token).ConfigureAwait(false);
					}, Handle, Properties.Resources.UploadingCourse);
				}
				catch (OperationCanceledException)
				{
					// OK.
					cancelled = true;
				}

				// Connection failed or overwrite declined: the finally block restores the controls
				// and the dialog stays open.
				if (shouldExit)
					return;
				progressBar.PerformStep();

				action.Server = textBoxServer.Text;
				action.Port = (int)textBoxPort.Value;
				action.Anonymous = false;
				action.Email = string.Empty;
				// The user name is kept only together with the password, when saving is checked.
				if (checkBoxSavePassword.Checked)
				{
					action.Username = textBoxUser.Text;
					action.Password = textBoxPassword.Text;
				}
				else
				{
					action.Username = string.Empty;
					action.Password = string.Empty;
				}
				action.Directory = textBoxDirectory.Text;
				
				ShowProgress(false);
				if (!cancelled)
				{
					panelSuccess.Visible = true;
					Windows.Forms.MessageBoxEx.Show(
						string.Format(Properties.Resources.FTPXFileUploadedToY, files.Count, ftpServer + ftpRemotePath),
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					DialogResult = DialogResult.OK;
				}
				else
				{
					Windows.Forms.MessageBoxEx.Show(Properties.Resources.FTPUploadCancelled,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (FtpException ex)
			{
				Windows.Forms.MessageBoxEx.ShowError(ex.Message);
			}
			finally
			{
				ShowProgress(false);
			}
		}

		void PublishFtp_Load(object sender, EventArgs e)
		{
			textBoxServer.Text = action.Server;
			textBoxPort.Value = action.Port;
			textBoxUser.Text = action.Username;
			textBoxPassword.Text = action.Password;
			// Checks the save box whenever a password was stored before.
			checkBoxSavePassword.Checked = action.Password.Length > 0;
			textBoxDirectory.Text = action.Directory;
			files.Sort();
		}

		/// <summary>
		/// Empty input is returned unchanged; otherwise backslashes become slashes and one trailing
		/// slash is ensured, so "a\b" becomes "a/b/".
		/// </summary>
		static string FormatPath(string path)
		{
			if (path.Length > 0)
			{
				path = path.Replace("\\", "/", StringComparison.Ordinal);
				if (!path.EndsWith("/", StringComparison.Ordinal))
					path += "/";
			}
			return path;
		}

		void textBoxDirectory_Leave(object sender, EventArgs e)
		{
			string path = textBoxDirectory.Text.Trim();
			textBoxDirectory.Text = FormatPath(path);
		}

		void CheckCancel()
		{
			if (Windows.Forms.MessageBoxEx.ShowWarning(Properties.Resources.FTPStopUpload,
				MessageBoxButtons.YesNo) == DialogResult.Yes)
				cancelled = true;
		}

		/// <summary>
		/// Blocks closing during an active upload; after the user confirms stopping, the next
		/// attempt to close is allowed.
		/// </summary>
		void PublishFtp_Closing(object sender, CancelEventArgs e)
		{
			if (uploading && !cancelled)
			{
				e.Cancel = true;
				CheckCancel();
			}
		}

		void cancelButton_Click(object sender, EventArgs e)
		{
			if (uploading && !cancelled)
				CheckCancel();
			else
				DialogResult = DialogResult.Cancel;
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_CLOSE = 0x0010;
			// Returning without calling the base procedure discards the close request completely,
			// so the dialog does not start closing.
			if (m.Msg == WM_CLOSE && uploading && !cancelled)
			{
				CheckCancel();
				m.Result = new IntPtr(1);
				return;
			}
			base.WndProc(ref m);
		}
	}
}
