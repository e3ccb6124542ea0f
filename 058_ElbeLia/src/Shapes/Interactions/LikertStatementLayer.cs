/*
 * Paints a Likert statement. The text box layer draws the text first; then, outside design and
 * edit modes, a radio is drawn in each of the statement's radio rectangles using its button
 * appearance and style. The radios are drawn checked except in preview, where they are drawn
 * unchecked. When a shape with no fill and no line is dragged, a half-transparent white box with a
 * black outline stands in for it, so the dragged area stays visible.
 */
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Interactions
{
    public sealed class LikertStatementLayer : TextBoxLayer
    {
        public LikertStatementLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        /// <summary>
        /// The radios are drawn after the base paint, so they appear on top of the text and
        /// background.
        /// </summary>
        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            base.OnPaintShape(e);
            if (!e.Contains(PaintState.Design) && !e.Contains(PaintState.EditMode))
            {
                // The shape is assumed to be a Likert statement, so the cast result is used
                // without a null check.
                ILikertStatementShape statement = Shape as ILikertStatementShape;
                var g = e.Graphics;
                QuickStyles.Load();
                var appearance = statement.ButtonAppearance;
                var theme = e.DrawingTheme;
                RadioButtonStyle style = statement.Style;
                var rects = statement.GetRadioRects();
                foreach(var radioRect in rects)
                {
                    var rect = radioRect;
                    // Radio rects are relative to the shape, so they are shifted to the paint
                    // bounds. Offset acts on a local copy of the loop item; the rect passed
                    // below is the one shifted.
                    rect.Offset(e.Bounds.Location);
                    // For example, a normal paint draws every radio checked, while a preview paint
                    // draws each one in the default state.
                    DrawItemState state = DrawItemState.Checked;
                    if (e.Contains(PaintState.Preview))
                        state = DrawItemState.Default;
                    RadioButtonShapeRenderer.DrawRadioButton(g, state,rect,appearance,
                       theme, style, PaintState.Default);
                }
            }
        }

        protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
        {
            // The plain box is used only when the shape has neither a fill nor a line; any other
            // shape uses the base drag painting.
            if (Shape.Appearance.FillType == FillType.None &&
                Shape.Appearance.LineType == LineType.None)
            {
                // An alpha of 127 out of 255 makes the white roughly half opaque, so content
                // underneath still shows through.
                using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White)))
                {

                    graphics.FillRectangle(brush, destRect);
                }
                graphics.DrawRectangle(Pens.Black, destRect.Left, destRect.Top, destRect.Width, destRect.Height);
            }
            else
            {
                base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
            }
        }
    }
}
