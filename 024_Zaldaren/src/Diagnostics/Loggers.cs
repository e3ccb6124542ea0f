using Microsoft.Extensions.Logging;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// The named loggers of the program's areas, each created once from Logging.LoggerFactory under
    /// its own category name.
    /// </summary>
    public static class Loggers
    {
        public static readonly ILogger Ai3DObjects = Logging.LoggerFactory.CreateLogger(nameof(Ai3DObjects));

        public static readonly ILogger AiImages = Logging.LoggerFactory.CreateLogger(nameof(AiImages));

        public static readonly ILogger AiPanel = Logging.LoggerFactory.CreateLogger(nameof(AiPanel));

        public static readonly ILogger AiWriter = Logging.LoggerFactory.CreateLogger(nameof(AiWriter));

        public static readonly ILogger Audio = Logging.LoggerFactory.CreateLogger(nameof(Audio));

        public static readonly ILogger AuthoringAgent = Logging.LoggerFactory.CreateLogger(nameof(AuthoringAgent));

        public static readonly ILogger Caching = Logging.LoggerFactory.CreateLogger(nameof(Caching));

        public static readonly ILogger Capture = Logging.LoggerFactory.CreateLogger(nameof(Capture));

        public static readonly ILogger CharacterPackager = Logging.LoggerFactory.CreateLogger(nameof(CharacterPackager));

        public static readonly ILogger CheckMissingFonts = Logging.LoggerFactory.CreateLogger(nameof(CheckMissingFonts));

        public static readonly ILogger ClosedCaptionsEditor = Logging.LoggerFactory.CreateLogger(nameof(ClosedCaptionsEditor));

        public static readonly ILogger ClosedCaptionsEditorHost = Logging.LoggerFactory.CreateLogger(nameof(ClosedCaptionsEditorHost));

        public static readonly ILogger ContentLibrary = Logging.LoggerFactory.CreateLogger(nameof(ContentLibrary));

        public static readonly ILogger ErrorReporting = Logging.LoggerFactory.CreateLogger(nameof(ErrorReporting));

        public static readonly ILogger Flash = Logging.LoggerFactory.CreateLogger(nameof(Flash));

        public static readonly ILogger FormatterContext = Logging.LoggerFactory.CreateLogger(nameof(FormatterContext));

        public static readonly ILogger GridList = Logging.LoggerFactory.CreateLogger(nameof(GridList));

        public static readonly ILogger LivePreview = Logging.LoggerFactory.CreateLogger(nameof(LivePreview));

        public static readonly ILogger MemoryTracking = Logging.LoggerFactory.CreateLogger(nameof(MemoryTracking));

        public static readonly ILogger Object3d = Logging.LoggerFactory.CreateLogger(nameof(Object3d));

        public static readonly ILogger Player = Logging.LoggerFactory.CreateLogger(nameof(Player));

        public static readonly ILogger PlayerProperties = Logging.LoggerFactory.CreateLogger(nameof(PlayerProperties));

        public static readonly ILogger PublishToMp4 = Logging.LoggerFactory.CreateLogger(nameof(PublishToMp4));

        public static readonly ILogger Remoting = Logging.LoggerFactory.CreateLogger(nameof(Remoting));

        public static readonly ILogger Resize = Logging.LoggerFactory.CreateLogger(nameof(Resize));

        public static readonly ILogger ReviewComments = Logging.LoggerFactory.CreateLogger(nameof(ReviewComments));

        public static readonly ILogger Scientist = Logging.LoggerFactory.CreateLogger(nameof(Scientist));

        public static readonly ILogger Serialization = Logging.LoggerFactory.CreateLogger(nameof(Serialization));

        public static readonly ILogger Settings = Logging.LoggerFactory.CreateLogger(nameof(Settings));

        public static readonly ILogger Shapes = Logging.LoggerFactory.CreateLogger(nameof(Shapes));

        public static readonly ILogger Storyboard = Logging.LoggerFactory.CreateLogger(nameof(Storyboard));

        public static readonly ILogger TeamMedia = Logging.LoggerFactory.CreateLogger(nameof(TeamMedia));

        public static readonly ILogger TeamSlides = Logging.LoggerFactory.CreateLogger(nameof(TeamSlides));

        public static readonly ILogger TemplatePackager = Logging.LoggerFactory.CreateLogger(nameof(TemplatePackager));

        public static readonly ILogger Themes = Logging.LoggerFactory.CreateLogger(nameof(Themes));

        public static readonly ILogger ThreeSixtyAuthorization = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyAuthorization));

        public static readonly ILogger ThreeSixtyCaching = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyCaching));

        public static readonly ILogger ThreeSixtyClient = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyClient));

        public static readonly ILogger ThreeSixtyDegreeMedia = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyDegreeMedia));

        public static readonly ILogger ThreeSixtyDesktopApplication = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyDesktopApplication));

        public static readonly ILogger ThreeSixtyDesktopService = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyDesktopService));

        public static readonly ILogger ThreeSixtyDownloads = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyDownloads));

        public static readonly ILogger ThreeSixtyInstallation = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyInstallation));

        public static readonly ILogger ThreeSixtyOidcClient = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyOidcClient));

        public static readonly ILogger ThreeSixtyRemoting = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtyRemoting));

        public static readonly ILogger ThreeSixtySignIn = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtySignIn));

        public static readonly ILogger ThreeSixtySynchronization = Logging.LoggerFactory.CreateLogger(nameof(ThreeSixtySynchronization));

        public static readonly ILogger Thumbnails = Logging.LoggerFactory.CreateLogger(nameof(Thumbnails));

        public static readonly ILogger Timeline = Logging.LoggerFactory.CreateLogger(nameof(Timeline));

        public static readonly ILogger Translation = Logging.LoggerFactory.CreateLogger(nameof(Translation));

        public static readonly ILogger Video = Logging.LoggerFactory.CreateLogger(nameof(Video));
    }
}
