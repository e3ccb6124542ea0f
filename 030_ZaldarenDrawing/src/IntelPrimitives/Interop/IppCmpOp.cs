namespace Zaldaren.Drawing.IntelPrimitives.Interop;

/// <summary>
/// Implicit values 0 to 4 in this order; reordering changes them.
/// </summary>
public enum IppCmpOp
{
    ippCmpLess
    , // less
    ippCmpLessEq
    , // less or equal
    ippCmpEq
    , // equal
    ippCmpGreaterEq
    , // greater or equal
    ippCmpGreater
} // greater
