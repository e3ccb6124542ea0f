/*
 * Blends two float planes, v1 and v2, into the 8-bit four-channel bitmap channel by channel, using
 * one formula where v1 is at most 127.5 and another elsewhere. Each plane holds four floats per
 * pixel with rows stepBytes apart. roiSize1 treats each channel as its own column, so the
 * single-channel primitives cover every channel. Both formulas share the factor s = 0.5 - |v2 -
 * 127.5| / 255. v1 is overwritten in place; v2 is flipped and then restored.
 */
using System;

using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.MemoryManagement.Platform;

namespace Zaldaren.Drawing.Imaging.Blends
{
  public sealed class SoftLight : Overlay
  {
    public override unsafe void Apply(BitmapPrimitive ippBitmap, IntPtr v1, IntPtr v2)
    {
      byte* src1 = (byte*)ippBitmap.Buffer;
      IppiSize roiSize = ippBitmap.RoiSize;
      IppiSize roiSize1 = new IppiSize(roiSize.width * 4, roiSize.height);

      // This is the distance in bytes between the start of each row of pixels.
      int stepBytes = 4 * roiSize.width * 4;
      int ippStep = ippBitmap.Stride;
      using (MemoryAllocation memoryAllocation = new MemoryAllocation(ippStep * roiSize1.height))
      {
        byte* numPtr = (byte*)memoryAllocation;
        // The byte scratch starts as a copy of the bitmap because the AC4 conversions below leave
        // the fourth channel alone, so the masked copies write the bitmap's own fourth-channel
        // values back unchanged.
        IntelPerformancePrimitives.ippiCopy_8u_C4R(src1, ippStep, numPtr, ippStep, roiSize);
        using (MemoryAllocation memoryAllocation1 = new MemoryAllocation(ippStep * roiSize1.height))
        {
          byte* numPtr1 = (byte*)memoryAllocation1;
          // The mask is 255 where v1 <= 127.5 and 0 elsewhere, and it picks the channels that take
          // the first result.
          IntelPerformancePrimitives.ippiCompareC_32f_C1R((float*)v1, stepBytes, 127.5f, numPtr1, ippStep, roiSize1, IppCmpOp.ippCmpLessEq);
          using (MemoryAllocation memoryAllocation2 = new MemoryAllocation(stepBytes * roiSize1.height))
          {
            float* numPtr2 = (float*)memoryAllocation2;
            using (MemoryAllocation memoryAllocation3 = new MemoryAllocation(stepBytes * roiSize1.height))
            {
              float* singlePtr = (float*)memoryAllocation3;
              // This computes s = 0.5 - |v2 - 127.5| / 255, which is 0.5 at v2 = 127.5 and falls
              // to 0 at v2 = 0 or 255.
              IntelPerformancePrimitives.ippiSubC_32f_C1R((float*)v2, stepBytes, 127.5f, singlePtr, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiAbs_32f_C1IR(singlePtr, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiDivC_32f_C1IR(255f, singlePtr, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, singlePtr, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiAddC_32f_C1IR(0.5f, singlePtr, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiSubC_32f_C1R((float*)v1, stepBytes, 127.5f, numPtr2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiDivC_32f_C1IR(127.5f, numPtr2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMul_32f_C1IR(singlePtr, stepBytes, numPtr2, stepBytes, roiSize1);
              // v2 becomes 255 - v2 for the next product, and the subtract and negate after it
              // turn it back into the original v2.
              IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiAddC_32f_C1IR(255f, (float*)v2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)v2, stepBytes, numPtr2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiSubC_32f_C1IR(255f, (float*)v2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v2, stepBytes, roiSize1);
              // The first result is v2 + (v1 - 127.5) / 127.5 * s * (255 - v2), so v1 = 63.75 and
              // v2 = 127.5 give 127.5 - 31.875 = 95.625, rounded to 96.
              IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)v2, stepBytes, numPtr2, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiConvert_32f8u_AC4R(numPtr2, stepBytes, numPtr, ippStep, roiSize, IppRoundMode.ippRndNear);
              IntelPerformancePrimitives.ippiCopy_8u_C1MR(numPtr, ippStep, src1, ippStep, roiSize1, numPtr1, ippStep);
              // Inverting the mask selects the channels where v1 > 127.5.
              IntelPerformancePrimitives.ippiNot_8u_C1IR(numPtr1, ippStep, roiSize1);
              // v1 is reused in place as v2 - v2 * s * (127.5 - v1) / 127.5, so the caller's v1
              // values are lost.
              IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiAddC_32f_C1IR(127.5f, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiDivC_32f_C1IR(127.5f, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMul_32f_C1IR(singlePtr, stepBytes, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMul_32f_C1IR((float*)v2, stepBytes, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiMulC_32f_C1IR(-1f, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiAdd_32f_C1IR((float*)v2, stepBytes, (float*)v1, stepBytes, roiSize1);
              IntelPerformancePrimitives.ippiConvert_32f8u_AC4R((float*)v1, stepBytes, numPtr, ippStep, roiSize, IppRoundMode.ippRndNear);
              IntelPerformancePrimitives.ippiCopy_8u_C1MR(numPtr, ippStep, src1, ippStep, roiSize1, numPtr1, ippStep);
            }
          }
        }
      }
    }
  }
}
