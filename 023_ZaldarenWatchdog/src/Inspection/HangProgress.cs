namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// What the main-thread samples of one hang show: the same stack every time (stuck), different
/// stacks (moving), or too little to tell.
/// </summary>
internal enum HangProgress
{
    Unknown,
    Stuck,
    Moving,
}
