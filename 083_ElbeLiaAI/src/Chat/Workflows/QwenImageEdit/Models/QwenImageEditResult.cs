namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;

/// <summary>
/// An edited image: the image to display, its encoded bytes, and where it can be downloaded from, if anywhere.
/// </summary>
sealed record QwenImageEditResult(
    System.Windows.Media.ImageSource DisplayImage,
    byte[] ImageBytes,
    string? DownloadUrl);
