/*
 * A gallery button that previews and applies a slider track quick style. Selecting it sets the
 * formatter context's track style inside one undo group. The preview fills the button white,
 * builds a 30-pixel-wide track outline for the track type derived from the style, and lets the
 * style, as an appearance, paint it. The appearance key name reported to the base is
 * "SliderTrack".
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes.Controls;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using Zaldaren.Enums;

namespace ElbeLia.Ribbon.Widgets
{
   public sealed class SliderTrackQuickStyleGalleryButton : QuickStyleGalleryButton
   {
      protected override void PerformQuickStyleSelection()
      {
         using (ProgramState.UndoManager.BeginUndoGrouping(Resources.TrackStyle, null))
         {
            exFormatterContext.SliderTrackQuickStyle = QuickStyle;
         }
      }

      protected override string GetShapeAppearanceKeyName => "SliderTrack";

      protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
      {
         g.FillRectangle(Brushes.White, bounds);
         g.SmoothingMode = SmoothingMode.AntiAlias;

         var trackType = SliderPainterFactory.GetSliderTrackTypeFromQuickStyle((IQuickStyle) QuickStyle);

         // Mini tracks are drawn 5 px high and all other track types 10 px high.
         var trackHeight = trackType == SliderTrackType.Mini ? 5 : 10;
         // The track is centered: in 44x32 bounds at the origin, a 10-high track sits at (7, 11)
         // with a size of 30x10.
         var trackRect = new Rectangle(bounds.Left + (bounds.Width - 30) / 2,
            bounds.Top + (bounds.Height - trackHeight) / 2,
            30,
            trackHeight);

         using (var path = new GraphicsPath())
         {
            switch (trackType)
            {
               case SliderTrackType.Round:
               case SliderTrackType.Mini:
                  {
                     // Round and Mini ends are half circles as wide and high as the track: the
                     // left one starts at 90° and the right one at -90°, each sweeping 180°, and
                     // they are joined into a capsule.
                     var radius = trackRect.Height;
                     path.AddArc(trackRect.Left, trackRect.Top, radius, trackRect.Height, 90, 180);
                     path.AddArc(trackRect.Right - radius, trackRect.Top, radius, trackRect.Height, -90, 180);
                     path.CloseAllFigures();
                  }
                  break;
               case SliderTrackType.Square:
                  path.AddRectangle(trackRect);
                  break;
               // Only Round, Mini and Square are handled; any other track type throws here.
               default:
                  throw new NotImplementedException();
            }

            ((IAppearance) QuickStyle).Paint(new PaintLayerEventArgs(ProjectProvider.DrawingTheme), g, trackRect, path);
         }
      }

      public SliderTrackQuickStyleGalleryButton(IQuickStylesGallery popup,
         IQuickStyle quickStyle) : base(popup, quickStyle)
      {
      }
   }
}
