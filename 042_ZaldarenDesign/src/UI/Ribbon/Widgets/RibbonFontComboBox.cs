using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Text;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// The ribbon's font name box: an editable box over a list of the theme's heading and body
    /// fonts (when asked for), the recently used fonts and every installed font, each drawn in its
    /// own face. Picking an entry or typing a name and pressing Enter hands the name to the font
    /// name editor, which applies it; the recently used fonts are kept in the registry between
    /// sessions (<see cref="LoadMru"/>, <see cref="SaveMru"/>).
    /// </summary>
    public sealed class RibbonFontComboBox : RibbonComboBox
    {
        private const int MaxRecentFonts = 10;
        private const float ItemFontSize = 12;

        private readonly IFontNameEditor fontNameEditor;
        private readonly bool showThemeFonts;
        private readonly List<RibbonFontComboBoxItem> recentItems = new();
        private readonly List<RibbonFontComboBoxItem> fontItems = new();
        private RibbonFontComboBoxItem majorItem;
        private RibbonFontComboBoxItem minorItem;

        public RibbonFontComboBox(IFontNameEditor fontNameEditor, bool showThemeFonts)
        {
            this.fontNameEditor = fontNameEditor;
            this.showThemeFonts = showThemeFonts;
            Editable = true;
            DisplaySize = new Size(130, 22);
            DropDownSize = new Size(290, 420);
            TextBox.KeyDown += TextBox_KeyDown;

            foreach (GdiFont font in Fonts.Definitions.FontFamilies.OrderBy(font => font.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                fontItems.Add(new RibbonFontComboBoxItem(this, font));
            }

            RebuildItems();
        }

        private static string MruRegistryKey => Zaldaren.Configuration.RegistryHelper.CommonRegistryPath + @"\Fonts\MRU";

        /// <summary>The name shown in the box.</summary>
        public string FontName
        {
            get => Value;
            set => Value = value ?? string.Empty;
        }

        /// <summary>The entry of the font (a plain or a theme font name); null when the list has none.</summary>
        public WidgetBase GetItem(string fontName)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return null;
            }

            return AllItems().FirstOrDefault(item => string.Equals(item.Text, fontName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds an entry for a font name the list lacks (a font that is not installed, say).</summary>
        public void UpdateItems(string fontName)
        {
            if (string.IsNullOrEmpty(fontName) || fontItems.Any(item => string.Equals(item.Text, fontName, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            fontItems.Add(new RibbonFontComboBoxItem(this, new GdiFont(fontName, ItemFontSize)));
            fontItems.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase));
            RebuildItems();
        }

        /// <summary>
        /// Moves the font to the top of the recently used fonts and returns its entry there (null
        /// for no font). Theme entries keep their place: a theme font is not listed as recent.
        /// </summary>
        public RibbonFontComboBoxItem AddToMru(GdiFont font, RibbonFontItemType type)
        {
            if (font == null)
            {
                return null;
            }

            if (type != RibbonFontItemType.Other)
            {
                return type == RibbonFontItemType.Major ? majorItem : minorItem;
            }

            RibbonFontComboBoxItem item = recentItems.FirstOrDefault(recent => string.Equals(recent.GdiFont.Name, font.Name, StringComparison.OrdinalIgnoreCase))
                                          ?? new RibbonFontComboBoxItem(this, font);
            recentItems.Remove(item);
            recentItems.Insert(0, item);
            if (recentItems.Count > MaxRecentFonts)
            {
                recentItems.RemoveRange(MaxRecentFonts, recentItems.Count - MaxRecentFonts);
            }

            RebuildItems();
            return item;
        }

        /// <summary>Reads the recently used fonts kept by <see cref="SaveMru"/>; fonts no longer installed are skipped.</summary>
        public void LoadMru()
        {
            using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MruRegistryKey);
            if (key == null)
            {
                return;
            }

            recentItems.Clear();
            foreach (string valueName in key.GetValueNames().OrderBy(name => name, StringComparer.Ordinal))
            {
                GdiFont font = Fonts.Definitions.GetFontNameDefinition(key.GetValue(valueName) as string);
                if (font != null && recentItems.Count < MaxRecentFonts)
                {
                    recentItems.Add(new RibbonFontComboBoxItem(this, font));
                }
            }

            RebuildItems();
        }

        /// <summary>Keeps the recently used fonts, in order, in the registry.</summary>
        public void SaveMru()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(MruRegistryKey, false);
            using var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(MruRegistryKey);
            if (key == null)
            {
                return;
            }

            for (int i = 0; i < recentItems.Count; i++)
            {
                key.SetValue(((char)('A' + i)).ToString(), recentItems[i].GdiFont.Name);
            }
        }

        protected override void OnBeforeDropDown(EventArgs e)
        {
            // The theme entries follow the current slide's theme.
            if (showThemeFonts)
            {
                RebuildItems();
            }

            base.OnBeforeDropDown(e);
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            // Updating is set while the command shows the selection's font; only the user's pick
            // is applied.
            if (!Updating && SelectedItem is RibbonFontComboBoxItem item && item.GdiFont != null)
            {
                ApplyFontName(item.SelectedFontName);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            ApplyFontName(fontNameEditor.GetFontName(Value));
            fontNameEditor.OnReturnKeyDown();
            e.SuppressKeyPress = true;
            e.Handled = true;
        }

        private void ApplyFontName(string fontName)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return;
            }

            fontNameEditor.ReplaceFonts(fontName);
            if (fontNameEditor.CheckIfNeedInlineEdit(fontName))
            {
                TextBox.SelectAll();
            }
        }

        private IEnumerable<RibbonFontComboBoxItem> AllItems() => Items.OfType<RibbonFontComboBoxItem>();

        private void RebuildItems()
        {
            BeginUpdate();
            try
            {
                WidgetBase selected = SelectedItem;
                Items.Clear();

                Zaldaren.Drawing.Theme.IThemeFonts themeFonts = showThemeFonts ? ProjectProvider.DrawingTheme?.ThemeFonts : null;
                if (themeFonts != null)
                {
                    Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.ThemeFonts));
                    majorItem = new RibbonFontComboBoxItem(this, RibbonFontItemType.Major) { GdiFont = GetFont(themeFonts.MajorFontName) };
                    minorItem = new RibbonFontComboBoxItem(this, RibbonFontItemType.Minor) { GdiFont = GetFont(themeFonts.MinorFontName) };
                    Items.Add(majorItem);
                    Items.Add(minorItem);
                }

                if (recentItems.Count > 0)
                {
                    Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.RecentlyUsedFonts));
                    foreach (var item in recentItems)
                    {
                        Items.Add(item);
                    }
                }

                Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.AllFonts));
                foreach (var item in fontItems)
                {
                    Items.Add(item);
                }

                if (selected != null && Items.IndexOf(selected) >= 0)
                {
                    SelectedItem = selected;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>The installed face of a font name; a face made for it when it is not installed.</summary>
        private static GdiFont GetFont(string name) =>
            Fonts.Definitions.GetFontNameDefinition(name) ?? new GdiFont(name ?? Fonts.DefaultFont, ItemFontSize);
    }
}
