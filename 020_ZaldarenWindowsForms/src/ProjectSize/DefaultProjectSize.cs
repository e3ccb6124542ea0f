/*
 * Project size presets, implicitly numbered 0 (HighDefinition) to 4 (Custom); reordering renumbers
 * them.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Windows.Forms.ProjectSize
{
    [LocalizableDescription(typeof(DefaultProjectSizeInfo))]
    public enum DefaultProjectSize
    {
        HighDefinition,
        Default16x9,
        Portrait,
        Default4x3,
        Custom
    }
}
