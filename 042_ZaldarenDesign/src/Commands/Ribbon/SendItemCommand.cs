/*
 * This command emails the open project as an attachment. Executing it first runs the Save command.
 * Only if the project file is no longer dirty does it capture the title and file name, release the
 * project file and run the send step under a cancel dialog, then reload the file. The send step
 * builds the subject and body from resources and hands a one-file attachment list to the mail
 * helper.
 */
using System.ComponentModel;
using System.IO;

using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Web.Mail;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class SendItemCommand : BaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal SendItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.EmailContent_16x16_72);
        }


        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.SendItemCommandText; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        #endregion

        #region Overriden Methods

        protected override void OnExecute(params object[] values)
        {
            // If it has a project.
            if (HasProject)
            {
                // Saving first means the attachment is the saved file. If the file is still dirty
                // afterwards, nothing is sent.
                Command.GetCommand("Save").Execute(values);

                //If file is not dirty
                if (ProjectFile.IsDirty == false)
                {
                    // The title and path are captured before the release, so the send step reads
                    // only this object and never touches the project.
                    SendItemInfo info = new SendItemInfo(((IProjectBase)Project).GetTitle(true), ProjectFile.FileName);
                    // Release here and Reload in the finally block form a pair, so the file is
                    // reloaded even if the dialog or the send throws.
                    ProjectFile.Release();
                    try
                    {
                        CancelDialog.ShowCancelDialog(MainForm, "", Properties.Resources.PrepareEmail, SendAsync, info);
                    }
                    finally
                    {
                        ProjectFile.Reload();
                    }
                }
            }
        }

        /// <summary>
        /// This method has the DoWorkEventHandler shape and gets its data only from e.Argument,
        /// which is the info object passed to the cancel dialog.
        /// </summary>
        private void SendAsync(object sender, DoWorkEventArgs e)
        {
            SendItemInfo info = (SendItemInfo)e.Argument;

            string title = info.Title;
            if (string.IsNullOrEmpty(title))
            {
                // A null or empty title falls back to the file name with its extension; for
                // example, a path ending in Tour.zd gives Tour.zd.
                title = Path.GetFileName(info.FileName);
            }

            string subject = string.Format(Zaldaren.Resources.Properties.Resources.ProjectEmailSubjectX, title);
            string body = StockResources.GetString("ProjectEmailBody");
            string attachmentPath = info.FileName;

            // The only attachment is the saved project file.
            Zaldaren.Web.Mail.Email.Send(subject, body, new[] { attachmentPath }, false, "", "");
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = HasProject;
        }

        #endregion

        #region Nested type: SendItemInfo

        /// <summary>
        /// This is an immutable carrier that passes the title and path from OnExecute to SendAsync.
        /// </summary>
        class SendItemInfo
        {
            private readonly string title;
            private readonly string fileName;

            public SendItemInfo(string title, string fileName)
            {
                this.title = title;
                this.fileName = fileName;
            }

            public string Title
            {
                get { return title; }
            }

            public string FileName
            {
                get { return fileName; }
            }
        }

        #endregion
    }
}
