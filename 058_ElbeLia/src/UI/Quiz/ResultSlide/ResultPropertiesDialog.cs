/*
 * Modal dialog for editing a result slide's settings, which hands loading and saving to the
 * embedded ResultPropertiesDesignControl. Show loads the data, opens the dialog modally and saves
 * only when the user confirms with OK.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Quiz.ResultSlide
{
    internal sealed partial class ResultPropertiesDialog : BaseDialogForm, IResultSlidePropertiesView
    {
        private System.ComponentModel.IContainer components;

        private ResultPropertiesDesignControl resultPropertiesControl;

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.ResultSlideProperties;

        public ResultPropertiesDialog()
        {
            // Must run first, because it creates resultPropertiesControl and applies resources
            // that the following lines override, such as the title text.
            this.InitializeComponent();
            this.Text = CaptureResources.Resources.ResultSlideProperties;
            this.HelpLinkText = CaptureResources.Resources.LearnMoreAboutResultSlides;
            this.ShowHelpLink = true;
        }

        public void LoadData()
        {
            this.resultPropertiesControl.LoadData();
        }

        public void SaveData()
        {
            this.resultPropertiesControl.SaveData();
        }

        /// <summary>
        /// The result slide's properties view (shown when a result slide is inserted or its
        /// properties are opened): loads the current result slide's settings and writes them back
        /// when the user confirms.
        /// </summary>
        bool IResultSlidePropertiesView.Show()
        {
            this.LoadData();
            // Any result other than OK, such as Cancel or closing the window, skips SaveData, so
            // edits made in the control are dropped and false is returned.
            if (this.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            this.SaveData();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // The null check is needed because the shown InitializeComponent never assigns
            // components.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
