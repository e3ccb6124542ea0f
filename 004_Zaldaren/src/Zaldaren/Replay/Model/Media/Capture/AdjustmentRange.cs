namespace Zaldaren.Replay.Model.Media.Capture
{
    /// <summary>
    /// The range of values a webcam setting takes.
    /// </summary>
    public class AdjustmentRange
    {
    }
}
