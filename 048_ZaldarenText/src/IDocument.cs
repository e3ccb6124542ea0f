/*
 * Read-only document view: content, theme style and a change notification event.
 */
using System;

namespace Zaldaren.Text {
    public interface IDocument {
        IContent Content { get; }
        IDynamicBlockStyle ThemeStyle { get; }
        event EventHandler<DocumentChangedEventArgs> Changed;
    }
}
