/*
 * Caret range that also exposes visibility and raises events on caret changes or impossible
 * changes.
 */
using System;

namespace Zaldaren.Text {
    public interface ICaretSource : ICaretRange {
        bool CaretIsVisible { get; set; }
        event EventHandler<CaretChangedEventArgs> CaretChanged;
        event EventHandler CaretChangeNotPossible;
    }
}
