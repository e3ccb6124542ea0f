/*
 * Adapts a JavaScript block to the trigger-editor contract: Show ignores its bounds and hide
 * callback and only asks the block to edit itself.
 */
using Drawing=System.Drawing;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal.View
{
    using System;

    internal class JavascriptEditor : ITriggerEditor
    {
        private readonly IJavascriptBlock block;

        public JavascriptEditor(IJavascriptBlock block)
        {
            this.block = block;
        }

        public void Show(Drawing::Rectangle bounds, Action hideCallback)
        {
            block.Edit();
        }
    }
}
