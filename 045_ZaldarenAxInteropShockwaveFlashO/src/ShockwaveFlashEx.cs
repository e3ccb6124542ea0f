/*
 * COM class of the Flash player with an added Size property that only stores a value. Flash
 * creates it to probe for an installation and to read the version.
 */
using System.Drawing;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public sealed class ShockwaveFlashEx : global::ShockwaveFlashObjects.ShockwaveFlashClass
    {
        private Size size = Size.Empty;
        public Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
    }
}
