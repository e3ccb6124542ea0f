/*
 * Blends a solid color into the 8-bit four-channel bitmap channel by channel, choosing the formula
 * by whether the bitmap value is below 128. The bitmap is widened to floats, the color is spread
 * into a matching float plane, and the result plane starts as the color. Two byte masks then pick
 * which channels each formula overwrites before the result is converted back into the bitmap.
 */
using System;
using System.Drawing;

using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.MemoryManagement.Platform;

namespace Zaldaren.Drawing.Imaging.Blends
{
  public sealed class VividLight : Normal
  {
    public override unsafe void Apply(BitmapPrimitive ippBitmap, Color color)
    {
      byte* src1 = (byte*)ippBitmap.Buffer;
      IppiSize roiSize = ippBitmap.RoiSize;
      IppiSize roiSize1 = new IppiSize(roiSize.width * 4, roiSize.height);

      // This is the distance in bytes between the start of each row of pixels.
      int stepBytes = 4 * roiSize.width * 4;
      int ippStep = ippBitmap.Stride;
      using (MemoryAllocation memoryAllocation = new MemoryAllocation(stepBytes * roiSize1.height))
      {
        float* singlePtr = (float*)memoryAllocation;
        using (MemoryAllocation memoryAllocation1 = new MemoryAllocation(stepBytes * roiSize1.height))
        {
          float* numPtr = (float*)memoryAllocation1;
          IntelPerformancePrimitives.ippiConvert_8u32f_C4R(src1, ippStep, numPtr, stepBytes, roiSize);
          using (MemoryAllocation memoryAllocation2 = new MemoryAllocation(stepBytes * roiSize1.height))
          {
            float* singlePtr1 = (float*)memoryAllocation2;
            SetColor(singlePtr1, stepBytes, roiSize, color);
            using (MemoryAllocation memoryAllocation3 = new MemoryAllocation(ippStep * roiSize1.height))
            {
              byte* numPtr1 = (byte*)memoryAllocation3;
              using (MemoryAllocation memoryAllocation4 = new MemoryAllocation(ippStep * roiSize1.height))
              {
                byte* numPtr2 = (byte*)memoryAllocation4;
                // numPtr1 is 255 where the bitmap value is below 128. ANDing it with color > 0
                // keeps the dark-branch division away from a zero color.
                IntelPerformancePrimitives.ippiCompareC_32f_C1R(numPtr, stepBytes, 128f, numPtr1, ippStep, roiSize1, IppCmpOp.ippCmpLess);
                // The result defaults to the color itself. A channel left out by both masks (base
                // below 128 with color 0, or base at least 128 with color 255) therefore ends up 0
                // or 255.
                IntelPerformancePrimitives.ippiCopy_32f_C4R(singlePtr1, stepBytes, singlePtr, stepBytes, roiSize);
                IntelPerformancePrimitives.ippiCompareC_32f_C1R(singlePtr1, stepBytes, 0f, numPtr2, ippStep, roiSize1, IppCmpOp.ippCmpGreater);
                IntelPerformancePrimitives.ippiAnd_8u_C1IR(numPtr1, ippStep, numPtr2, ippStep, roiSize1);
                // The dark branch is 255 - 256 * (255 - 2 * base) / color, so base 64 and color
                // 200 give 255 - 162.56 = 92.44, rounded to 92.
                IntelPerformancePrimitives.ippiMulC_32f_C1IR(-2f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiAddC_32f_C1IR(255f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiMulC_32f_C1IR(256f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiDiv_32f_C1IR(singlePtr1, stepBytes, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiAddC_32f_C1IR(255f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiCopy_32f_C1MR(numPtr, stepBytes, singlePtr, stepBytes, roiSize1, numPtr2, ippStep);
                IntelPerformancePrimitives.ippiNot_8u_C1IR(numPtr1, ippStep, roiSize1);
                // The dark branch overwrote the base plane, so it is reloaded from the bitmap.
                IntelPerformancePrimitives.ippiConvert_8u32f_C4R(src1, ippStep, numPtr, stepBytes, roiSize);
                IntelPerformancePrimitives.ippiCompareC_32f_C1R(singlePtr1, stepBytes, 255f, numPtr2, ippStep, roiSize1, IppCmpOp.ippCmpLess);
                IntelPerformancePrimitives.ippiAnd_8u_C1IR(numPtr1, ippStep, numPtr2, ippStep, roiSize1);
                // The light branch is 512 * (base - 128) / (255 - color), with singlePtr1 turned
                // into 255 - color. Base 192 and color 55 give 32768 / 200 = 163.84, rounded to
                // 164.
                IntelPerformancePrimitives.ippiSubC_32f_C1IR(128f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiMulC_32f_C1IR(512f, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, singlePtr1, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiAddC_32f_C1IR(255f, singlePtr1, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiDiv_32f_C1IR(singlePtr1, stepBytes, numPtr, stepBytes, roiSize1);
                IntelPerformancePrimitives.ippiCopy_32f_C1MR(numPtr, stepBytes, singlePtr, stepBytes, roiSize1, numPtr2, ippStep);
                // The AC4 conversion writes three channels back to the bitmap and leaves its
                // fourth channel untouched.
                IntelPerformancePrimitives.ippiConvert_32f8u_AC4R(singlePtr, stepBytes, src1, ippStep, roiSize, IppRoundMode.ippRndNear);
              }
            }
          }
        }
      }
    }
  }
}
