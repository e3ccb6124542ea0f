/*
 * Exposes a WPF TextBox's own undo stack through IUndoRedo, reading CanUndo and CanRedo straight
 * from the text box and giving both directions the typing label.
 */
using System;
using System.Windows.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.ErrorList.View
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class AccessibilityIssueUndoRedo : IUndoRedo, IUndoManagerActivity
    {
        private readonly TextBox textBox;

        public event EventHandler UndoRedoChanged;
        public bool CanUndo => textBox.CanUndo;
        public bool CanRedo => textBox.CanRedo;
        public string UndoActionName => Resources.TypingTransationName;
        public string RedoActionName => Resources.TypingTransationName;

        public AccessibilityIssueUndoRedo(TextBox textBox)
        {
            this.textBox = textBox;
        }

        public void Undo()
        {
            textBox.Undo();
        }

        public void Redo()
        {
            textBox.Redo();
        }

        /// <summary>
        /// Raising the event is left to the owner, which calls this after text changes so
        /// UndoRedoChanged listeners re-read CanUndo and CanRedo.
        /// </summary>
        public void NotifyTextChanged()
        {
            UndoRedoChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
