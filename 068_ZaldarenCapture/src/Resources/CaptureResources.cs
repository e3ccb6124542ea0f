using System;
using System.IO;
using Zaldaren.Drawing;

namespace Zaldaren.Capture.Resources;

/// <summary>
/// The images of the recording controls (toolbar) and of the sound source combo, embedded beside
/// this class. The shipped images are blank placeholders of the names the controls ask for.
/// </summary>
public static class CaptureResources
{
    public static BitmapWrapper GetToolbarImage(string name) => GetImage("Toolbar", name);

    public static BitmapWrapper GetComboImage(string name) => GetImage("Combo", name);

    private static BitmapWrapper GetImage(string folder, string name)
    {
        var resource = typeof(CaptureResources).Namespace + "." + folder + "." + name;
        var stream = typeof(CaptureResources).Assembly.GetManifestResourceStream(resource)
            ?? throw new ArgumentException("No capture image " + resource, nameof(name));
        return new BitmapWrapper(stream, true);
    }
}
