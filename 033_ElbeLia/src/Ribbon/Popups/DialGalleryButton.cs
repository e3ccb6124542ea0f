/*
 * A gallery button whose image is created once by its command and then cached. Assigned images are
 * ignored.
 */
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Commands.DialCommands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   public sealed class DialGalleryButton : ButtonGalleryButton
   {
      private Image image;

      public override Image Image
      {
         get
         {
            // The command must be a NewDialControlCommand; any other type makes the cast yield
            // null and the call throw.
            return image ?? (image = (Command as NewDialControlCommand).CreateImage());
         }
         set
         {
         }
      }

      public DialGalleryButton(ICommand command) : base(command)
      {
      }
   }
}
