/*
 * Shows one of three overlapping panels, chosen by how a package path loads: package details with
 * Install, a list of errors, or a drop-or-browse prompt when no path is given. The constructor
 * only stores the path, and OnLoad runs the first LoadFile call. Dropping or browsing calls
 * LoadFile again, which replaces the current ACPInfo. When the constructor got a non-empty path,
 * OnLoad passes the loaded package to Program.Install and closes the form without waiting for the
 * user.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.ACP.Package;
using Zaldaren.ACP.Package.UI;
using System.IO;
using Zaldaren.Configuration;
namespace Zaldaren.ACP.Installer.UI
{
    public partial class InstallPackage : Zaldaren.Windows.Forms.BaseForm
    {

        /// <summary>
        /// Path given to the constructor; it is read only in OnLoad.
        /// </summary>
        string packagefile = String.Empty;
        /// <summary>
        /// The ACPInfo owned by the form; it is disposed when LoadFile replaces it and when the
        /// form closes.
        /// </summary>
        ACPInfo acp;
        public InstallPackage(string packageFile)
        {
            InitializeComponent();
            packagefile = packageFile;
            this.learnMoreLabel.Text = "Learn more about Community Packages";
            // Outside design mode the panels are moved onto panelSuccess's position, and the
            // client area gets equal margins: a 458x443 panel at (1,2) gives 460x447.
            if (!IDE.DesignMode)
            {
                this.panelFailure.Location = this.panelSuccess.Location;
                this.panelNoFile.Location = this.panelSuccess.Location;
                this.ClientSize = new Size(
                    panelSuccess.Width + (panelSuccess.Left * 2),
                    panelSuccess.Height + (panelSuccess.Top * 2)
                    );
            }
        }
        void LoadFile(string packageFile)
        {
            if (!String.IsNullOrEmpty(packageFile))
            {
                // An extracted package is opened by its .xml file, and ACPInfo gets the containing
                // folder instead, so C:\pkg\content.xml becomes C:\pkg.
                if (Path.GetExtension(packageFile).ToLower() == ".xml")
                {
                    packageFile = Path.GetDirectoryName(packageFile);
                }
            }
            // The previous package is disposed first, so the form holds only one ACPInfo at a
            // time.
            if (this.acp != null)
            {
                this.acp.Dispose();
            }
            this.acp = new ACPInfo(packageFile);
            if (this.ACP.IsValid)
            {
                this.panelFailure.Hide();
                this.panelNoFile.Hide();
                this.panelSuccess.Show();
                // The images are cloned so the controls keep their own copies after this ACPInfo
                // is disposed.
                this.pictureBoxIcon.Image = this.ACP.IconImage.Clone() as System.Drawing.Image;
                this.pictureBoxThumb.Thumbnail = this.ACP.ThumbNailImage.Clone() as Image;
                this.labelDescription.Text = this.ACP.ContentDescription;
                this.labelTitle.Text = this.ACP.ContentTitle;
                string version = this.ACP.ContentVersion.ToString();
                // If the version text has no dot, ".0" is added, so 2 is shown as "v2.0 by:".
                if (!version.Contains("."))
                {
                    version = version + ".0";
                }
                this.labelVersion.Text = "v" + version + " by:";
                        this.linkLabelPublisher.Text = this.ACP.PublisherName;

            }
            else if (String.IsNullOrEmpty(packageFile))
            {
                // An invalid package with no path means nothing has been chosen yet. BringToFront
                // is needed because all panels share one position.
                this.panelSuccess.Hide();
                this.panelFailure.Hide();
                this.panelNoFile.Show();
                this.panelNoFile.BringToFront();
            }
            else
            {
                this.panelSuccess.Hide();
                this.panelNoFile.Hide();
                this.panelFailure.Show();
                string errors = string.Empty;
                // Each error goes on its own CRLF-terminated line.
                foreach (string er in this.ACP.Errors)
                {
                    errors = errors + er + "\r\n";
                }
                this.textBoxErrors.Text = errors;
            }
        }
        ACPInfo ACP { get { return this.acp; } }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (this.ACP != null)
            {
                this.ACP.Dispose();
                // Set to null so a later access sees no package instead of a disposed one.
                this.acp = null;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadFile(packagefile);
            // ACP is set once LoadFile has run, so any non-empty startup path is installed here.
            // The layout code below still runs before the form closes.
            if (this.ACP != null && !String.IsNullOrEmpty(packagefile))
            {
                Program.Install(this.ACP);
                this.Close();
            }
            //center icon and title and version
            int wStack = labelTitle.Width + pictureBoxIcon.Width + 8;
            // Centers icon and title as one group with an 8 pixel gap: panel 458, icon 39 and
            // title 87 give a group of 134, icon left 162 and title left 209.
            pictureBoxIcon.Left = (panelSuccess.Width - wStack) / 2;
            labelTitle.Left = pictureBoxIcon.Right + 8;
            // The version label and publisher link are centered as a pair with no gap, after
            // LoadFile has set their auto-sized text.
            int wStack2 =  linkLabelPublisher.Width + labelVersion.Width;
            labelVersion.Left = (panelSuccess.Width - wStack2) / 2;
            linkLabelPublisher.Left = labelVersion.Right;
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            // The form stays open unless the result is Installed.
            InstallResult res = Program.Install(this.ACP);

            if (res == InstallResult.Installed)
            {
                this.Close();
            }
        }

        private void buttonInvalidOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void linkLabelPublisher_Click(object sender, EventArgs e)
        {

        }

        private void buttonNoFileOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// True if any dropped path is an existing file whose extension matches the package
        /// extension or .xml, ignoring case.
        /// </summary>
        bool IsValidDrop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent("FileNameW"))
            {
                string[] Files = e.Data.GetData("FileNameW") as string[];
                foreach (string fi in Files)
                {
                    FileInfo file = new FileInfo(fi);
                    if (file.Exists && (file.Extension.ToLower() == ACPPackage.FileExtension.ToLower() || file.Extension.ToLower() == ".xml"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the same test as IsValidDrop and returns an empty string when no path passes it.
        /// </summary>
        string GetFileName(DragEventArgs e)
        {
            if (e.Data.GetDataPresent("FileNameW"))
            {
                string[] Files = e.Data.GetData("FileNameW") as string[];
                foreach (string fi in Files)
                {
                    // The first dropped path that is an existing package or .xml file is used.
                    FileInfo file = new FileInfo(fi);
                    if (file.Exists && (file.Extension.ToLower() == ACPPackage.FileExtension.ToLower() || file.Extension.ToLower() == ".xml"))
                    {
                        return fi;
                    }
                }
            }
            return String.Empty;
        }
        private void panelNoFile_DragEnter(object sender, DragEventArgs e)
        {
            if (IsValidDrop(e))
            {
                // Only a valid drag shows a drop cursor. None makes the panel refuse the drop.
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void panelNoFile_DragDrop(object sender, DragEventArgs e)
        {
            if (IsValidDrop(e))
            {
                string file = GetFileName(e);
                // Loading can switch the form to the details panel or the error panel.
                LoadFile(file);
            }
        }

        private void linkLabelBrowse_MouseClick(object sender, MouseEventArgs e)
        {
            using (FileDialog dialog = new OpenFileDialog())
            {
                dialog.DefaultExt = ACPPackage.FileExtension;
                string ext = "*" + dialog.DefaultExt;
                // The filter offers both kinds, only compressed packages, or only extracted .xml
                // packages.
                dialog.Filter = "Zaldaren Package|" + ext + ";*.xml|Compressed Package|" + ext + "|Extracted Package|*.xml";
                if (Windows.Forms.VisualStyles.Dialog.ShowDialog(dialog) == DialogResult.OK &&
                    !string.IsNullOrEmpty(dialog.FileName))
                {
                    LoadFile(dialog.FileName);
                }
            }
        }

        public override string HelpTopic
        {
            get
            {
                // The getter always returns empty, whatever was passed to the setter.
                return string.Empty;
            }
            set
            {
                base.HelpTopic = value;
            }
        }
    }
}
