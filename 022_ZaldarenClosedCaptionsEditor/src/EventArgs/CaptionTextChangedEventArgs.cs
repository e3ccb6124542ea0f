/*
 * Carries a caption with both its new and previous text as lists of WPF document inlines, so
 * handlers see the formatted text on both sides of an edit.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    /// <summary>
    /// Caption text changed event arguments.
    /// </summary>
    public sealed class CaptionTextChangedEventArgs : System.EventArgs
    {
        public Caption Caption { get; }

        public List<Inline> NewText { get; }

        public List<Inline> PreviousText { get; }

        public CaptionTextChangedEventArgs(Caption caption, List<Inline> newText, List<Inline> previousText)
        {
            Caption = caption;
            NewText = newText;
            PreviousText = previousText;
        }
    }
}
