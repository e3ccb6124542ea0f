/*
 * Describes a selectable trigger option with display text, an editor group, enabled and selected
 * flags, and a Select call.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    public interface ITriggerOption
    {
        string DisplayName { get; }

        string EditorGroup { get; }

        bool IsEnabled { get; }

        bool IsSelected { get; }

        void Select();
    }
}
