/*
 * Emphasis-animations chunk that supplies only its caption. Its execute and update behaviour come
 * unchanged from the base chunk command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkEmphasisAnimations : RibbonChunkCommand
{
    public override string Text => Resources.EmphasisAmimationsChunkText;

    public RibbonChunkEmphasisAnimations()
    {
    }
}
