using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Contains DLL version information. The DLLGetVersion function uses this structure.
/// </summary>
/// <remarks>
/// See https://msdn.microsoft.com/en-us/library/bb776404(v=vs.85).aspx?f=255&MSPPError=-2147217396
/// </remarks>
[StructLayout(LayoutKind.Sequential)]
public struct DLLVERSIONINFO
{
    /// <summary>
    /// The size of this structure, in bytes. The caller must set this member.
    /// </summary>
    public int cbSize;

    /// <summary>
    /// The major version number of the DLL. A DLL's version is any specific release. It is changed when new features or substantial
    /// fixes are added to the DLL.
    /// </summary>
    public int dwMajorVersion;

    /// <summary>
    /// The minor version number of the DLL. It is changed when fixes are made to a DLL that already shipped.
    /// </summary>
    public int dwMinorVersion;

    /// <summary>
    /// The build number of the DLL. A DLL's build is the specific compilation of a version of the DLL.
    /// The number is usually incremented for each build.
    /// </summary>
    public int dwBuildNumber;

    /// <summary>
    /// The type of platform that is implementing the DLL. This member can be one of the following values:
    /// 1. The same values as used by the dwPlatformId member of the OSVERSIONINFO structure.
    /// 2. The value DLLVER_PLATFORM_NT (0x00000002), identifying the DLL as specifically built for Windows 2000/XP, Windows Server 2003,
    ///    or later and therefore may implement DLL features beyond those supported by Windows NT 4.0 and Windows 95. To identify DLLs that
    ///    are specifically built for Windows NT 4.0 and Windows 95, the caller must check for
    ///    the DLLVER_PLATFORM_WINDOWS (0x00000001) value in dwPlatformID. Note that this does not limit the DLL to running on Windows
    ///    2000/XP, Windows Server 2003, since the DLL is free to examine the system capabilities as uses them as it would on Windows Me/98.
    /// </summary>
    public int dwPlatformID;
}
