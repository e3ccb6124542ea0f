/*
 * Provides the player settings page for color schemes, fonts, text size, page background and
 * per-item colors. On the first load, LoadData fills the scheme combo box through LoadSchemes, and
 * every load fills the font controls from Factory.CurrentPlayer. SaveData writes font names,
 * scaling and page color back, but only once a load has set DataLoaded. The current scheme lives
 * in PlayerData.LegacyColorScheme. SelectedScheme, the combo box, the color menu and the save,
 * delete and reset actions all read or replace it, usually followed by LoadSchemes to rebuild the
 * list. Control events start async work that updates scheme colors, the preview and the page
 * background, and the updatingcolors flag separates control updates made by code from user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;
using _IO = System.IO;

namespace Zaldaren.Design.UI.PlayerProperties;

[ToolboxItem(false)]
public class PlayerColorAndEffectsTab : PlayerColorAndEffectsTabBase
{
    /// <summary>
    /// Menu of named scheme colors, created in the factory constructor and docked into
    /// panelColorMenu. The Tag of its selected item carries the IPlayerColorSchemeColor that the
    /// two pickers and the transparency spinner edit. It stays null when the parameterless
    /// constructor is used.
    /// </summary>
    private readonly NamedColorMenuButton colorMenu;
    /// <summary>
    /// Raised after a user edit to an item color, once the preview has been updated, with the
    /// edited color. It is not raised while updatingcolors is set.
    /// </summary>
    public event EventHandler<PlayerColorChangeEventArgs> OnPlayerColorChanged;

    protected override Controls.MetroColorPickerButton PageBgColorPicker
    {
        get { return pageBackGroundColorPicker; }
    }

    /// <summary>
    /// Set by LoadData. SaveData does nothing while it is false, and LoadData rebuilds the scheme
    /// list only while it is still false.
    /// </summary>
    protected override bool DataLoaded { get; set; }

    /// <summary>
    /// LoadSchemes leaves the combo box empty when this collection is null.
    /// </summary>
    private Design.Publish.Player.PlayerColorSchemes ColorSchemes
    {
        get { return PlayerData.ColorSchemes; }
    }

    /// <summary>
    /// Text color applied to both font combo boxes in the factory constructor.
    /// </summary>
    private readonly System.Drawing.Color comboBoxForeColor = System.Drawing.Color.FromArgb(74, 82, 90);
    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerColorAndEffectsTab"/> class.
    /// </summary>
    public PlayerColorAndEffectsTab()
    {
        // Only lays out the controls. No handlers are attached and colorMenu stays null, so the
        // scheme and color logic below needs the factory constructor.
        InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerColorAndEffectsTab"/> class.
    /// </summary>
    /// <param name="factory"></param>
    public PlayerColorAndEffectsTab(Design.Publish.Player.IPlayersFactory factory): base(factory)
    {
        InitializeComponent();
        // The menu must exist before its SelectedItemChanged handler is attached below, and
        // CreateColorMenuButtonInstance needs PlayerData from the base constructor.
        colorMenu = CreateColorMenuButtonInstance();
        panelColorMenu.Controls.Add(colorMenu);
        colorMenu.Dock = DockStyle.Fill;
        ShowAdvanced = false;

        // Scheme, font, size, color and transparency events each route into the handlers below.
        // Most of these handlers start async work through jtf.RunAsync and discard the task with
        // Forget, so they return at once.
        buttonDeleteScheme.Click += ButtonDeleteSchemeClick;
        comboBoxFonts.SelectedIndexChanged += ComboBoxFontsSelectedIndexChanged;
        comboBoxCaptionsFonts.SelectedIndexChanged += ComboBoxCaptionsFontsSelectedIndexChanged;
        textSizeBox.ValueChanged += TextBoxSizeChanged;

        comboBoxSchemes.SelectedIndexChanged += ComboBoxSchemesSelectedIndexChanged;
        buttonNewScheme.Click += ButtonNewSchemeClick;

        colorPicker.ThemeColorSelected += ColorPickerThemeColorSelected;
        colorPickerB.ThemeColorSelected += ColorPickerBThemeColorSelected;
        colorMenu.SelectedItemChanged += ColorMenuSelectedItemChanged;
        spinnerTransparency.ValueChanged += SpinnerTransparencyValueChanged;

        buttonReset.Click += ButtonResetClick;
        buttonSaveAs.Click += ButtonSaveAsClick;
        linkLabelAdvanced.Click += LinkLabelAdvancedClick;
        comboBoxFonts.ForeColor = comboBoxForeColor;
        comboBoxCaptionsFonts.ForeColor = comboBoxForeColor;
        InitializeImages();
        ShowAdvanced = false;
        pageBackGroundColorPicker.ThemeColorSelected += PageBackGroundColorPickerThemeColorSelected;
    }

    /// <summary>
    /// Assigns stock icons to the toolbar buttons and to all three color pickers, which share the
    /// paint-can image.
    /// </summary>
    private void InitializeImages()
    {
        buttonNewScheme.Image = Resources.StockResources.GetImage(Resources.StockImages.CopyDocument_16);
        buttonReset.Image = Resources.StockResources.GetImage(Resources.StockImages.Rotate_16x16);
        buttonDeleteScheme.Image = Resources.StockResources.GetImage(Resources.StockImages.DeleteDocument_16);
        buttonSaveAs.Image = Resources.StockResources.GetImage(Resources.StockImages.Save_16x16);
        colorPicker.Image = Resources.StockResources.GetImage(Resources.StockImages.PaintCan_16x16);
        colorPickerB.Image = Resources.StockResources.GetImage(Resources.StockImages.PaintCan_16x16);
        pageBackGroundColorPicker.Image = Resources.StockResources.GetImage(Resources.StockImages.PaintCan_16x16);
    }

    /// <summary>
    /// Save As passes an empty prefix, so the suggested name is the current scheme's localized
    /// name, while the new-scheme button adds a prefix.
    /// </summary>
    private void ButtonSaveAsClick(object sender, EventArgs e)
    {
        SaveAs(string.Empty);
    }

    /// <summary>
    /// Builds three panels. panelTop holds the scheme combo box and its buttons, panelAdvanced
    /// holds the color menu, both color pickers and the transparency spinner, and panelBottom holds
    /// the fonts, text size and page background picker. Text size is limited to 75–200 percent and
    /// transparency to 0–100 percent. Sizes and texts come from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(PlayerColorAndEffectsTab));
        panelBottom = new Windows.Forms.PanelEx();
        textSizeBox = new Windows.Forms.Metro.MetroNumericUpDown();
        labelTextSize = new Windows.Forms.Metro.MetroLabel();
        pageBackGroundColorPicker = new Design.Controls.MetroColorPickerButton();
        labelExBgColor = new Windows.Forms.Metro.MetroLabel();
        labelBackgroundColor = new Windows.Forms.Metro.MetroLabel();
        comboBoxFonts = new Windows.Forms.FontComboBox();
        labelExFont = new Windows.Forms.Metro.MetroLabel();
        labelFont = new Windows.Forms.Metro.MetroLabel();
        panelTop = new Windows.Forms.PanelEx();
        buttonSaveAs = new Windows.Forms.Metro.MetroToolButton();
        buttonReset = new Windows.Forms.Metro.MetroToolButton();
        linkLabelAdvanced = new Windows.Forms.Metro.MetroLinkLabel();
        buttonDeleteScheme = new Windows.Forms.Metro.MetroToolButton();
        buttonNewScheme = new Windows.Forms.Metro.MetroToolButton();
        comboBoxSchemes = new ColorSchemeComboBoxEx();
        labelColorScheme = new Windows.Forms.Metro.MetroLabel();
        labelColorSchemes = new Windows.Forms.Metro.MetroLabel();
        panelAdvanced = new Windows.Forms.PanelEx();
        panelColorMenu = new Windows.Forms.PanelEx();
        labelBottomColor = new Windows.Forms.Metro.MetroLabel();
        labelExColorTop = new Windows.Forms.Metro.MetroLabel();
        spinnerTransparency = new Windows.Forms.Metro.MetroNumericUpDown();
        labelTransparency = new Windows.Forms.Metro.MetroLabel();
        colorPickerB = new Design.Controls.MetroColorPickerButton();
        colorPicker = new Design.Controls.MetroColorPickerButton();
        labelItem = new Windows.Forms.Metro.MetroLabel();
        comboBoxCaptionsFonts = new Windows.Forms.FontComboBox();
        labelExCaptionFont = new Windows.Forms.Metro.MetroLabel();
        panelBottom.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textSizeBox)).BeginInit();
        panelTop.SuspendLayout();
        panelAdvanced.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinnerTransparency)).BeginInit();
        SuspendLayout();
        //
        // panelBottom
        //
        panelBottom.Controls.Add(this.comboBoxCaptionsFonts);
        panelBottom.Controls.Add(this.labelExCaptionFont);
        panelBottom.Controls.Add(textSizeBox);
        panelBottom.Controls.Add(labelTextSize);
        panelBottom.Controls.Add(pageBackGroundColorPicker);
        panelBottom.Controls.Add(labelExBgColor);
        panelBottom.Controls.Add(labelBackgroundColor);
        panelBottom.Controls.Add(comboBoxFonts);
        panelBottom.Controls.Add(labelExFont);
        panelBottom.Controls.Add(labelFont);
        resources.ApplyResources(panelBottom, "panelBottom");
        panelBottom.Name = "panelBottom";
        //
        // textSizeBox
        //
        textSizeBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        textSizeBox.DecimalPlaces = 0;
        textSizeBox.Increment = 1D;
        textSizeBox.Indeterminate = false;
        resources.ApplyResources(textSizeBox, "textSizeBox");
        textSizeBox.Maximum = 200D;
        textSizeBox.Minimum = 75D;
        textSizeBox.Name = "textSizeBox";
        textSizeBox.PostFix = "%";
        textSizeBox.Value = 75D;
        textSizeBox.ValueAsFloat = 75F;
        //
        // labelTextSize
        //
        resources.ApplyResources(labelTextSize, "labelTextSize");
        labelTextSize.Name = "labelTextSize";
        //
        // pageBackGroundColorPicker
        //
        pageBackGroundColorPicker.AllowDown = true;
        resources.ApplyResources(pageBackGroundColorPicker, "pageBackGroundColorPicker");
        pageBackGroundColorPicker.Name = "pageBackGroundColorPicker";
        pageBackGroundColorPicker.ShowDropArrow = true;
        //
        // labelExBgColor
        //
        resources.ApplyResources(labelExBgColor, "labelExBgColor");
        labelExBgColor.Name = "labelExBgColor";
        //
        // labelBackgroundColor
        //
        resources.ApplyResources(labelBackgroundColor, "labelBackgroundColor");
        labelBackgroundColor.LabelType = Windows.Forms.Metro.MetroLabelType.SubHeader;
        labelBackgroundColor.Name = "labelBackgroundColor";
        //
        // comboBoxFonts
        //
        comboBoxFonts.AutoCompleteMode = AutoCompleteMode.Append;
        comboBoxFonts.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBoxFonts.DropDownWidth = 285;
        resources.ApplyResources(comboBoxFonts, "comboBoxFonts");
        comboBoxFonts.Name = "comboBoxFonts";
        //
        // labelExFont
        //
        resources.ApplyResources(labelExFont, "labelExFont");
        labelExFont.Name = "labelExFont";
        //
        // labelFont
        //
        resources.ApplyResources(labelFont, "labelFont");
        labelFont.LabelType = Windows.Forms.Metro.MetroLabelType.SubHeader;
        labelFont.Name = "labelFont";
        //
        // panelTop
        //
        panelTop.Controls.Add(buttonSaveAs);
        panelTop.Controls.Add(buttonReset);
        panelTop.Controls.Add(linkLabelAdvanced);
        panelTop.Controls.Add(buttonDeleteScheme);
        panelTop.Controls.Add(buttonNewScheme);
        panelTop.Controls.Add(comboBoxSchemes);
        panelTop.Controls.Add(labelColorScheme);
        panelTop.Controls.Add(labelColorSchemes);
        resources.ApplyResources(panelTop, "panelTop");
        panelTop.Name = "panelTop";
        //
        // buttonSaveAs
        //
        resources.ApplyResources(buttonSaveAs, "buttonSaveAs");
        buttonSaveAs.Name = "buttonSaveAs";
        buttonSaveAs.Tooltip = Zaldaren.Design.Properties.Resources.PlayerColorAndEffectsTabButtonSaveSchemeToolTip;
        //
        // buttonReset
        //
        resources.ApplyResources(buttonReset, "buttonReset");
        buttonReset.Name = "buttonReset";
        buttonReset.Tooltip = Zaldaren.Design.Properties.Resources.PlayerColorAndEffectsTabButtonResetToolTip;
        //
        // linkLabelAdvanced
        //
        resources.ApplyResources(linkLabelAdvanced, "linkLabelAdvanced");
        linkLabelAdvanced.LabelType = Windows.Forms.Metro.MetroLinkLabelType.Underline;
        linkLabelAdvanced.Name = "linkLabelAdvanced";
        linkLabelAdvanced.TabStop = true;
        //
        // buttonDeleteScheme
        //
        resources.ApplyResources(buttonDeleteScheme, "buttonDeleteScheme");
        buttonDeleteScheme.Name = "buttonDeleteScheme";
        buttonDeleteScheme.Tooltip = Zaldaren.Design.Properties.Resources.PlayerColorAndEffectsTabButtonDeleteToolTip;
        //
        // buttonNewScheme
        //
        resources.ApplyResources(buttonNewScheme, "buttonNewScheme");
        buttonNewScheme.Name = "buttonNewScheme";
        buttonNewScheme.Tooltip = Zaldaren.Design.Properties.Resources.PlayerColorAndEffectsTabButtonDuplicateToolTip;
        //
        // comboBoxSchemes
        //
        comboBoxSchemes.DropDownStyle = ComboBoxStyle.DropDownList;
        resources.ApplyResources(comboBoxSchemes, "comboBoxSchemes");
        comboBoxSchemes.Name = "comboBoxSchemes";
        comboBoxSchemes.SelectedScheme = null;
        //
        // labelColorScheme
        //
        resources.ApplyResources(labelColorScheme, "labelColorScheme");
        labelColorScheme.Name = "labelColorScheme";
        //
        // labelColorSchemes
        //
        resources.ApplyResources(labelColorSchemes, "labelColorSchemes");
        labelColorSchemes.LabelType = Windows.Forms.Metro.MetroLabelType.SubHeader;
        labelColorSchemes.Name = "labelColorSchemes";
        //
        // panelAdvanced
        //
        panelAdvanced.Controls.Add(panelColorMenu);
        panelAdvanced.Controls.Add(labelBottomColor);
        panelAdvanced.Controls.Add(labelExColorTop);
        panelAdvanced.Controls.Add(spinnerTransparency);
        panelAdvanced.Controls.Add(labelTransparency);
        panelAdvanced.Controls.Add(colorPickerB);
        panelAdvanced.Controls.Add(colorPicker);
        panelAdvanced.Controls.Add(labelItem);
        resources.ApplyResources(panelAdvanced, "panelAdvanced");
        panelAdvanced.Name = "panelAdvanced";
        //
        // panelColorMenu
        //
        resources.ApplyResources(panelColorMenu, "panelColorMenu");
        panelColorMenu.Name = "panelColorMenu";
        //
        // labelBottomColor
        //
        resources.ApplyResources(labelBottomColor, "labelBottomColor");
        labelBottomColor.Name = "labelBottomColor";
        //
        // labelExColorTop
        //
        resources.ApplyResources(labelExColorTop, "labelExColorTop");
        labelExColorTop.Name = "labelExColorTop";
        //
        // spinnerTransparency
        //
        spinnerTransparency.AlwaysShowDecimals = false;
        spinnerTransparency.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        spinnerTransparency.DecimalPlaces = 0;
        spinnerTransparency.Increment = 1D;
        spinnerTransparency.Indeterminate = false;
        resources.ApplyResources(spinnerTransparency, "spinnerTransparency");
        spinnerTransparency.Maximum = 100D;
        spinnerTransparency.Minimum = 0D;
        spinnerTransparency.Name = "spinnerTransparency";
        spinnerTransparency.PostFix = "%";
        spinnerTransparency.Value = 0D;
        spinnerTransparency.ValueAsFloat = 0F;
        //
        // labelTransparency
        //
        resources.ApplyResources(labelTransparency, "labelTransparency");
        labelTransparency.Name = "labelTransparency";
        //
        // colorPickerB
        //
        colorPickerB.AllowDown = true;
        resources.ApplyResources(colorPickerB, "colorPickerB");
        colorPickerB.Name = "colorPickerB";
        colorPickerB.ShowDropArrow = true;
        //
        // colorPicker
        //
        colorPicker.AllowDown = true;
        resources.ApplyResources(colorPicker, "colorPicker");
        colorPicker.Name = "colorPicker";
        colorPicker.ShowDropArrow = true;
        //
        // labelItem
        //
        resources.ApplyResources(labelItem, "labelItem");
        labelItem.Name = "labelItem";
        //
        // comboBoxCaptionsFonts
        //
        comboBoxCaptionsFonts.AutoCompleteMode = AutoCompleteMode.Append;
        comboBoxCaptionsFonts.AutoCompleteSource = AutoCompleteSource.ListItems;
        comboBoxCaptionsFonts.DropDownWidth = 285;
        resources.ApplyResources(comboBoxCaptionsFonts, "comboBoxCaptionsFonts");
        comboBoxCaptionsFonts.Name = "comboBoxCaptionsFonts";
        //
        // labelExCaptionFont
        //
        resources.ApplyResources(labelExCaptionFont, "labelExCaptionFont");
        labelExCaptionFont.Name = "labelExCaptionFont";
        //
        // PlayerColorAndEffectsTab
        //
        resources.ApplyResources(this, "$this");
        Controls.Add(panelBottom);
        Controls.Add(panelAdvanced);
        Controls.Add(panelTop);
        Name = "PlayerColorAndEffectsTab";
        panelBottom.ResumeLayout(false);
        panelBottom.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textSizeBox)).EndInit();
        panelTop.ResumeLayout(false);
        panelTop.PerformLayout();
        panelAdvanced.ResumeLayout(false);
        panelAdvanced.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spinnerTransparency)).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    /// Overridable factory for the color menu. By default it builds a
    /// DefaultFilteredNameColorMenuButton from the frame's color group definitions. It is called
    /// from the constructor, so an override runs before a deriving class's own constructor body.
    /// </summary>
    protected virtual NamedColorMenuButton CreateColorMenuButtonInstance()
    {
        return new DefaultFilteredNameColorMenuButton(PlayerData.FrameDefaultData.ColorGroupDefinitions);
    }

    /// <summary>
    /// Read from Factory.CurrentPlayer on each access, so it follows whichever player is current.
    /// </summary>
    private Design.Publish.Player.IPlayerBrowserSettings BrowserSettings
    {
        get { return Factory.CurrentPlayer.Browsersettings; }
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    public override void SaveData()
    {
        // Without a prior load, the control defaults would overwrite the player's values, so
        // nothing is written.
        if (!DataLoaded)
        {
            return;
        }

        // Font names come from the combo box text, so a name typed into the box is saved as
        // entered. The text size is truncated to an int percent.
        Factory.CurrentPlayer.FontName = comboBoxFonts.Text;
        Factory.CurrentPlayer.FontScalingPercentage = (int)textSizeBox.Value;
        BrowserSettings.PageColor = (ThemeColor)PageBackgroundColor();
        Factory.CurrentPlayer.ClosedCaptionsFontName = comboBoxCaptionsFonts.Text;
    }

    /// <summary>
    /// Loads the data.
    /// </summary>
    public override void LoadData()
    {
        // Schemes are listed only on the first load. Later loads refresh fonts and page color from
        // the current player without rebuilding the combo box.
        base.LoadData();

        if (!DataLoaded)
        {
            LoadSchemes();
        }

        LoadFonts();

        pageBackGroundColorPicker.Color = BrowserSettings.PageColor;

        DataLoaded = true;
    }

    /// <summary>
    /// Copies the player's font names and scaling into the controls. It is called by LoadData and
    /// again by NotifyLanguageChange.
    /// </summary>
    private void LoadFonts()
    {
        comboBoxFonts.Text = Factory.CurrentPlayer.FontName;
        comboBoxCaptionsFonts.Text = Factory.CurrentPlayer.ClosedCaptionsFontName;
        textSizeBox.Value = Factory.CurrentPlayer.FontScalingPercentage;
    }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // At design time no player data is touched.
        if (Zaldaren.Configuration.IDE.DesignMode) return;
        UpdateControls();
        // Sends the current page background to the preview without blocking the load.
        jtf.RunAsync(async () => await ApplySettingsAsync().ConfigureAwait(true)).Forget();
    }

    private void ButtonNewSchemeClick(object sender, EventArgs e)
    {
        // Takes the same path as Save As, but the proposed name starts with the new-scheme prefix.
        SaveAs(Properties.Resources.PlayerColorAndEffectsTabNewColorSchemePrefix);
    }

    /// <summary>
    /// Either overwrites an existing custom scheme or creates a new one. For example, with the
    /// current scheme named X and an empty prefix, if a custom scheme named X exists and CanReset
    /// finds a scheme with the current name, that scheme takes the current groups and page
    /// background, is saved and selected, and no prompt appears. Otherwise the name is made unique,
    /// the user edits it in a validated prompt, and NewColorScheme writes a new file.
    /// </summary>
    private void SaveAs(string prefix)
    {
        // The folder is fetched before prompting. NewColorScheme throws InvalidOperationException
        // if it is null or empty.
        string folder = ColorSchemes.GetNewSchemeFolder();
        var name = prefix + Design.Publish.Player.PlayerColorScheme.LocalizedName(SelectedScheme.Name);
        if (ColorSchemes.CustomSchemeExist(name) && CanReset())
        {
            // If no scheme has exactly this name, the method still returns here without saving.
            var scheme = GetSchemeByName(name);
            if (scheme != null)
            {
                UpdateScheme(SelectedScheme, scheme);
                SelectedScheme = scheme;
                LoadSchemes();
            }
            return;
        }

        // if a scheme with this name exists then generate a new name
        name = ColorSchemes.GetUniqueName(name);


        // Prompt the user for a scheme name and location to save the scheme file
        if (StringValidatorForm.ShowStringValidatorForm(
                this.ParentForm,
                ref name,
                Properties.Resources.PlayerColorAndEffectsTabValidatorColorSchemeNameText,
                Properties.Resources.PlayerColorAndEffectsTabValidatorTitleText,
                Properties.Resources.PlayerColorAndEffectsTabValidatorLearnMoreText,
                NewSchemeValidator))
        {
            // Runs only when the prompt returns true, and name holds the edited value passed back
            // through ref.
            NewColorScheme(name, folder);
        }
    }

    /// <summary>
    /// Returns the first scheme whose name matches under culture-invariant, case-sensitive
    /// comparison, or null when none matches.
    /// </summary>
    private Design.Publish.Player.PlayerColorScheme GetSchemeByName(string colorSchemeName)
    {
        return PlayerData.ColorSchemes.Schemes.Find(
            scheme => scheme.Name.Equals(colorSchemeName, StringComparison.InvariantCulture));
    }

    /// <summary>
    /// Gets executed when validating a new scheme name.
    /// </summary>
    /// <param name="schemeName">Name of the scheme.</param>
    /// <returns><c>false</c> if validation failed</returns>
    protected virtual bool NewSchemeValidator(string schemeName)
    {
        // Checks run in order and stop at the first failure, each showing its own warning. They
        // reject an empty name, then a name containing characters that
        // FileHelper.StripInvalidChars removes (the name becomes a file name in NewColorScheme),
        // then a case-insensitive collision with an existing scheme.
        if (string.IsNullOrEmpty(schemeName))
        {
            MessageBoxEx.ShowWarning(Properties.Resources.PlayerColorAndEffectsTabValidatorNoNameErrorText);
            return false;
        }

        if (IO.FileHelper.StripInvalidChars(schemeName) != schemeName)
        {
            MessageBoxEx.ShowWarning(Properties.Resources.PlayerColorAndEffectsTabValidatorInvalidCharacterErrorText);
            return false;
        }

        if (SchemeNameExists(schemeName))
        {
            MessageBoxEx.ShowWarning(Properties.Resources.PlayerColorAndEffectsTabValidatorCollisionErrorText);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets a value indicating whether scheme name exists.
    /// </summary>
    /// <value><c>true</c> if the names exists; otherwise, <c>false</c>.</value>
    protected virtual bool SchemeNameExists(string name)
    {
        // Compares upper-cased names, so "Blue" and "BLUE" count as the same name.
        return ColorSchemes.Schemes.Exists(scheme => scheme.Name.ToUpperInvariant() == name.ToUpperInvariant());
    }

    /// <summary>
    /// Overwrites the destination in place: it clears its arguments, stores the current page
    /// background, takes the source's Groups, marks it modified and saves it to its existing file.
    /// A null destination is ignored.
    /// </summary>
    private void UpdateScheme(Design.Publish.Player.PlayerColorScheme sourceScheme, Design.Publish.Player.PlayerColorScheme destinationScheme)
    {
        if (destinationScheme != null)
        {
            destinationScheme.ResetArgs();
            destinationScheme.AddHtmlPageBg(PageBackgroundColor());
            destinationScheme.Groups = sourceScheme.Groups;
            destinationScheme.Modified = true;
            destinationScheme.SaveToFile(destinationScheme.Filename);
        }
    }

    /// <summary>
    /// Creates a new color scheme instance.
    /// </summary>
    /// <param name="name">The name of the color scheme.</param>
    /// <param name="folder">The physical file system folder for the scheme file.</param>
    protected virtual void NewColorScheme(string name, string folder)
    {
        // Duplicates the selected scheme under the new name, writes it to the folder, makes it
        // current, adds it to the collection and rebuilds the list. For a folder F and name N, the
        // file path is F\N followed by the collection's DefaultExt.
        if (string.IsNullOrEmpty(folder))
        {
            throw new InvalidOperationException();
        }

        var newScheme = SelectedScheme.Duplicate(name);
        newScheme.ResetArgs();
        string fileName = _IO.Path.Combine(folder, name) + ((Design.Publish.Player.IPlayerColorSchemes)PlayerData.ColorSchemes).DefaultExt;
        
        newScheme.AddHtmlPageBg(PageBackgroundColor());
        newScheme.SaveToFile(fileName);
        // Filename is set after saving, and SaveToFile is given the path explicitly. When the
        // folder is the new-scheme folder, as it is from SaveAs, LoadSchemes finds the file there
        // and lists the scheme in the custom section.
        newScheme.Filename = fileName;
        PlayerData.LegacyColorScheme = newScheme;
        
        PlayerData.ColorSchemes.Add(newScheme);
        
        
        LoadSchemes();

    }

    private void ComboBoxSchemesSelectedIndexChanged(object sender, EventArgs e)
    {
        // The selected scheme is applied asynchronously after this handler returns.
        jtf.RunAsync(async () => await LoadSelectedSchemeAsync().ConfigureAwait(true)).Forget();
    }

    /// <summary>
    /// Applies the background color.
    /// </summary>
    public async Task ApplyBackgroundColorAsync()
    {
        // Asks the current scheme for its page background, passing the browser's current page
        // color. It then sets the picker and browser settings to the result and pushes it to the
        // preview.
        var color = PlayerData.LegacyColorScheme.GetHtmlPageBgColor(BrowserSettings.PageColor.Color);
        pageBackGroundColorPicker.Color = color;
        BrowserSettings.PageColor = color;
        await ApplySettingsAsync();
    }

    /// <summary>
    /// Occurs when [on selected scheme change].
    /// </summary>
    public event EventHandler OnSelectedSchemeChange;

    /// <summary>
    /// Does nothing when the combo box has no selected scheme. Otherwise the scheme becomes
    /// current, the button states follow it, and the page background and preview are refreshed
    /// before the color menu is pointed at the scheme and OnSelectedSchemeChange is raised.
    /// </summary>
    private async Task LoadSelectedSchemeAsync()
    {
        if (comboBoxSchemes.SelectedScheme != null)
        {
            PlayerData.LegacyColorScheme = comboBoxSchemes.SelectedScheme;
            UpdateDeleteSchemeButton();
            await ApplyBackgroundColorAsync();
            await UpdatePreviewAsync();
            colorMenu.ColorProvider = comboBoxSchemes.SelectedScheme;
            comboBoxSchemes.Invalidate();
            if (OnSelectedSchemeChange != null)
            {
                OnSelectedSchemeChange(null, EventArgs.Empty);
            }
        }
    }

    private void UpdateDeleteSchemeButton()
    {
        // Reset is enabled when any collection scheme has the current scheme's name.
        this.buttonDeleteScheme.Enabled = CanDelete();
        this.buttonReset.Enabled = CanReset();
    }

    private void ComboBoxFontsSelectedIndexChanged(object sender, EventArgs e)
    {
        // Passes the player's current font, the newly picked one, a setter for FontName and
        // UpdatePreviewFontAsync to refresh the preview font.
        jtf.RunAsync(async () => await UpdateFontAsync(Factory.CurrentPlayer.FontName,
            comboBoxFonts.SelectedFontName,
            fontName => { Factory.CurrentPlayer.FontName = fontName; },
            UpdatePreviewFontAsync).ConfigureAwait(true)).Forget();
    }

    private void ComboBoxCaptionsFontsSelectedIndexChanged(object sender, EventArgs e)
    {
        // An empty caption font selection is ignored, and no preview callback is passed for
        // caption fonts.
        if (string.IsNullOrEmpty(comboBoxCaptionsFonts.SelectedFontName)) return;
        jtf.RunAsync(async () => await UpdateFontAsync(Factory.CurrentPlayer.ClosedCaptionsFontName,
            comboBoxCaptionsFonts.SelectedFontName,
            fontName => { Factory.CurrentPlayer.ClosedCaptionsFontName = fontName; }).ConfigureAwait(true)).Forget();
    }

    private void TextBoxSizeChanged(object sender, EventArgs e)
    {
        // The value is truncated to an int percent. The spinner limits it to 75–200.
        jtf.RunAsync(async () => await UpdateTextSizeAsync((int)textSizeBox.Value).ConfigureAwait(true)).Forget();
    }

    /// <summary>
    /// True when at least one scheme is not a master scheme. An empty collection gives false.
    /// </summary>
    private static bool HasCustomScheme(Design.Publish.Player.IPlayerColorSchemes schemes)
    {
        return schemes.Items.Any(scheme => !scheme.IsMaster);
    }

    /// <summary>
    /// A scheme counts as listed only when an item has both the same name and the same file name,
    /// compared ordinally. OfType skips header items.
    /// </summary>
    private static bool HasScheme(Design.Publish.Player.PlayerColorScheme scheme, ColorSchemeComboBoxEx schemesComboBox)
    {
        return schemesComboBox.Items.OfType<Design.Publish.Player.PlayerColorScheme>().Any(
            item => String.CompareOrdinal(item.Name, scheme.Name) == 0 && (String.CompareOrdinal(item.Filename, scheme.Filename) == 0));
    }

    /// <summary>
    /// Rebuilds the list in sections. The current scheme comes first under a custom header when it
    /// has no file or lives in the new-scheme folder. The other non-master schemes follow, then the
    /// master schemes under a built-in header. Schemes whose Theme is "unified" are left out of
    /// both loops, and customLoaded keeps the custom header from being added twice.
    /// </summary>
    private void LoadSchemes()
    {
        comboBoxSchemes.BeginUpdate();
        try
        {
            comboBoxSchemes.Items.Clear();
            comboBoxSchemes.Sorted = false;
            // The finally block still ends the update here, but the selection at the end is not
            // set.
            if (ColorSchemes == null) return;
            var customLoaded = false;

            // A file name that points at a missing file is cleared, so the next branch treats such
            // a scheme as an unsaved player scheme.
            if (!string.IsNullOrEmpty(PlayerData.LegacyColorScheme.Filename) &&
                !_IO.File.Exists(PlayerData.LegacyColorScheme.Filename))
            {
                PlayerData.LegacyColorScheme.Filename = string.Empty;
            }

            // Add the player scheme at the top  of the combobox, if it has no filename set
            if (string.IsNullOrEmpty(PlayerData.LegacyColorScheme.Filename))
            {
                this.comboBoxSchemes.AddItem(
                    new ColorSchemeItem(
                        Design.Properties.Resources.PlayerColorAndEffectsTabComboBoxSchemesCustomItem,
                        true));

                customLoaded = true;

                comboBoxSchemes.Items.Add(PlayerData.LegacyColorScheme);
                PlayerData.LegacyColorScheme.IsPlayerScheme = true;
            }
            else if (PlayerData.LegacyColorScheme.Filename.Contains(
                PlayerData.ColorSchemes.GetNewSchemeFolder(), StringComparison.OrdinalIgnoreCase))
            {
                this.comboBoxSchemes.AddItem(
                    new ColorSchemeItem(
                        Design.Properties.Resources.PlayerColorAndEffectsTabComboBoxSchemesCustomItem,
                        true));

                customLoaded = true;

                comboBoxSchemes.Items.Add(PlayerData.LegacyColorScheme);
                // A scheme from the new-scheme folder counts as the player scheme only while
                // PlayerData has no file name.
                PlayerData.LegacyColorScheme.IsPlayerScheme = string.IsNullOrEmpty(PlayerData.FileName);
            }

            // Add the schemes found in folder
            if (HasCustomScheme(ColorSchemes))
            {
                if (!customLoaded)
                {
                    this.comboBoxSchemes.AddItem(
                        new ColorSchemeItem(
                            Design.Properties.Resources.PlayerColorAndEffectsTabComboBoxSchemesCustomItem,
                            true));
                }

                foreach (var playerColorScheme in ColorSchemes.Schemes)
                {
                    if (!ReferenceEquals(playerColorScheme, PlayerData.LegacyColorScheme))
                    {
                        // Every scheme other than the current one loses the player-scheme flag.
                        playerColorScheme.IsPlayerScheme = false;
                    }

                    // HasScheme keeps the current scheme, already added above, from being listed
                    // twice.
                    if (!playerColorScheme.IsMaster 
                        && playerColorScheme.Theme != "unified" 
                        && !HasScheme(playerColorScheme, comboBoxSchemes))
                    {
                        comboBoxSchemes.Items.Add(playerColorScheme);
                    }
                }
            }

            // add master schemes
            this.comboBoxSchemes.AddItem(
                new ColorSchemeItem(
                    Design.Properties.Resources.PlayerColorAndEffectsTabComboBoxSchemesBuiltInItem,
                    true));

            foreach (var playerColorScheme in this.ColorSchemes.Schemes)
            {
                if (playerColorScheme.IsMaster 
                    && playerColorScheme.Theme != "unified")
                {
                    comboBoxSchemes.Items.Add(playerColorScheme);
                }
            }
        }
        finally
        {
            comboBoxSchemes.EndUpdate();
        }

        // The selection is set after EndUpdate, so it picks from the finished list.
        comboBoxSchemes.SelectedScheme = SelectedScheme;
    }

    /// <summary>
    /// Wraps PlayerData.LegacyColorScheme. The setter ignores the value while the current scheme is
    /// null or when the value is the same object.
    /// </summary>
    private Design.Publish.Player.PlayerColorScheme SelectedScheme
    {
        get { return PlayerData.LegacyColorScheme; }
        set
        {
            if (PlayerData.LegacyColorScheme != null && !ReferenceEquals(PlayerData.LegacyColorScheme, value))
            {
                PlayerData.LegacyColorScheme = value;
            }
        }
    }

    private void ButtonDeleteSchemeClick(object sender, EventArgs e)
    {
        // Master schemes are never deleted. The user must confirm, and if the file cannot be
        // deleted nothing else changes.
        if (SelectedScheme == null || SelectedScheme.IsMaster)
        {
            return;
        }

        if (MessageBoxEx.ShowWarning(
            string.Format(Properties.Resources.PlayerColorAndEffectsTabDeleteSchemeConfirmationText, SelectedScheme.Name),
            MessageBoxButtons.YesNo
        ) != DialogResult.Yes)
        {
            return;
        }

        // delete from disk
        if (!IO.FileHelper.TryDelete(SelectedScheme.Filename))
        {
            return;
        }

        // remove from ui schemes list
        PlayerData.ColorSchemes.Delete(SelectedScheme);

        // reset currect scheme
        PlayerData.LegacyColorScheme = ColorSchemes.Schemes[0];

        // find player custom scheme
        foreach (var item in comboBoxSchemes.Items)
        {
            // After deletion the first collection scheme becomes current, unless the combo box
            // still holds a scheme without a file name, which takes over instead.
            var playerScheme = item as Design.Publish.Player.PlayerColorScheme;
            if (playerScheme != null && string.IsNullOrEmpty(playerScheme.Filename))
            {
                PlayerData.LegacyColorScheme = playerScheme;
                break;
            }
        }

        // Rebuilds the list so the deleted scheme disappears and the new current scheme is
        // selected.
        LoadSchemes();
    }

    /// <summary>
    /// Writes the pickers and spinner into the selected menu item's colors. Editing a master
    /// scheme, or one in the new-scheme folder, first switches to a clone that has no file and is
    /// marked as the player scheme, so that scheme's file is left untouched. Because LoadSchemes
    /// resets the menu, the chosen item and picker colors are saved and restored around it. While
    /// updatingcolors is set, the switch, the Modified flag, the preview update and the event are
    /// all skipped.
    /// </summary>
    private async Task ColorChangedAsync()
    {
        var isnew = PlayerData.LegacyColorScheme.Filename != null &&
                    PlayerData.LegacyColorScheme.Filename.Contains(PlayerData.ColorSchemes.GetNewSchemeFolder(), StringComparison.OrdinalIgnoreCase);

        if (!updatingcolors && (PlayerData.LegacyColorScheme.IsMaster || isnew))
        {
            // User has  changed the color from a master scheme or new scheme
            // put us in a player scheme so we dont change the master scheme file
            var toptext = colorPicker.Color; 
            var bottomText = colorPickerB.Color;
            string category = colorMenu.SelectedItem.OwnerItem.Text;
            string colorName = colorMenu.SelectedItem.Text;
            var newScheme = (Design.Publish.Player.PlayerColorScheme)PlayerData.LegacyColorScheme.Clone();
            newScheme.IsMaster = false;
            newScheme.IsPlayerScheme = true;
            newScheme.Filename = string.Empty;
            PlayerData.LegacyColorScheme = newScheme;
            SelectedScheme = PlayerData.LegacyColorScheme;
            LoadSchemes();
            // Reselect the last item since loading schemes clears it
            colorMenu.SetSelectedColor(category, colorName);
            colorPicker.Color = toptext;
            colorPickerB.Color = bottomText;
        }

        var clrTop = colorPicker.Color.ToColor(ProjectProvider.DrawingTheme);
        var clrBottom = Color.Empty;
        // The bottom color is read only when its picker is visible. Otherwise Color.Empty is
        // stored as the second color, if the fill has one.
        if (colorPickerB.Visible)
        {
            clrBottom = colorPickerB.Color.ToColor(ProjectProvider.DrawingTheme);
        }

        // The spinner shows transparency, but Alpha stores opacity. A spinner value of 30 gives
        // Alpha 70, and ColorMenuSelectedItemChanged turns Alpha 70 back into 30.
        int transparency = 100 - (int)spinnerTransparency.Value;
        ToolStripItem smi = colorMenu.SelectedItem;
        IPlayerColorSchemeColor pcolor = smi.Tag as IPlayerColorSchemeColor;
        if (pcolor != null)
        {
            IList<IPlayerColor> colors = pcolor.Fill.Colors;
            if (colors.Count > 0)
            {
                colors[0].RGB = clrTop;
                colors[0].Alpha = transparency;
                if (colors.Count > 1)
                {
                    colors[1].RGB = clrBottom;
                    colors[1].Alpha = transparency;
                }
            }
            // Redraws the menu item's swatch from the updated colors.
            smi.Image = NamedColorMenuButton.CreateColorItemImage((IColorMenuColorItem)pcolor);
        }


        if (!updatingcolors)
        {
            this.SelectedScheme.Modified = true;
            colorMenu.Invalidate();
            comboBoxSchemes.Invalidate();
            await UpdatePreviewAsync();
            if (OnPlayerColorChanged != null)
            {
                OnPlayerColorChanged(this, new PlayerColorChangeEventArgs(pcolor));
            }
        }
    }

    /// <summary>
    /// With a bottom color, the top picker takes colorPickerB's width and the top-color label. With
    /// a single color, it takes the spinner's width and the plain color label, and the bottom
    /// picker and its label are hidden.
    /// </summary>
    private void UpdateControls()
    {
        colorPicker.Width = pickerBVisibleState ? colorPickerB.Width : spinnerTransparency.Width;
        labelExColorTop.Text = pickerBVisibleState
            ? Properties.Resources.PlayerColorAndEffectsTabLabelColorTopText
            : Properties.Resources.PlayerColorAndEffectsTabColorText;
        colorPickerB.Visible = labelBottomColor.Visible = pickerBVisibleState;
    }

    /// <summary>
    /// Whether the selected menu item has a second fill color. It is set in
    /// ColorMenuSelectedItemChanged and applied by UpdateControls.
    /// </summary>
    private bool pickerBVisibleState;

    /// <summary>
    /// Loads the item's fill into the pickers and spinner with updatingcolors set, so any change
    /// handlers raised meanwhile skip the scheme switch, the Modified flag, the preview and the
    /// event. Items without a color tag or with no colors are ignored.
    /// </summary>
    private void ColorMenuSelectedItemChanged(object sender, EventArgs e)
    {
        IPlayerColorSchemeColor pcolor = colorMenu.SelectedItem.Tag as IPlayerColorSchemeColor;
        if (pcolor == null)
        {
            return;
        }

        IPlayerColorSchemeColorFill colorFill = pcolor.Fill;
        if (colorFill.Colors.Count <= 0)
        {
            return;
        }

        Color top = colorFill.Colors[0].RGB;
        // A missing second color is read as Color.Empty, which marks a single-color item.
        Color bottom = (colorFill.Colors.Count > 1) ? colorFill.Colors[1].RGB : Color.Empty;
        updatingcolors = true;
        try
        {
            this.colorPicker.Color = top;
            if (bottom != Color.Empty)
            {
                this.colorPickerB.Color = bottom;
                pickerBVisibleState = true;
            }
            else
            {
                pickerBVisibleState = false;
            }

            UpdateControls();
            this.spinnerTransparency.Value = 100 - colorFill.Colors[0].Alpha;
        }
        finally
        {
            updatingcolors = false;
        }
    }

    private void ColorPickerThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        jtf.RunAsync(async () => await ColorChangedAsync().ConfigureAwait(true)).Forget();
    }

    private void ColorPickerBThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        jtf.RunAsync(async () => await ColorChangedAsync().ConfigureAwait(true)).Forget();
    }

    private void SpinnerTransparencyValueChanged(object sender, EventArgs e)
    {
        jtf.RunAsync(async () => await ColorChangedAsync().ConfigureAwait(true)).Forget();
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Outside both spinners, keys take the normal path. Inside a spinner, Enter is consumed
        // and other keys return false so they are not handled as command keys here.
        if (!spinnerTransparency.ContainsFocus && !textSizeBox.ContainsFocus)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Enter in the transparency spinner moves focus to the color menu. In the text size
        // spinner, Enter is only swallowed.
        Action action = spinnerTransparency.ContainsFocus ? new Action(() => colorMenu.Focus()) : null;
        return ProcessKeyPressForSpinnerBox(keyData, action);
    }

    private static bool ProcessKeyPressForSpinnerBox(Keys keyData, Action enterKeyAction)
    {
        if (keyData != Keys.Enter)
        {
            return false;
        }

        if (enterKeyAction != null)
        {
            enterKeyAction();
        }

        return true;
    }

    /// <summary>
    /// True when the collection holds a scheme whose name equals the current scheme's name
    /// ordinally. The current scheme matches itself when it is in the collection.
    /// </summary>
    private bool CanReset()
    {
        return PlayerData.ColorSchemes.Schemes.Exists(
            scheme => string.Compare(scheme.Name, PlayerData.LegacyColorScheme.Name, StringComparison.Ordinal) == 0);
    }

    /// <summary>
    /// Only a non-master current scheme whose file exists on disk can be deleted.
    /// </summary>
    private bool CanDelete()
    {
        return PlayerData.LegacyColorScheme != null && !PlayerData.LegacyColorScheme.IsMaster &&
               _IO.File.Exists(PlayerData.LegacyColorScheme.Filename);
    }

    private void ButtonResetClick(object sender, EventArgs e)
    {
        if (!CanReset())
        {
            return;
        }

        if (SelectedScheme == null)
        {
            return;
        }

        // Takes the first collection scheme with the current name, compared ordinally. An edited
        // clone that kept its source's name is replaced by that collection scheme, whose stored
        // colors are then shown.
        var theme = PlayerData.ColorSchemes.Schemes.Find(
            playerColorScheme => string.Compare(playerColorScheme.Name, SelectedScheme.Name, StringComparison.Ordinal) == 0);

        if (theme != null)
        {
            PlayerData.LegacyColorScheme = theme;
            LoadSchemes();
        }
    }

    private void LinkLabelAdvancedClick(object sender, EventArgs e)
    {
        // Toggles the advanced panel and pushes the page background to the preview again.
        ShowAdvanced = !ShowAdvanced;
        jtf.RunAsync(async () => await ApplySettingsAsync().ConfigureAwait(true)).Forget();
    }

    /// <summary>
    /// Mirrors the advanced panel's visibility and switches the link text between hide and show.
    /// </summary>
    private bool ShowAdvanced
    {
        get { return panelAdvanced.Visible; }
        set
        {
            panelAdvanced.Visible = value;
            linkLabelAdvanced.Text = value
                ? Properties.Resources.PlayerColorAndEffectsTabLinkLabelHideAdvancedText
                : Properties.Resources.PlayerColorAndEffectsTabShowLinkLabelShowAdvancedText;
        }
    }

    #region Controls

    private Windows.Forms.Metro.MetroLabel labelExBgColor;
    private Windows.Forms.Metro.MetroLabel labelBackgroundColor;
    private Windows.Forms.FontComboBox comboBoxFonts;
    private Windows.Forms.Metro.MetroLabel labelExFont;
    private Windows.Forms.Metro.MetroLabel labelFont;
    private Windows.Forms.PanelEx panelBottom;
    private Design.Controls.MetroColorPickerButton pageBackGroundColorPicker;
    private Windows.Forms.Metro.MetroToolButton buttonSaveAs;
    private Windows.Forms.Metro.MetroToolButton buttonReset;
    private Windows.Forms.Metro.MetroLinkLabel linkLabelAdvanced;
    private Windows.Forms.Metro.MetroToolButton buttonDeleteScheme;
    private Windows.Forms.Metro.MetroToolButton buttonNewScheme;
    private ColorSchemeComboBoxEx comboBoxSchemes;
    private Windows.Forms.Metro.MetroLabel labelColorScheme;
    private Windows.Forms.Metro.MetroLabel labelColorSchemes;
    private Windows.Forms.PanelEx panelAdvanced;
    private Windows.Forms.Metro.MetroLabel labelBottomColor;
    private Windows.Forms.Metro.MetroLabel labelExColorTop;
    private Windows.Forms.Metro.MetroNumericUpDown spinnerTransparency;
    private Windows.Forms.Metro.MetroLabel labelTransparency;
    private Controls.MetroColorPickerButton colorPickerB;
    private Controls.MetroColorPickerButton colorPicker;
    private Windows.Forms.Metro.MetroLabel labelItem;
    private Windows.Forms.PanelEx panelColorMenu;
    private Windows.Forms.Metro.MetroLabel labelTextSize;
    private Windows.Forms.Metro.MetroNumericUpDown textSizeBox;
    private Windows.Forms.PanelEx panelTop;
    protected Windows.Forms.FontComboBox comboBoxCaptionsFonts;
    protected Windows.Forms.Metro.MetroLabel labelExCaptionFont;
    #endregion

    /// <summary>
    /// True only while ColorMenuSelectedItemChanged loads an item into the controls.
    /// ColorChangedAsync checks it to tell those updates from user edits.
    /// </summary>
    private bool updatingcolors;
    #region MyRegion


    /// <summary>
    /// Reloads the fonts after a language change.
    /// </summary>
    public void NotifyLanguageChange()
    {
        LoadFonts();
    }
  
    #endregion

    private void PageBackGroundColorPickerThemeColorSelected(object sender, ThemeColorEventArgs e)
    {
        // The chosen background is always stored in the current scheme. Browser settings take it
        // only when the picker has theme colors and supports themes, and the preview is updated in
        // either case.
        PlayerData.LegacyColorScheme.AddHtmlPageBg(PageBackgroundColor());
        if (pageBackGroundColorPicker.ThemeColors != null && pageBackGroundColorPicker.SupportThemes)
        {
            BrowserSettings.PageColor = PageBackgroundColor();
        }

        jtf.RunAsync(async () => await ApplySettingsAsync().ConfigureAwait(true)).Forget();
    }
    private async Task ApplySettingsAsync()
    {
        // Does nothing without a preview tab. The preview background changes only for the
        // "classic" player type, while NotifyBackgroundColorChange runs for every type.
        if (PreviewTab != null)
        {
            System.Drawing.Color pcolor = this.PageBackgroundColor();
            if (this.Factory.CurrentPlayer.PlayerType == "classic")
            {
                await this.PreviewTab.UpdateBackgroundColorAsync(pcolor);
            }
            NotifyBackgroundColorChange(pcolor);
        }

    }
}
