using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Describes non-client rendering options.
/// This enum is used by the DWMWA_NCRENDERING_POLICY attribute.
/// </summary>
[Flags]
public enum DWMNCRenderingPolicy
{
    // There are non-client elements on this window that have render policies that
    // depend on the non-client policy, but the non-client policy has not yet
    // been set; use the default non-client rendering policy.
    UseWindowStyle = 0x0,

    // The non-client area rendering is disabled; the window style is ignored.
    Disabled,

    // The non-client area rendering is enabled; the window style is ignored.
    Enabled,

    /// <summary>
    /// Implicitly 3, one past Enabled; this marks the end of the values rather than naming a
    /// policy.
    /// </summary>
    Last
}
