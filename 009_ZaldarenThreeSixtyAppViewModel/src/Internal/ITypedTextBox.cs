/*
 * Text box contract pairing a read-only label with a read-write value of type TValue.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface ITypedTextBox<TValue>
{
    string LabelText { get; }
    TValue Value { get; set; }
}
