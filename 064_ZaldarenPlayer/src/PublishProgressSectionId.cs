/*
 * Publish progress sections with implicit values 0 through 28 in declaration order. Inserting or
 * reordering a member shifts every later value.
 */
namespace Zaldaren.Player;

public enum PublishProgressSectionId
{
    Initializing,
    WriteContentInit,
    WriteContent,
    WriteFrame,
    SaveEmbeddedContent,
    WriteSlides,
    Artifacts,
    Cleanup,
    EndWrite,
    CopyFinalOutput,
    CompressImages,
    Encoding,
    BackgroundAudio,
    Translating,
    InitializingPublish,
    LoadingLanguages,
    RenderPlayer,
    UpdatingPackage,
    UpdatingContent,
    GeneratingSearchContent,
    ProcessingVideos,
    ProcessingAudios,
    UpdateBanner,
    FinalizingContent,
    CompileVideo,
    SavePackage,
    PublishCompiling,
    Assets,
    /// <summary>
    /// This is the last member, so a new one added after it leaves the existing values unchanged.
    /// </summary>
    VideoCapture
}
