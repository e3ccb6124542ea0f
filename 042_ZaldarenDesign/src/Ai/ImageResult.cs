using System.Drawing;

namespace Zaldaren.Design.Ai;

/// <summary>
/// Represents and Image and description
/// </summary>
public record ImageResult(string ShortDescription, Image Image, AiImageGenerationData AiGenerationData);
