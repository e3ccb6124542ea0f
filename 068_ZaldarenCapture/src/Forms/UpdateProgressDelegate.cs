namespace Zaldaren.Capture.Forms
{
    /// <summary>Progress info delegate</summary>
    /// <param name="value">new progress value</param>
    /// <param name="info">percent of progress</param>
    public delegate void UpdateProgressDelegate(int value, string? info);
}
