/*
 * Flat, borderless button that acts as a tab label, with its checked state setting the text color
 * and the cursor. The constructor fixes the font, flat style, transparent backgrounds and left
 * alignment. The shadowing properties below expose only getters and are hidden from the designer
 * and IntelliSense, so callers cannot change that setup through this type. Setting IsChecked
 * re-applies the color and cursor, and OnPaint draws the text itself inside the padding.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Controls
{
    public sealed class DialogTabButton : Button
    {
        private bool isChecked;
        /// <summary>
        /// Point size for the font built in the constructor from the theme font name.
        /// </summary>
        public const float DefaultTabButtonFontSize = 17f;

        /// <summary>
        /// Read-only shadow: FlatStyle cannot be assigned through this type, while base.FlatStyle
        /// keeps the Flat value set in the constructor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new FlatButtonAppearance FlatAppearance
        {
            get { return base.FlatAppearance; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Font Font
        {
            get { return base.Font; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color ForeColor
        {
            get { return base.ForeColor; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ContentAlignment TextAlign
        {
            get { return base.TextAlign; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Cursor Cursor
        {
            get { return base.Cursor; }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            // Every assignment, even one that repeats the current value, re-applies the cursor and
            // text color; no change event is raised.
            set
            {
                isChecked = value;
                OnIsCheckedChanged();
            }
        }

        public DialogTabButton()
        {
            base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, DefaultTabButtonFontSize);
            base.FlatStyle = FlatStyle.Flat;
            // Transparent checked, pressed and hover backgrounds stop the flat button from tinting
            // on mouse interaction, and a border size of 0 removes its outline.
            FlatAppearance.CheckedBackColor = Color.Transparent;
            FlatAppearance.MouseDownBackColor = Color.Transparent;
            FlatAppearance.MouseOverBackColor = Color.Transparent;
            FlatAppearance.BorderSize = 0;
            base.TextAlign = ContentAlignment.MiddleLeft;
            // isChecked starts false, so this call applies the unchecked look at construction: a
            // hand cursor and the RibbonTabText color.
            OnIsCheckedChanged();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Base painting is skipped, so only the background, the text and an optional focus
            // rectangle appear.
            OnPaintBackground(pevent);

            // The text area is the client area minus Padding; for example, Width 120 with Padding
            // 8 on every side gives X 8 and width 104.
            var rectangle = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);

            // Alignment is always MiddleLeft here, whatever TextAlign holds; long labels stay on
            // one line and are cut with an ellipsis.
            MetroRenderer.DrawText(pevent.Graphics, Text, Font, rectangle, ForeColor, MetroRenderer.CreateTextFormatFlags(this, ContentAlignment.MiddleLeft, new MetroRendererTextOptions { ShowEllipsis = true, WordWrap = false }));

            if (Focused && ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(pevent.Graphics, rectangle);
            }
        }

        private void OnIsCheckedChanged()
        {
            // Checked tabs show the default cursor, and unchecked ones a hand to show they can be
            // clicked.
            base.Cursor = IsChecked ? DefaultCursor : Cursors.Hand;
            base.ForeColor = IsChecked ? MetroTheme.ColorTable.RibbonSelectedTabText : MetroTheme.ColorTable.RibbonTabText;
        }
    }
}
