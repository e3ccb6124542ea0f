/*
 * An option with a display name and an editor group. It can be disabled and can be selected.
 */
using System.ComponentModel;
namespace ElbeLia.Triggers.Internal.ViewModel;
public interface ITriggerOption
{
    string DisplayName { get; }
    string EditorGroup { get; }
    bool IsEnabled { get; }
    bool IsSelected { get; }
    void Select();
}
