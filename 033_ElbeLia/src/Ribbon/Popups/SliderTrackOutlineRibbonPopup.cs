using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
   /// <summary>
   /// Outline popup for a slider's track: the slider-track commands, colour and weight given to
   /// the shared shape outline popup.
   /// </summary>
   public sealed class SliderTrackOutlineRibbonPopup : ShapeOutlineRibbonPopup
   {
      public SliderTrackOutlineRibbonPopup(string context) : base(context, true)
      {
      }

      public SliderTrackOutlineRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview)
      {
      }

      protected override ICommand GetOutlineColorNoneCommandInstance() =>
         Command.GetCommand("SliderTrackOutlineColorNone");

      protected override ICommand GetMoreOutlineColorsCommandInstance() =>
         Command.GetCommand("MoreTrackOutlineColors");

      protected override ICommand GetEyeDropperCommandInstance() =>
         Command.GetCommand("EyeDropperTrackOutlineColor");

      /// <summary>The track is selected first, so the base reads the track's colour and weight.</summary>
      protected internal override void OnBeforePopup(BeforePopupEventArgs e)
      {
         exFormatterContext.SelectSliderTrack();
         base.OnBeforePopup(e);
      }

      protected override ThemeColor GetCurrentColor() =>
         exFormatterContext.SliderTrackOutlineColor;

      protected override float GetCurrentWeight() =>
         exFormatterContext.SliderTrackLineWeight;
   }
}
