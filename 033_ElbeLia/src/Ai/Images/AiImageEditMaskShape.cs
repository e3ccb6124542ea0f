namespace ElbeLia.Ai.Images;

/// <summary>The shape a mask drag draws.</summary>
internal enum AiImageEditMaskShape
{
    Rectangle
}
