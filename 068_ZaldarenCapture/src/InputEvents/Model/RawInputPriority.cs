/*
 * Two-level raw input priority, with Normal as 0 and High as 1.
 */
namespace Zaldaren.Capture.InputEvents.Model;

public enum RawInputPriority
{
    Normal = 0,
    High = 1
}
