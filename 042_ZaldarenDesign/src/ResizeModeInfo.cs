/*
 * Extension method mapping ResizeMode values to localized text from this assembly's resources.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    static class ResizeModeInfo
    {
        public static string GetDescription(this ResizeMode resizeMode)
        {
            string result;
            switch (resizeMode)
            {
                case ResizeMode.Scale: result = Properties.Resources.ResizeModeScale; break;
                case ResizeMode.Crop: result = Properties.Resources.ResizeModeCrop; break;
                case ResizeMode.Fill: result = Properties.Resources.ResizeModeFill; break;
                // Any value besides Scale, Crop and Fill throws ArgumentOutOfRangeException naming
                // the parameter.
                default: throw new ArgumentOutOfRangeException("resizeMode");
            }
            return result;
        }
    }
}
