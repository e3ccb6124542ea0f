using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.Imaging.Filters;

/// <summary>
/// A Gaussian blur of a picture (its colour and alpha channels, premultiplied so that transparent
/// pixels don't darken the edges), horizontally, vertically or both as <see cref="BlurType"/>
/// says, over a kernel of the given radius (sigma a third of it). Written from its callers (the
/// ribbon galleries' shadow previews).
/// </summary>
public sealed class GaussianBlur
{
    private readonly float[] kernel;

    public GaussianBlur(int radius)
    {
        Radius = Math.Max(0, radius);
        kernel = new float[Radius * 2 + 1];
        var sigma = Math.Max(Radius / 3f, 0.5f);
        float sum = 0;
        for (var i = -Radius; i <= Radius; i++)
        {
            sum += kernel[i + Radius] = (float)Math.Exp(-(i * i) / (2 * sigma * sigma));
        }

        for (var i = 0; i < kernel.Length; i++)
        {
            kernel[i] /= sum;
        }
    }

    public int Radius { get; }

    public BlurType BlurType { get; set; }

    /// <summary>
    /// A new 32-bit ARGB bitmap: <paramref name="source"/> blurred (the source is left as it is).
    /// </summary>
    public Bitmap ProcessImage(Bitmap source)
    {
        var width = source.Width;
        var height = source.Height;
        var pixels = new float[width * height * 4];
        var result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        using (var g = Graphics.FromImage(result))
        {
            g.DrawImage(source, new Rectangle(0, 0, width, height));
        }

        var bounds = new Rectangle(0, 0, width, height);
        var data = result.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        try
        {
            var bytes = new byte[data.Stride * height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            for (var y = 0; y < height; y++)
            for (var x = 0; x < width; x++)
            {
                var o = y * data.Stride + x * 4;
                var p = (y * width + x) * 4;
                var alpha = bytes[o + 3] / 255f;
                pixels[p] = bytes[o] * alpha;
                pixels[p + 1] = bytes[o + 1] * alpha;
                pixels[p + 2] = bytes[o + 2] * alpha;
                pixels[p + 3] = bytes[o + 3];
            }

            if (BlurType != BlurType.VerticalOnly)
            {
                pixels = Pass(pixels, width, height, 1, 0);
            }

            if (BlurType != BlurType.HorizontalOnly)
            {
                pixels = Pass(pixels, width, height, 0, 1);
            }

            for (var y = 0; y < height; y++)
            for (var x = 0; x < width; x++)
            {
                var o = y * data.Stride + x * 4;
                var p = (y * width + x) * 4;
                var alpha = pixels[p + 3];
                var scale = alpha > 0 ? 255f / alpha : 0;
                bytes[o] = ToByte(pixels[p] * scale);
                bytes[o + 1] = ToByte(pixels[p + 1] * scale);
                bytes[o + 2] = ToByte(pixels[p + 2] * scale);
                bytes[o + 3] = ToByte(alpha);
            }

            Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
        }
        finally
        {
            result.UnlockBits(data);
        }

        return result;
    }

    private float[] Pass(float[] pixels, int width, int height, int dx, int dy)
    {
        var output = new float[pixels.Length];
        for (var y = 0; y < height; y++)
        for (var x = 0; x < width; x++)
        {
            var p = (y * width + x) * 4;
            for (var k = -Radius; k <= Radius; k++)
            {
                var sx = x + k * dx;
                var sy = y + k * dy;
                if (sx < 0 || sy < 0 || sx >= width || sy >= height)
                {
                    continue;
                }

                var weight = kernel[k + Radius];
                var s = (sy * width + sx) * 4;
                output[p] += pixels[s] * weight;
                output[p + 1] += pixels[s + 1] * weight;
                output[p + 2] += pixels[s + 2] * weight;
                output[p + 3] += pixels[s + 3] * weight;
            }
        }

        return output;
    }

    private static byte ToByte(float value) => (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
}
