/*
 * Defines a controls provider that also accepts right-click notifications.
 */
namespace Zaldaren.Triggers.Internal.View
{
    internal interface ITriggersList : ITriggersControlsProvider
    {
        void NotifyRightClick();
    }
}
