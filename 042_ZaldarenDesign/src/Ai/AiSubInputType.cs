/*
 * Sources of AI sub-input text: shapes, notes, or closed captions.
 */
namespace Zaldaren.Design.Ai;

public enum AiSubInputType
{
    Shape,
    Notes,
    ClosedCaptions
}
