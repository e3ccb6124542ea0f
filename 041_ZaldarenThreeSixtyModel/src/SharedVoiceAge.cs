/*
 * Lists the age filter values for shared voices, with All first at zero.
 */
namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceAge
{
    All,
    Young,
    MiddleAged,
    Old,
}
