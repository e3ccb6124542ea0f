using System.Collections.Generic;

namespace Zaldaren.Model.Player
{
    public static class ResponsivePlayerOrientationExtensions
    {
        /// <summary>
        /// The orientations the player lets a device turn to, as the frame's orientation lists name
        /// them: "portrait" and "landscape" for Auto, "portrait" alone for Portrait.
        /// </summary>
        public static List<string> GetOrientationStrings(this ResponsivePlayerOrientation orientation)
        {
            return orientation == ResponsivePlayerOrientation.Portrait
                ? new List<string> { "portrait" }
                : new List<string> { "portrait", "landscape" };
        }
    }
}
