/*
 * A text box for simple grid lists that installs its text editor as the shared FormatterContext
 * editor while it has focus, and withdraws it when it loses focus, is hidden or is disposed, so
 * formatting commands reach only the active box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Design
{
    [ToolboxItem(false)]
    public class SimpleGridListTextBox : ConstantFontTextBox
    {
        private ITextEditor textEditor;
        /// <summary>
        /// Created on first access with the current Host, which stays null when no host provider
        /// was given to the constructor.
        /// </summary>
        public ITextEditor TextEditor
            => textEditor ??= new TextEditor(this, Host);

        public SimpleGridListTextBox(ITextHostProvider textHostProvider)
        {
            VerticalAlignment = Enums.VerticalAlign.Top;
            ScaleFactor       = (float) DisplayUnit.ScaleFactor;
            if (textHostProvider is not null)
                Host = textHostProvider.GetTextHost(this);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ClearUndo();
            // Registration is posted rather than done inline, so it runs once the current message
            // has been handled.
            BeginInvoke(
                (MethodInvoker) delegate
                                {
                                    FormatterContext.TextEditor = TextEditor;
                                });
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Clears only its own editor, so an editor another box has already installed is left
            // alone.
            if (FormatterContext.TextEditor == TextEditor)
                FormatterContext.TextEditor = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (FormatterContext.TextEditor == TextEditor)
                    FormatterContext.TextEditor = null;

                // Set to null after disposal, so a second Dispose call does not dispose the editor
                // twice.
                if (textEditor != null)
                {
                    textEditor.Dispose();
                    textEditor = null;
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible && FormatterContext.TextEditor == TextEditor)
                FormatterContext.TextEditor = null;
        }
    }
}
