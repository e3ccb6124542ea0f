/*
 * A gallery button for one feedback master slide. It shows the master's thumbnail in a framed,
 * rounded box with the master name below, plus a tooltip whose description reflects how often the
 * master is used. Its height is fixed and its width is derived from the thumbnail. Selection is
 * reported to the owning gallery before the base handling runs. The master that the current slide
 * uses by default gets the current-item highlight.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Model;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using SD = System.Drawing;
using Zaldaren.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class FeedbackMasterGalleryButton : RibbonGalleryButton<FeedbackMasterPopupData>
   {
      private readonly IGalleryEvents<FeedbackMasterGalleryButton> popup;
      private SuperToolTip tooltip;

      public FeedbackMasterGalleryButton(IGalleryEvents<FeedbackMasterGalleryButton> popup, ICommand command,
         FeedbackMasterPopupData item) : base(command, item)
      {
         this.popup = popup;
         InitializeComponent();

         Text = item.Text;

         TextContentRelation = TextContentRelation.TextBelow;

         TextSpace = 50;
      }

      /// <summary>
      /// The tooltip is built on first read and cached, so later changes to the name or use count
      /// are not reflected; assigned values are ignored.
      /// </summary>
      public override SuperToolTip ToolTip
      {
         get => tooltip ?? (tooltip = new SuperToolTip(
                   string.Format(Properties.Resources.FeedbackMasterGalleryButtonTooltip, Text), ToolTipDescription,
                   null, false));
         set { }
      }

      private string ToolTipDescription
      {
         get
         {
            string description;
            // Picks the resource by count: 0 and 1 get their own texts, and any other count, such
            // as 4, uses the format that takes both the count and the name.
            switch (Item.MasterSlide.UseCount)
            {
               case 0:
                  description = string.Format(Properties.Resources.FeedbackMasterGalleryButtonTooltipExtendedNone,
                     Text);
                  break;
               case 1:
                  description = string.Format(Properties.Resources.FeedbackMasterGalleryButtonTooltipExtendedSingle,
                     Text);
                  break;
               default:
                  description = string.Format(Properties.Resources.FeedbackMasterGalleryButtonTooltipExtended, Item.MasterSlide.UseCount, Text);
                  break;
            }

            return description;
         }
      }

      private void InitializeComponent()
      {
         ShowText = true;
      }

      /// <summary>
      /// This is the size of the button in the gallery
      /// No scaling is used for the button size, it's always fixed
      /// </summary>
      protected override Size MeasureCore(RenderingContext context)
      {
         const int HEIGHT = 125;
         const int PREVIEW_WIDTH = 200;
         const int GALLERY_NAME_HEIGHT = 20 + 8;
         const int MARGIN = 16;

         // The preview may be at most 200 by 125 - 28 - 16 = 81 pixels; with no image the preview
         // fills that whole box.
         var maxHeightPreview = HEIGHT - GALLERY_NAME_HEIGHT - MARGIN;
         var imageRect = new Rectangle(default, Image?.Size ?? new Size(PREVIEW_WIDTH, maxHeightPreview));
         // The width comes from fitting the image rectangle into the 200x81 box and adding 8 plus
         // the 16 margin, so a fitted width of 162 gives a button 186 wide.
         imageRect = DrawingHelper.ShrinkRectangleToFit(
            new Rectangle(0, 0, PREVIEW_WIDTH, maxHeightPreview), imageRect);

         var width = imageRect.Width;

         return new Size(width + 8 + MARGIN, HEIGHT);
      }

      /// <summary>
      /// Passes a null context, which MeasureCore never reads; the popup uses this width to size
      /// its viewport.
      /// </summary>
      public int Width => MeasureCore(null).Width;

      protected override Size MeasureContent()
      {
         // Content is measured at the master slide's own size, independently of MeasureCore.
         return Item.Size;
      }

      protected override bool OnSelected(ActivateEventArgs e)
      {
         if (popup != null)
         {
            popup.NotifyItemSelected(this);
         }

         return base.OnSelected(e);
      }

      protected override void DrawForeground(RenderingContext context)
      {
         var g = context.Graphics;
         var bounds = Bounds;

         g.InterpolationMode = InterpolationMode.HighQualityBicubic;

         // The bottom 20 pixels are reserved for the name line.
         bounds.Height -= 20;

         // Border
         var borderRect = bounds;
         borderRect.Inflate(-4, -4);

         var image = Image;

         using var backBrush = new SolidBrush(MetroTheme.ColorTable.ScenesListBackgroundColor);
         using var borderPen = new Pen(MetroTheme.ColorTable.SeparatorLightColor);
         g.FillRectangle(backBrush, borderRect);

         g.DrawRectangle(borderPen, borderRect);

         // The image and the badge use the frame shrunk by 16 more pixels on each side.
         borderRect.Inflate(-16, -16);

         if (image != null)
         {
            var imageRect =
               DrawingHelper.ShrinkImageToFit(borderRect, new Rectangle(0, 0, image.Width, image.Height), image);

            // The thumbnail is clipped to a rounded rectangle with a 3-pixel radius, and the same
            // path is then stroked as its border.
            using var path = RoundedRectanglePath.GetRoundedRectanglePath(imageRect, 3, Zaldaren.Drawing.Drawing2D.RoundedCorner.All);

            g.PerformActionAndRestoreState(() =>
            {
               using var region = new Region(path);

               g.IntersectClip(region);

               g.DrawImage(image, imageRect);

               g.ResetClip();
            });

            g.DrawPath(borderPen, path);
         }

         if (Item.IsNew)
         {
            PaintNewBadge(g, borderRect);
         }

         // The name line starts 2 pixels above the reduced bounds' bottom and is 20 high, so it
         // sits in the reserved strip; long names are cut with an ellipsis on one line.
         var textRect = new Rectangle(bounds.Left, bounds.Bottom - 2, bounds.Width, 20);

         using var format = new StringFormat
         {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
         };

         var text = Text;
         g.TextRenderingHint = SD.Text.TextRenderingHint.ClearTypeGridFit;

         using var textBrush = new SolidBrush(MetroTheme.ColorTable.LabelTextColor);
         g.DrawString(text, Font, textBrush, textRect, format);
      }

      private static void PaintNewBadge(Graphics g, Rectangle imageBorderRect)
      {
         var newBadgeSize = FeatureBadge.SizeForFontSize(g, 10, FeatureBadgeType.New);
         // The badge is placed so its bottom-right corner lies 8 pixels right of and below the
         // image area's corner; for example, a 30x14 badge with the corner at (100, 80) starts at
         // (78, 74).
         var newBadgePoint = imageBorderRect.BottomRight();
         newBadgePoint.Offset(8, 8);
         newBadgePoint.Offset(-newBadgeSize.Width, -newBadgeSize.Height);
         FeatureBadge.PaintAtFontSize(g, newBadgePoint, 10, FeatureBadgeType.New);
      }

      protected override void DrawBackground(RenderingContext context)
      {
         // ProjectProvider.CurrentSlide must be non-null whenever the button paints its
         // background.
         if (ProjectProvider.CurrentSlide.DefaultFeedbackMaster ==
             Item.MasterSlide)
         {
            DrawCurrentHighlight(context);
         }
         else
         {
            base.DrawBackground(context);
         }
      }

      public override Image Image
      {
         // The image is read from the data item on every access, and assigned values are ignored.
         get => Item?.Image;
         set {}
      }

      protected override void DrawContent(RenderingContext context, DrawState state)
      {
         // The previous mode is saved before switching to HighQualityBicubic and restored
         // afterwards.
         var oldInterpolationMode = context.Graphics.InterpolationMode;
         context.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
         base.DrawContent(context, state);
         context.Graphics.InterpolationMode = oldInterpolationMode;
      }

   }
}
