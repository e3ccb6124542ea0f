namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    /// <summary>
    /// How the primitives treat pixels outside the source. Values are those of the library; keep
    /// them unchanged for interop.
    /// </summary>
    public enum IppiBorderType
    {
        ippBorderRepl = 1,
        ippBorderWrap = 2,
        ippBorderMirror = 3,
        ippBorderMirrorR = 4,
        ippBorderDefault = 5,
        ippBorderConst = 6,
        ippBorderTransp = 7,
    }
}
