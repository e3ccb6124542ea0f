namespace ElbeLia.Ai.Images;

/// <summary>What a drag on the edit canvas does: move the view, mark an area, paint or erase.</summary>
internal enum AiImageEditTool
{
    Pan,
    Mask,
    Brush,
    Eraser
}
