/*
 * Element data types numbered from ippUndef at -1, so ipp1u is 0 and each following name counts up
 * by one.
 */
using Zaldaren.Drawing.IntelPrimitives.Interop;

namespace Zaldaren.Drawing.IntelPrimitives.Interop;

public enum IppDataType
{
    ippUndef = -1
    , ipp1u
    , ipp8u
    , ipp8uc
    , ipp8s
    , ipp8sc
    , ipp16u
    , ipp16uc
    , ipp16s
    , ipp16sc
    , ipp32u
    , ipp32uc
    , ipp32s
    , ipp32sc
    , ipp32f
    , ipp32fc
    , ipp64u
    , ipp64uc
    , ipp64s
    , ipp64sc
    , ipp64f
    , ipp64fc
}
