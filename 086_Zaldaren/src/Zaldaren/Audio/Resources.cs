/*
 * Loads images embedded in this assembly under the Resources.Images folder, adding that to the
 * generated Properties.Resources class.
 */
namespace Zaldaren.Audio
{
    using System.Drawing;
    using System.Reflection;

    public class Resources : Properties.Resources
    {
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static Image GetImage(string name)
        {
			// For the name "play.png" the key is "Zaldaren.Audio.Resources.Images.play.png"; a
			// missing resource returns null instead of throwing. The stream stays open because a
			// GDI+ image built from a stream needs it for its lifetime.
			var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(Resources).Namespace + ".Resources.Images." + name);
            if (stream == null)
            {
                return null;
            }
            return Image.FromStream(stream);
        }
    }
}
