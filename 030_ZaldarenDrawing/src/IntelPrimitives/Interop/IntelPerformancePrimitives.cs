/*
 * Exposes a native image-processing library to managed code, mostly as P/Invoke declarations over
 * raw pixel pointers, plus a few public methods that run a managed implementation and cast its int
 * result to IppStatus. The resize and affine-warp entry points work in a fixed order: a GetSize
 * call reports how many bytes to allocate, an Init call fills the caller's spec block, and the
 * processing call then reads that spec and a separate work buffer. Each image argument is a
 * pointer, a row step in bytes and an IppiSize region. The three structs at the end are passed by
 * value and must keep their field order to match the native layout.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    /// <summary>
    /// Holds only static members; nothing is ever instantiated. Callers own every buffer they pass
    /// in, and must keep managed memory pinned or fixed for the whole call.
    /// </summary>
    public sealed class IntelPerformancePrimitives
	{
		/// <summary>
		/// Every DllImport names this file, so the platform loader resolves it at the first call to
		/// any import. The Version getter checks the same relative name against the current working
		/// directory, which need not be the folder the loader searched.
		/// </summary>
		internal const string Libname = "Zaldaren.IntelPrimitives.dll";

		/// <summary>
		/// Cache for Version. It stays null until the library file is found and reports a non-empty
		/// file version.
		/// </summary>
		private static string version;

		/// <summary>
		/// Returns null, not an error, when the library file cannot be found. The lookup repeats on
		/// each read until a non-empty version has been cached.
		/// </summary>
		public static string Version
		{
			get
			{
				// The File.Exists check stops GetVersionInfo from throwing FileNotFoundException
				// when the library is absent.
				if (string.IsNullOrEmpty(version) && System.IO.File.Exists(Libname))
				{
					// FileVersion can itself be null for a file without a version resource, and
					// then the lookup runs again on the next read.
					version = System.Diagnostics.FileVersionInfo.GetVersionInfo(Libname).FileVersion;
				}
				return version;
			}
		}

        /// <summary>
        /// Resizes a 4-channel, 8-bit image using a spec block already prepared by the cubic Init
        /// call. pBuffer must hold at least the byte count reported by ResizeGetBufferSize. The
        /// step arguments are bytes per row: a 100-pixel-wide row needs at least 400.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeCubic_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiPoint dstOffset, IppiSize dstSize, IppiBorderType border, IntPtr pBorderValue, IntPtr pSpec, IntPtr pBuffer);

        /// <summary>
        /// Private import that passes the B and C cubic parameters by value under the native entry
        /// point name. Only the public wrapper below calls it.
        /// </summary>
        [DllImport(Libname, EntryPoint = "ippiResizeCubicInit_8u")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private static extern IppStatus ippiResizeCubicInit_8uByValue(IppiSize srcSize, IppiSize dstSize, float valueB, float valueC, IntPtr pSpec, IntPtr pInitBuf);

        /// <summary>
        /// Offers a ref-parameter signature but only reads valueB and valueC, so the caller's
        /// variables are never changed. pSpec must already be sized by ResizeGetSize, and pInitBuf
        /// by the init-buffer size it reports.
        /// </summary>
        public static unsafe IppStatus ippiResizeCubicInit_8u(IppiSize srcSize, IppiSize dstSize, ref float valueB, ref float valueC, IntPtr pSpec, IntPtr pInitBuf)
        {
            return ippiResizeCubicInit_8uByValue(srcSize, dstSize, valueB, valueC, pSpec, pInitBuf);
        }

        /// <summary>
        /// Same pointer and step rules as the cubic resize, but pSpec must have been prepared by
        /// the linear Init call.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeLinear_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiPoint dstOffset, IppiSize dstSize, IppiBorderType border, IntPtr pBorderValue, IntPtr pSpec, IntPtr pBuffer);

        /// <summary>
        /// Unlike the cubic Init, this takes no init buffer; it only fills pSpec.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeLinearInit_8u(IppiSize srcSize, IppiSize dstSize, IntPtr pSpec);

        /// <summary>
        /// Nearest-neighbour resize. It takes no border type or border value, unlike the cubic and
        /// linear calls.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeNearest_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiPoint dstOffset, IppiSize dstSize, IntPtr pSpec, IntPtr pBuffer);

        /// <summary>
        /// Prepares pSpec for the nearest-neighbour resize. No init buffer is needed.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeNearestInit_8u(IppiSize srcSize, IppiSize dstSize, IntPtr pSpec);

        /// <summary>
        /// Prepares pSpec for the super-sampling resize. No init buffer is needed.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeSuperInit_8u(IppiSize srcSize, IppiSize dstSize, IntPtr pSpec);

        /// <summary>
        /// Super-sampling resize. Its spec must come from the super Init call above, never from
        /// another Init.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeSuper_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiPoint dstOffset, IppiSize dstSize, IntPtr pSpec, IntPtr pBuffer);

        /// <summary>
        /// First step of every resize: writes the spec size and init-buffer size through the ref
        /// ints. Initialise both ints before the call, because ref arguments are marshalled in both
        /// directions.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeGetSize_8u(IppiSize srcSize, IppiSize dstSize, IppiInterpolationType interpolation, uint antialiasing, ref int pSpecSize, ref int pInitBufSize);

        /// <summary>
        /// Call this after Init, because it reads the filled spec. numChannels should match the
        /// call that follows, for example 4 for the C4R resizes.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiResizeGetBufferSize_8u(IntPtr pSpec, IppiSize dstSize, uint numChannels, ref int pBufSize);

        /// <summary>
        /// Work-buffer size for the box filter below. The ROI, mask size, data type and channel
        /// count must match that later call.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiFilterBoxBorderGetBufferSize(IppiSize roiSize, IppiSize maskSize, IppDataType dataType, int numChannels, ref int pBufferSize);

        /// <summary>
        /// borderValue is marshalled as a pointer to the array's first element; a 4-channel image
        /// reads one value per channel. pBuffer must hold at least the size reported by
        /// FilterBoxBorderGetBufferSize.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiFilterBoxBorder_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiSize roiSize, IppiSize maskSize, IppiBorderType border, uint[] borderValue, IntPtr pBuffer);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiRGBToYCbCr420_8u_C3P3R(IntPtr pSrc, int srcStep, IntPtr pDst, int[] dstStep, IppiSize imageSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.RGBToYCbCr420_8u_C3P3R((byte*)pSrc, srcStep, (byte**)pDst, dstStep, imageSize.width, imageSize.height);

        /// <summary>
        /// coeffs is marshalled as one contiguous row-major block that the native side fills in.
        /// The caller must allocate it with the affine shape, for example new double[2,3].
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiGetRotateTransform(double angle, double xShift, double yShift, double[,] coeffs);

        /// <summary>
        /// Computes the shift that makes the rotation turn about the given centre. The two ref
        /// outputs are usually fed straight into GetRotateTransform.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiGetRotateShift(double xCenter, double yCenter, double angle, ref double xShift, ref double yShift);

        /// <summary>
        /// Same two-output size query as the resize workflow, for an affine warp described by
        /// coeffs. The interpolation, direction and border type should match the later Init call.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiWarpAffineGetSize(IppiSize srcSize, IppiSize dstSize, IppDataType dataType, double[,] coeffs, IppiInterpolationType interpolation, IppiWarpDirection direction, IppiBorderType borderType, ref int pSpecSize, ref int pInitBufSize);
        
        /// <summary>
        /// pBorderValue passes only one double by reference, the address of the caller's variable.
        /// pSpec and pInitBuf must be at least the sizes reported by WarpAffineGetSize.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiWarpAffineCubicInit(IppiSize srcSize, IppiSize dstSize, IppDataType dataType, double[,] coeffs, IppiWarpDirection direction, int numChannels, double valueB, double valueC, IppiBorderType borderType, ref double pBorderValue, int smoothEdge, IntPtr pSpec, IntPtr pInitBuf);

        /// <summary>
        /// Applies the warp stored in pSpec to a 4-channel, 8-bit image. dstRoiOffset and
        /// dstRoiSize pick the part of the destination that is written.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiWarpAffineCubic_8u_C4R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiPoint dstRoiOffset, IppiSize dstRoiSize, IntPtr pSpec, IntPtr pBuffer);
        
        /// <summary>
        /// Writes the bounding box of srcRoi after the coeffs transform into bound. bound must be
        /// allocated by the caller, as two corner points with x and y in each row.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiGetAffineBound(IppiRect srcRoi, double[,] bound, double[,] coeffs);

        /// <summary>
        /// Changes the image in place. value points at the three colour constants, and the fourth
        /// (alpha) channel is left as it is. scaleFactor scales each result by two to the power of
        /// minus scaleFactor before saturation.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAddC_8u_AC4IRSfs(byte* value, byte* pSrcDst, int srcDstStep, IppiSize roiSize, int scaleFactor);

        /// <summary>
        /// Subtracts a single 16-bit constant in place over one channel, using the same scaleFactor
        /// rule as AddC.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSubC_16s_C1IRSfs(short value, short* pSrcDst, int srcDstStep, IppiSize roiSize, int scaleFactor);

        /// <summary>
        /// Adds a 16-bit source into pSrcDst in place, skipping the alpha channel. Both steps are
        /// in bytes, so a row of N four-channel pixels is at least 8N bytes.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAdd_16s_AC4IRSfs(short* pSrc, int srcStep, short* pSrcDst, int srcDstStep, IppiSize roiSize, int scaleFactor);

        /// <summary>
        /// Writes pSrc minus value into a separate destination. For float images each step counts
        /// bytes, four per pixel in one channel.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSubC_32f_C1R(float* pSrc, int srcStep, float value, float* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// This and the following float calls up to Abs work in place on single-channel float
        /// images. They share the byte-step rule given for SubC.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAddC_32f_C1IR(float value, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSubC_32f_C1IR(float value, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMulC_32f_C1IR(float value, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAdd_32f_C1IR(float* pSrc, int srcStep, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSub_32f_C1IR(float* pSrc, int srcStep, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMul_32f_C1IR(float* pSrc, int srcStep, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMul_32f_C1R(float* pSrc1, int src1Step, float* pSrc2, int src2Step, float* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiDiv_32f_C1IR(float* pSrc, int srcStep, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiDivC_32f_C1IR(float value, float* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAbs_32f_C1IR(float* pSrcDst, int srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Multiplies two 8-bit, 4-channel images pixel by pixel and scales the product back into
        /// byte range, so 255 times 255 stays 255.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMulScale_8u_C4R(byte* pSrc1, int src1Step, byte* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// In-place form of MulScale that leaves the alpha channel as it is.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMulScale_8u_AC4IR(byte* pSrc, int srcStep, byte* pSrcDst, int srcDstStep, IppiSize roiSize);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiMulCScale_8u_AC4IR(byte* value, byte* pSrcDst, int srcDstStep, IppiSize roiSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.MulCScale_8u_AC4IR(value, pSrcDst, srcDstStep, roiSize.width, roiSize.height);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiAlphaPremul_8u_AC4IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.AlphaPremul_8u_AC4IR(pSrcDst, srcDstStep, roiSize.width, roiSize.height);

        /// <summary>
        /// Premultiplies all four channels by one fixed alpha value, in place.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAlphaPremulC_8u_C4IR(byte alpha, byte* pSrcDst, int srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Composites pSrc1 over pSrc2 into pDst using each source's alpha channel. alphaType picks
        /// the compositing rule.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAlphaComp_8u_AC4R(byte* pSrc1, int src1Step, byte* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize, IppiAlphaType alphaType);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiMirror_8u_C4IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize, IppiAxis flip) => (IppStatus)IntelPrimitivesStandIn.Ipp.Mirror_8u_C4IR(pSrcDst, srcDstStep, roiSize.width, roiSize.height, (int)flip);

        /// <summary>
        /// sum must point at three doubles, one total for each colour channel.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSum_8u_C3R(byte* pSrc, int srcStep, IppiSize roiSize, double* sum);

        /// <summary>
        /// Row-wise sliding sum of bytes into floats. maskSize is the window width and anchor its
        /// reference position, so the source must extend past the destination ROI by the window.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSumWindowRow_8u32f_C1R(byte* pSrc, int srcStep, float* pDst, int dstStep, IppiSize dstRoiSize, int maskSize, int anchor);

        /// <summary>
        /// Column-wise form of the sliding sum, with the same mask and anchor rules.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSumWindowColumn_8u32f_C1R(byte* pSrc, int srcStep, float* pDst, int dstStep, IppiSize dstRoiSize, int maskSize, int anchor);

        /// <summary>
        /// Pixels that satisfy ippCmpOp against threshold are replaced by value, in place; all
        /// other pixels keep their value.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiThreshold_Val_8u_C1IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize, Byte threshold, Byte value, IppCmpOp ippCmpOp);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiCopy_8u_C4C1R(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.Copy_8u_C4C1R(pSrc, srcStep, pDst, dstStep, roiSize.width, roiSize.height);

        /// <summary>
        /// Copies single-channel data into one channel of a 4-channel image; pDst selects which
        /// channel.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_8u_C1C4R(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Copies 3-channel pixels into the colour channels of a 4-channel destination and leaves
        /// the destination's alpha bytes as they are.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_8u_C3AC4R(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiCopy_8u_C4R(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.Copy_8u_C4R(pSrc, srcStep, pDst, dstStep, roiSize.width, roiSize.height);

        /// <summary>
        /// Copies only the three colour channels of a 4-channel image.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_8u_AC4R(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Copies only the pixels whose mask byte is non-zero. pMask has its own row step.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_8u_C1MR(byte* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize, byte* pMask, int maskStep);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_32f_C1R(float* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_32f_C4R(float* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCopy_32f_C1MR(float* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize, byte* pMask, int maskStep);

        /// <summary>
        /// Fills a single-channel 8-bit ROI with value.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_8u_C1R(Byte value, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Sets one channel of a 4-channel image; pDst points at the byte of that channel in the
        /// first pixel.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_8u_C4CR(Byte value, byte* pDst, int dstStep, IppiSize roiSize);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiSet_8u_C4R(byte* value, byte* pDst, int dstStep, IppiSize roiSize) => (IppStatus)IntelPrimitivesStandIn.Ipp.Set_8u_C4R(value, pDst, dstStep, roiSize.width, roiSize.height);

        /// <summary>
        /// value points at the three colour values; alpha in pDst is not written.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_8u_AC4R(byte* value, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// value points at four 16-bit values, one per channel.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_16s_C4R(Int16* value, Int16* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// The masked Set calls write value only where the mask byte is non-zero.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_16s_C1MR(Int16 value, Int16* pDst, int dstStep, IppiSize roiSize, byte* pMask, int maskStep);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_32f_C4R(float* value, float* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSet_32f_C1MR(float value, float* pDst, int dstStep, IppiSize roiSize, byte* pMask, int maskStep);

        /// <summary>
        /// Converts colour channels only. The destination uses two bytes per channel, so its step
        /// must be about double the source step.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiConvert_8u16s_AC4R(byte* pSrc, int srcStep, Int16* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiConvert_8u32f_C4R(byte* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiConvert_16s8u_AC4R(Int16* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// roundMode controls how float values become bytes; results are saturated into 0 to 255.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiConvert_32f8u_AC4R(float* pSrc, int srcStep, byte* pDst, int dstStep, IppiSize roiSize, IppRoundMode roundMode);

        /// <summary>
        /// dstOrder points at four ints that give the source channel for each output channel, for
        /// example 2,1,0,3 to swap the first and third channels.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiSwapChannels_8u_C4IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize, Int32* dstOrder);

        // Managed stand-in: the native library is not available (stubs/IntelPrimitives.cs).
        public static unsafe IppStatus ippiSwapChannels_8u_C4C3R(IntPtr pSrc, int srcStep, IntPtr pDst, int dstStep, IppiSize roiSize, int[] dstOrder) => (IppStatus)IntelPrimitivesStandIn.Ipp.SwapChannels_8u_C4C3R((byte*)pSrc, srcStep, (byte*)pDst, dstStep, roiSize.width, roiSize.height, dstOrder);

        /// <summary>
        /// Writes the smallest byte and the x and y of where it was found into the three outputs.
        /// Each pointer must be valid memory.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiMinIndx_8u_C1R(byte* pSrc, int srcStep, IppiSize roiSize, byte* pMin, int* pIndexX, int* pIndexY);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAnd_8u_C1IR(byte* pSrc, int srcStep, byte* pSrcDst, int srcDstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiNot_8u_C1IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Writes one mask byte per pixel into pDst, non-zero where the comparison holds and zero
        /// elsewhere. The float versions below produce the same byte mask.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCompare_8u_C1R(byte* pSrc1, int src1Step, byte* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize, IppCmpOp ippCmpOp);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCompare_32f_C1R(float* pSrc1, int src1Step, float* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize, IppCmpOp ippCmpOp);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCompareC_32f_C1R(float* pSrc, int srcStep, float value, byte* pDst, int dstStep, IppiSize roiSize, IppCmpOp ippCmpOp);

        /// <summary>
        /// twist points at 12 floats, a 3-by-4 matrix in which each colour output is a weighted sum
        /// of the three inputs plus an offset. Alpha is left as it is.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiColorTwist32f_8u_AC4IR(byte* pSrcDst, int srcDstStep, IppiSize roiSize, float* twist);

        /// <summary>
        /// Writes the absolute difference of two 8-bit, single-channel images.
        /// </summary>
        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAbsDiff_8u_C1R(byte* pSrc1, int src1Step, byte* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiCompareC_16s_C1R(Int16* pSrc, int srcStep, Int16 value, byte* pDst, int dstStep, IppiSize roiSize, IppCmpOp ippCmpOp);

        [DllImport(Libname)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern unsafe IppStatus ippiAbsDiff_8u_C3R(byte* pSrc1, int src1Step, byte* pSrc2, int src2Step, byte* pDst, int dstStep, IppiSize roiSize);
    }

    /// <summary>
    /// Width and height of an image or ROI in pixels. It is passed by value, so width must stay the
    /// first field to match the native struct.
    /// </summary>
    public struct IppiSize
    {
        public IppiSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Fields are public and mutable; native calls read them in declaration order.
        /// </summary>
        public int width;
        public int height;
    }

    /// <summary>
    /// A pixel offset, for example the top-left corner of a destination ROI.
    /// </summary>
    public struct IppiPoint
    {
        public IppiPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int x;
        public int y;
    }

    /// <summary>
    /// The rectangle fields follow the native order: top-left x and y, then width and height.
    /// </summary>
    public struct IppiRect
    {
        public IppiRect(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        
        /// <summary>
        /// x and y are measured in pixels from the image origin.
        /// </summary>
        public int x;

        public int y;

        /// <summary>
        /// width and height give the rectangle's extent in pixels.
        /// </summary>
        public int width;

        public int height;
    }
}
