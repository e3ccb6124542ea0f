/*
 * TrueType outline curve kinds: line, quadratic spline and cubic spline.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum CURVETYPE
{
    TT_PRIM_LINE = 1,
    TT_PRIM_QSPLINE = 2,
    TT_PRIM_CSPLINE = 3
}
