// Stand-in for the Intel primitives library (Zaldaren.IntelPrimitives.dll), which is not
// available: managed loops for the entry points the program's jobs call. Each takes the same
// pointers, steps (bytes a row) and region size as the native entry point, and returns its
// status code (0 for success, -6 for a bad size, -8 for a null pointer).
namespace IntelPrimitivesStandIn
{
    public static unsafe class Ipp
    {
        private const int NoError = 0;
        private const int SizeError = -6;
        private const int NullPointerError = -8;

        private static int Check(void* a, void* b, int width, int height)
        {
            if (a == null || b == null)
                return NullPointerError;
            if (width <= 0 || height <= 0)
                return SizeError;
            return NoError;
        }

        /// <summary>
        /// Copies the fourth channel of each 4-channel pixel into a 1-channel image.
        /// </summary>
        public static int Copy_8u_C4C1R(byte* src, int srcStep, byte* dst, int dstStep, int width, int height)
        {
            int status = Check(src, dst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* s = src + y * srcStep;
                byte* d = dst + y * dstStep;
                for (int x = 0; x < width; x++)
                    d[x] = s[x * 4];
            }
            return NoError;
        }

        public static int Copy_8u_C4R(byte* src, int srcStep, byte* dst, int dstStep, int width, int height)
        {
            int status = Check(src, dst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                System.Buffer.MemoryCopy(src + y * srcStep, dst + y * dstStep, width * 4, width * 4);
            }
            return NoError;
        }

        /// <summary>
        /// Multiplies the three colour channels of each pixel by its alpha (the fourth channel).
        /// </summary>
        public static int AlphaPremul_8u_AC4IR(byte* srcDst, int step, int width, int height)
        {
            int status = Check(srcDst, srcDst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* p = srcDst + y * step;
                for (int x = 0; x < width; x++, p += 4)
                {
                    int a = p[3];
                    p[0] = (byte)((p[0] * a + 127) / 255);
                    p[1] = (byte)((p[1] * a + 127) / 255);
                    p[2] = (byte)((p[2] * a + 127) / 255);
                }
            }
            return NoError;
        }

        /// <summary>
        /// Mirrors a 4-channel image in place: axis 0 flips it upside down, 1 left to right, 2 both.
        /// </summary>
        public static int Mirror_8u_C4IR(byte* srcDst, int step, int width, int height, int axis)
        {
            int status = Check(srcDst, srcDst, width, height);
            if (status != NoError)
                return status;
            if (axis == 0 || axis == 2)
            {
                for (int y = 0; y < height / 2; y++)
                {
                    uint* a = (uint*)(srcDst + y * step);
                    uint* b = (uint*)(srcDst + (height - 1 - y) * step);
                    for (int x = 0; x < width; x++)
                    {
                        uint t = a[x]; a[x] = b[x]; b[x] = t;
                    }
                }
            }
            if (axis == 1 || axis == 2)
            {
                for (int y = 0; y < height; y++)
                {
                    uint* p = (uint*)(srcDst + y * step);
                    for (int x = 0; x < width / 2; x++)
                    {
                        uint t = p[x]; p[x] = p[width - 1 - x]; p[width - 1 - x] = t;
                    }
                }
            }
            return NoError;
        }

        /// <summary>
        /// Multiplies the three colour channels of each pixel by the three values and divides by
        /// 255 (rounded to nearest), in place; the fourth channel is left as it is.
        /// </summary>
        public static int MulCScale_8u_AC4IR(byte* value, byte* srcDst, int step, int width, int height)
        {
            int status = Check(value, srcDst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* p = srcDst + y * step;
                for (int x = 0; x < width; x++, p += 4)
                {
                    for (int c = 0; c < 3; c++)
                        p[c] = (byte)((p[c] * value[c] + 127) / 255);
                }
            }
            return NoError;
        }

        /// <summary>
        /// Sets every 4-channel pixel of the region to the four values.
        /// </summary>
        public static int Set_8u_C4R(byte* value, byte* dst, int dstStep, int width, int height)
        {
            int status = Check(value, dst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* p = dst + y * dstStep;
                for (int x = 0; x < width; x++, p += 4)
                {
                    p[0] = value[0]; p[1] = value[1]; p[2] = value[2]; p[3] = value[3];
                }
            }
            return NoError;
        }

        /// <summary>
        /// Copies each 4-channel pixel into a 3-channel one: channel c of the destination is
        /// channel order[c] of the source (the fourth source channel is dropped).
        /// </summary>
        public static int SwapChannels_8u_C4C3R(byte* src, int srcStep, byte* dst, int dstStep, int width, int height, int[] order)
        {
            int status = Check(src, dst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* s = src + y * srcStep;
                byte* d = dst + y * dstStep;
                for (int x = 0; x < width; x++, s += 4, d += 3)
                {
                    d[0] = s[order[0]]; d[1] = s[order[1]]; d[2] = s[order[2]];
                }
            }
            return NoError;
        }

        /// <summary>
        /// Converts 3-channel RGB to planar YCbCr 4:2:0 (ITU-R BT.601, Y 16..235, Cb/Cr 16..240):
        /// dst holds the three plane pointers and dstStep their steps; each Cb/Cr sample is taken
        /// from the mean colour of its 2x2 block.
        /// </summary>
        public static int RGBToYCbCr420_8u_C3P3R(byte* src, int srcStep, byte** dst, int[] dstStep, int width, int height)
        {
            int status = Check(src, dst, width, height);
            if (status != NoError)
                return status;
            for (int y = 0; y < height; y++)
            {
                byte* s = src + y * srcStep;
                byte* luma = dst[0] + y * dstStep[0];
                for (int x = 0; x < width; x++, s += 3)
                    luma[x] = (byte)((66 * s[0] + 129 * s[1] + 25 * s[2] + 128 >> 8) + 16);
            }
            for (int y = 0; y < height / 2; y++)
            {
                byte* cb = dst[1] + y * dstStep[1];
                byte* cr = dst[2] + y * dstStep[2];
                for (int x = 0; x < width / 2; x++)
                {
                    int r = 0, g = 0, b = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        byte* p = src + (2 * y + i / 2) * srcStep + (2 * x + i % 2) * 3;
                        r += p[0]; g += p[1]; b += p[2];
                    }
                    cb[x] = (byte)((-38 * r - 74 * g + 112 * b + 512 >> 10) + 128);
                    cr[x] = (byte)((112 * r - 94 * g - 18 * b + 512 >> 10) + 128);
                }
            }
            return NoError;
        }
    }
}
