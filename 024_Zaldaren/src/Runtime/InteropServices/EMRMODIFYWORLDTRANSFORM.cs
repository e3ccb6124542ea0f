using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// EMR_MODIFYWORLDTRANSFORM (and EMR_SETWORLDTRANSFORM, which holds the transform alone): a transform and how it combines.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class EMRMODIFYWORLDTRANSFORM
    {
        // The record header (type and size) is not part of these classes: the metafile enumeration
        // hands the record data that follows it.
        public XFORM xform;
        public MWT iMode;
    }
}
