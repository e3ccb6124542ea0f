/*
 * Browser window modes whose Description holds a comma-separated feature string; the members after
 * Invalid take implicit values 1 to 3.
 */
using System.ComponentModel;

namespace ElbeLia.Import.PowerPoint.ObjectModel;

internal enum WebObjectBrowserOptions
{
    [Description("")] Invalid = 0,

    [Description("menubar=yes,status=yes,location=yes,toolbar=yes,resizable=yes,scrollbars=yes")]
    AllBrowserControls,

    /// <summary>
    /// Differs from the string above only in location=no.
    /// </summary>
    [Description("menubar=yes,status=yes,location=no,toolbar=yes,resizable=yes,scrollbars=yes")]
    NoAddressBar,

    [Description("menubar=no,status=no,location=no,toolbar=no,resizable=no,scrollbars=no")]
    NoBrowserControls,
}
