using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The OLE DVTARGETDEVICE header, passed by reference (null for the screen).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class tagDVTARGETDEVICE
    {
        public int tdSize;
        public short tdDriverNameOffset;
        public short tdDeviceNameOffset;
        public short tdPortNameOffset;
        public short tdExtDevmodeOffset;
    }
}
