namespace ElbeLia.Ai.Avatars.ViewModel
{
    /// <summary>
    /// What the AI Avatars dialog hands back; the render result is null when the dialog was closed
    /// without one.
    /// </summary>
    public class AiAvatarsResult
    {
        public AiAvatarsRenderResult RenderResult { get; set; }
    }
}
