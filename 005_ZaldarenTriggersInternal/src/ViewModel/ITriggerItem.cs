/*
 * Adds to the line list a trigger, its selection and enabled state, move-up and move-down checks,
 * and calls to focus, edit and toggle it.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerItem : ILines
    {
        bool IsSelected { get; }

        bool Enabled { get; }

        ITrigger Trigger { get; }

        bool CanMoveUp { get; }

        bool CanMoveDown { get; }

        void Focus();

        void Edit();

        void ToggleEnabled();
    }
}
