/*
 * Result kinds a fast triage routing step reports: same, switch, unknown or empty.
 */
namespace ElbeLia.AI.Chat;

internal enum FastTriageRoutingOutcome
{
    Same,
    Switch,
    Unknown,
    Empty
}
