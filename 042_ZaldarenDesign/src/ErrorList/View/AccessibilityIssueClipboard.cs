/*
 * Adapts a WPF TextBox to IClipboard, so copy, cut and paste act on the box's own text and
 * selection. Copy and cut are offered only while text is selected, and duplicate is never offered.
 */
using System;
using System.Windows.Controls;
using Zaldaren.Model;

namespace Zaldaren.Design.ErrorList.View
{
    internal sealed class AccessibilityIssueClipboard : IClipboard
    {
        private readonly TextBox textBox;

        public AccessibilityIssueClipboard(TextBox textBox)
        {
            this.textBox = textBox;
        }

        public void Copy()
        {
            textBox.Copy();
        }

        public void Duplicate()
        {
        }

        public bool Paste(PasteFormatting pasteFormatting)
        {
            textBox.Paste();
            return true;
        }

        public void Cut()
        {
            textBox.Cut();
        }

        public event EventHandler ClipboardChanged;

        public bool CanDuplicate => false;
        public bool CanCopy => HasSelection;
        public bool CanCut => HasSelection;
        public bool CanPaste => true;

        private bool HasSelection => textBox.SelectionLength > 0;

        /// <summary>
        /// ClipboardChanged is raised only here, so listeners learn that CanCopy and CanCut have
        /// changed only when this is called.
        /// </summary>
        public void NotifySelectionChanged()
        {
            ClipboardChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
