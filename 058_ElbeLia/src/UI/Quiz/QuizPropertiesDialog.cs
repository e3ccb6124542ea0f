/*
 * Modal dialog that hosts one QuizPropertiesControl and saves through it only when the user
 * confirms. The static ShowDialog creates the form, loads the quiz into the control, shows it
 * modally, calls SaveQuiz only on OK, and disposes the form before returning the result, so Cancel
 * leaves the quiz unchanged.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    /// <summary>
    /// Summary description for QuizPropertiesDialog.
    /// </summary>
    public class QuizPropertiesDialog : BaseDialogForm
    {
        #region constructor/dispose
        public QuizPropertiesDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent, so the Save caption and help link replace the values
            // set from designer resources.
            this.okButton.Text = Zaldaren.Resources.Properties.Resources.Save;
            this.HelpLinkText = Properties.CaptureResources.Resources.LearnMoreAboutQuizzes;
            this.learnMoreLabel.Show();
        }

        public static DialogResult ShowDialog(IQuiz quiz)
        {
            // The using block disposes the form, and with it the hosted control, whether or not
            // the dialog was confirmed.
            using (var form = new QuizPropertiesDialog())
            {
                form.LoadQuiz(quiz);
                DialogResult result = form.ShowDialog();

                if (result == DialogResult.OK)
                {
                    form.SaveQuiz();
                }

                return result;
            }
        }

        /// <summary>
        /// Must be called before the dialog is shown, because the control reads newui in its
        /// OnLoad; the static ShowDialog builds its own form and does not call this.
        /// </summary>
        public void ShowNewUI()
        {
            this.Text = Properties.CaptureResources.Resources.NewQuiz;
            propertiesControl.newui = true;
        }

        #endregion

        private void LoadQuiz(IQuiz quiz)
        {
            this.propertiesControl.LoadQuiz(quiz);
        }

        private void SaveQuiz()
        {
            this.propertiesControl.SaveQuiz();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuizPropertiesDialog));
            this.propertiesControl = new QuizPropertiesControl();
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
            // propertiesControl
            // 
            resources.ApplyResources(this.propertiesControl, "propertiesControl");
            this.propertiesControl.AllowHitTest = true;
            this.propertiesControl.BackColor = System.Drawing.Color.Transparent;
            this.propertiesControl.ForeColor = System.Drawing.Color.Black;
            this.propertiesControl.Name = "propertiesControl";
            // 
            // QuizPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.propertiesControl);
            this.Name = "QuizPropertiesDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.propertiesControl, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // Fields
        private IContainer components = null;
        private QuizPropertiesControl propertiesControl;
    }
}
