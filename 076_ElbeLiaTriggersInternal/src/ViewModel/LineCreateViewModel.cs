/*
 * View model for a line's create prompt: it wraps an editable block and adds the prompt text and
 * whether the line is optional.
 */
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class LineCreateViewModel : EditableBlockViewModel
    {
        public delegate LineCreateViewModel Factory(string createText, IEditableBlock editableBlock, bool isOptional);

        public string CreateText { get; }

        public virtual bool IsOptional { get; }

        /// <summary>
        /// The setter ignores the value here; a subclass overrides it to act when a drop-down
        /// closes.
        /// </summary>
        public virtual bool IsDropDownOpen { set { } }

        public LineCreateViewModel(
            string createText, 
            IEditableBlock editableBlock, 
            bool isOptional, 
            EditingCoordinator editingCoordinator, 
            BlockEditorFactory blockEditorFactory) 
            : base(editableBlock, editingCoordinator, blockEditorFactory)
        {
            CreateText = createText;
            IsOptional = isOptional;
        }
    }
}
