using System.Drawing;
using System.IO;

namespace Zaldaren.ThreeSixty.App.Properties
{
    /// <summary>
    /// The app's own images, embedded in the exe beside this class (see the project file): the
    /// window icon and its 256-pixel image. The files shipped here are plain one-colour placeholders.
    /// </summary>
    internal static class Resources
    {
        internal static Icon ApplicationIcon => new Icon(Open("ApplicationIcon.ico"));

        internal static Bitmap Application256 => new Bitmap(Open("Application256.png"));

        private static Stream Open(string name) =>
            typeof(Resources).Assembly.GetManifestResourceStream("Zaldaren.ThreeSixty.App.Properties." + name);
    }
}
