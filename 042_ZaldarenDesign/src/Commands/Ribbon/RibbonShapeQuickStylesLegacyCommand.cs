/*
 * Shape quick styles command, made visible at construction only when the RoundedCorners manifest
 * feature is unavailable.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapeQuickStylesLegacyCommand : RibbonShapeQuickStylesCommand
    {
        internal RibbonShapeQuickStylesLegacyCommand()
        {
            Visible = !Zaldaren.Model.ManifestFeatures.RoundedCorners.IsAvailable;
        }
    }
}
