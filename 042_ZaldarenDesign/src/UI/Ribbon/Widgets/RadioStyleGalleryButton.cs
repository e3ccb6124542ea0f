using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// A radio button look of the quick style gallery, the radio button's form of
    /// <see cref="CheckStyleGalleryButton"/>: it reads and writes FormatterContext.RadioButtonQuickStyle.
    /// </summary>
    public sealed class RadioStyleGalleryButton : QuickStyleGalleryButton
    {
        public RadioStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
        {
        }

        protected override void PerformQuickStyleSelection()
        {
            using (FormatterContext.BeginUndoGrouping(Properties.Resources.RadioStyle))
            {
                FormatterContext.RadioButtonQuickStyle = this.QuickStyle;
            }
        }

        protected override string GetShapeAppearanceKeyName =>
            RadioButtonShape.GetKeyNameFromStyle("RadioButton", RadioButtonShapeRenderer.QuickStyleToRadioStyle(this.QuickStyle));

        protected internal override void SetDefaultShapeAppearance()
        {
            base.SetDefaultShapeAppearance();
            ProjectProvider.Current.DefaultRadioStyle = RadioButtonShapeRenderer.QuickStyleToRadioStyle(this.QuickStyle);
        }

        protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Zaldaren.Enums.RadioButtonStyle style = RadioButtonShapeRenderer.QuickStyleToRadioStyle(this.QuickStyle);
            int radiosize = RadioButtonShapeRenderer.GetRadioSize(style, 38);
            Rectangle rectangle = new Rectangle(bounds.Left + (bounds.Width - radiosize) / 2, bounds.Top + (bounds.Height - radiosize) / 2, radiosize, radiosize);

            RadioButtonShapeRenderer.DrawRadioButton(g, DrawItemState.Checked, rectangle, QuickStyle, ProjectProvider.DrawingTheme, style, PaintState.Default);
        }
    }
}
