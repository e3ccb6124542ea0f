/*
 * Maps each text direction value to its description from the resource strings.
 */
using System;

namespace Zaldaren.Player
{
    public static class PlayerTextDirectionInfo
    {
        /// <summary>
        /// Only the three direction values listed have a description.
        /// </summary>
        public static string GetDescription(this PlayerTextDirection playerTextDirection)
        {
            switch (playerTextDirection)
            {
                case PlayerTextDirection.RightToLeft:
                    return Zaldaren.Resources.Properties.Resources.RightToLeft;
                case PlayerTextDirection.LeftToRight:
                    return Zaldaren.Resources.Properties.Resources.LeftToRight;
                case PlayerTextDirection.ByLanguage:
                    return Zaldaren.Resources.Properties.Resources.ByLanguage;
                default:
                    // Any other value, such as an undefined enum number, throws instead of
                    // returning text.
                    throw new ArgumentOutOfRangeException(nameof(playerTextDirection));
            }
        }
    }
}
