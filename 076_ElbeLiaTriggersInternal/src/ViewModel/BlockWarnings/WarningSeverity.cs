/*
 * Severity levels for block warnings, in the order None (0), Warning (1), Error (2).
 */
namespace ElbeLia.Triggers.Internal.ViewModel.BlockWarnings;

internal enum WarningSeverity
{
    None,
    Warning,
    Error
}
