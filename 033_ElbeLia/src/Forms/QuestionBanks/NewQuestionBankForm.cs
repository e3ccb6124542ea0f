/*
 * Asks the user for a name and, on an accepted OK, appends a new question bank scene to the
 * current project inside one undo group. The text box starts with a default name that OnLoad
 * selects. OnFormClosing blocks an OK close until CheckValid accepts the name. The static
 * ShowNewQuestionBankForm creates the scene only after ShowDialog has returned OK.
 */
using System;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Quiz;
using Zaldaren.Undo;

namespace ElbeLia.Forms.QuestionBanks;

public sealed class NewQuestionBankForm : BaseDialogForm
{
    private System.ComponentModel.IContainer components;
    private MetroTextBox textBoxName;
    private MetroLabel labelName;

    public NewQuestionBankForm()
    {
        InitializeComponent();

        textBoxName.Text = Properties.Resources.NewQuestionBank;
    }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Selecting the whole default name lets the first keystroke replace it.
        ActiveControl = textBoxName;
        textBoxName.Focus();
        textBoxName.SelectAll();
    }

    public static bool ShowNewQuestionBankForm(bool showQuestionBanksPage)
    {
        var created = false;

        using (var dialog = new NewQuestionBankForm())
        {
            // CheckValid already ran in OnFormClosing, so an OK result means the name was
            // non-empty and matched no existing bank.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                using (var undo = ((Project)StoryFile.CurrentProject).UndoManager.BeginUndoGrouping(Properties.Resources.NewQuestionBank, null))
                {
                    // The collection is recorded in the undo group before it changes.
                    undo.Add(StoryFile.CurrentProject.QuizManager.QuestionBanks);

                    created = true;

                    var scene = exSceneFactory.CreateQuestionBankScene(null);
                    scene.Name = dialog.textBoxName.Text;

                    StoryFile.CurrentProject.QuizManager.QuestionBanks.Add(scene);

                    if (showQuestionBanksPage)
                    {
                        ProgramState.MainForm.ShowQuestionBanksPage(scene);
                    }
                }
            }

        }

        // False when the user cancelled, in which case nothing was added.
        return created;

    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);

        // Only an OK close is validated; setting Cancel keeps the dialog open so the name can be
        // corrected.
        if (DialogResult == DialogResult.OK && CheckValid() == false)
            e.Cancel = true;
    }

    private bool CheckValid()
    {
        if (textBoxName.Text.Length > 0)
        {
            foreach (IScene scene in StoryFile.CurrentProject.QuizManager.QuestionBanks)
            {
                // Names are compared ignoring case, so an existing bank called "Quiz" blocks the
                // name "QUIZ".
                if (scene.Name.ToLowerInvariant() == textBoxName.Text.ToLowerInvariant())
                {
                    MessageBoxEx.ShowError(string.Format(Properties.Resources.QuestionBankXExists, textBoxName.Text));
                    return false;
                }
            }
        }
        else
        {
            MessageBoxEx.ShowError(Properties.Resources.PleaseEnterNameForQuestionBank);
            return false;
        }

        return true;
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
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(NewQuestionBankForm));
        this.textBoxName = new MetroTextBox();
        this.labelName = new MetroLabel();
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
        // textBoxName
        // 
        resources.ApplyResources(this.textBoxName, "textBoxName");
        this.textBoxName.Name = "textBoxName";
        // 
        // labelName
        // 
        resources.ApplyResources(this.labelName, "labelName");
        this.labelName.Name = "labelName";
        // 
        // this
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.labelName);
        this.Controls.Add(this.textBoxName);
        this.Name = "NewQuestionBankForm";
        this.Controls.SetChildIndex(this.textBoxName, 0);
        this.Controls.SetChildIndex(this.labelName, 0);
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.bottomPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
