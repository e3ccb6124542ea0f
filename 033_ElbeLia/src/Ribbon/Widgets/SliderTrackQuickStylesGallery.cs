/*
 * A quick styles gallery of slider track styles whose items are SliderTrackQuickStyleGalleryButton
 * instances; its current style is read from the formatter context.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Ribbon.Widgets
{
   public sealed class SliderTrackQuickStylesGallery : QuickStylesGallery
   {
      protected override IQuickStyle QuickStyle => exFormatterContext.SliderTrackQuickStyle;

      public SliderTrackQuickStylesGallery() : base(typeof(SliderTrackQuickStyleGalleryButton), 3,
         QuickStyleType.SliderTrack)
      {
      }
   }
}
