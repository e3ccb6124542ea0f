/*
 * Applies a fixed grayscale recolor to a picture and ignores the color map passed to either Apply
 * overload.
 */
using System.Windows;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2019.Drawing.SVG;
using DocumentFormat.OpenXml.Office2010.PowerPoint;
using DocumentFormat.OpenXml.Presentation;

namespace ElbeLia.Import.PowerPoint.Media
{
    internal sealed class GrayscalePictureRecolorImport : PictureRecolorImport
    {
        private const PictureRecolor Recolor = PictureRecolor.Grayscale;

        /// <summary>
        /// Both overloads set the same preset, so shape and format targets always end up identical.
        /// </summary>
        public override void Apply(ColorMapImport colorMapImport, IPictureShape storylinePicture)
        {
            storylinePicture.Recolor = PictureRecolor.Grayscale;
        }

        public override void Apply(ColorMapImport colorMapImport, IPictureFormat pictureFormat)
        {
            pictureFormat.Recolor = PictureRecolor.Grayscale;
        }
    }
}
