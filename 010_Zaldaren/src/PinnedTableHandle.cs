/*
 * Gives this handle a private reset that zeroes its inherited MemoryPressure and then calls the
 * base resetPtr with zero.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal class PinnedTableHandle : TablePointerBase, IDisposable {
    /// <summary>
    /// SuppressMessage is conditional on CODE_ANALYSIS, so the attribute reaches compiled metadata
    /// only because of the define above.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Performance",
        "CA1811:AvoidUncalledPrivateCode",
        Justification = "Optimization false positive")]
    private unsafe void ResetPointer() {
        MemoryPressure = 0L;
        resetPtr(0);
    }
}
