using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using Zaldaren.Enums;


namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed partial class PictureContrastGalleryButton
    {
        private void InitializeComponent()
        {
            this.ShowText = true;
            this.TextContentRelation = TextContentRelation.Underneath;
        }
    }
}
