/*
 * A shape outline popup adapted to a dial's face. The none, more colors and eyedropper hooks
 * return dial face commands looked up by name. The current color and weight come from the
 * formatter context's face outline values. Before the popup opens, the face is selected in that
 * context and then the base handler runs.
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
   public sealed class DialFaceOutlineRibbonPopup : ShapeOutlineRibbonPopup
   {
      /// <summary>
      /// Live preview is on unless the two-argument constructor turns it off.
      /// </summary>
      public DialFaceOutlineRibbonPopup(string context) : base(context, true)
      {
      }

      public DialFaceOutlineRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview)
      {
      }

      protected override ICommand GetOutlineColorNoneCommandInstance() =>
         Command.GetCommand("DialFaceOutlineColorNone");

      protected override ICommand GetMoreOutlineColorsCommandInstance() =>
         Command.GetCommand("MoreDialOutlineColors");

      protected override ICommand GetEyeDropperCommandInstance() =>
         Command.GetCommand("EyeDropperFaceOutlineColor");

      protected internal override void OnBeforePopup(BeforePopupEventArgs e)
      {
         exFormatterContext.SelectDialFace();
         base.OnBeforePopup(e);
      }

      protected override ThemeColor GetCurrentColor() =>
         exFormatterContext.DialFaceOutlineColor;

      protected override float GetCurrentWeight() =>
         exFormatterContext.DialFaceLineWeight;
   }
}
