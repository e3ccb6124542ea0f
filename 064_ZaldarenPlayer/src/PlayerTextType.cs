/*
 * Thirteen text kinds with implicit values 0 through 12 in declaration order.
 */
namespace Zaldaren.Player;

public enum PlayerTextType
{
    Player,
    Content,
    Font,
    Variable,
    External,
    Html,
    Text,
    Label,
    OneLine,
    String,
    Tlf,
    ClosedCaptions,
    TranscriptText
}
