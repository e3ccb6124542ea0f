/*
 * Ribbon variant of the AI 3D object command, adding the small AI-generated stock icon.
 */
using Zaldaren.Resources;

namespace ElbeLia.Commands.Ai;

internal sealed class RibbonAiThreeDObjectCommand : AiThreeDObjectCommand
{
    public RibbonAiThreeDObjectCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AiGeneratedSmall);
    }
}
