/*
 * Loads images from this assembly's manifest resources under the Zaldaren.Windows.Forms.Resources
 * prefix. GetImage makes a new Image on each call, and GetSharedImage passes the same resource
 * name to GDICache.GetImage.
 */
using System.Drawing;
using System.Reflection;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms
{
    public static class Resources
    {
        public static Image GetImage(string name)
        {
            return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream($"Zaldaren.Windows.Forms.Resources.{name}"));
        }

        public static Image GetSharedImage(string name)
        {
            return GDICache.GetImage(Assembly.GetExecutingAssembly(), $"Zaldaren.Windows.Forms.Resources.{name}");
        }
    }
}
