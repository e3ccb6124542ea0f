/*
 * Text box adding read-only placeholder text and its change event.
 */
using System;

namespace Zaldaren.Windows.Forms.ViewModel 
{
    public interface ISearchTextBox : ITextBox 
    {
        event EventHandler PlaceholderTextChanged;
        String PlaceholderText { get; }
    }
}
