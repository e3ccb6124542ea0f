using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

// exposes a document editor control via properties. No framework elements as per MVVM.
public interface IClosedCaptionDocumentEditor
{
    event TextChangedEventHandler TextChanged;
    
    TextPointer CaretPosition { get; set; }

    TextSelection Selection { get; }

    CommandBindingCollection CommandBindings { get; }

    BlockCollection Blocks { get; }

    TextPointer ContentStart { get; }

    TextPointer ContentEnd { get; }
    
    string DocumentContents { get; }
}
