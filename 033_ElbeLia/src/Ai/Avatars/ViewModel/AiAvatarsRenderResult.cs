namespace ElbeLia.Ai.Avatars.ViewModel
{
    /// <summary>
    /// IsValid tells the caller that the dialog changed the slide, so the editing context is
    /// refreshed.
    /// </summary>
    public class AiAvatarsRenderResult
    {
        public bool IsValid { get; set; }
    }
}
