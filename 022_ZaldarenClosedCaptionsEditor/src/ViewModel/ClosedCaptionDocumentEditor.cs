/*
 * Adapts a WPF RichTextBox to IClosedCaptionDocumentEditor: caret, selection, command bindings,
 * blocks and document bounds pass straight through, and TextChanged subscriptions go to the box's
 * own event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public sealed class ClosedCaptionDocumentEditor : IClosedCaptionDocumentEditor
{
    private readonly RichTextBox textBox;

    public ClosedCaptionDocumentEditor(RichTextBox textBox)
    {
        this.textBox = textBox;
    }

    public event TextChangedEventHandler? TextChanged
    {
        add => textBox.TextChanged += value;
        remove => textBox.TextChanged -= value;
    }

    public TextPointer CaretPosition
    {
        get => textBox.CaretPosition;
        set => textBox.CaretPosition = value;
    }

    public TextSelection Selection => textBox.Selection;

    public CommandBindingCollection CommandBindings => textBox.CommandBindings;

    public BlockCollection Blocks => textBox.Document.Blocks;

    public TextPointer ContentStart => textBox.Document.ContentStart;

    public TextPointer ContentEnd => textBox.Document.ContentEnd;

    public string DocumentContents
    {
        get
        {
            var contents = string.Empty;
            // Reading through the box's dispatcher lets DocumentContents be called from another
            // thread; Invoke waits until the text is copied out.
            textBox.Dispatcher.Invoke(() =>
                                      {
                                          var textRange = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
                                          contents = textRange.Text;
                                      });
            return contents;
        }
    }
}
