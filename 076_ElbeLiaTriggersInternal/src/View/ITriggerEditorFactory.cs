/*
 * Defines how an editable block gets its in-place editor. The factory returns an ITriggerEditor
 * for a block, and Show places that editor in the given bounds, taking one callback for hiding and
 * one for committing.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using ICSharpCode.AvalonEdit;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.View
{
    /// <summary>
    /// Selects the correct editor for the specific <see cref="EditorType"/>.
    /// </summary>
    internal interface ITriggerEditorFactory
    {
        ITriggerEditor Create(IEditableBlock block);
    }

    internal interface ITriggerEditor
    {
        void Show(Rectangle bounds, Action onHidden, Action onCommit);
    }
}
