using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

[ToolboxItem(false)]
public sealed class SpellingContextPopup : RibbonMenuContextPopup
{
    private PasteGallery pasteGallery;
    private readonly ITextEditor textEditor;

    private void InitializeComponent()
    {
        ItemSpacing = 0;
    }

    private SpellChecker SpellChecker
    {
        get { return ZaldarenApplication.SpellChecker; }
    }

    /// <summary>
    /// Shows the spell checking Pop-up.
    /// </summary>
    /// <param name="wordRange">The word range.</param>
    /// <param name="spellCheckResult">The spell check result.</param>
    /// <param name="position">The position.</param>
    public void ShowStandalone(ITextRange wordRange, SpellCheckResult spellCheckResult, Point position)
    {
        string word = wordRange.Text;

        Menu.Items.Clear();

        if (spellCheckResult == SpellCheckResult.RepeatedWord)
        {
            Menu.Items.Add(new SpellingCorrectMenuItem(Properties.Resources.DeleteRepeatedWord, "RepeatedWord",
                wordRange, true));
            AddItem(Properties.Resources.AndIgnore, "RepeatedWord", (s, e) =>
            {
                if (ProjectProvider.Current is not null) ProjectProvider.Current.IgnoreRepeatedWord(word);
                textEditor.Control.SpellCheck();
            });
        }
        else
        {
            IEnumerable<string> spellings = ((ISpellChecker)SpellChecker).GetSuggestions(word, 5);
            if (spellings.Count() == 0)
                AddItem(Properties.Resources.NoSpellingSuggestions, "NoSuggestions", null).Enabled = false;
            else
                foreach (string suggestion in spellings)
                    Menu.Items.Add(new SpellingCorrectMenuItem(suggestion, "Suggestion", wordRange));

            AddItem(Properties.Resources.AndIgnoreAll, "Dictionary", (s, e) =>
            {
                if (ProjectProvider.Current is not null) ProjectProvider.Current.IgnoreWord(word);
                textEditor.Control.SpellCheck();
            });
            AddItem(Properties.Resources.AndAddToDictionary, "Dictionary", (s, e) =>
            {
                SpellChecker.AddWord(word);
                textEditor.Control.SpellCheck();
            });
        }

        if (Features.AiAssistantSubscription.IsAvailable())
            AddItem("InsertAiTtsContextMenu", "AiTts");

        AddItem(Properties.Resources.AndSpellingDotDotDot, "Spelling", (s, e) => SpellChecker.ShowOptions()).Image =
            StockResources.GetSharedImage(StockImages._772_Text_Spell_16xLG);

        AddItem("Cut", "Clipboard");
        AddItem("Copy", "Clipboard");

        AddClipboardItems();

        ShowStandalone(textEditor.Control.Control, position);
    }

    private sealed class SpellingCorrectMenuItem : RibbonMenuItem
    {
        private readonly bool clearWord;
        private readonly ITextRange wordRange;

        public SpellingCorrectMenuItem(string text, string groupName, ITextRange wordRange, bool clearWord = false)
            : base(text)
        {
            GroupName = groupName;
            this.wordRange = wordRange;
            this.clearWord = clearWord;
        }

        protected override bool OnActivate(ActivateEventArgs e)
        {
            wordRange.Text = clearWord ? string.Empty : Text;
            return base.OnActivate(e);
        }
    }

    private void AddClipboardItems()
    {
        if (pasteGallery is null)
        {
            pasteGallery = new PasteGallery();
            pasteGallery.DrawSeparator = false;
        }
        else
        {
            Items.Remove(pasteGallery);
        }

        Items.Add(pasteGallery);

        pasteGallery.RefreshItems();
    }

    public SpellingContextPopup(ITextEditor textEditor)
    {
        this.textEditor = textEditor;
        InitializeComponent();
    }
}
