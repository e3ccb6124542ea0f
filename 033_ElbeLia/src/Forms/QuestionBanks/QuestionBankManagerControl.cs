/*
 * Lists the current project's question banks and lets the user create, rename, duplicate, delete
 * or open them. LoadList rebuilds the list box from the project's QuestionBanks collection and
 * then refreshes which buttons are enabled. Every change made here ends by reloading the list and,
 * where a scene is known, reselecting it by reference. Opening a bank, by button, double-click or
 * Enter, shows its page in the main form and then raises CloseRequested so a hosting dialog can
 * close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Resources;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Design.Controls;
using Zaldaren.Design;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace ElbeLia.Forms.QuestionBanks;

public sealed class QuestionBankManagerControl : BaseUserControl
{
    private System.ComponentModel.IContainer components;
    private MetroListBox listBoxQuestionBanks;
    private PanelEx panelMain;
    private PanelEx panelBottom;
    private MetroToolButton buttonNew;
    private MetroToolButton buttonDelete;
    private MetroToolButton buttonDuplicate;
    private MetroToolButton buttonEdit;
    private MetroToolButton buttonRename;

    public QuestionBankManagerControl()
    {
        InitializeComponent();

        // The list is filled before the SelectedIndexChanged handler is attached; LoadList
        // refreshes the buttons itself.
        LoadList();

        listBoxQuestionBanks.SelectedIndexChanged += new EventHandler(listBoxQuestionBanks_SelectedIndexChanged);
        listBoxQuestionBanks.ItemTextChanged += new EventHandler<MetroListBoxEventArgs>(listBoxQuestionBanks_ItemTextChanged);
        listBoxQuestionBanks.DoubleClick += new EventHandler(listBoxQuestionBanks_DoubleClick);

        buttonNew.Image = StockResources.GetSharedImage(StockImages.Add24);
        buttonEdit.Image = StockResources.GetSharedImage(StockImages.PropertiesEdit24);
        buttonDelete.Image = StockResources.GetSharedImage(StockImages.Remove24);
        buttonRename.Image = StockResources.GetSharedImage(StockImages.Rename24);
        buttonDuplicate.Image = StockResources.GetSharedImage(StockImages.Duplicate24);

        buttonNew.Tooltip = Properties.Resources.NewQuestionBankToolTip;
        buttonEdit.Tooltip = Properties.Resources.EditSelectedQuestionBank;
        buttonDelete.Tooltip = Properties.Resources.DeleteSelectedQuestionBank;
        buttonRename.Tooltip = Properties.Resources.RenameSelectedQuestionBank;
        buttonDuplicate.Tooltip = Properties.Resources.DuplicateSelectedQuestionBank;

        buttonNew.Click += new EventHandler(buttonNew_Click);
        buttonEdit.Click += new EventHandler(buttonEdit_Click);
        buttonDelete.Click += new EventHandler(buttonDelete_Click);
        buttonRename.Click += new EventHandler(buttonRename_Click);
        buttonDuplicate.Click += new EventHandler(buttonDuplicate_Click);
    }

    /// <summary>
    /// Raised after a bank has been opened, so the host can close.
    /// </summary>
    public event EventHandler CloseRequested;

    /// <summary>
    /// The command is not inspected; any update simply rebuilds the list.
    /// </summary>
    public void Update(ICommand command)
    {
        LoadList();
    }

    /// <summary>
    /// Does nothing when no item is selected.
    /// </summary>
    private void OpenSelectedBank()
    {
        if (listBoxQuestionBanks.SelectedItem is QuestionBanksListItem item)
        {
            ProgramState.MainForm.ShowQuestionBanksPage(item.Scene);

            CloseRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    private void buttonEdit_Click(object? sender, EventArgs e)
    {
        OpenSelectedBank();
    }

    private void listBoxQuestionBanks_DoubleClick(object? sender, EventArgs e)
    {
        OpenSelectedBank();
    }

    private void buttonDuplicate_Click(object? sender, EventArgs e)
    {
        if (listBoxQuestionBanks.SelectedItem is QuestionBanksListItem item)
        {
            var scene = item.Scene;
            if (scene != null)
            {
                var dupe = exSceneFactory.CreateQuestionBankScene(null);

                // The first try uses the CopyOfX format. While any question bank's name matches
                // ignoring case, CopyXofX is tried with 1, 2, 3 and so on.
                var newname = string.Format(Properties.Resources.CopyOfX, scene.Name);
                // i is used and then incremented, so the numbered attempts run 1, 2, 3 until
                // NameExists finds no match.
                var i = 1;
                while (NameExists(newname))
                {
                    newname = string.Format(Properties.Resources.CopyXofX, i++, scene.Name);
                }

                dupe.Name = newname;
                // The duplicate is added before its slides are copied, so it is already in the
                // project when the paste targets it.
                Story.QuizManager.QuestionBanks.Add(dupe);

                // copy all slides
                foreach (var slide in scene.Slides)
                {
                    // Copy acts on the current scene and slide, so both are pointed at the source
                    // slide first; then the current scene is switched to the duplicate so the
                    // paste lands there. After the loop the duplicate stays the current scene.
                    ProjectProvider.CurrentScene = slide.Scene;
                    ProjectProvider.CurrentSlide = slide;
                    (((ISlideBase)slide).Slides as ISlides).Copy();
                    ProjectProvider.CurrentScene = dupe;
                    ProjectProvider.CurrentScene.Slides.Paste(PasteFormatting.UseDestinationTheme);
                }

                LoadList();

                SelectScene(dupe);
            }
        }

    }

    private void buttonRename_Click(object? sender, EventArgs e)
    {
        listBoxQuestionBanks.EditItem(listBoxQuestionBanks.SelectedItem);
    }

    private void buttonDelete_Click(object? sender, EventArgs e)
    {
        // Nothing is touched unless the user answers Yes.
        if (MessageBoxEx.ShowWarning(Properties.Resources.DeleteQBConfirm, MessageBoxButtons.YesNo) != DialogResult.Yes)
            return;

        var item = listBoxQuestionBanks.SelectedItem as QuestionBanksListItem;
        // The current scene is cleared before the bank is removed.
        if (ProjectProvider.CurrentScene == item?.Scene)
        {
            ProjectProvider.CurrentScene = null;
        }

        var scene = item.Scene;

        var mainForm = MainFormBase.Current as exMainForm;

        // we need to close all the slides
        foreach (var slide in scene.Slides)
        {
            // Slides with no open page give null and are skipped.
            var page = mainForm.GetSlidePage(slide as ISlidePage);
            if (page != null)
            {
                mainForm.TabControl.ClosePage(page);
            }
        }

        // hid it
        mainForm.HideQuestionBanksPage(scene);

        // we need to delete the item
        Story.QuizManager.QuestionBanks.Remove(scene);

        // LoadList remembers the deleted scene as the selection, finds no item for it after
        // rebuilding and leaves nothing selected, so the selection-dependent buttons end up
        // disabled.
        LoadList();

    }

    private void buttonNew_Click(object? sender, EventArgs e)
    {
        IQuestionBankScene? scene = null;
        // The collection is recorded in the undo group before the new scene is appended; the scene
        // keeps whatever name the factory gives it until the user renames it.
        using (var undo = ((ICollectionItem)Story.QuizManager).UndoManager.BeginUndoGrouping(Properties.Resources.NewQuestionBank, null))
        {
            undo.Add(Story.QuizManager.QuestionBanks);
            scene = exSceneFactory.CreateQuestionBankScene(null);

            Story.QuizManager.QuestionBanks.Add(scene);
        }

        // The list must be rebuilt first, because the item for the new scene exists only after
        // LoadList.
        LoadList();

        var selectedItem = SelectScene(scene);

        // go into rename mode
        listBoxQuestionBanks.EditItem(selectedItem);

    }


    private void listBoxQuestionBanks_ItemTextChanged(object? sender, MetroListBoxEventArgs e)
    {
        var item = e.Item as QuestionBanksListItem;
        // An empty name is rejected; setting Cancel refuses the edit.
        if (e.Text == string.Empty)
        {
            MessageBoxEx.ShowError(Properties.Resources.NameQB);
            e.Cancel = true;
        }
        else if (item!.Scene.NameExists(e.Text))
        {
            MessageBoxEx.ShowError(string.Format(Properties.Resources.QBxExists, e.Text));
            e.Cancel = true;
        }
        else
        {
            if (item != null)
            {
                item.Scene.Name = e.Text;
            }
        }
    }

    private void listBoxQuestionBanks_SelectedIndexChanged(object? sender, EventArgs e)
    {
        UpdateEnabledUI();
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);

        UpdateEnabledUI();
    }

    /// <summary>
    /// Enter opens the selected bank while the list box has focus, and the key is still passed on
    /// to the base handling.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Enter && listBoxQuestionBanks.ContainsFocus)
        {
            OpenSelectedBank();
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // listbox should always have focus
        ActiveControl = listBoxQuestionBanks;
        listBoxQuestionBanks.Focus();
    }

    /// <summary>
    /// Compares with ToLower, so the match ignores case under the current culture.
    /// </summary>
    private bool NameExists(string name)
    {
        foreach (var scene in Story.QuizManager.QuestionBanks)
        {
            if (((IQuestionBankScene)scene).Name.ToLower() == name.ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by reference to the scene, selects that item and returns it; returns null when no
    /// item holds the scene.
    /// </summary>
    private QuestionBanksListItem? SelectScene(IQuestionBankScene scene)
    {
        foreach (QuestionBanksListItem i in listBoxQuestionBanks.Items)
        {
            if (i.Scene == scene)
            {
                listBoxQuestionBanks.SelectedItem = i;
                return i;
            }
        }

        return null;
    }

    /// <summary>
    /// Null when no project is open; LoadList then leaves the list empty.
    /// </summary>
    private Story? Story => StoryFile.CurrentProject;

    /// <summary>
    /// While an item is being edited inline the list is not rebuilt, so a rename in progress is not
    /// lost; the buttons are still refreshed.
    /// </summary>
    private void LoadList()
    {
        // anything in edit mode should not load
        if (listBoxQuestionBanks.InlineEditing == false)
        {
            // The selection is kept by scene rather than by index, because the items are
            // recreated.
            IQuestionBankScene? selectedScene = null;

            if (listBoxQuestionBanks.SelectedItem is QuestionBanksListItem i)
            {
                selectedScene = i.Scene;
            }

            listBoxQuestionBanks.SuspendLayout();

            try
            {
                listBoxQuestionBanks.Items.Clear();

                if (Story != null)
                {
                    foreach (IQuestionBankScene scene in Story.QuizManager.QuestionBanks)
                    {
                        listBoxQuestionBanks.Items.Add(new QuestionBanksListItem(scene));
                    }
                }
            }
            finally
            {
                listBoxQuestionBanks.ResumeLayout();
            }


            // keep selection
            if (selectedScene == null)
            {
                // For example, opening the control with three banks and nothing selected selects
                // the first one; with no banks nothing is selected and the buttons are disabled.
                if (listBoxQuestionBanks.Items.Count > 0)
                {
                    listBoxQuestionBanks.SelectedIndex = 0;
                }
            }
            else
            {
                SelectScene(selectedScene);
            }


        }

        UpdateEnabledUI();

    }

    /// <summary>
    /// All four selection-dependent buttons follow one rule: enabled only when an item is selected.
    /// The New button is left enabled.
    /// </summary>
    private void UpdateEnabledUI()
    {
        buttonDelete.Enabled = listBoxQuestionBanks.SelectedItem != null;
        buttonDuplicate.Enabled = buttonDelete.Enabled;
        buttonRename.Enabled = buttonDelete.Enabled;
        buttonEdit.Enabled = buttonDelete.Enabled;


    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The five 30-pixel buttons sit 35 pixels apart from x = 16, with tab order New, Edit,
    /// Duplicate, Rename, Delete.
    /// </summary>
    private void InitializeComponent()
    {
        panelMain = new PanelEx();
        listBoxQuestionBanks = new MetroListBox();
        panelBottom = new PanelEx();
        buttonRename = new MetroToolButton();
        buttonEdit = new MetroToolButton();
        buttonDuplicate = new MetroToolButton();
        buttonDelete = new MetroToolButton();
        buttonNew = new MetroToolButton();
        panelMain.SuspendLayout();
        panelBottom.SuspendLayout();
        SuspendLayout();
        // 
        // panelMain
        // 
        panelMain.Controls.Add(listBoxQuestionBanks);
        panelMain.Dock = DockStyle.Fill;
        panelMain.Location = new System.Drawing.Point(0, 0);
        panelMain.Name = "panelMain";
        panelMain.Padding = new Padding(16, 16, 16, 0);
        panelMain.Size = new System.Drawing.Size(375, 137);
        panelMain.TabIndex = 1;
        // 
        // listBoxQuestionBanks
        // 
        listBoxQuestionBanks.Dock = DockStyle.Fill;
        listBoxQuestionBanks.FormattingEnabled = true;
        listBoxQuestionBanks.IntegralHeight = false;
        listBoxQuestionBanks.Location = new System.Drawing.Point(16, 16);
        listBoxQuestionBanks.Name = "listBoxQuestionBanks";
        listBoxQuestionBanks.ReadOnly = false;
        listBoxQuestionBanks.Size = new System.Drawing.Size(343, 121);
        listBoxQuestionBanks.TabIndex = 0;
        // 
        // panelBottom
        // 
        panelBottom.Controls.Add(buttonRename);
        panelBottom.Controls.Add(buttonEdit);
        panelBottom.Controls.Add(buttonDuplicate);
        panelBottom.Controls.Add(buttonDelete);
        panelBottom.Controls.Add(buttonNew);
        panelBottom.Dock = DockStyle.Bottom;
        panelBottom.Location = new System.Drawing.Point(0, 137);
        panelBottom.Name = "panelBottom";
        panelBottom.Size = new System.Drawing.Size(375, 52);
        panelBottom.TabIndex = 0;
        // 
        // buttonRename
        // 
        buttonRename.Location = new System.Drawing.Point(121, 11);
        buttonRename.Name = "buttonRename";
        buttonRename.Size = new System.Drawing.Size(30, 30);
        buttonRename.TabIndex = 3;
        // 
        // buttonEdit
        // 
        buttonEdit.Location = new System.Drawing.Point(51, 11);
        buttonEdit.Name = "buttonEdit";
        buttonEdit.Size = new System.Drawing.Size(30, 30);
        buttonEdit.TabIndex = 1;
        // 
        // buttonDuplicate
        // 
        buttonDuplicate.Location = new System.Drawing.Point(86, 11);
        buttonDuplicate.Name = "buttonDuplicate";
        buttonDuplicate.Size = new System.Drawing.Size(30, 30);
        buttonDuplicate.TabIndex = 2;
        // 
        // buttonDelete
        // 
        buttonDelete.Location = new System.Drawing.Point(156, 11);
        buttonDelete.Name = "buttonDelete";
        buttonDelete.Size = new System.Drawing.Size(30, 30);
        buttonDelete.TabIndex = 4;
        // 
        // buttonNew
        // 
        buttonNew.Location = new System.Drawing.Point(16, 11);
        buttonNew.Name = "buttonNew";
        buttonNew.Size = new System.Drawing.Size(30, 30);
        buttonNew.TabIndex = 0;
        // 
        // QuestionBankManagerControl
        // 
        AccessibleName = "BaseUserControl";
        AutoScaleMode = AutoScaleMode.None;
        Controls.Add(panelMain);
        Controls.Add(panelBottom);
        Name = "QuestionBankManagerControl";
        Size = new System.Drawing.Size(375, 189);
        panelMain.ResumeLayout(false);
        panelBottom.ResumeLayout(false);
        ResumeLayout(false);
    }
}
