using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

/// <summary>
/// One image edit: the picture to edit, any reference pictures, the user's request and details, an optional aspect
/// ratio, whether transparency was asked for, and the resource the picture came from.
/// </summary>
sealed record QwenImageEditRequest(
    Image Picture,
    IReadOnlyList<Image> References,
    string Request,
    string? Details,
    string? AspectRatio,
    bool TransparencyRequested,
    string? ResourceId);
