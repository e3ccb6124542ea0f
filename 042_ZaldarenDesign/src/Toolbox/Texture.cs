/*
 * Represents one texture image file as a drop-down list item. The tooltip comes from the file name
 * when the item is built, while the image is loaded from disk only the first time a preview is
 * drawn. GetLocalizedToolTip maps known texture base names to localized strings and can be called
 * without an instance.
 */
using System.Drawing;
using System.IO;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Toolbox
{
    internal sealed class Texture : DropDownListItem
    {
        /// <summary>
        /// Path given to the constructor; used both to load the image and to build the tooltip.
        /// </summary>
        private readonly string filename;

        public string Filename => filename;

        public override void DrawPreview(Graphics g, Rectangle rect)
        {
            // The inherited image field is filled on the first draw and reused afterwards, so each
            // item reads its file once; a missing or unreadable file makes Image.FromFile throw
            // here, not in the constructor.
            if (image is null)
            {
                image = Image.FromFile(filename);
            }
            // Draws the whole source image scaled into rect, whatever its aspect ratio.
            g.DrawImage(image, rect, 0, 0, image!.Width, image.Height, GraphicsUnit.Pixel);
        }

        public Texture(string fileName)
        {
            this.filename = fileName;
            // The tooltip is fixed at construction from the file name.
            this.tooltip = LocalizedToolTip();

        }

        private string LocalizedToolTip() => GetLocalizedToolTip(this.Filename);

        public static string GetLocalizedToolTip(string filename)
        {
            // Matches the base name exactly and case-sensitively, so Textures/Oak.jpg gives
            // TextureOak while oak.jpg does not match; unlisted names such as Marble2.png fall
            // back to the untranslated base name Marble2.
            return Path.GetFileNameWithoutExtension(filename!) switch
            {
                "Asparagus fern" => Properties.Resources.TextureAsparagusFern,
                "Autumn leaf" => Properties.Resources.TextureAutumnLeaf,
                "Bark" => Properties.Resources.TextureBark,
                "Blue tissue paper" => Properties.Resources.TextureBlueTissuePaper,
                "Bouquet" => Properties.Resources.TextureBouquet,
                "Brown marble" => Properties.Resources.TextureBrownMarble,
                "Canvas" => Properties.Resources.TextureCanvas,
                "Cobblestones" => Properties.Resources.TextureCobblestones,
                "Cork" => Properties.Resources.TextureCork,
                "Denim" => Properties.Resources.TextureDenim,
                "Fence vines" => Properties.Resources.TextureFenceVines,
                "Fish fossil" => Properties.Resources.TextureFishFossil,
                "Granite" => Properties.Resources.TextureGranite,
                "Grass" => Properties.Resources.TextureGrass,
                "Green marble" => Properties.Resources.TextureGreenMarble,
                "Medium wood" => Properties.Resources.TextureMediumWood,
                "Music Paper" => Properties.Resources.TextureMusicPaper,
                "Newsprint" => Properties.Resources.TextureNewsprint,
                "Oak" => Properties.Resources.TextureOak,
                "Paper bag" => Properties.Resources.TexturePaperBag,
                "Papyrus" => Properties.Resources.TexturePapyrus,
                "Parchment" => Properties.Resources.TextureParchment,
                "Pebbles" => Properties.Resources.TexturePebbles,
                "Pink tissue paper" => Properties.Resources.TexturePinkTissuePaper,
                "Pool" => Properties.Resources.TexturePool,
                "Purple mesh" => Properties.Resources.TexturePurpleMesh,
                "Recycled paper" => Properties.Resources.TextureRecycledPaper,
                "Sand" => Properties.Resources.TextureSand,
                "Screws" => Properties.Resources.TextureScrews,
                "Stationery" => Properties.Resources.TextureStationery,
                "Walnut" => Properties.Resources.TextureWalnut,
                "Water droplets" => Properties.Resources.TextureWaterDroplets,
                "White Granite" => Properties.Resources.TextureWhiteGranite,
                "White marble" => Properties.Resources.TextureWhiteMarble,
                "Woven mat" => Properties.Resources.TextureWovenMat,
                _ => Path.GetFileNameWithoutExtension(filename),
            };
        }
    }
}
