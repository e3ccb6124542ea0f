/*
 * Applies a fixed washout recolour to either a picture shape or a picture format. Both overloads
 * ignore the colour map and set the same constant.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using DocumentFormat.OpenXml.Vml;
using Image = System.Drawing.Image;

namespace ElbeLia.Import.PowerPoint.Media
{
    internal sealed class WashoutPictureRecolorImport : PictureRecolorImport
    {
        private const PictureRecolor Recolor = PictureRecolor.Washout;
     

        public override void Apply(ColorMapImport colorMapImport, IPictureShape storylinePicture)
        {
            storylinePicture.Recolor = Recolor;
        }

        public override void Apply(ColorMapImport colorMapImport, IPictureFormat pictureFormat)
        {
            pictureFormat.Recolor = Recolor;
        }
    }
}
