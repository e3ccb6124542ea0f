using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// Draws the slide thumbnails of each aspect ratio one below the other into one image (a
/// missing thumbnail leaves its cell blank) and saves the two images as PNG files in the
/// dialog's output folder, named after the 4:3 story.
/// </summary>
internal sealed class ThumbnailPaletteGenerator : IThumbnailPaletteGenerator
{
    internal const string FourThreeSuffix = "_four_three_thumbnails.png";
    internal const string SixteenNineSuffix = "_sixteen_nine_thumbnails.png";

    public delegate IThumbnailPaletteGenerator Factory(IObserver<int> progressObserver);

    private readonly IObserver<int> progressObserver;

    public ThumbnailPaletteGenerator(IObserver<int> progressObserver)
    {
        this.progressObserver = progressObserver;
    }

    public void GeneratePalette(IList<Image> fourThreeThumbnails, IList<Image> sixteenNineThumbnails)
    {
        string baseName = Path.Combine(Properties.Settings.Default.OutputDirectoryPath,
            Path.GetFileNameWithoutExtension(Properties.Settings.Default.FourByThreePath));

        progressObserver.OnNext(0);
        SavePalette(fourThreeThumbnails, baseName + FourThreeSuffix);
        progressObserver.OnNext(50);
        SavePalette(sixteenNineThumbnails, baseName + SixteenNineSuffix);
        progressObserver.OnNext(100);
    }

    private static void SavePalette(IList<Image> thumbnails, string path)
    {
        List<Image> present = thumbnails.Where(image => image != null).ToList();
        int cellWidth = Math.Max(1, present.Select(image => image.Width).DefaultIfEmpty(1).Max());
        int cellHeight = Math.Max(1, present.Select(image => image.Height).DefaultIfEmpty(1).Max());

        using (var palette = new Bitmap(cellWidth, cellHeight * Math.Max(1, thumbnails.Count), PixelFormat.Format32bppArgb))
        {
            using (Graphics graphics = Graphics.FromImage(palette))
            {
                graphics.Clear(Color.Transparent);
                for (int i = 0; i < thumbnails.Count; i++)
                {
                    if (thumbnails[i] != null)
                    {
                        graphics.DrawImage(thumbnails[i], 0, i * cellHeight, thumbnails[i].Width, thumbnails[i].Height);
                    }
                }
            }

            palette.Save(path, ImageFormat.Png);
        }
    }
}
