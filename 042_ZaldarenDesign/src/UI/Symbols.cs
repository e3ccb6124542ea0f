/*
 * Dialog for picking one character from a font: by clicking the symbol panel, by choosing from a
 * recent-symbols panel, or by typing a decimal or hex code. The static Show fills in the font and
 * symbol from the caller or from Workspace, runs the dialog, and on OK writes the choice back to
 * the caller and into Workspace. The font, encoding and subset combos call UpdateControls and
 * PopulateSymbols, which rebuild the characters that panelSymbols shows. The fields newSymbol and
 * newFontName carry the pending choice between the event handlers and okButton_Click. The recent
 * list is read from the current user's registry in the constructor and written back in Dispose.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

using Common = Zaldaren.Windows.Forms.Common;

public class Symbols : BaseDialogForm
{
    private readonly System.ComponentModel.IContainer? components;

    public Symbols()
    {
        // This call is required by the Windows Form Designer.
        InitializeComponent();
        // The encoding combo must be filled before Encoding is set, because the setter selects an
        // item by its localized description.
        Common.FillComboBox(comboBoxEncoding, typeof(SymbolEncoding));
        Encoding = Workspace.SymbolEncoding;
        LoadMRU();
        ShowHelpLink = true;
    }

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.AddSymbols;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The recent list is saved only on an explicit dispose, which the using block in the
        // static Show performs when the dialog closes.
        if (disposing)
        {
            components?.Dispose();
            SaveMRU();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(Symbols));
        panelSymbols = new SymbolPanel();
        panelMRU = new SymbolMRUPanel();
        labelMRU = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        labelDescription = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        labelCharacterCode = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        textBoxCharacterCode = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
        labelFrom = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        comboBoxEncoding = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        comboBoxSubset = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        labelSubset = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        comboBoxFontName = new Zaldaren.Windows.Forms.FontComboBox();
        labelFont = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        bottomPanel.SuspendLayout();
        SuspendLayout();
        // 
        // bottomPanel
        // 
        resources.ApplyResources(bottomPanel, "bottomPanel");
        // 
        // cancelButton
        // 
        resources.ApplyResources(cancelButton, "cancelButton");
        // 
        // okButton
        // 
        resources.ApplyResources(okButton, "okButton");
        okButton.Click += okButton_Click;
        // 
        // learnMoreLabel
        // 
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        // 
        // panelSymbols
        // 
        resources.ApplyResources(panelSymbols, "panelSymbols");
        panelSymbols.BackColor = System.Drawing.Color.White;
        panelSymbols.Name = "panelSymbols";
        panelSymbols.Selected = false;
        panelSymbols.SymbolFont = null;
        panelSymbols.SymbolChanged += panelSymbols_SymbolChanged;
        panelSymbols.SymbolSelected += panelSymbols_SymbolSelected;
        panelSymbols.Enter += panelSymbols_Enter;
        // 
        // panelMRU
        // 
        resources.ApplyResources(panelMRU, "panelMRU");
        panelMRU.BackColor = System.Drawing.Color.White;
        panelMRU.Name = "panelMRU";
        panelMRU.Selected = false;
        panelMRU.SymbolFont = null;
        panelMRU.SymbolMRUSelected += panelMRU_SymbolSelected;
        panelMRU.SymbolChanged += panelMRU_SymbolChanged;
        panelMRU.Enter += panelMRU_Enter;
        // 
        // labelMRU
        // 
        resources.ApplyResources(labelMRU, "labelMRU");
        labelMRU.Name = "labelMRU";
        // 
        // labelDescription
        // 
        resources.ApplyResources(labelDescription, "labelDescription");
        labelDescription.Name = "labelDescription";
        // 
        // labelCharacterCode
        // 
        resources.ApplyResources(labelCharacterCode, "labelCharacterCode");
        labelCharacterCode.Name = "labelCharacterCode";
        // 
        // textBoxCharacterCode
        // 
        resources.ApplyResources(textBoxCharacterCode, "textBoxCharacterCode");
        textBoxCharacterCode.CharacterCasing = CharacterCasing.Lower;
        textBoxCharacterCode.Name = "textBoxCharacterCode";
        textBoxCharacterCode.Enter += textBoxCharacterCode_Enter;
        textBoxCharacterCode.Validating += textBoxCharacterCode_Validating;
        // 
        // labelFrom
        // 
        resources.ApplyResources(labelFrom, "labelFrom");
        labelFrom.Name = "labelFrom";
        // 
        // comboBoxEncoding
        // 
        resources.ApplyResources(comboBoxEncoding, "comboBoxEncoding");
        comboBoxEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxEncoding.Name = "comboBoxEncoding";
        comboBoxEncoding.SelectionChangeCommitted += comboBoxEncoding_SelectionChangeCommitted;
        comboBoxEncoding.Enter += comboBoxEncoding_Enter;
        // 
        // comboBoxSubset
        // 
        resources.ApplyResources(comboBoxSubset, "comboBoxSubset");
        comboBoxSubset.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxSubset.Name = "comboBoxSubset";
        comboBoxSubset.SelectionChangeCommitted += comboBoxSubset_SelectionChangeCommitted;
        comboBoxSubset.Enter += comboBoxSubset_Enter;
        // 
        // labelSubset
        // 
        resources.ApplyResources(labelSubset, "labelSubset");
        labelSubset.Name = "labelSubset";
        // 
        // comboBoxFontName
        // 
        resources.ApplyResources(comboBoxFontName, "comboBoxFontName");
        comboBoxFontName.AutoCompleteMode = AutoCompleteMode.Append;
        comboBoxFontName.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBoxFontName.DropDownWidth = 285;
        comboBoxFontName.Name = "comboBoxFontName";
        comboBoxFontName.SelectionChangeCommitted += comboBoxFontName_SelectionChangeCommitted;
        comboBoxFontName.Enter += comboBoxFontName_Enter;
        // 
        // labelFont
        // 
        resources.ApplyResources(labelFont, "labelFont");
        labelFont.Name = "labelFont";
        // 
        // Symbols
        // 
        resources.ApplyResources(this, "$this");
        Controls.Add(comboBoxEncoding);
        Controls.Add(textBoxCharacterCode);
        Controls.Add(labelCharacterCode);
        Controls.Add(labelDescription);
        Controls.Add(labelMRU);
        Controls.Add(panelMRU);
        Controls.Add(panelSymbols);
        Controls.Add(labelFrom);
        Controls.Add(comboBoxSubset);
        Controls.Add(labelSubset);
        Controls.Add(comboBoxFontName);
        Controls.Add(labelFont);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "Symbols";
        Controls.SetChildIndex(labelFont, 0);
        Controls.SetChildIndex(comboBoxFontName, 0);
        Controls.SetChildIndex(labelSubset, 0);
        Controls.SetChildIndex(comboBoxSubset, 0);
        Controls.SetChildIndex(labelFrom, 0);
        Controls.SetChildIndex(panelSymbols, 0);
        Controls.SetChildIndex(panelMRU, 0);
        Controls.SetChildIndex(labelMRU, 0);
        Controls.SetChildIndex(labelDescription, 0);
        Controls.SetChildIndex(labelCharacterCode, 0);
        Controls.SetChildIndex(textBoxCharacterCode, 0);
        Controls.SetChildIndex(comboBoxEncoding, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
    #endregion

    private Zaldaren.Windows.Forms.Metro.MetroLabel labelMRU;
    private SymbolMRUPanel panelMRU;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelDescription;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelCharacterCode;
    private Zaldaren.Windows.Forms.Metro.MetroTextBox textBoxCharacterCode;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelFrom;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxSubset;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelSubset;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelFont;
    private Zaldaren.Windows.Forms.FontComboBox comboBoxFontName;
    private SymbolPanel panelSymbols;
    private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxEncoding;

    /// <summary>
    /// Parses the typed code in the current encoding and, if that character is not in
    /// panelSymbols.Chars, drops the last digit and tries again. Example: in AsciiDecimal mode the
    /// set holds codes 32 to 255, so 2330 is absent; it is trimmed to 233, which is present and
    /// becomes Symbol. If every prefix fails, newSymbol reverts to the previous symbol. A parse
    /// error or an overflow, such as hex 10000 being above FFFF, also restores it. The text box is
    /// then rewritten from newSymbol.
    /// </summary>
    private void textBoxCharacterCode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // get new symbol
        char symbol = Symbol;
        try
        {
            string txt = textBoxCharacterCode.Text.Trim();
            while (txt.Length > 0)
            {
                if (Encoding == SymbolEncoding.AsciiDecimal)
                {
                    newSymbol = Convert.ToChar(Convert.ToInt32(txt));
                }
                else
                {
                    newSymbol = Convert.ToChar(int.Parse(txt, NumberStyles.HexNumber));
                }

                if (panelSymbols.Chars.Contains<char>(newSymbol))
                {
                    Symbol = newSymbol;
                    break;
                }
                // try with less characters
                txt = txt.Substring(0, txt.Length - 1);
            }
            if (txt.Length == 0)
            {
                newSymbol = symbol;
            }
        }
        catch
        {
            // on error, restore the original character
            Symbol = newSymbol = symbol;
        }

        // check symbol
        UpdateCharacterCodeForSymbol(newSymbol);
    }

    /// <summary>
    /// Path under HKEY_CURRENT_USER; each recent symbol is stored there as one value.
    /// </summary>
    private static string MruRegistryKey => 
        Zaldaren.Configuration.RegistryHelper.CommonRegistryPath + @"\Symbols\MRU";

    private void LoadMRU()
    {
        using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MruRegistryKey))
        {
            if (key == null)
            {
                return;
            }
            try
            {
                var names = key.GetValueNames();
                for (int i = names.Length - 1; i >= 0; i--)
                {
                    string name = names[i];
                    // Value names take the form letter, dash, code, such as A-233, so name[2..] is
                    // the decimal code and the value data is the font name. The names are walked
                    // from last to first.
                    panelMRU.Add(Convert.ToChar(Convert.ToInt32(name[2..])), (string)key.GetValue(name)!);
                }
            }
            catch
            {
                // If any name or value is malformed, the panel falls back to its defaults.
                panelMRU.LoadDefaults();
            }
        }
    }

    private void SaveMRU()
    {
        // The whole key is deleted first, with no error if it is absent, so entries beyond the
        // current list length don't survive from an earlier save.
        Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(MruRegistryKey, false);
        using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(MruRegistryKey))
        {
            if (key == null)
            {
                return;
            }

            for (int i = 0; i < panelMRU.Symbols.Count; i++)
            {
                var mru = panelMRU.Symbols[i];
                // Index 0 gives A, index 1 gives B, and so on. The prefix keeps names distinct
                // when the same code is saved twice with different fonts, as in A-65 and B-65.
                char ordinal = (char)('A' + i);
                key.SetValue(ordinal + "-" + Convert.ToInt32(mru.Symbol), mru.FontName);
            }
        }
    }

    public char Symbol
    {
        get => panelSymbols.Symbol;
        set => panelSymbols.Symbol = value;
    }


    public string FontName
    {
        // Prefers the font picked from the list and falls back to the typed text, so a name that
        // is typed but not chosen is still used.
        get => string.IsNullOrEmpty(comboBoxFontName.SelectedFontName) ? comboBoxFontName.Text : comboBoxFontName.SelectedFontName!;
        set => comboBoxFontName.Text = value;
    }

    public SymbolEncoding Encoding
    {
        // Maps the combo's displayed description back to the enum, which depends on the
        // constructor having filled the combo.
        get => (SymbolEncoding)Common.Description2Enum(comboBoxEncoding.Text, typeof(SymbolEncoding))!;
        set => comboBoxEncoding.SelectedItem = CommonUtils.GetLocalizedDescription(value);
    }

    public UnicodeSubset Subset
    {
        // With no matching description, for example an empty subset list, this yields
        // UnicodeSubset.None.
        get => (UnicodeSubset?)Common.Description2Enum(comboBoxSubset.Text, typeof(UnicodeSubset)) ?? UnicodeSubset.None;
        set => comboBoxSubset.SelectedItem = Common.DescriptionOfEnum(value);
    }

    
    /// <summary>
    /// Show dialog to select a symbol from a font.
    /// </summary>
    /// <param name="symbol">The symbol that will be selected.</param>
    /// <param name="fontName">The font.</param>
    public static bool Show(ref string fontName, ref char symbol)
    {
        using (
            Symbols dlg = new Symbols())
        {
            return Show(dlg, ref fontName, ref symbol);
        }
    }

    public static bool Show(Symbols symbolDialog, ref string fontName, ref char symbol)
    {
        if (string.IsNullOrEmpty(fontName))
        {
            fontName = Workspace.SymbolFontName;
        }
        // A missing symbol resets both the symbol and the font from Workspace, replacing any font
        // the caller passed.
        if (symbol == '\0')
        {
            symbol = Workspace.Symbol;
            fontName = Workspace.SymbolFontName;
        }

        symbolDialog.FontName = fontName;
        symbolDialog.Symbol = symbol;

        // On cancel the ref arguments keep the values set above, which may already have been
        // replaced by Workspace defaults.
        if (symbolDialog.ShowDialog() == DialogResult.OK)
        {
            fontName = symbolDialog.newFontName;
            symbol = symbolDialog.newSymbol;

            Workspace.SymbolFontName = symbolDialog.newFontName;
            // The encoding and subset are stored too, because the constructor and OnLoad read them
            // back for the next dialog.
            Workspace.SymbolEncoding = symbolDialog.Encoding;
            Workspace.SymbolSubset = symbolDialog.Subset;
            Workspace.Symbol = symbolDialog.newSymbol;
            return true;
        }

        return false;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        UpdateControls();
        // Subset is set after UpdateControls because PopulateSymbols is what fills the subset
        // list; if it were set earlier, there would be no item to select.
        Subset = Workspace.SymbolSubset;
    }

    private void UpdateControls()
    {
        // The subset picker applies only in Unicode mode.
        labelSubset.Visible = (Encoding == SymbolEncoding.Unicode);
        comboBoxSubset.Visible = labelSubset.Visible;

        try
        {
            // The preview font is size 18. If the named font cannot be created, Arial at the same
            // size is used so the panel still gets a font.
            panelSymbols.SymbolFont = Zaldaren.Drawing.Text.Fonts.CreateDefaultFont(FontName, 18);
        }
        catch
        {
            panelSymbols.SymbolFont = new Zaldaren.Drawing.Text.GdiFont("Arial", 18);
        }
        PopulateSymbols();

        panelSymbols.CheckSymbol();
    }

    private void comboBoxEncoding_SelectionChangeCommitted(object sender, EventArgs e)
    {
        UpdateControls();
        // The code box is rewritten because the same character is shown as decimal or hex
        // depending on the encoding.
        UpdateCharacterCodeForSymbol(Symbol);
    }

 
    private void PopulateSymbols()
    {
        string charSet = string.Empty;
        // The previous subset text is remembered so the rebuilt list can select it again, or fall
        // back to the first entry.
        var originalSubset = comboBoxSubset.Text;
        comboBoxSubset.BeginUpdate();
        try
        {
            comboBoxSubset.Items.Clear();

            if (Encoding == SymbolEncoding.Unicode)
            {
                // In Unicode mode, the font handle yields the subsets the font supports and,
                // through charSet, the characters it covers.
                foreach (var subset in Zaldaren.Runtime.InteropServices.gdi32.GetUnicodeSubsets(panelSymbols.SymbolFont.Handle, out charSet))
                {
                    UnicodeSubsetAttribute subsetAttr = UnicodeSubsetAttribute.GetUnicodeSubset(subset);
                    comboBoxSubset.Items.Add(subsetAttr.Description);
                }
                comboBoxSubset.SelectedIndex = comboBoxSubset.Items.Contains(originalSubset) ? comboBoxSubset.Items.IndexOf(originalSubset) : 0;
            }
            else
            {
                // Other encodings show the fixed codes 32 to 255, which is 224 characters whatever
                // the font.
                System.Text.StringBuilder sb = new System.Text.StringBuilder(255);
                for (int index = 32; index <= 255; ++index)
                {
                    sb.Append((char)index);
                }
                charSet = sb.ToString();
            }
        }
        finally
        {
            comboBoxSubset.EndUpdate();
        }

        // Characters in the Unicode Format category, such as U+00AD soft hyphen, are removed
        // before the set goes to the panel, so they cannot be chosen.
        string strIncludingFormatCharacters = charSet;
        foreach (char c in charSet)
        {
            if (char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.Format)
            {
                strIncludingFormatCharacters = strIncludingFormatCharacters.Replace(c.ToString(), "");
            }
        }

        panelSymbols.Chars = strIncludingFormatCharacters;
    }

    private void comboBoxFontName_SelectionChangeCommitted(object sender, EventArgs e)
    {
        UpdateControls();
    }

    private void comboBoxSubset_SelectionChangeCommitted(object sender, EventArgs e)
    {
        // Selects the first character, scanning up from the low end of the chosen subset's range,
        // that the panel contains. If none is present, the symbol stays unchanged.
        UnicodeSubsetAttribute attr = UnicodeSubsetAttribute.GetUnicodeSubset(Subset);
        for (int index = attr.subRangeLow; index <= attr.subRangeHi; ++index)
        {
            char c = (char)index;
            if (panelSymbols.Contains(c))
            {
                Symbol = c;
                break;
            }
        }
    }

    private void panelSymbols_SymbolChanged(object? sender, SymbolEventArgs e)
    {
        // After updating the code and the name, this picks the first UnicodeSubset, in the order
        // Enum.GetValues returns, whose range holds the code.
        int unicode = UpdateCharacterCodeForSymbol(e.Symbol);
        labelDescription.Text = System.Unicode.UnicodeInfo.GetName(e.Symbol);

        foreach (UnicodeSubset subset in Enum.GetValues(typeof(UnicodeSubset)))
        {
            UnicodeSubsetAttribute attr = UnicodeSubsetAttribute.GetUnicodeSubset(subset);
            if (unicode >= attr.subRangeLow && unicode <= attr.subRangeHi)
            {
                Subset = subset;
                break;
            }
        }
    }

    /// <summary>
    /// Decimal mode writes the plain number; the other encodings write at least four lowercase hex
    /// digits. Example: A gives 65 or 0041. The numeric code is also returned to the caller.
    /// </summary>
    private int UpdateCharacterCodeForSymbol(char symbol)
    {
        int unicode = Convert.ToInt32(symbol);
        string code = unicode.ToString();
        if (Encoding != SymbolEncoding.AsciiDecimal)
        {
            code = $"{unicode:x4}";
        }
        textBoxCharacterCode.Text = code;
        return unicode;
    }

    /// <summary>
    /// Pending result that Show reads after OK. A value of '\0' or empty means nothing has been
    /// chosen yet, and okButton_Click then fills it from the current selection.
    /// </summary>
    private char newSymbol = '\0';
    private string newFontName = string.Empty;
    /// <summary>
    /// Selecting a symbol in the main panel commits it with the current font by clicking OK, so it
    /// is also added to the recent list.
    /// </summary>
    private void panelSymbols_SymbolSelected(object? sender, SymbolEventArgs e)
    {
        newSymbol = e.Symbol;
        newFontName = FontName;
        okButton.PerformClick();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // A choice already recorded by validation or by the recent panel is kept; only unset
        // values fall back to the current symbol and font.
        if (newSymbol == '\0')
        {
            newSymbol = Symbol;
        }
        if (string.IsNullOrEmpty(newFontName))
        {
            newFontName = FontName;
        }
        panelMRU.Add(newSymbol, newFontName);
    }

    private void panelMRU_SymbolChanged(object sender, SymbolEventArgs e)
    {
        UpdateCharacterCodeForSymbol(e.Symbol);
        labelDescription.Text = System.Unicode.UnicodeInfo.GetName(e.Symbol);
        newSymbol = e.Symbol;
        // Moving within the recent list records that entry's own font, which may differ from the
        // font combo.
        newFontName = panelMRU.SelectedFontName;
    }

    private void panelMRU_SymbolSelected(object? sender, Design.UI.SymbolMRUEventArgs e)
    {
        newSymbol = e.Symbol;
        newFontName = e.FontName;
        okButton.PerformClick();
    }

    /// <summary>
    /// These Enter handlers mark exactly one of the two panels as selected; every control other
    /// than the recent panel marks the main panel.
    /// </summary>
    private void panelSymbols_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = true;
        panelMRU.Selected = false;
    }

    private void panelMRU_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = false;
        panelMRU.Selected = true;
    }

    private void comboBoxFontName_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = true;
        panelMRU.Selected = false;
    }

    private void comboBoxSubset_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = true;
        panelMRU.Selected = false;
    }

    private void textBoxCharacterCode_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = true;
        panelMRU.Selected = false;
    }

    private void comboBoxEncoding_Enter(object? sender, EventArgs e)
    {
        panelSymbols.Selected = true;
        panelMRU.Selected = false;
    }
}
