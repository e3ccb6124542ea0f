/*
 * Defines a factory that makes one editor for an editable block.
 */
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.View
{
    internal interface ITriggerEditorFactory
    {
        ITriggerEditor Create(IEditableBlock block);
    }
}
