using System;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Translation;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// Puts a generation job's state onto the avatar shapes linked to it.
/// </summary>
internal interface IAiAvatarShapeHandler
{
    /// <summary>
    /// Creates the avatar shape of a new job on the current slide and links it to the job; false
    /// when there is no slide to put it on.
    /// </summary>
    bool PrepareAvatarShape(Guid jobId, AiAvatarConfig config, GeneratorData generatorData);

    /// <summary>
    /// Links the job's generator data (and so its shapes) to the job id.
    /// </summary>
    void Link(Guid jobId, GeneratorData generatorData);

    void ApplyPoster(Guid jobId, ILanguage language, IAiAvatarShape avatarShape, Bitmap poster);

    void StampAiConnectJobId(Guid jobId, ILanguage language, string aiConnectJobId);

    void StampGenerationRequestId(Guid jobId, ILanguage language, string generationRequestId);

    IAiAvatarShape FindNavigableShape(Guid jobId, ILanguage language);

    Task<DownloadVideoResult> AssignVideoAssetToLinkedShapesAsync(Guid jobId, GeneratorData generatorData, string inputFilePath, string outputFilePath);
}
