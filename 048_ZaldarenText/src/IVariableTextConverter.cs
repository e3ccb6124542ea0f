/*
 * Internal holder of converted text that can be cleared.
 */
namespace Zaldaren.Text {
    internal interface IVariableTextConverter {
        string ConvertedText { get; }
        void Clear();
    }
}
