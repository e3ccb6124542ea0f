/*
 * Converts packed 24-bit RGB pixels into a full-resolution luma plane and two quarter-size chroma
 * planes (4:2:0). FromRgbData walks every pixel to compute Y. At each pixel with an even row and
 * column, it also reads the pixels to the right, below and diagonally below-right, and averages
 * them into one chroma sample per 2x2 block.
 */
namespace Zaldaren.SwfSource.Tags.Video.H263
{
    /// <summary>
    /// Represents YUV data with component planes packed together as Y[], then U[], then V[].
    /// </summary>
    public sealed class YuvData
    {
        public byte[] Y;
        public byte[] U;
        public byte[] V;

        /// <summary>
        /// U and V each get a quarter of the pixel count; a 640x480 frame gives 307200 luma bytes
        /// and 76800 bytes per chroma plane.
        /// </summary>
        public void Initialize(int width, int height)
        {
            Y = new byte[width * height];
            U = new byte[(width * height) / 4];
            V = new byte[(width * height) / 4];
        }

        public static YuvData FromRgbData(byte[] rgbData, int width, int height)
        {
            YuvData result = new YuvData();

            result.Initialize(width, height);

            for(int h = 0; h < height; h++)
            {
                for(int w = 0; w < width; w++)
                {
                    // Input is row-major with three bytes per pixel in R, G, B order and no row
                    // padding; pixel (h=1, w=2) in a 4-wide image starts at (1*4+2)*3 = 18.
                    int rgbOffset = (h * width + w) * 3;

                    double r = rgbData[rgbOffset + 0];
                    double g = rgbData[rgbOffset + 1];
                    double b = rgbData[rgbOffset + 2];

                    // Studio-range luma: black gives 16, and white gives 0.257*255 + 0.504*255 +
                    // 0.098*255 + 16 = 235.045, truncated to 235, so the byte cast never wraps.
                    int y = (int)((0.257 * r) +
                                  (0.504 * g) +
                                  (0.098 * b) + 16);

                    result.Y[h * width + w] = (byte) y;

                    // Sample 420
                    //  
                    // Look for even v-lines and even h-lines,
                    // and take a sample

                    if(w % 2 == 0 && h % 2 == 0)
                    {
                        // Sample a 2x2 set of pixels

                        rgbOffset = (h * width + (w + 1)) * 3;
                        double r00 = rgbData[rgbOffset + 0];
                        double g00 = rgbData[rgbOffset + 1];
                        double b00 = rgbData[rgbOffset + 2];

                        rgbOffset = ((h+1) * width + w) * 3;
                        double r10 = rgbData[rgbOffset + 0];
                        double g10 = rgbData[rgbOffset + 1];
                        double b10 = rgbData[rgbOffset + 2];

                        rgbOffset = ((h+1) * width + (w + 1)) * 3;
                        double r11 = rgbData[rgbOffset + 0];
                        double g11 = rgbData[rgbOffset + 1];
                        double b11 = rgbData[rgbOffset + 2];

                        int[,] uArray = new int[2,2];
                        // Per-pixel chroma uses the same coefficients for all four pixels and
                        // stays between about 16 and 240 for 8-bit input, so the averages fit a
                        // byte.
                        uArray[0, 0] = (int)(0.439 * r + -0.368 * g + -0.071 * b + 128);
                        uArray[0, 1] = (int)(0.439 * r00 + -0.368 * g00 + -0.071 * b00 + 128);
                        uArray[1, 0] = (int)(0.439 * r10 + -0.368 * g10 + -0.071 * b10 + 128);
                        uArray[1, 1] = (int)(0.439 * r11 + -0.368 * g11 + -0.071 * b11 + 128);

                        int[,] vArray = new int[2,2];
                        vArray[0, 0] = (int)(-0.148 * r + -0.291 * g + 0.439 * b + 128);
                        vArray[0, 1] = (int)(-0.148 * r00 + -0.291 * g00 + 0.439 * b00 + 128);
                        vArray[1, 0] = (int)(-0.148 * r10 + -0.291 * g10 + 0.439 * b10 + 128);
                        vArray[1, 1] = (int)(-0.148 * r11 + -0.291 * g11 + 0.439 * b11 + 128);

                        // The four chroma values are averaged with integer division, so the
                        // fraction is dropped. For example, 130+131+131+131 = 523, and 523/4 =
                        // 130. uArray holds the red difference (Cr) and vArray the blue
                        // difference (Cb), so U (Cb) averages vArray and V (Cr) uArray.
                        int U = (vArray[0, 0] + vArray[0, 1] + vArray[1, 0] + vArray[1, 1]) / 4;
                        int V = (uArray[0, 0] + uArray[0, 1] + uArray[1, 0] + uArray[1, 1]) / 4;

                        // The chroma index halves both coordinates: at w=4, h=2 in an 8-wide
                        // image, the stride is 4 and offset = 1 * 4 + 2 = 6.
                        int yIndex = h / 2;
                        int xIndex = w / 2;
                        int stride = width / 2;
                        int offset = yIndex * stride + xIndex;

                        result.U[offset] = (byte) U;
                        result.V[offset] = (byte) V;
                    }
                }
            }

            return result;
        }
    }
}
