/*
 * Exposes LMS and Flash resume flags plus the id of the slide to resume at.
 */
namespace Zaldaren.Player;

public interface IPlayerResume
{
    bool LmsResume { get; }

    bool FlashResume { get; }

    string ResumeSlideId { get; }
}
