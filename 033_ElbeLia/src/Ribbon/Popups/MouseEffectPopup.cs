/*
 * Mouse-effect gallery popup pairing MouseEffectGalleryButton with MouseEffectContext; it fixes
 * the gallery viewport at 192 by 150.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon.Items.Containers;
using ElbeLia.Shapes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;

namespace ElbeLia.Ribbon.Popups;

public sealed class MouseEffectPopup : RibbonPopup<MouseEffectGalleryButton, MouseEffectData, MouseEffectContext>
{
  public override void SetViewPortSize()
  {
    Gallery.ViewportSize = new Size(192, 150);
  }
}
