using System;
using System.Drawing;
using System.IO;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// The image that the base64 text encodes. The stream stays open for the image's life, as
    /// GDI+ needs it.
    /// </summary>
    public static Image Base64ToImage(string base64)
    {
        return Image.FromStream(new MemoryStream(Convert.FromBase64String(base64)));
    }
}
