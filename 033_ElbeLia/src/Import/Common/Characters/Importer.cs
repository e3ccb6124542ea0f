/*
 * Places a character picture on a slide from an import source. A configuration is built first.
 * Without an image file path on a downloaded source the shape is created unnamed; otherwise a name
 * is made and passed in. When asked, the picture is cropped by the source's fractional margins.
 * The library is then told the character id is in use.
 */
using System.Drawing;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters
{
    internal sealed class Importer
    {
        private readonly IConfigurationFactory configurationFactory;
        private readonly IShapeFactory shapeFactory;
        private readonly INameFactory nameFactory;
        private readonly ICharacterLibrary characterLibrary;

        public Importer(IConfigurationFactory configurationFactory, INameFactory nameFactory, IShapeFactory shapeFactory, ICharacterLibrary characterLibrary)
        {
            this.configurationFactory = configurationFactory;
            this.nameFactory = nameFactory;
            this.shapeFactory = shapeFactory;
            this.characterLibrary = characterLibrary;
        }

        public IPicture Import(ISlideBase slide, IImportSource importSource, bool crop)
        {
            var characterConfiguration = configurationFactory.Create(importSource);
            IPicture picture;

            // Both conditions must hold for the unnamed overload; a non-blank path or a source not
            // marked downloaded takes the named path.
            if (string.IsNullOrWhiteSpace(importSource.ImageFilePath) && importSource.IsDownloaded)
            {
                picture = shapeFactory.Create(slide, characterConfiguration);
            }
            else
            {
                var name = nameFactory.Create(characterConfiguration);
                picture = shapeFactory.Create(slide, characterConfiguration, name);
            }

            if (crop)
            {
                // Crop values are fractions of the current crop rectangle: with (0,0,100,50), left
                // 0.1, right 0.2, top 0 and bottom 0.1, the result is left 10, top 0, width 70,
                // height 45.
                var cr = picture.Picture.CropRectangle;
                picture.Picture.CropRectangle = new RectangleF(
                    cr.Left + cr.Width * importSource.CropLeft, cr.Top + cr.Height * importSource.CropTop, 
                    cr.Width - cr.Width * importSource.CropRight - cr.Width * importSource.CropLeft,
                    cr.Height - cr.Height * importSource.CropBottom - cr.Height * importSource.CropTop
                );
            }

            //Notify library that the id is in use
            characterLibrary.NotifyInUse(characterConfiguration.CharacterId);

            return picture;
        }
    }
}
