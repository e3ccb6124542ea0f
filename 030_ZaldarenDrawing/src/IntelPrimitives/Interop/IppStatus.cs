namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    /// <summary>
    /// The status the primitives return: zero for success, negative for errors, positive for
    /// warnings. Values are those of the library; keep them unchanged for interop.
    /// </summary>
    public enum IppStatus
    {
        ippStsNotSupportedModeErr = -9999,
        ippStsStepErr = -14,
        ippStsNullPtrErr = -8,
        ippStsMemAllocErr = -9,
        ippStsSizeErr = -6,
        ippStsBadArgErr = -5,
        ippStsErr = -2,
        ippStsNoErr = 0,
        ippStsNoOperation = 1,
        ippStsWrongIntersectQuad = 52,
    }
}
