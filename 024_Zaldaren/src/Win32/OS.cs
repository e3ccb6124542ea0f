using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Win32;

using Versions;

/// <summary>
/// The Windows release the process runs on and the window style it shows. Off Windows every
/// release test is false, the version is Unknown and the style is Classic.
/// </summary>
public static class OS
{
    private static WindowStyle windowStyle;

    private static readonly bool IsWindowsNT = Environment.OSVersion.Platform == PlatformID.Win32NT;

    private static readonly Version OSVersion = Environment.OSVersion.Version;

    public static bool IsWinXPOrAbove => IsAtLeast(new Version(5, 1));

    public static bool IsWinVistaOrAbove => IsAtLeast(new Version(6, 0));

    public static bool IsWin8OrAbove => IsAtLeast(new Version(6, 2));

    public static bool IsWin81OrAbove => IsAtLeast(new Version(6, 3));

    public static bool IsWin10OrAbove => IsAtLeast(new Version(10, 0));

    /// <summary>
    /// From Windows 8.1 on each monitor has its own DPI, so the system DPI a form is placed by
    /// may not be the DPI of the screen it shows on.
    /// </summary>
    public static bool IsSystemDpiInformationUnreliable => IsWin81OrAbove;

    /// <summary>
    /// The latest release whose version number (its <see cref="VersionAttribute"/>, or the
    /// major.minor of Windows 7, 8 and 8.1) the running version reaches.
    /// </summary>
    public static WindowsVersion Version { get; } = GetVersion();

    /// <summary>Worked out on first read and kept until <see cref="ResetWindowStyle"/>.</summary>
    public static WindowStyle WindowStyle
    {
        get
        {
            if (windowStyle == WindowStyle.None)
            {
                windowStyle = GetWindowStyle();
            }

            return windowStyle;
        }
    }

    /// <summary>Makes the next read of <see cref="WindowStyle"/> look again, e.g. after desktop composition changed.</summary>
    public static void ResetWindowStyle()
    {
        windowStyle = WindowStyle.None;
    }

    private static bool IsAtLeast(Version version) => IsWindowsNT && OSVersion >= version;

    private static WindowsVersion GetVersion()
    {
        if (!IsWindowsNT || !IsWin7OrAbove())
        {
            return WindowsVersion.Unknown;
        }

        if (!IsWin10OrAbove)
        {
            return IsWin81OrAbove ? WindowsVersion.Win81 : IsWin8OrAbove ? WindowsVersion.Win8 : WindowsVersion.Win7;
        }

        WindowsVersion result = WindowsVersion.Win10;
        foreach (WindowsVersion candidate in Enum.GetValues(typeof(WindowsVersion)))
        {
            Version version = typeof(WindowsVersion).GetField(candidate.ToString()).GetCustomAttribute<VersionAttribute>()?.Version;
            if (version != null && OSVersion >= version)
            {
                result = candidate;
            }
        }

        // Past the last release with a number of its own.
        if (result == WindowsVersion.Win10CreatorsUpdate && OSVersion.Build > 15063)
        {
            result = WindowsVersion.Win10Latest;
        }

        return result;
    }

    private static bool IsWin7OrAbove() => IsAtLeast(new Version(6, 1));

    private static WindowStyle GetWindowStyle()
    {
        if (!IsWinXPOrAbove)
        {
            return WindowStyle.Classic;
        }

        if (IsWinVistaOrAbove && IsCompositionEnabled())
        {
            return IsWin7OrAbove() ? WindowStyle.Aero : WindowStyle.Vista;
        }

        return UxTheme.UseThemes() ? WindowStyle.XP : WindowStyle.Classic;
    }

    private static bool IsCompositionEnabled()
    {
        try
        {
            return DwmIsCompositionEnabled(out bool enabled) == 0 && enabled;
        }
        catch (Exception e) when (e is DllNotFoundException or EntryPointNotFoundException)
        {
            return false;
        }
    }

    [DllImport("dwmapi.dll")]
    private static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool enabled);
}
