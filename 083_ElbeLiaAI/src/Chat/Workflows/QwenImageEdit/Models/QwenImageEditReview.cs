using System.ComponentModel;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

/// <summary>
/// What the Qwen image edit review agent hands back: whether the edited image does what was asked,
/// and if not, what is wrong with it.
/// </summary>
sealed record QwenImageEditReview(
    [property: Description("Whether the edited image fulfils the request")] bool Pass,
    [property: Description("What is wrong with the edited image when it does not pass")] string Errors);
