/*
 * Loads images embedded in the executing assembly under the TabDialog Resources namespace. For
 * example, the name "Insert.png" becomes
 * "ElbeLia.Forms.InsertSlide.TabDialog.Resources.Insert.png". GetImage builds a new Image from the
 * stream and returns null when no such resource exists. GetSharedImage passes the same assembly
 * and full name to GDICache.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using Zaldaren.Resources;

namespace ElbeLia.Forms.InsertSlide.TabDialog
{
    public static class Resources
    {
        public static Image GetImage(string name)
        {
            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ElbeLia.Forms.InsertSlide.TabDialog.Resources." + name);

            if (resourceStream != null)
                return Image.FromStream(resourceStream);

            return null;
        }

        public static Image GetSharedImage(string name)
        {
            return GDICache.GetImage(Assembly.GetExecutingAssembly(), "ElbeLia.Forms.InsertSlide.TabDialog.Resources." + name);
        }
    }
}
