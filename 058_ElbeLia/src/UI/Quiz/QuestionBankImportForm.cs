/*
 * Modal dialog that hosts the import control and applies the import only when closed with OK.
 * ShowImportForm returns false for a null bank; otherwise it hands the bank to the control and
 * suspends updates on the shared question bank grid while the dialog is open. OnFormClosed runs
 * Commit inside ShowDialog, so slides are imported while updates are still suspended. The finally
 * block then resumes updates and refreshes the grid once, whether the dialog returned normally or
 * threw.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System.ComponentModel;
using System.Windows.Forms;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    public class QuestionBankImportForm : BaseDialogForm
    {
        private IContainer components = null;

        

        private QuestionBankImportControl importControl;

        public QuestionBankImportForm()
        {
            InitializeComponent();
            Text = CaptureResources.Resources.ImportQuestions;
        }

        public static bool ShowImportForm(IQuestionBankScene questionBank)
        {
            
                if (questionBank != null)
                {
                    using (var dialog = new QuestionBankImportForm())
                    {
                        // Set before ShowDialog and cleared in finally, so the shared grid is
                        // resumed and refreshed even if showing the dialog or the import throws.
                        QuestionBankGridListUserControl.Instance.GridList.SuspendUpdates = true;
                        try
                        {
                            dialog.importControl.QuestionBank = questionBank;
                            return dialog.ShowDialog() == DialogResult.OK;
                        }
                        finally
                        {
                            QuestionBankGridListUserControl.Instance.GridList.SuspendUpdates = false;
                            QuestionBankGridListUserControl.Instance.UpdateGrid();
                        }
                    }
                }
              
            
            return false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Cancel or any other result closes without importing; only OK triggers Commit.
            if (DialogResult == DialogResult.OK)
            {
                importControl.Commit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionBankImportForm));
            this.importControl = new QuestionBankImportControl();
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
            // importControl
            // 
            resources.ApplyResources(this.importControl, "importControl");
            this.importControl.AllowHitTest = true;
            this.importControl.BackColor = System.Drawing.Color.Transparent;
            this.importControl.ForeColor = System.Drawing.Color.Black;
            this.importControl.Name = "importControl";
            this.importControl.QuestionBank = null;
            // 
            // QuestionBankImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.importControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "QuestionBankImportForm";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.importControl, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
