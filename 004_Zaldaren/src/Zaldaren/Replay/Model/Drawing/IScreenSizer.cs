namespace Zaldaren.Replay.Model.Drawing
{
    /// <summary>
    /// Fits pictures of one aspect ratio onto the screen that a project is shown on.
    /// </summary>
    public interface IScreenSizer
    {
        double GetScreenAspectRatio(float deviceAspectRatio);

        double GetScreenContentScale(double screenAspectRatio, float contentAspectRatio);
    }
}
