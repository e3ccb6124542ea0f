/*
 * Dialog for viewing and editing the words of one lexicon file. Additions and deletions are kept
 * in two pending lists and applied to the lexicon only when OK succeeds, and ShowWords returns
 * true only in that case.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Zaldaren.Collections;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Spelling
{
  public sealed class Words : BaseDialogForm
  {
    SpellChecker spellchecker;
    readonly string lexicon = string.Empty;
    /// <summary>
    /// Adding a word also removes it from the deletion list and deleting removes it from the
    /// addition list, so the last action on a word decides which list holds it.
    /// </summary>
    readonly StringList addlist = new StringList();
    readonly StringList deletelist = new StringList();

    public Words(SpellChecker spellChecker, string lexicon)
    {
      InitializeComponent();
      this.spellchecker = spellChecker;
      this.lexicon = lexicon;
    }

    public static bool ShowWords(SpellChecker spellChecker, string lexicon)
    {
      using (Words words = new Words(spellChecker, lexicon))
      {
        var dr = words.ShowDialog(Form.ActiveForm);
        return dr == DialogResult.OK;
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.Icon = ZaldarenApplication.Icon;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if(components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(Words));
      this.labelWord = new MetroLabel();
      this.textBoxWord = new MetroTextBox();
      this.labelDictionary = new MetroLabel();
      this.listBoxDictionary = new MetroListBox();
      this.buttonAdd = new MetroButton();
      this.buttonDelete = new MetroButton();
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
      this.okButton.DialogResult = DialogResult.None;
      this.okButton.Click += okButton_Click;
      // 
      // learnMoreLabel
      // 
      resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
      // 
      // labelWord
      // 
      resources.ApplyResources(this.labelWord, "labelWord");
      this.labelWord.Name = "labelWord";
      // 
      // textBoxWord
      // 
      resources.ApplyResources(this.textBoxWord, "textBoxWord");
      this.textBoxWord.Name = "textBoxWord";
      this.textBoxWord.TextChanged += textBoxWord_TextChanged;
      // 
      // labelDictionary
      // 
      resources.ApplyResources(this.labelDictionary, "labelDictionary");
      this.labelDictionary.Name = "labelDictionary";
      // 
      // listBoxDictionary
      // 
      resources.ApplyResources(this.listBoxDictionary, "listBoxDictionary");
      this.listBoxDictionary.Name = "listBoxDictionary";
      this.listBoxDictionary.Sorted = true;
      this.listBoxDictionary.SelectedIndexChanged += listBoxDictionary_SelectedIndexChanged;
      // 
      // buttonAdd
      // 
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Click += buttonAdd_Click;
      // 
      // buttonDelete
      // 
      resources.ApplyResources(this.buttonDelete, "buttonDelete");
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.Click += buttonDelete_Click;
      // 
      // Words
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.buttonDelete);
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.listBoxDictionary);
      this.Controls.Add(this.labelDictionary);
      this.Controls.Add(this.textBoxWord);
      this.Controls.Add(this.labelWord);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Name = "Words";
      this.Load += Words_Load;
      this.Controls.SetChildIndex(this.labelWord, 0);
      this.Controls.SetChildIndex(this.textBoxWord, 0);
      this.Controls.SetChildIndex(this.bottomPanel, 0);
      this.Controls.SetChildIndex(this.labelDictionary, 0);
      this.Controls.SetChildIndex(this.listBoxDictionary, 0);
      this.Controls.SetChildIndex(this.buttonAdd, 0);
      this.Controls.SetChildIndex(this.buttonDelete, 0);
      this.bottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.EditorSpellingAutoCorrect;

    MetroLabel labelWord;
    MetroTextBox textBoxWord;
    MetroLabel labelDictionary;
    MetroListBox listBoxDictionary;
    MetroButton buttonAdd;
    MetroButton buttonDelete;
    System.ComponentModel.IContainer components;

    void Words_Load(object sender, EventArgs e)
    {
      this.Text = Path.GetFileName(lexicon);
      listBoxDictionary.Items.AddRange(SpellChecker.GetWords(lexicon));
      CheckButtons();
    }

    void textBoxWord_TextChanged(object sender, EventArgs e)
    {
      CheckButtons();
    }

    void CheckButtons()
    {
      String word = textBoxWord.Text.Trim();
      // Only while the user types is the first item starting with the typed text selected; Delete
      // is enabled when the trimmed word exactly matches an item, Add when it is nonempty and
      // absent.
      if (textBoxWord.Focused)
      {
        int index = listBoxDictionary.FindString(word);
        if (index > -1)
          listBoxDictionary.SelectedIndex = index;
      }

      buttonDelete.Enabled = (word.Length > 0) && (listBoxDictionary.Items.IndexOf(word) > (-1));
      buttonAdd.Enabled = (word.Length > 0) && !buttonDelete.Enabled;
    }

    void buttonAdd_Click(object sender, EventArgs e)
    {
      String word = textBoxWord.Text.Trim();
      addlist.Add(word);
      deletelist.Remove(word);
      // The list box is sorted, so Add returns the word's sorted position, which becomes the
      // selection.
      listBoxDictionary.SelectedIndex = listBoxDictionary.Items.Add(word);
      CheckButtons();
    }

    void buttonDelete_Click(object sender, EventArgs e)
    {
      if (listBoxDictionary.SelectedItem == null)
        return;
      String word = listBoxDictionary.SelectedItem.ToString();
      deletelist.Add(word);
      addlist.Remove(word);
      int nIndex = listBoxDictionary.SelectedIndex;
      listBoxDictionary.Items.RemoveAt(nIndex);
      // The selection stays at the same index or moves to the new last item; an emptied list gets
      // -1, which clears the selection.
      if (nIndex >= listBoxDictionary.Items.Count)
        nIndex = listBoxDictionary.Items.Count - 1;
      listBoxDictionary.SelectedIndex = nIndex;
    }

    void listBoxDictionary_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Copying only when the list box has focus keeps selections made by CheckButtons while
      // typing from overwriting the text box.
      if (listBoxDictionary.Focused && listBoxDictionary.SelectedItem != null)
        textBoxWord.Text = listBoxDictionary.SelectedItem.ToString();
    }

    void okButton_Click(object sender, EventArgs e)
    {
      short lexiconId = SpellChecker.OpenLexicon(lexicon);
      // A negative id means the lexicon could not be opened, and the dialog stays open because
      // okButton's DialogResult is None.
      if (lexiconId >= 0)
      {
        SpellChecker.AddWords(lexiconId, addlist.ToArray());
        SpellChecker.DeleteWords(lexiconId, deletelist.ToArray());
        this.DialogResult = DialogResult.OK;
      }
    }
  }
}
