/*
 * Builds the editor for an editable trigger block by switching on the block's EditorType and
 * casting the block to the interface that editor takes. Every editor except the Javascript one
 * also gets the controls provider passed to the constructor.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Triggers.Internal.View.Editors;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.View
{
    internal sealed class TriggerEditorFactory : ITriggerEditorFactory
    {
        private readonly ITriggersControlsProvider controlsProvider;

        public TriggerEditorFactory(ITriggersControlsProvider controlsProvider)
        {
            this.controlsProvider = controlsProvider;
        }

        /// <summary>
        /// Each cast assumes that the block's EditorType matches the interface the block
        /// implements. A mismatch throws InvalidCastException, and an EditorType with no case
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public ITriggerEditor Create(IEditableBlock block)
        {
            switch (block.EditorType)
            {
                case EditorType.ComboBox:
                    return new ComboBoxEditor(controlsProvider, (IComboBoxBlock) block);

                case EditorType.Url:
                    return new UrlEditor(controlsProvider, (IValueBlock<string>) block);

                case EditorType.String:
                    return new TextEditor(controlsProvider, (IValueBlock<string>) block);

                case EditorType.Key:
                    return new KeyEditor(controlsProvider, (IValueBlock<Keys>) block);

                case EditorType.Numeric:
                    return new NumericEditor(controlsProvider, (INumericEditorBlock) block);

                case EditorType.Javascript:
                    return new JavascriptEditor((IJavascriptBlock) block);

                default:
                    throw new ArgumentOutOfRangeException("EditorType", block.EditorType, null);
            }
        }
    }
}
