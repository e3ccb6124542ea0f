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
    }
}
