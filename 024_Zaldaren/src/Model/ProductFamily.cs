namespace Zaldaren.Model;

/// <summary>
/// The product families the installers and the 360 app know. Names follow the ruby-cased family
/// ids of the product feed ("storyline_360" is Storyline360); only Landara, Peek, Replay,
/// Storyline and Studio are known values (see ProductFamilyExtensions.IsKnownValue).
/// </summary>
public enum ProductFamily
{
    Unknown,
    Landara,
    Peek,
    Replay,
    Storyline,
    Studio,
    ThreeSixty,
    ThreeSixtyDesktop,
    DesktopApp,
    LandaraSelfUpdate,
    Storyline360,
    Studio360,
    Peek360,
    Replay360,
    StorylineAppProduct,
    Article360App,
    Lectora,
    Rise,
    Frame,
    Screenshot,
    Taskbar,
    DesktopAddIn,
    PowerPointAddIn,
    PowerPoint,
    Zaldaren,
    Base,
    Common,
    Content,
    I32,
}
