using System;

namespace Zaldaren.Windows.Forms.ProjectSize
{
    /// <summary>
    /// The display names of the <see cref="DefaultProjectSize"/> presets, from the resources.
    /// </summary>
    internal static class DefaultProjectSizeInfo
    {
        public static string GetDescription(this DefaultProjectSize defaultProjectSize)
        {
            return defaultProjectSize switch
            {
                DefaultProjectSize.HighDefinition => Properties.Resources.DefaultProjectSizeHighDefinition,
                DefaultProjectSize.Default16x9 => Properties.Resources.DefaultProjectSizeDefault16x9,
                DefaultProjectSize.Portrait => Properties.Resources.DefaultProjectSizePortrait,
                DefaultProjectSize.Default4x3 => Properties.Resources.DefaultProjectSizeDefault4x3,
                DefaultProjectSize.Custom => Properties.Resources.Custom,
                _ => throw new ArgumentOutOfRangeException(nameof(defaultProjectSize), defaultProjectSize, null),
            };
        }
    }
}
