/*
 * Font name combo box command. Its ribbon widget is a RibbonFontComboBox created on first access,
 * loaded from its MRU list and saved back when the main form closes. OnUpdate syncs the combo box
 * selection with FormatterContext.FontName and maps theme font names to plain names when needed.
 * The nested FormatterContextFontNameEditor, handed to the combo box, reads and writes the font
 * name through FormatterContext and Stage.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

using WidgetBase = Zaldaren.Ribbon.Items.WidgetBase;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonFontNameCommand : RibbonFontBaseCommand, IRibbonWidgetCommand
    {
        private RibbonFontComboBox fontcombobox;

        public RibbonFontNameCommand()
        {
            QuickAccessKey = "FF";
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontNameCommandToolTipTitle; }
        }


        /// <summary>
        /// No execute action; font changes go through the editor handed to the combo box.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (fontcombobox != null)
            {
                // EndUpdate sits in finally, so both early returns below still end the update.
                fontcombobox.BeginUpdate();
                try
                {
                    if (!Enabled)
                    {
                        fontcombobox.SelectedItem = null;
                        return;
                    }

                    var fontName = FormatterContext.FontName;
                    // A null font name leaves the current selection as it is.
                    if (fontName == null)
                        return;

                    var item = fontcombobox.GetItem(fontName);
                    // A theme font name missing from the list is converted to its themeless name,
                    // the items are refreshed, and the lookup is retried.
                    if (item == null && ThemeFontNames.IsThemeFontName(fontName))
                    {
                        fontName = ThemeFontNames.CreateFontNameWithoutTheme(fontName);
                        fontcombobox.UpdateItems(fontName);
                        item = fontcombobox.GetItem(fontName);
                    }

                    // Item may still be null here, which clears the selection while FontName still
                    // carries the name.
                    fontcombobox.SelectedItem = item;
                    fontcombobox.FontName = fontName;
                }
                finally
                {
                    fontcombobox.EndUpdate();
                }
            }
        }

        public RibbonFontComboBox FontComboBox
        {
            get
            {
                if (fontcombobox == null)
                {
                    fontcombobox = CreateRibbonFontComboBox();
                    fontcombobox.LoadMru();
                    // Subscribed once, when the combo box is created; the handler unsubscribes
                    // itself.
                    MainForm.FormClosing += MainForm_FormClosing;
                }
                return fontcombobox;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MainForm.FormClosing -= MainForm_FormClosing;
            fontcombobox?.SaveMru();
        }

        private RibbonFontComboBox CreateRibbonFontComboBox()
        {
            return new RibbonFontComboBox(new FormatterContextFontNameEditor(), true) { Command = this };
        }

        public WidgetBase Widget
        {
            get { return FontComboBox; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (fontcombobox != null)
                {
                    fontcombobox.Dispose();
                    fontcombobox = null;
                }
                
            }
        }

        private sealed class FormatterContextFontNameEditor : IFontNameEditor
        {
            /// <summary>
            /// Starts at the default font until SetFontName or ReplaceFonts stores another.
            /// </summary>
            private string fontName = Fonts.DefaultFont;

            public string GetFontName()
            {
                return fontName;
            }

            public string GetFontName(string suggestedFontName)
            {
                // A non-empty suggestion wins; null or empty falls back to the formatter context's
                // font name.
                if (!string.IsNullOrEmpty(suggestedFontName))
                {
                    return suggestedFontName;
                }

                return FormatterContext.FontName;
            }

            public void SetFontName(string newFontName)
            {
                fontName = newFontName;
            }

            public void ReplaceFonts(string newFontName)
            {
                // Uses the current project file's undo manager, so storing and applying the font
                // undo as one step.
                using (ProjectFile.Current.UndoManager.BeginUndoGrouping(Resources.ReplaceFonts))
                {
                    fontName = newFontName;
                    FormatterContext.FontName = newFontName;
                }
            }

            public bool CheckIfNeedInlineEdit(string newFontName)
            {
                return Stage.CheckIfNeedInlineEdit(textBox =>
                {
                    // Sets the text box default first; the inline edit then sets the selection
                    // font to the name mapped through MapFontNameToPlaceholder.
                    textBox.Appearance.DefaultFontName = newFontName;
                    textBox.InlineEdit(document =>
                        document.Selection.Font.Name = textBox.MapFontNameToPlaceholder(newFontName)
                        );
                });
            }

            public bool OnReturnKeyDown()
            {
                var editor = FormatterContext.TextEditor;
                // Returns false after moving focus to the text editor control, and true when no
                // editor control exists.
                if (editor != null && editor.Control?.Control != null)
                {
                    editor.Control.Control.Focus();
                    return false;
                }
                return true;
            }
        }

    }
}
