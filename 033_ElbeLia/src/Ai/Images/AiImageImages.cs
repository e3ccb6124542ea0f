namespace ElbeLia.Ai.Images;

/// <summary>
/// The icons of the AI image screens, given to their views as UiImages; the views that name its
/// icons are not here, so it holds none.
/// </summary>
internal sealed class AiImageImages
{
}
