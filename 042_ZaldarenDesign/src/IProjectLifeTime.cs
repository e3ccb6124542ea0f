/*
 * Callbacks for saving, saved and loaded, the last with file details.
 */
namespace Zaldaren.Design
{
    public interface IProjectLifeTime
    {
        void NotifySaving();
        void NotifySaved();
        void NotifyLoaded(string filename, bool isNew);
    }
}
