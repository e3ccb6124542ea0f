/*
 * Lists the gender filter values for shared voices, with All first at zero.
 */
namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceGender
{
    All,
    Male,
    Female,
    Neutral,
}
