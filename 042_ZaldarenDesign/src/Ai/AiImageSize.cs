/*
 * AI image shapes; each member's Id attribute gives its lowercase identifier.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Ai;

public enum AiImageSize
{
    [Id("landscape")]
    Landscape,

    [Id("square")]
    Square,

    [Id("portrait")]
    Portrait
}
