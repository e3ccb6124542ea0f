/*
 * Lists the question banks of the current project in an inline-editable list box and runs new,
 * edit, delete and duplicate actions on the selected bank. LoadList rebuilds the items from
 * Story.QuizManager.QuestionBanks and keeps the previous selection when it can; each action that
 * changes the collection calls it afterwards, and Update does the same. Inline renames pass
 * through ItemTextChanged, which can reject the text. UpdateEnabledUI ties the edit, delete and
 * duplicate buttons to whether an item is selected, and runs after reloads, selection changes and
 * Enabled changes.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Controls;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Forms;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Undo;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Forms.SidePanels
{
    using Resources = ElbeLia.Properties.Resources;

    public sealed class QBSidePanelQBControl : BaseUserControl
    {
        public QBSidePanelQBControl()
        {
            InitializeComponent();
            // The list is filled before any handler of this class is attached, so the first
            // selection raises none of them; LoadList calls UpdateEnabledUI itself.
            this.LoadList();

            this.listBoxQuestionBanks.SelectedIndexChanged += listBoxQuestionBanks_SelectedIndexChanged;
            this.listBoxQuestionBanks.ItemTextChanged += new ListBoxExEventHandler(this.listBoxQuestionBanks_ItemTextChanged);
            this.listBoxQuestionBanks.DoubleClick += listBoxQuestionBanks_DoubleClick;

            this.buttonNew.Image = StockResources.GetSharedImage(StockImages.Add_16x16);
            this.buttonEdit.Image = StockResources.GetSharedImage(StockImages.Edit_16x16);
            this.buttonDelete.Image = StockResources.GetSharedImage(StockImages.DeleteSmall);
            this.buttonDuplicate.Image = StockResources.GetSharedImage(StockImages.Copy_blue_16x16);

            this.buttonNew.Tooltip = Resources.NewQuestionBankToolTip;
            this.buttonEdit.Tooltip = Resources.EditSelectedQuestionBank;
            this.buttonDelete.Tooltip = Resources.DeleteSelectedQuestionBank;
            this.buttonDuplicate.Tooltip = Resources.DuplicateSelectedQuestionBank;

            this.buttonNew.Click += buttonNew_Click;
            this.buttonEdit.Click += this.buttonEdit_Click;
            this.buttonDelete.Click += buttonDelete_Click;
            this.buttonDuplicate.Click += buttonDuplicate_Click;
        }

        /// <summary>
        /// The command is not read; any command leads to a full reload.
        /// </summary>
        public void Update(ICommand command)
        {
            LoadList();
        }

        /// <summary>
        /// Shared by the edit button and double-click; with no selection it does nothing.
        /// </summary>
        private void OpenSelectedBank()
        {
            var item = this.listBoxQuestionBanks.SelectedItem as QuestionBanksListItem;
            if (item != null)
            {
                ProgramState.MainForm.ShowQuestionBanksPage(item.Scene);
            }
        }

        void buttonEdit_Click(object sender, EventArgs e)
        {
            OpenSelectedBank();
        }

        private void listBoxQuestionBanks_DoubleClick(object sender, EventArgs e)
        {
            OpenSelectedBank();
        }

        private void buttonDuplicate_Click(object sender, EventArgs e)
        {
            var item = this.listBoxQuestionBanks.SelectedItem as QuestionBanksListItem;

            if (item != null && item.Scene is IScene scene)
            {
                IQuestionBankScene newScene = exSceneFactory.CreateQuestionBankScene(null);

                // The name starts from CopyOfX. If any question bank already has that
                // name, ignoring case, CopyXofX is tried with i = 1, 2, … until no entry matches.
                string newname = String.Format(Resources.CopyOfX, scene.Name);
                int i = 1;
                while (NameExists(newname))
                {
                    newname = String.Format(Resources.CopyXofX, i++, scene.Name);
                }
                newScene.Name = newname;
                // The new bank joins the collection before its slides are pasted in.
                this.Story.QuizManager.QuestionBanks.Add(newScene);

                // For each source slide, CurrentScene and CurrentSlide point at the source while
                // Copy runs, then CurrentScene switches to the new bank for Paste with no
                // formatting. After the loop CurrentScene remains the new bank.
                foreach (var slide in scene.Slides)
                {
                    Zaldaren.Design.ProjectProvider.CurrentScene = slide.Scene;
                    Zaldaren.Design.ProjectProvider.CurrentSlide = slide;
                    slide.Scene.Slides.Copy();

                    Zaldaren.Design.ProjectProvider.CurrentScene = newScene;

                    Zaldaren.Design.ProjectProvider.CurrentScene.Slides.Paste(Zaldaren.Model.PasteFormatting.None);
                }

                // The reload must come first, because SelectScene searches only the list's current
                // items.
                LoadList();
                SelectScene(newScene);
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            // Starts inline editing; the entered text arrives in
            // listBoxQuestionBanks_ItemTextChanged.
            this.listBoxQuestionBanks.EditItem(this.listBoxQuestionBanks.SelectedItem);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            QuestionBanksListItem item = this.listBoxQuestionBanks.SelectedItem as QuestionBanksListItem;

            // CurrentScene is cleared before the bank goes away if it points at that bank.
            if (ProjectProvider.CurrentScene == item.Scene)
            {
                ProjectProvider.CurrentScene = null;
            }

            var scene = item.Scene;

            // find all open pages and close them
            exMainForm mainForm = MainFormBase.Current as exMainForm;
            // Every slide of the bank with an open page has its tab closed, and the bank's own
            // page is hidden before the bank leaves the collection.
            foreach (ISlide slide in scene.Slides)
            {
                var page = mainForm.GetSlidePage(slide as ISlidePage);
                if (page != null)
                {
                    mainForm.TabControl.ClosePage(page);
                }
            }
            mainForm.HideQuestionBanksPage(scene as IQuestionBankScene);

            this.Story.QuizManager.QuestionBanks.Remove(scene);

            // The deleted bank is still the selected item here, so LoadList looks for it, finds no
            // match and leaves nothing selected; UpdateEnabledUI then disables edit, delete and
            // duplicate.
            this.LoadList();
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            IQuestionBankScene newScene = null;

            string questionBank = Resources.NewQuestionBank;
            // The group, labelled with the NewQuestionBank text, receives the collection before
            // the new scene is created and added; the group ends when the using block disposes it.
            using (var group = this.Story.QuizManager.UndoManager.BeginUndoGrouping(questionBank))
            {
                group.Add(this.Story.QuizManager.QuestionBanks);

                newScene = exSceneFactory.CreateQuestionBankScene(null);

                this.Story.QuizManager.QuestionBanks.Add(newScene);
            }

            this.LoadList();

            // The returned item goes straight into inline editing, so the new bank is named
            // through ItemTextChanged.
            var item = this.SelectScene(newScene);

            // start editing
            this.listBoxQuestionBanks.EditItem(item);
        }

        /// <summary>
        /// Setting e.Cancel rejects the typed text. Empty text is refused with one message, a name
        /// for which item.Scene.NameExists returns true is refused with another, and any other text
        /// becomes the scene's name.
        /// </summary>
        private void listBoxQuestionBanks_ItemTextChanged(object sender, ListBoxExEventArgs e)
        {
            QuestionBanksListItem item = e.Item as QuestionBanksListItem;

            if (e.Text == string.Empty)
            {
                MessageBoxEx.ShowError(Resources.NameQB);
                e.Cancel = true;
            }
            else if (item.Scene.NameExists(e.Text))
            {
                MessageBoxEx.ShowError(string.Format(Resources.QBxExists, e.Text));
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

        private void listBoxQuestionBanks_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateEnabledUI();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            this.UpdateEnabledUI();
        }

        /// <summary>
        /// Both sides are lowercased before comparing, so "Bank" and "BANK" count as the same name;
        /// each entry is cast to IQuestionBankScene.
        /// </summary>
        private bool NameExists(string name)
        {
            foreach (var scene in this.Story.QuizManager.QuestionBanks)
            {
                var qScene = (IQuestionBankScene)scene;
                if (qScene.Name.ToLower() == name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches by reference. When no item holds the scene it returns null and leaves the
        /// selection unchanged.
        /// </summary>
        private QuestionBanksListItem SelectScene(IQuestionBankScene scene)
        {
            foreach (QuestionBanksListItem item in this.listBoxQuestionBanks.Items)
            {
                if (item.Scene == scene)
                {
                    this.listBoxQuestionBanks.SelectedItem = item;
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Read from StoryFile.CurrentProject on every access and never cached.
        /// </summary>
        private Story Story
        {
            get { return StoryFile.CurrentProject; }
        }

        /// <summary>
        /// During an inline edit the items are left alone so the edited item is not cleared away;
        /// the button states are still refreshed.
        /// </summary>
        private void LoadList()
        {
            if (!this.listBoxQuestionBanks.InlineEditing)
            {
                IQuestionBankScene selected = null;

                QuestionBanksListItem item = this.listBoxQuestionBanks.SelectedItem as QuestionBanksListItem;
                if (item != null)
                {
                    selected = item.Scene;
                }

                // ResumeLayout sits in finally, so layout resumes even if reading the banks
                // throws.
                this.listBoxQuestionBanks.SuspendLayout();
                try
                {
                    this.listBoxQuestionBanks.Items.Clear();

                    // With no current project the list stays empty.
                    if (this.Story != null)
                    {
                        foreach (IQuestionBankScene scene in this.Story.QuizManager.QuestionBanks)
                        {
                            this.listBoxQuestionBanks.Items.Add(new QuestionBanksListItem(scene));
                        }
                    }
                }
                finally
                {
                    this.listBoxQuestionBanks.ResumeLayout();
                }

                // Example: with nothing selected before and three banks loaded, index 0 is
                // selected. A previously selected bank that is still present is selected again;
                // one that is gone leaves no selection.
                if (selected == null)
                {
                    if (this.listBoxQuestionBanks.Items.Count > 0)
                    {
                        this.listBoxQuestionBanks.SelectedIndex = 0;
                    }
                }
                else
                {
                    this.SelectScene(selected);
                }
            }

            this.UpdateEnabledUI();
        }

        /// <summary>
        /// Duplicate and edit copy the delete button's state, so all three follow the selection
        /// together.
        /// </summary>
        private void UpdateEnabledUI()
        {
            this.buttonDelete.Enabled = this.listBoxQuestionBanks.SelectedItem != null;
            this.buttonDuplicate.Enabled = this.buttonDelete.Enabled;
            this.buttonEdit.Enabled = this.buttonDelete.Enabled;
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components;
        private QuestionBanksListBox listBoxQuestionBanks;
        private PanelEx panelMain;
        private PanelEx panelBottom;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonNew;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonDelete;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonDuplicate;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonEdit;

        /// <summary>
        /// The list fills the main panel inside an 8-pixel padding. New, edit, delete and duplicate
        /// sit as 22x22 buttons at x 8, 34, 61 and 88 in the 27-pixel bottom strip. Their images,
        /// tooltips and click handlers are set in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            panelMain = new PanelEx();
            listBoxQuestionBanks = new QuestionBanksListBox();
            panelBottom = new PanelEx();
            this.buttonEdit = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonDuplicate = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonDelete = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonNew = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.listBoxQuestionBanks);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.panelMain.Size = new System.Drawing.Size(375, 152);
            this.panelMain.TabIndex = 4;
            // 
            // listBoxQuestionBanks            
            // 
            this.listBoxQuestionBanks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxQuestionBanks.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxQuestionBanks.FormattingEnabled = true;
            this.listBoxQuestionBanks.InlineEditable = true;
            this.listBoxQuestionBanks.IntegralHeight = false;
            this.listBoxQuestionBanks.ItemHeight = 20;
            this.listBoxQuestionBanks.Location = new System.Drawing.Point(8, 8);
            this.listBoxQuestionBanks.Name = "listBoxQuestionBanks";
            this.listBoxQuestionBanks.Size = new System.Drawing.Size(359, 144);
            this.listBoxQuestionBanks.TabIndex = 3;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonEdit);
            this.panelBottom.Controls.Add(this.buttonDuplicate);
            this.panelBottom.Controls.Add(this.buttonDelete);
            this.panelBottom.Controls.Add(this.buttonNew);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 152);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(375, 27);
            this.panelBottom.TabIndex = 5;
            // 
            // buttonEdit
            // 
            this.buttonEdit.BackColor = System.Drawing.Color.White;
            this.buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonEdit.Location = new System.Drawing.Point(34, 2);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(22, 22);
            this.buttonEdit.TabIndex = 9;
            this.buttonEdit.UseVisualStyleBackColor = true;
            // 
            // buttonDuplicate
            // 
            this.buttonDuplicate.BackColor = System.Drawing.Color.White;
            this.buttonDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonDuplicate.Location = new System.Drawing.Point(88, 2);
            this.buttonDuplicate.Name = "buttonDuplicate";
            this.buttonDuplicate.Size = new System.Drawing.Size(22, 22);
            this.buttonDuplicate.TabIndex = 8;
            this.buttonDuplicate.UseVisualStyleBackColor = true;
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.Color.White;
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonDelete.Location = new System.Drawing.Point(61, 2);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(22, 22);
            this.buttonDelete.TabIndex = 6;
            this.buttonDelete.UseVisualStyleBackColor = true;
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.Color.White;
            this.buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonNew.Location = new System.Drawing.Point(8, 2);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(22, 22);
            this.buttonNew.TabIndex = 5;
            this.buttonNew.UseVisualStyleBackColor = true;
            // 
            // QBSidePanelQBControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.Name = "QBSidePanelQBControl";
            this.Size = new System.Drawing.Size(375, 179);
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
