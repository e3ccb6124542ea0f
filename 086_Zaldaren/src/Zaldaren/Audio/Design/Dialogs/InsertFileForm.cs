/*
 * A modal dialog for choosing where an inserted file goes: at the current position, at the
 * beginning of the slide or at the end of the slide. ShowInsertFile seeds the three radio buttons
 * from the caller's ref value and gives the dialog the application's main form as owner when there
 * is one. The chosen position is copied back only when the user confirms with OK.
 */
using System.Windows.Forms;
using Zaldaren.Audio.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design.Dialogs
{
    public sealed class InsertFileForm : AudioBaseDialogForm
    {
        private MetroRadioButton radioButtonCurrentPos;
        private MetroRadioButton radioButtonEndofSlide;
        private MetroRadioButton radioButtonBeginningOfslide;

        public InsertFileForm()
        {
            InitializeComponent();
            Icon = null;
            ShowHelpLink = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        /// <summary>
        /// The getter checks Beginning first, then End, and otherwise falls back to
        /// CurrentPosition, so a state with no button checked also reads as CurrentPosition. The
        /// setter checks only the button equal to the value. An enum value matching none of the
        /// three leaves all unchecked, and the getter then reports CurrentPosition.
        /// </summary>
        public InsertFilePos InsertPos
        {
            get
            {
                if (radioButtonBeginningOfslide.Checked)
                    return InsertFilePos.BeginningOfSlide;
                if (radioButtonEndofSlide.Checked)
                    return InsertFilePos.EndofSlide;
                return InsertFilePos.CurrentPosition;
            }
            set
            {
                radioButtonCurrentPos.Checked = value == InsertFilePos.CurrentPosition;
                radioButtonEndofSlide.Checked = InsertFilePos.EndofSlide == value;
                radioButtonBeginningOfslide.Checked = InsertFilePos.BeginningOfSlide == value;
            }
        }

        protected override InProductContentId? InProductContentId
        {
            get { return Zaldaren.InProductContentId.AudioInsertFileDialogs; }
        }

        /// <summary>
        /// Write-only. A null slide blanks the captions of the beginning and end buttons but leaves
        /// the buttons in place; a non-null slide gives them their localized resource text.
        /// </summary>
        public AudioSlide AudioSlide
        {
            set
            {
                radioButtonBeginningOfslide.Text = value == null ? string.Empty : Zaldaren.Audio.Properties.Resources.BeginningOfSlide;
                radioButtonEndofSlide.Text= value == null ? string.Empty : Zaldaren.Audio.Properties.Resources.EndOfSlide;
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertFileForm));
            this.radioButtonCurrentPos = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonEndofSlide = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonBeginningOfslide = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // radioButtonCurrentPos
            // 
            resources.ApplyResources(this.radioButtonCurrentPos, "radioButtonCurrentPos");
            this.radioButtonCurrentPos.Checked = true;
            this.radioButtonCurrentPos.Name = "radioButtonCurrentPos";
            this.radioButtonCurrentPos.TabStop = true;
            // 
            // radioButtonEndofSlide
            // 
            resources.ApplyResources(this.radioButtonEndofSlide, "radioButtonEndofSlide");
            this.radioButtonEndofSlide.Name = "radioButtonEndofSlide";
            this.radioButtonEndofSlide.TabStop = true;
            // 
            // radioButtonBeginningOfslide
            // 
            resources.ApplyResources(this.radioButtonBeginningOfslide, "radioButtonBeginningOfslide");
            this.radioButtonBeginningOfslide.Name = "radioButtonBeginningOfslide";
            this.radioButtonBeginningOfslide.TabStop = true;
            // 
            // InsertFileForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.radioButtonCurrentPos);
            this.Controls.Add(this.radioButtonBeginningOfslide);
            this.Controls.Add(this.radioButtonEndofSlide);
            this.Name = "InsertFileForm";
            this.Controls.SetChildIndex(this.radioButtonEndofSlide, 0);
            this.Controls.SetChildIndex(this.radioButtonBeginningOfslide, 0);
            this.Controls.SetChildIndex(this.radioButtonCurrentPos, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true and overwrites insertpos only on OK. On cancel or close, insertpos keeps
        /// its incoming value and the result is false. The using block disposes the form on every
        /// path.
        /// </summary>
        public static bool ShowInsertFile(ref InsertFilePos insertpos, AudioSlide slide)
        {
            using (InsertFileForm f = new InsertFileForm())
            {
                f.InsertPos = insertpos;
                Form owner = null;
                if (ZaldarenApplication.MainForm != null)
                {
                    owner = ZaldarenApplication.MainForm;
                }
                f.AudioSlide = slide;
                if (f.ShowDialog(owner) == DialogResult.OK)
                {
                    insertpos = f.InsertPos;
                    return true;
                }
            }
            return false;
        }
    }
}
