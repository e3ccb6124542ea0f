/*
 * Web object targets with lowercase Description tokens: Invalid 0 has an empty token, then
 * InPlayer 1 and NewWindow 2.
 */
using System.ComponentModel;

namespace ElbeLia.Import.PowerPoint.ObjectModel;

internal enum WebObjectContainerType
{
    [Description("")] Invalid = 0,

    [Description("inplayer")] InPlayer,

    [Description("newwindow")] NewWindow,
}
