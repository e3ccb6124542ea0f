/*
 * Carries a picture brightness value as event arguments; the value is fixed at construction.
 */
using System;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictureBrightnessEventArgs : EventArgs
{
    public PictureBrightness Brightness { get; }

    public PictureBrightnessEventArgs(PictureBrightness brightness)
    {
        Brightness = brightness;
    }
}
