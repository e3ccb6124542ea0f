/*
 * Shows one tile of the check-box quick style gallery: it paints a checked box in its style and
 * applies that style when chosen. Selecting the tile sets FormatterContext.CheckBoxQuickStyle
 * inside an undo group, so the change undoes as one step. Setting the default appearance also
 * records the matching check style on the current project provider.
 */
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class CheckStyleGalleryButton : QuickStyleGalleryButton
    {
        public CheckStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
        {

        }
        
        protected override void PerformQuickStyleSelection()
        {
            using (FormatterContext.BeginUndoGrouping(Properties.Resources.CheckStyle))
            {
                FormatterContext.CheckBoxQuickStyle = this.QuickStyle;
            }
        }

        protected override string GetShapeAppearanceKeyName
        {
            get
            {
                // The key combines the fixed prefix CheckBox with the check style converted from
                // this quick style.
                return CheckBoxShape.GetKeyNameFromStyle("CheckBox", CheckBoxShapeRenderer.QuickStyleToCheckStyle(this.QuickStyle));
            }
        }

        protected internal override void SetDefaultShapeAppearance()
        {
            base.SetDefaultShapeAppearance();
            ProjectProvider.Current.DefaultCheckStyle = CheckBoxShapeRenderer.QuickStyleToCheckStyle(this.QuickStyle);
        }


        protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Zaldaren.Enums.CheckBoxStyle style = CheckBoxShapeRenderer.QuickStyleToCheckStyle(this.QuickStyle);
            int checksize = CheckBoxShapeRenderer.GetCheckSize(style, 38);

            // Centres the box; for bounds 50 pixels wide and a check size of 20, it starts 15
            // pixels from the left.
            Rectangle rectangle = new Rectangle(bounds.Left + (bounds.Width - checksize) / 2, bounds.Top + (bounds.Height - checksize) / 2, checksize, checksize);

            // Always drawn in the checked state, so the preview shows the check mark.
            CheckBoxShapeRenderer.DrawCheckBox(g, DrawItemState.Checked, rectangle, QuickStyle, ProjectProvider.DrawingTheme, style, PaintState.Default);
        }
    }
}
