using Zaldaren.Design.Triggers;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// The trigger that a text entry control keeps for its variable; the triggers panel knows it by
/// this type (it is not editable there).
/// </summary>
public interface ITextEntryBaseTrigger : ITriggerBase
{
}
