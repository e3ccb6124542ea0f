using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Decision
{
    /// <summary>
    /// A small formatting bar for one text editor: font name and size, bold, italic, underline,
    /// alignment, font growth, font colour and a format painter. Each button acts on the editor's
    /// selection and the bar follows the selection's format.
    /// </summary>
    public class FormattingControl : BaseUserControl
    {
        private static readonly float[] FontSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 48, 72 };

        protected MetroComboBox comboBoxFontName;
        protected MetroComboBox comboBoxFontSize;
        protected FormattingToolButton buttonBold;
        protected FormattingToolButton buttonItalic;
        protected FormattingToolButton buttonUnderline;
        protected FormattingToolButton buttonLeftJustify;
        protected FormattingToolButton buttonCenterJustify;
        protected FormattingToolButton buttonRightJustify;
        protected FormattingToolButton buttonIncreaseFontSize;
        protected FormattingToolButton buttonDecreaseFontSize;
        protected FormattingToolButton buttonFontColor;
        protected FormattingToolButton buttonPainter;

        private ITextEditor textEditor;
        private ITextControl subscribedControl;
        private bool updating;
        private (string Name, float? Size, bool? Bold, bool? Italic, bool? Underline, TextColor? ForeColor)? paintedFormat;

        public FormattingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The editor the bar formats; the bar follows its selection.
        /// </summary>
        public ITextEditor TextEditor
        {
            get => textEditor;
            set
            {
                if (subscribedControl != null)
                {
                    subscribedControl.SelectionChanged -= TextControlSelectionChanged;
                    subscribedControl = null;
                }

                textEditor = value;
                if (textEditor?.Control != null)
                {
                    subscribedControl = textEditor.Control;
                    subscribedControl.SelectionChanged += TextControlSelectionChanged;
                }

                UpdateControls();
            }
        }

        protected ITextControl TextControl => textEditor?.Control;

        private ITextFont SelectionFont => TextControl?.IsInitialized == true ? TextControl.Document.Selection.Font : null;

        private void TextControlSelectionChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Shows the selection's format on the bar.
        /// </summary>
        protected virtual void UpdateControls()
        {
            var font = SelectionFont;
            updating = true;
            try
            {
                buttonBold.Checked = font?.Bold == true;
                buttonItalic.Checked = font?.Italic == true;
                buttonUnderline.Checked = font?.Underline == true;
                comboBoxFontName.Text = font?.Name ?? string.Empty;
                comboBoxFontSize.Text = font?.Size?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;

                var alignment = TextControl?.IsInitialized == true ? TextControl.Document.Selection.Paragraph.Alignment : null;
                buttonLeftJustify.Checked = alignment == TextAlign.Left;
                buttonCenterJustify.Checked = alignment == TextAlign.Center;
                buttonRightJustify.Checked = alignment == TextAlign.Right;
                buttonPainter.Checked = paintedFormat != null;
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Gives the focus back to the editor after a button was used.
        /// </summary>
        protected void FocusEditor()
        {
            OnFocusEditor();
        }

        protected virtual void OnFocusEditor()
        {
        }

        private void ApplyToSelection(Action<ITextFont> apply)
        {
            var font = SelectionFont;
            if (font != null)
            {
                apply(font);
                UpdateControls();
                FocusEditor();
            }
        }

        private void ApplyAlignment(TextAlign alignment)
        {
            if (TextControl?.IsInitialized == true)
            {
                TextControl.Document.Selection.Paragraph.Alignment = alignment;
                UpdateControls();
                FocusEditor();
            }
        }

        private void ButtonFontColorClick(object sender, EventArgs e)
        {
            var font = SelectionFont;
            if (font == null)
            {
                return;
            }

            using (var dialog = new ColorDialog())
            {
                dialog.Color = font.ForeColor?.Color ?? Color.Black;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    ApplyToSelection(f => f.ForeColor = new TextColor(dialog.Color));
                }
            }
        }

        /// <summary>
        /// The first click takes the selection's format; the next click gives it to the selection
        /// then.
        /// </summary>
        private void ButtonPainterClick(object sender, EventArgs e)
        {
            var font = SelectionFont;
            if (font == null)
            {
                return;
            }

            if (paintedFormat is { } format)
            {
                paintedFormat = null;
                ApplyToSelection(f =>
                {
                    f.Name = format.Name;
                    f.Size = format.Size;
                    f.Bold = format.Bold;
                    f.Italic = format.Italic;
                    f.Underline = format.Underline;
                    f.ForeColor = format.ForeColor;
                });
            }
            else
            {
                paintedFormat = (font.Name, font.Size, font.Bold, font.Italic, font.Underline, font.ForeColor);
                UpdateControls();
            }
        }

        private void ComboBoxFontNameSelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!updating && comboBoxFontName.SelectedItem is string name)
            {
                ApplyToSelection(f => f.Name = name);
            }
        }

        private void ComboBoxFontSizeSelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!updating && comboBoxFontSize.SelectedItem is float size)
            {
                ApplyToSelection(f => f.Size = size);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && subscribedControl != null)
            {
                subscribedControl.SelectionChanged -= TextControlSelectionChanged;
                subscribedControl = null;
            }

            base.Dispose(disposing);
        }

        private static FormattingToolButton CreateButton(string name, Image image, Point location, EventHandler click)
        {
            var button = new FormattingToolButton
            {
                Name = name,
                Image = image,
                Location = location,
                Size = new Size(22, 22)
            };
            button.Click += click;
            return button;
        }

        private void InitializeComponent()
        {
            comboBoxFontName = new MetroComboBox();
            comboBoxFontSize = new MetroComboBox();
            buttonBold = CreateButton("buttonBold", StockResources.GetSharedImage(StockImages.Bold), new Point(0, 28), (s, e) => ApplyToSelection(f => f.Bold = !(f.Bold ?? false)));
            buttonItalic = CreateButton("buttonItalic", StockResources.GetSharedImage(StockImages.Italic), new Point(22, 28), (s, e) => ApplyToSelection(f => f.Italic = !(f.Italic ?? false)));
            buttonUnderline = CreateButton("buttonUnderline", StockResources.GetSharedImage(StockImages.Underline), new Point(44, 28), (s, e) => ApplyToSelection(f => f.Underline = !(f.Underline ?? false)));
            buttonLeftJustify = CreateButton("buttonLeftJustify", StockResources.GetSharedImage(StockImages.AlignLeft), new Point(70, 28), (s, e) => ApplyAlignment(TextAlign.Left));
            buttonCenterJustify = CreateButton("buttonCenterJustify", StockResources.GetSharedImage(StockImages.AlignCenter), new Point(92, 28), (s, e) => ApplyAlignment(TextAlign.Center));
            buttonRightJustify = CreateButton("buttonRightJustify", StockResources.GetSharedImage(StockImages.AlignRight), new Point(114, 28), (s, e) => ApplyAlignment(TextAlign.Right));
            buttonIncreaseFontSize = CreateButton("buttonIncreaseFontSize", StockResources.GetSharedImage(StockImages.FontGrow), new Point(289, 2), (s, e) => ApplyToSelection(f => f.GrowFontSize()));
            buttonDecreaseFontSize = CreateButton("buttonDecreaseFontSize", StockResources.GetSharedImage(StockImages.FontShrink), new Point(311, 2), (s, e) => ApplyToSelection(f => f.ShrinkFontSize()));
            buttonFontColor = CreateButton("buttonFontColor", StockResources.GetSharedImage(StockImages.FontColor), new Point(336, 2), ButtonFontColorClick);
            buttonPainter = CreateButton("buttonPainter", StockResources.GetSharedImage(StockImages.FormatPainter), new Point(358, 2), ButtonPainterClick);
            buttonItalic.Group = Zaldaren.Drawing.ToolButtonGroup.Middle;
            SuspendLayout();
            //
            // comboBoxFontName
            //
            comboBoxFontName.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFontName.Location = new Point(0, 2);
            comboBoxFontName.Name = "comboBoxFontName";
            comboBoxFontName.Size = new Size(230, 22);
            using (var fonts = new InstalledFontCollection())
            {
                comboBoxFontName.Items.AddRange(fonts.Families.Select(family => (object)family.Name).ToArray());
            }

            comboBoxFontName.SelectionChangeCommitted += ComboBoxFontNameSelectionChangeCommitted;
            //
            // comboBoxFontSize
            //
            comboBoxFontSize.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFontSize.Location = new Point(232, 2);
            comboBoxFontSize.Name = "comboBoxFontSize";
            comboBoxFontSize.Size = new Size(55, 22);
            comboBoxFontSize.Items.AddRange(FontSizes.Cast<object>().ToArray());
            comboBoxFontSize.SelectionChangeCommitted += ComboBoxFontSizeSelectionChangeCommitted;
            //
            // FormattingControl
            //
            Controls.Add(comboBoxFontName);
            Controls.Add(comboBoxFontSize);
            Controls.Add(buttonBold);
            Controls.Add(buttonItalic);
            Controls.Add(buttonUnderline);
            Controls.Add(buttonLeftJustify);
            Controls.Add(buttonCenterJustify);
            Controls.Add(buttonRightJustify);
            Controls.Add(buttonIncreaseFontSize);
            Controls.Add(buttonDecreaseFontSize);
            Controls.Add(buttonFontColor);
            Controls.Add(buttonPainter);
            Name = "FormattingControl";
            Size = new Size(395, 74);
            ResumeLayout(false);
        }
    }
}
