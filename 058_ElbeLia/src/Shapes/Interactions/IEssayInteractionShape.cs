/*
 * Essay interaction that combines two text entry contracts with a maximum character count.
 */
namespace ElbeLia.Shapes.Interactions;

public interface IEssayInteractionShape : ITextEntryInteractionShape, IFreeFormTextEntryInteractionShape
{
    int MaxEssayCharacters { get; set; }
}
