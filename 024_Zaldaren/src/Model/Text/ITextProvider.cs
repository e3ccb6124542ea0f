/*
 * A source states through CanProvideText whether it can fill an ITextRecords via ProvideText.
 */
using System;

namespace Zaldaren.Model.Text;

[CLSCompliant(false)]
public interface ITextProvider
{
    bool CanProvideText { get; }
    float Calibration { get; }
    void ProvideText(ITextRecords textRecords);
}
