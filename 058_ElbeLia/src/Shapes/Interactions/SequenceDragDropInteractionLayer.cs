/*
 * Paints a numbered badge beside each choice of a sequence drag-and-drop interaction on the design
 * surface, except when printing tab order or drawing thumbnails. After the base paint, it clips to
 * the first rectangle from GetClipRects and draws each badge as a black circle with a white ring
 * and a white "n." label, numbered in ChoiceShapes order. The earlier clip is restored in a
 * finally block, so later painting is not clipped.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Interactions;

  public sealed class SequenceDragDropInteractionLayer(Layers layers, IShape shape) : InteractionBaseLayer(layers, shape)
  {
     protected override void OnPaintSwf(PaintLayerEventArgs e)
     {
     base.OnPaintSwf(e);

     if (Shape is ISequenceDragDropInteractionShape sc && !e.Contains(PaintState.PrintTabOrder) && !e.Contains(PaintState.Thumbnail))
     {
       // The clip is saved before it is changed, so the finally block can restore it even if
       // drawing throws.
       var cliptBounds = e.Graphics.ClipBounds;

       try
       {
       var cliprects = GetClipRects(sc, false);

       e.Graphics.SetClip(cliprects[0]);

       using var font = new DeviceIndependentFont(ProjectProvider.Current.PlayerData.FontName, 13, FontStyle.Bold, GraphicsUnit.Point, 1, null, true);
       using var stringformat = new StringFormat(StringFormat.GenericDefault)
       {
         LineAlignment = StringAlignment.Center
       };

       e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
       var count = 0;

         foreach (var child in sc.ChoiceShapes.ToArray())
         {
           // The count goes up before drawing, so the first badge reads "1.".
           count++;
           stringformat.Alignment = StringAlignment.Center;
           e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

           using var halopen = new Pen(Color.White, 2);
           using var blackbrush = new SolidBrush(Color.Black);
           using var whitebrush = new SolidBrush(Color.White);

           // Centers the 28-unit badge on the child vertically: a child at Top 100 with Height 40
           // gives 100 + (40 - 28) / 2 = 106.
           var top = child.Top + ((child.Height - 28f) / 2);

           var rect = new RectangleF(Left + 1, top, 28f, 28f);
           // The text box sits 2 units below the circle, which moves the label down inside the
           // badge.
           var textrect = new RectangleF(Left + 1, top + 2f, 28f, 28f);

           e.Graphics.FillEllipse(blackbrush, rect);
           e.Graphics.DrawEllipse(halopen, rect);
           e.Graphics.DrawString(count + ".", font, whitebrush, textrect, stringformat);
         }
       }
       finally
       {
         e.Graphics.SetClip(cliptBounds);
       }
     }
     }
  }
