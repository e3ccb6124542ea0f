/*
 * Enums whose integer values cross the native interop boundary, so each number must stay exactly
 * as written, gaps included.
 */
namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    public enum IppiInterpolationType
    {
	    ippHahn     = 0,
	    ippNearest  = 1,
	    ippLinear   = 2,
	    ippCubic    = 6,
	    ippSuper    = 8,
    }

    public enum IppiWarpDirection
    {
	    ippWarpForward  = 0,
	    ippWarpBackward = 1,
    }

    public enum IppiAxis
    {
        ippAxsHorizontal = 0,
        ippAxsVertical   = 1,
        ippAxsBoth       = 2,
    }
}
