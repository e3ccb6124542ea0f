namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// What an encoding job writes.
    /// </summary>
    public interface IEncoderParameters
    {
    }
}
