/*
 * A gallery button that previews and applies a slider thumb quick style. Picking it sets the
 * formatter context's thumb style inside one undo group. Each draw first takes the track type from
 * that context, and a change calls ClearImage before the base drawing runs. The preview fills the
 * button white and lets the slider painter built for the style and track type paint a thumb
 * centered in the button.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;

namespace ElbeLia.Ribbon.Widgets
{
   public sealed class SliderThumbStyleGalleryButton : QuickStyleGalleryButton
   {
      private SliderTrackType trackType;

      protected override void PerformQuickStyleSelection()
      {
         using (ProgramState.UndoManager.BeginUndoGrouping(Resources.TrackStyle, null))
         {
            exFormatterContext.SliderThumbQuickStyle = QuickStyle;
         }
      }

      public SliderTrackType TrackType
      {
         get => trackType;
         set
         {
            if (trackType != value)
            {
               trackType = value;
               ClearImage();
            }
         }
      }

      protected override void DrawContent(RenderingContext context, DrawState state)
      {
         // The track type is read from the context on every draw, so the preview follows the
         // selected slider's track.
         TrackType = exFormatterContext.SliderTrackType;
         base.DrawContent(context, state);
      }

      protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
      {
         g.FillRectangle(Brushes.White, bounds);
         g.SmoothingMode = SmoothingMode.AntiAlias;

         var sliderStyle = SliderPainterFactory.GetSliderStyleFromQuickStyle(QuickStyle, TrackType);

         var painter = SliderPainterFactory.Create(sliderStyle);

         // Both painting rectangles start at the origin and are inset 2 pixels on the left and
         // right.
         var paintLayerEventArgs = new PaintLayerEventArgs(null,
            g,
            new Rectangle(2, 0, bounds.Width - 4, bounds.Height),
            new Rectangle(2, 0, bounds.Width - 4, bounds.Height),
            0,
            PaintState.SmallButtonMask,
            DrawHandleState.Normal,
            string.Empty,
            null,
            null,
            ProjectProvider.DrawingTheme);

         // The other version shrank the knob of three styles (Rotella, SteamPower, WavyLine) that this
         // version's slider styles do not have: every knob takes the full button height.
         var knobHeight = bounds.Height;

         var thumbSize = painter.GetThumbSize(knobHeight, painter.DefaultThumbHeight);
         // A thumb that is too wide is scaled down with its aspect kept; a 50x100 thumb with 40
         // usable pixels becomes 40x80.
         if (thumbSize.Width > bounds.Width - 4)
         {
            // scale ratio
            float ratio = thumbSize.Height / thumbSize.Width;
            thumbSize.Width = bounds.Width - 4;
            thumbSize.Height = thumbSize.Width * ratio;
         }

         // The thumb is centered in the button, and Rectangle.Round rounds any fractional offsets.
         painter.PaintThumb(paintLayerEventArgs,
            QuickStyle,
            Rectangle.Round(new RectangleF((bounds.Width - thumbSize.Width) / 2,
               (bounds.Height - thumbSize.Height) / 2,
               thumbSize.Width,
               thumbSize.Height)));
      }

      public SliderThumbStyleGalleryButton(IQuickStylesGallery popup,
         IQuickStyle quickStyle) : base(popup, quickStyle)
      {
      }
   }
}
