namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>A text-bearing shape on a slide.</summary>
internal sealed record SlideTextShapeInfo(string Id, string Name, string PlainText);
