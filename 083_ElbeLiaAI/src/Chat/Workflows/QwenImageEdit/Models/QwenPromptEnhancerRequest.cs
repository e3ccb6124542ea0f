using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

/// <summary>
/// What the prompt enhancer rewrites into an edit prompt: the edit request's picture, references, request and
/// details, whether the picture has see-through pixels, whether transparency was asked for, the aspect ratio
/// and the attempt before this one (null on the first).
/// </summary>
sealed record QwenPromptEnhancerRequest(
    Image Picture,
    IReadOnlyList<Image> References,
    string Request,
    string? Details,
    bool HasTransparency,
    bool TransparencyRequested,
    string? AspectRatio,
    object? PreviousAttempt);
