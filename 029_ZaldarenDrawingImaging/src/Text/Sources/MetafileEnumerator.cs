/*
 * Enumerates a metafile's records by playing it onto the device context of a throwaway 1×1 bitmap
 * and passing each record to the caller's callback. During Enumerate, that context's handle is
 * stored in dummyDc, so CurrentFaceName can ask GDI for the font face currently selected. Outside
 * that call the handle is zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Imaging.Text.Sources;

internal sealed class MetafileEnumerator : IMetafileEnumerator
{
    private readonly Metafile metafile;

    private IntPtr dummyDc;

    public string CurrentFaceName =>
        gdi32.GetTextFace(this.dummyDc);

    internal MetafileEnumerator(Metafile metafile)
    {
        this.metafile = metafile;

        this.dummyDc = IntPtr.Zero;
    }

    public void Enumerate(Graphics.EnumerateMetafileProc callback)
    {
        using var bitmap = new Bitmap(1, 1, PixelFormat.Format32bppRgb);
        using var dummyGraphics = Graphics.FromImage(bitmap);
        // GetHdc locks dummyGraphics until the handle is released in the finally block.
        this.dummyDc = dummyGraphics.GetHdc();

        try
        {
            using var graphics = Graphics.FromHdc(this.dummyDc);
            var pageUnit = GraphicsUnit.Pixel;
            var bounds = this.metafile.GetBounds(ref pageUnit);
            // Only bounds measured in pixels are handled; any other unit throws
            // NotImplementedException.
            if (pageUnit != GraphicsUnit.Pixel)
                throw new NotImplementedException();

            // Shifts drawing so that the top-left corner of the bounds lands at the origin of the
            // 1×1 surface.
            graphics.TranslateTransform(-bounds.Left, -bounds.Top);

            graphics.EnumerateMetafile(this.metafile, bounds.Location, callback);
        }
        finally
        {
            // Runs even when the callback throws, so the handle is always released and then
            // zeroed.
            dummyGraphics.ReleaseHdc(this.dummyDc);
            this.dummyDc = IntPtr.Zero;
        }
    }
}
