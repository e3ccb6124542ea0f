/*
 * Four arrow-direction actions, each taking fine and size flags as modifiers.
 */
namespace Zaldaren.Timeline.Model
{
    public interface ITimelineKeyboardOperation
    {
        void Left(bool fine, bool size);

        void Right(bool fine, bool size);

        void Up(bool fine, bool size);

        void Down(bool fine, bool size);
    }
}
