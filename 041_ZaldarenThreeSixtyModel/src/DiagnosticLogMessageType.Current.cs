/*
 * Lists kinds of diagnostic log messages, with Unknown as the default value.
 */
namespace Zaldaren.ThreeSixty.Model;

public enum DiagnosticLogMessageType
{
    Unknown,
    NetworkRequestFailed,
    DownloadFailed,
    SyncFailed
}
