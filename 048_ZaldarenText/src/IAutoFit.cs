/*
 * Contract exposing a settable target Size plus Invalidate and Adjust operations.
 */
using System.Drawing;

namespace Zaldaren.Text {
    public interface IAutoFit {
        Size TargetSize { get; set; }
        void Invalidate();
        void Adjust();
    }
}
