/*
 * Styles chunk that shows the ButtonStyles resource as its text and is made visible at
 * construction only when the RoundedCorners manifest feature is unavailable.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonChunkButtonStylesLegacyCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkButtonStylesLegacyCommand()
        {
            Visible = !Zaldaren.Model.ManifestFeatures.RoundedCorners.IsAvailable;
        }

        public override string Text => Properties.Resources.ButtonStyles;
    }
}
