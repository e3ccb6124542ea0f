using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonChunkEmphasisAnimations : RibbonChunkCommand
{
    public override string Text => Resources.EmphasisAmimationsChunkText;

    public RibbonChunkEmphasisAnimations()
    {
    }
}
