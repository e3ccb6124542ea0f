/*
 * Kinds of content generated automatically: captions or alt text.
 */
namespace Zaldaren.Design.Ai.AiAutoGeneration;

public enum AiAutoGenerationType
{
    Captions,
    AltText
}
