/*
 * A shape fill popup adapted to a dial's face. Each command hook returns the dial face variant of
 * the none, more colors, eyedropper and picture fill commands, looked up by name. Before the popup
 * opens, the formatter context selects the dial face and then the base handler runs. The current
 * color is the face fill read from that same context.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using ElbeLia.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class DialFaceFillRibbonPopup : ShapeFillRibbonPopup
   {
      /// <summary>
      /// The one-argument form turns live preview on.
      /// </summary>
      public DialFaceFillRibbonPopup(string context) : base(context, true)
      {
      }

      public DialFaceFillRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview)
      {
      }

      protected override ICommand GetFillColorNoneCommandInstance() =>
         Command.GetCommand("DialFaceFillColorNone");

      protected override ICommand GetMoreFillColorsCommandInstance() =>
         Command.GetCommand("MoreFaceFillColors");

      protected override ICommand GetEyeDropperCommandInstance() =>
         Command.GetCommand("EyeDropperFaceFillColor");

      protected override ICommand GetPictureFillCommandInstance() =>
         Command.GetCommand("PictureFaceFill");

      protected internal override void OnBeforePopup(BeforePopupEventArgs e)
      {
         exFormatterContext.SelectDialFace();
         base.OnBeforePopup(e);
      }

      protected override ThemeColor GetCurrentColor() =>
         exFormatterContext.DialFaceFillColor;
   }
}
