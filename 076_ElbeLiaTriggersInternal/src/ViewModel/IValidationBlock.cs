/*
 * A block that reports whether it is valid and can be highlighted, optionally with focus.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface IValidationBlock
{
    bool IsValid { get; }
    void Highlight(bool focus);
}
