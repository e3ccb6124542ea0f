/*
 * A side-panel user control that lists quizzes in an inline-editable list box, with a bottom row
 * of buttons for new, edit, delete and duplicate. The constructor wires events, images and
 * tooltips. LoadList clears the list, restores the earlier selection by quiz reference or falls
 * back to the first item, and then enables or disables the buttons through UpdateEnabledUI.
 * Renaming in place goes through ItemTextChanged, which rejects a name by cancelling the edit. The
 * list item classes wrap a quiz or a question bank scene and show its Name as their display text.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using System;

namespace ElbeLia.Forms.SidePanels;

public sealed class QBSidePanelQuizzesControl : BaseUserControl
{
    private System.ComponentModel.IContainer components;
    private PanelEx panelBottom;
    private QuestionBanksListBox listBoxQuizzes;
    private PanelEx panelMain;
    private ZaldarenButton buttonEdit;
    private ZaldarenButton buttonDuplicate;
    private ZaldarenButton buttonDelete;
    private ZaldarenButton buttonNew;

    public QBSidePanelQuizzesControl()
    {
        // This must run first, because the list box and buttons used below are only created inside
        // InitializeComponent.
        this.InitializeComponent();

        this.listBoxQuizzes.ItemTextChanged += listBoxQuizzes_ItemTextChanged;
        this.listBoxQuizzes.DoubleClick += listBoxQuizzes_DoubleClick;

        this.buttonNew.Image = StockResources.GetSharedImage(StockImages.Add16);
        this.buttonEdit.Image = StockResources.GetSharedImage(StockImages.Edit16);
        this.buttonDelete.Image = StockResources.GetSharedImage(StockImages.DeleteItem16);
        this.buttonDuplicate.Image = StockResources.GetSharedImage(StockImages.MultiCopyPaste16);

        this.buttonNew.Tooltip = Properties.Resources.CreateANewQuiz;
        this.buttonEdit.Tooltip = Properties.Resources.EditSelectedQuiz;
        this.buttonDelete.Tooltip = Properties.Resources.DeleteSelectedQuiz;
        this.buttonDuplicate.Tooltip = Properties.Resources.DuplicateSelectedQuiz;

        this.buttonNew.Click += buttonNew_Click;
        this.buttonEdit.Click += buttonEdit_Click;
        this.buttonDelete.Click += buttonDelete_Click;
        this.buttonDuplicate.Click += buttonDuplicate_Click;
        this.buttonDuplicate.Hide();

    }

    private void listBoxQuizzes_DoubleClick(object sender, EventArgs e)
    {
        this.EditSelectedItem();
    }

    private void listBoxQuizzes_ItemTextChanged(object sender, ListBoxExEventArgs e)
    {
        QuizListItem item = e.Item as QuizListItem;
        // Setting e.Cancel to true rejects the new text. The empty check comes before the
        // uniqueness check, so each failure shows its own message.
        if (e.Text == string.Empty)
        {
            MessageBoxEx.ShowError(Properties.Resources.EnterNameForQuiz);
            e.Cancel = true;
            return;
        }

        // Uniqueness is asked of the quiz that is being renamed.
        if (item.Quiz.NameExists(e.Text))
        {
            MessageBoxEx.ShowError(string.Format(Properties.Resources.EnterUniqueNameForQuizX, e.Text));
            e.Cancel = true;
            return;
        }

        if (item != null)
        {
            item.Quiz.Name = e.Text;
        }
    }

    private void buttonDuplicate_Click(object sender, EventArgs e)
    {

    }

    private void buttonRename_Click(object sender, EventArgs e)
    {
        this.listBoxQuizzes.EditItem(this.listBoxQuizzes.SelectedItem);
    }

    private void buttonDelete_Click(object sender, EventArgs e)
    {
        // The refresh runs only when the selection is a quiz item.
        if (this.listBoxQuizzes.SelectedItem is QuizListItem)
        {
            this.LoadList();
        }
    }

    private void buttonNew_Click(object sender, EventArgs e)
    {
        IQuiz quiz = null;
        this.LoadList();
        QuizListItem item = this.SelectItem(quiz);
        this.listBoxQuizzes.EditItem(item);
    }

    private void buttonEdit_Click(object sender, EventArgs e)
    {
        this.EditSelectedItem();
    }

    private void EditSelectedItem()
    {
        if (this.listBoxQuizzes.SelectedItem is QuizListItem quizListItem)
        {
            QuizPropertiesDialog.ShowDialog(quizListItem.Quiz);
        }
    }

    /// <summary>
    /// Matches by reference identity, not by equality. On a match it selects the item as a side
    /// effect, and it returns null when no item wraps that quiz. Each entry in Items is cast to
    /// QuizListItem.
    /// </summary>
    private QuizListItem SelectItem(IQuiz quiz)
    {
        foreach (QuizListItem item in this.listBoxQuizzes.Items)
        {
            if (object.ReferenceEquals(item.Quiz, quiz))
            {
                this.listBoxQuizzes.SelectedItem = item;
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// The list is reloaded whatever command is passed in.
    /// </summary>
    public void Update(ICommand command)
    {
        this.LoadList();
    }

    private ElbeLia.Story Story
    {
        get
        {
            return StoryFile.CurrentProject;
        }
    }

    private bool NameExists(string name)
    {
        return false;
    }

    private void LoadList()
    {
        // Nothing happens while an inline edit is open, so the items under the editor are not
        // cleared.
        if (!this.listBoxQuizzes.InlineEditing)
        {
            IQuiz selectedItem = null;
            // The selected quiz object is kept rather than the index, so the selection can be
            // found again after the clear.
            QuizListItem quizListItem = this.listBoxQuizzes.SelectedItem as QuizListItem;
            if (quizListItem != null)
            {
                selectedItem = quizListItem.Quiz;
            }

            // The finally block ensures layout resumes even if clearing throws.
            this.listBoxQuizzes.SuspendLayout();
            try
            {
                this.listBoxQuizzes.Items.Clear();
                _ = this.Story;
            }
            finally
            {
                this.listBoxQuizzes.ResumeLayout();
            }

            // For example, with nothing selected beforehand and three items, index 0 is selected.
            // With zero items, nothing is selected.
            if (selectedItem == null)
            {
                if (this.listBoxQuizzes.Items.Count > 0)
                {
                    this.listBoxQuizzes.SelectedIndex = 0;
                }
            }
            else
            {
                this.SelectItem(selectedItem);
            }

            this.UpdateEnabledUI();
        }
    }

    private void UpdateEnabledUI()
    {
        // Delete follows Edit, so both buttons are enabled only while an item is selected.
        this.buttonEdit.Enabled = this.listBoxQuizzes.SelectedItem != null;
        this.buttonDelete.Enabled = this.buttonEdit.Enabled;
    }

    protected override void Dispose(bool disposing)
    {
        // The components container is disposed only on an explicit dispose, not from a finalizer
        // call.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a bottom panel docked 27 px high that holds the four 22 by 22 buttons. The list box
    /// sits in a main panel that fills the rest, with 8 px padding on the top, left and right.
    /// </summary>
    private void InitializeComponent()
    {
        this.panelBottom = new PanelEx();
        this.buttonEdit = new ZaldarenButton();
        this.buttonDuplicate = new ZaldarenButton();
        this.buttonDelete = new ZaldarenButton();
        this.buttonNew = new ZaldarenButton();
        this.listBoxQuizzes = new QuestionBanksListBox();
        this.panelMain = new PanelEx();
        this.panelBottom.SuspendLayout();
        this.panelMain.SuspendLayout();
        this.SuspendLayout();
        //
        // panelBottom
        //
        this.panelBottom.Controls.Add(this.buttonEdit);
        this.panelBottom.Controls.Add(this.buttonDuplicate);
        this.panelBottom.Controls.Add(this.buttonDelete);
        this.panelBottom.Controls.Add(this.buttonNew);
        this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelBottom.Location = new System.Drawing.Point(0, 218);
        this.panelBottom.Name = "panelBottom";
        this.panelBottom.Size = new System.Drawing.Size(273, 27);
        this.panelBottom.TabIndex = 7;
        //
        // buttonEdit
        //
        this.buttonEdit.BackColor = System.Drawing.Color.White;
        this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonEdit.Location = new System.Drawing.Point(34, 2);
        this.buttonEdit.Name = "buttonEdit";
        this.buttonEdit.Size = new System.Drawing.Size(22, 22);
        this.buttonEdit.TabIndex = 14;
        this.buttonEdit.UseVisualStyleBackColor = true;
        //
        // buttonDuplicate
        //
        this.buttonDuplicate.BackColor = System.Drawing.Color.White;
        this.buttonDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonDuplicate.Location = new System.Drawing.Point(88, 2);
        this.buttonDuplicate.Name = "buttonDuplicate";
        this.buttonDuplicate.Size = new System.Drawing.Size(22, 22);
        this.buttonDuplicate.TabIndex = 13;
        this.buttonDuplicate.UseVisualStyleBackColor = true;
        //
        // buttonDelete
        //
        this.buttonDelete.BackColor = System.Drawing.Color.White;
        this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonDelete.Location = new System.Drawing.Point(61, 2);
        this.buttonDelete.Name = "buttonDelete";
        this.buttonDelete.Size = new System.Drawing.Size(22, 22);
        this.buttonDelete.TabIndex = 11;
        this.buttonDelete.UseVisualStyleBackColor = true;
        //
        // buttonNew
        //
        this.buttonNew.BackColor = System.Drawing.Color.White;
        this.buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.buttonNew.Location = new System.Drawing.Point(8, 2);
        this.buttonNew.Name = "buttonNew";
        this.buttonNew.Size = new System.Drawing.Size(22, 22);
        this.buttonNew.TabIndex = 10;
        this.buttonNew.UseVisualStyleBackColor = true;
        //
        // listBoxQuizzes
        //
        this.listBoxQuizzes.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listBoxQuizzes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.listBoxQuizzes.FormattingEnabled = true;
        this.listBoxQuizzes.InlineEditable = true;
        this.listBoxQuizzes.IntegralHeight = false;
        this.listBoxQuizzes.ItemHeight = 20;
        this.listBoxQuizzes.Location = new System.Drawing.Point(8, 8);
        this.listBoxQuizzes.Name = "listBoxQuizzes";
        this.listBoxQuizzes.Size = new System.Drawing.Size(257, 210);
        this.listBoxQuizzes.TabIndex = 3;
        //
        // panelMain
        //
        this.panelMain.Controls.Add(this.listBoxQuizzes);
        this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelMain.Location = new System.Drawing.Point(0, 0);
        this.panelMain.Name = "panelMain";
        this.panelMain.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
        this.panelMain.Size = new System.Drawing.Size(273, 218);
        this.panelMain.TabIndex = 6;
        //
        // QBSidePanelQuizzesControl
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.panelMain);
        this.Controls.Add(this.panelBottom);
        this.Name = "QBSidePanelQuizzesControl";
        this.Size = new System.Drawing.Size(273, 245);
        this.panelBottom.ResumeLayout(false);
        this.panelMain.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}

public sealed class QuestionBanksListBox : ListBoxEx
{
}

public sealed class QuestionBanksListItem
{
    private readonly IQuestionBankScene scene;

    public QuestionBanksListItem(IQuestionBankScene scene)
    {
        this.scene = scene;
    }

    public IQuestionBankScene Scene
    {
        get
        {
            return this.scene;
        }
    }

    public override string ToString()
    {
        // The list box uses ToString for each item's text, so the scene's Name is what appears.
        return this.scene.Name;
    }
}

public sealed class QuizListItem
{
    private readonly IQuiz quiz;

    public QuizListItem(IQuiz quiz)
    {
        this.quiz = quiz;
    }

    public IQuiz Quiz
    {
        get
        {
            return this.quiz;
        }
    }

    public override string ToString()
    {
        // This display name is also the text that inline editing starts from and that
        // ItemTextChanged validates.
        return this.quiz.Name;
    }
}
