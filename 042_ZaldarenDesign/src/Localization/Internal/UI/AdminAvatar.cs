/*
 * Turns avatar bytes into a WPF image. It returns null for missing or empty data and for data that
 * fails to decode as an image.
 */
using System;
using System.IO;
using System.Windows.Media;
using Zaldaren.Wpf;

namespace Zaldaren.Design.Localization.Internal.UI;

internal static class AdminAvatar
{
    public static ImageSource? Build(byte[]? avatar)
    {
        if (avatar is null || avatar.Length <= 0)
            return null;

        using var stream = new MemoryStream(avatar);
        try
        {
            return stream.ToBitmapImage();
        }
        catch (Exception ex) when (ex is NotSupportedException or FileFormatException)
        {
            //Unreadable avatar data degrades to the no-avatar state
            return null;
        }
    }
}
