/*
 * Lists the use case filter values for shared voices, with All first at zero.
 */
namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceUseCase
{
    All,
    Conversational,
    CharactersAnimation,
    SocialMedia,
    NarrativeStory,
    EntertainmentTv,
    Advertisement,
    InformativeEducational,
}
