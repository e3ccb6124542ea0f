/*
 * Turns an editable trigger block into the editor control that matches its EditorType. The block
 * is cast to the interface that editor needs, and the stored controls provider is passed to the
 * editors whose constructors take it.
 */
using System;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.View.Editors;

namespace ElbeLia.Triggers.Internal.View
{
    internal sealed class TriggerEditorFactory : ITriggerEditorFactory
    {
        /// <summary>
        /// Shared by every editor created here that takes a provider; it is stored as given and not
        /// checked for null.
        /// </summary>
        private readonly ITriggersControlsProvider controlsProvider;

        public TriggerEditorFactory(ITriggersControlsProvider controlsProvider)
        {
            this.controlsProvider = controlsProvider;
        }

        public ITriggerEditor Create(IEditableBlock block)
        {
            // Each case casts the block to the interface its editor expects. A block whose runtime
            // type does not match its EditorType fails here with an InvalidCastException.
            switch (block.EditorType)
            {
                case EditorType.ComboBox:
                    return new ComboBoxEditor(controlsProvider, (IComboBoxBlock)block);
                case EditorType.Url:
                    return new UrlEditor(controlsProvider, (IValueBlock<string>)block);
                case EditorType.String:
                    return new TextEditor(controlsProvider, (IValueBlock<string>)block);
                case EditorType.Key:
                    return new KeyEditor(controlsProvider, (IValueBlock<System.Windows.Forms.Keys>)block);
                // Numeric and Time blocks share one editor, so both must implement
                // INumericEditorBlock.
                case EditorType.Numeric:
                case EditorType.Time:
                    return new NumericEditor(controlsProvider, (INumericEditorBlock) block);
                // The JavaScript, XApi and Else editors are built from the block alone, without
                // the controls provider.
                case EditorType.JavaScript:
                    return new JavaScriptEditor((IJavaScriptBlock) block);
                case EditorType.XApi:
                    return new XApiAdvancedEditor((IXApiAdvancedBlock) block);
                case EditorType.Else:
                    return new CreateElseEditor((CreateElseActionBlock) block);
                default:
                    // An EditorType with no case here throws, reporting the unexpected value,
                    // instead of returning a null editor.
                    throw new ArgumentOutOfRangeException("EditorType", block.EditorType, null);
            }
        }
    }
}
