using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

/// <summary>
/// The prompt the Qwen image edit prompt agent hands back: whether the result should have transparent areas, and the
/// edit instruction for the image model.
/// </summary>
sealed record QwenImageEditPrompt(
    [property: Description("Whether the final image contains transparent areas")] bool Transparent,
    [property: Description("The whole image edit prompt")] string Instruction);
