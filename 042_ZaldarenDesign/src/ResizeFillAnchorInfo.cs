/*
 * Adds GetDescription as an extension method on ResizeFillAnchor, so code in this assembly can
 * write anchor.GetDescription(). The class has no access modifier, which makes it internal.
 */
using Zaldaren.Enums;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design
{
    /// <summary>
    /// Maps each of the nine ResizeFillAnchor positions to localized display text from the shared
    /// Zaldaren.Resources strings, unlike the reset and resize mode texts, which come from this
    /// assembly's resources.
    /// </summary>
    static class ResizeFillAnchorInfo
    {
        /// <summary>
        /// Each case stores its string in result, and the single return follows the switch.
        /// </summary>
        public static string GetDescription(this ResizeFillAnchor resizeFillAnchor)
        {
            string result;
            switch (resizeFillAnchor)
            {
                case ResizeFillAnchor.TopLeft: result = Zaldaren.Resources.Properties.Resources.TopLeft; break;
                case ResizeFillAnchor.TopRight: result = Zaldaren.Resources.Properties.Resources.TopRight; break;
                case ResizeFillAnchor.TopCenter: result = Zaldaren.Resources.Properties.Resources.TopCenter; break;
                case ResizeFillAnchor.BottomLeft: result = Zaldaren.Resources.Properties.Resources.BottomLeft; break;
                case ResizeFillAnchor.BottomRight: result = Zaldaren.Resources.Properties.Resources.BottomRight; break;
                case ResizeFillAnchor.BottomCenter: result = Zaldaren.Resources.Properties.Resources.BottomCenter; break;
                case ResizeFillAnchor.MiddleLeft: result = Zaldaren.Resources.Properties.Resources.MiddleLeft; break;
                case ResizeFillAnchor.MiddleRight: result = Zaldaren.Resources.Properties.Resources.MiddleRight; break;
                case ResizeFillAnchor.MiddleCenter: result = Zaldaren.Resources.Properties.Resources.MiddleCenter; break;
                // An undefined value, such as an integer cast to ResizeFillAnchor outside the nine
                // names, ends here. It throws with the parameter name rather than yielding null or
                // empty text.
                default: throw new ArgumentOutOfRangeException("resizeFillAnchor");
            }
            return result;
        }
    }
}
