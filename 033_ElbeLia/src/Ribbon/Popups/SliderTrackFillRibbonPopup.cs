using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
   /// <summary>
   /// Fill popup for a slider's track: the slider-track commands and colour given to the shared
   /// shape fill popup.
   /// </summary>
   public sealed class SliderTrackFillRibbonPopup : ShapeFillRibbonPopup
   {
      public SliderTrackFillRibbonPopup(string context) : base(context, true)
      {
      }

      public SliderTrackFillRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview)
      {
      }

      protected override ICommand GetFillColorNoneCommandInstance() =>
         Command.GetCommand("SliderTrackFillColorNone");

      protected override ICommand GetMoreFillColorsCommandInstance() =>
         Command.GetCommand("MoreTrackFillColors");

      protected override ICommand GetEyeDropperCommandInstance() =>
         Command.GetCommand("EyeDropperTrackFillColor");

      protected override ICommand GetPictureFillCommandInstance() =>
         Command.GetCommand("PictureTrackFill");

      /// <summary>The track is selected first, so the base reads and applies colours against the track.</summary>
      protected internal override void OnBeforePopup(BeforePopupEventArgs e)
      {
         exFormatterContext.SelectSliderTrack();
         base.OnBeforePopup(e);
      }

      protected override ThemeColor GetCurrentColor() =>
         exFormatterContext.SliderTrackFillColor;
   }
}
