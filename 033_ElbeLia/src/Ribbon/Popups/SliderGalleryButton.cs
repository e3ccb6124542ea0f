using System.Drawing;
using ElbeLia.Commands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   /// <summary>
   /// Gallery button of the insert sliders popup whose image its slider command draws, once.
   /// </summary>
   public sealed class SliderGalleryButton : ButtonGalleryButton
   {
      private Image image;

      public override Image Image
      {
         get
         {
            return image ??= (Command as NewSliderControlCommand).CreateImage();
         }
         set
         {
         }
      }

      public SliderGalleryButton(ICommand command) : base(command)
      {
      }
   }
}
