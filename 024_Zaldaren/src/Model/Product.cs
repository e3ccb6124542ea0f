namespace Zaldaren.Model;

/// <summary>
/// The programs and services of the product line. Each process's container is built for one of
/// them (see ProductContainerFactory); GetProductFamily maps a product to its family.
/// </summary>
public enum Product
{
    Unknown,
    Presenter,
    Quizmaker,
    Engage,
    Studio,
    Storyline,
    Peek,
    Replay,
    DesktopApp,
    DesktopService,
    InstallerService,
    StorylineDesktopService,
    StorylineInstallerService,
    CharacterPackager,
    TemplatePackager,
    ClosedCaptionsEditor,
    PublishToMp4,
    ScreenRecorder,
    None,
    PowerPoint,
    Landara,
    LandaraDesktop,
    ThreeSixty,
    ThreeSixtyInstaller,
    Storyline360,
    Storyline360Installer,
    StorylineAlt,
    Presenter360,
    QuizMaker360,
    Engage360,
    FontPublisher,
    PublishToMp4Process,
    StandardAndTE,
    CaptivateInternalUIA,
    Frame,
    Screenshot,
    Slide,
    Chrome,
}
