namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    /// <summary>
    /// The compositing operations of the alpha primitives; the Premul forms take premultiplied
    /// colours. Values are those of the library; keep them unchanged for interop.
    /// </summary>
    public enum IppiAlphaType
    {
        ippAlphaOver = 0,
        ippAlphaIn = 1,
        ippAlphaOut = 2,
        ippAlphaATop = 3,
        ippAlphaXor = 4,
        ippAlphaPlus = 5,
        ippAlphaOverPremul = 6,
        ippAlphaInPremul = 7,
        ippAlphaOutPremul = 8,
        ippAlphaATopPremul = 9,
        ippAlphaXorPremul = 10,
        ippAlphaPlusPremul = 11,
        Over = ippAlphaOver,
        OverPremul = ippAlphaOverPremul,
        IPP_ALPHA_PREMUL = ippAlphaOverPremul,
    }
}
