using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Quiz;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.UI.Quiz;

/// <summary>
/// Edits a draw-from-bank slide: the bank it draws from, whether and how many questions it
/// draws, and the order, links and shuffle flags of the questions. From the dialog the user can
/// also go on to edit the bank or one of its questions; the return arguments carry that choice.
/// While it is shown, <see cref="Instance"/> gives the question-bank commands its grid.
/// </summary>
public sealed class QuestionBankSlideDialog : BaseDialogForm
{
    private readonly IQuestionBankSlide slide;
    private readonly QuestionBankSlideDialogReturnArgs returnArgs = new QuestionBankSlideDialogReturnArgs();
    private readonly MetroComboBox comboBoxQuestionBank = new MetroComboBox();
    private readonly MetroComboBox comboBoxInclude = new MetroComboBox();
    private readonly MetroCheckBox checkBoxRandom = new MetroCheckBox();
    private readonly MetroLinkLabel linkLabelEdit = new MetroLinkLabel();
    private readonly GridList gridList = new GridList();

    private QuestionBankSlideDialog(IQuestionBankSlide slide)
    {
        this.slide = slide;
        Text = Resources.DrawFromQuestionBank;
        ClientSize = new Size(560, 460);

        var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(8, 6, 8, 0) };
        comboBoxQuestionBank.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxQuestionBank.Width = 220;
        comboBoxInclude.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxInclude.Width = 70;
        checkBoxRandom.Text = Resources.RandomizeQuestions;
        checkBoxRandom.AutoSize = true;
        linkLabelEdit.Text = Resources.EditQuestionBank;
        linkLabelEdit.AutoSize = true;
        top.Controls.AddRange(new Control[] { comboBoxQuestionBank, checkBoxRandom, comboBoxInclude, linkLabelEdit });

        gridList.Dock = DockStyle.Fill;
        gridList.RowHeight = 51;
        gridList.AllowDragDrop = true;
        gridList.AllowMultiSelect = true;
        gridList.ShowItemLinks = true;
        gridList.NumberingStyle = GridListNumberingStyle.Numeric;
        gridList.Columns = new[]
        {
            new GridListColumn(Resources.GridListColumnQuestion, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Auto)
            {
                CustomImageSize = new Size(65, 40),
                DrawImageBorder = true
            },
            new GridListColumn(Resources.GridListColumnIncludeInShuffle, QuestionBankSlideQuestionTranslator.dataIDIncludeInShuffle, GridListItemDisplayType.Combo, 130, GridListColumnWidthType.Fixed)
        };

        var main = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        main.Controls.Add(gridList);
        Controls.Add(main);
        Controls.Add(top);
        main.BringToFront();

        foreach (IQuestionBankScene bank in slide.Story.QuizManager.QuestionBanks)
        {
            comboBoxQuestionBank.Items.Add(bank);
            if (bank.Guid == slide.QuestionBankID)
            {
                comboBoxQuestionBank.SelectedItem = bank;
            }
        }

        if (comboBoxQuestionBank.SelectedItem == null && comboBoxQuestionBank.Items.Count > 0)
        {
            comboBoxQuestionBank.SelectedIndex = 0;
        }

        PopulateIncludeCombo(slide.IncludeCount);
        checkBoxRandom.Checked = slide.Randomize;
        LoadGridList();
        UpdateEnabled();

        comboBoxQuestionBank.SelectedIndexChanged += (_, _) =>
        {
            PopulateIncludeCombo(-1);
            LoadGridList();
        };
        checkBoxRandom.CheckedChanged += (_, _) =>
        {
            if (gridList.Group != null)
            {
                gridList.Group.Randomize = checkBoxRandom.Checked;
            }

            UpdateEnabled();
            gridList.Refresh();
        };
        gridList.ItemsMoved += GridList_ItemsMoved;
        gridList.DoubleClick += (_, _) =>
        {
            // A question double-clicked is opened for editing once the dialog has closed.
            if (gridList.SelectedItem is QuestionBankSlideQuestionTranslator question)
            {
                returnArgs.EditQuestionSlide = question.Slide;
                DialogResult = DialogResult.OK;
            }
        };
        linkLabelEdit.Click += (_, _) =>
        {
            if (comboBoxQuestionBank.SelectedItem is IQuestionBankScene bank)
            {
                returnArgs.EditBankScene = bank;
                DialogResult = DialogResult.OK;
            }
        };
    }

    /// <summary>The dialog that is shown now; null while none is.</summary>
    public static QuestionBankSlideDialog Instance { get; private set; }

    public GridList GridList => gridList;

    /// <summary>
    /// Shows the dialog for the slide. On OK the slide takes the settings, as one undo step, and
    /// true is returned; the arguments tell whether the bank or a question is to be edited next.
    /// </summary>
    public static bool ShowForEdit(IQuestionBankSlide slide, out QuestionBankSlideDialogReturnArgs args)
    {
        args = null;
        if (slide == null)
        {
            return false;
        }

        using var dialog = new QuestionBankSlideDialog(slide);
        Instance = dialog;
        try
        {
            if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
            {
                return false;
            }

            dialog.Commit();
            args = dialog.returnArgs;
            return true;
        }
        finally
        {
            Instance = null;
        }
    }

    private void PopulateIncludeCombo(int includeCount)
    {
        comboBoxInclude.Items.Clear();
        // -1 draws every question.
        comboBoxInclude.Items.Add(new IncludeItem(-1));
        if (comboBoxQuestionBank.SelectedItem is IQuestionBankScene bank)
        {
            for (int i = 0; i < bank.Slides.Count; i++)
            {
                comboBoxInclude.Items.Add(new IncludeItem(i + 1));
            }
        }

        comboBoxInclude.SelectedIndex = 0;
        foreach (IncludeItem item in comboBoxInclude.Items)
        {
            if (item.Include == includeCount)
            {
                comboBoxInclude.SelectedItem = item;
            }
        }
    }

    private void LoadGridList()
    {
        if (comboBoxQuestionBank.SelectedItem is IQuestionBankScene bank)
        {
            // The slide's own bank shows the slide's saved question settings; another bank starts
            // from its own questions.
            gridList.Group = bank.Guid == slide.QuestionBankID
                ? new QuestionBankSlideTranslator(slide)
                : new QuestionBankSlideTranslator(bank);
        }
    }

    private void UpdateEnabled()
    {
        // Draw count applies only when questions are drawn at random.
        comboBoxInclude.Enabled = checkBoxRandom.Checked;
        linkLabelEdit.Enabled = comboBoxQuestionBank.SelectedItem != null;
    }

    private void GridList_ItemsMoved(object sender, GridList.ItemsMovedEventArgs e)
    {
        // The translator takes the moved order, so that Commit saves the order the grid shows.
        if (gridList.Group is QuestionBankSlideTranslator translator)
        {
            translator.Items.Clear();
            foreach (GridList.ItemMovedInfo item in e.ItemsMoved)
            {
                translator.Items.Add(item.Item);
            }
        }
    }

    private void Commit()
    {
        if (gridList.Group is not QuestionBankSlideTranslator translator || comboBoxQuestionBank.SelectedItem is not IQuestionBankScene bank)
        {
            return;
        }

        using (slide.UndoManager.BeginUndoGrouping(Resources.EditQuestionBank))
        {
            slide.Randomize = checkBoxRandom.Checked;
            slide.IncludeCount = (comboBoxInclude.SelectedItem as IncludeItem)?.Include ?? -1;
            slide.QuestionBankID = bank.Guid;

            // The questions are rebuilt from the grid: grid order becomes question order, and
            // link, exclude and shuffle flags are copied per item.
            IQuestionBankSlideQuestions questions = slide.GetQuestions();
            questions.Clear();
            foreach (QuestionBankSlideQuestionTranslator item in translator.Items)
            {
                questions.Add(new QuestionBankSlideQuestion(item.Slide)
                {
                    Link = item.Link,
                    ExcludeFromDraw = item.ExcludeFromDraw,
                    IncludeInShuffle = item.IncludeInShuffle
                });
            }

            slide.MakeDirty();
        }
    }

    private sealed class IncludeItem(int include)
    {
        public int Include => include;

        public override string ToString() => include == -1 ? Resources.All : include.ToString();
    }
}
