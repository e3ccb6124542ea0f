/*
 * Declares shared constants and enums for the model: four string keys for refresh-token data, and
 * enums for simulated service problems, install states, operations and modes, product state,
 * platform, channel, tool tip icons, and an illustrated character's stances and poses. Nothing
 * here runs. Every enum is int-backed, and a member without an explicit value takes the previous
 * value plus one, so declaration order fixes the numbers. ProductState and ProductInstallMode give
 * second names to existing values, and ProductState keeps 0x100 apart as a bit that is combined
 * with a state. Each pose carries attributes naming its perspectives, crop types, stance, file
 * name parts and resource keys.
 */
namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The keys are const strings, which the compiler copies into every caller at build time.
    /// Changing a value here reaches callers in other assemblies only after those callers are
    /// rebuilt.
    /// </summary>
    public static class RefreshTokenDataConstants
    {
        public const string ClientId = "client_id";
        public const string TokenUrl = "token_url";
        public const string RefreshToken = "refresh_token";
        public const string IsStage = "is_stage";
    }

    /// <summary>
    /// Numbers its 18 scenarios 0 to 17 by position, with no explicit values. Inserting or
    /// reordering a member renumbers every member after it, so a scenario stored or passed as an
    /// integer would then select a different member. The numbers follow no grouping: the two status
    /// checks sit at 0 and 9, and the revocations run from 10 to 14 and again at 16 and 17.
    /// </summary>
    public enum ServiceProblemSimulatorScenario
    {
        /// <summary>
        /// GetRefreshTokenStatus is 0, the value of default(ServiceProblemSimulatorScenario). A
        /// field that is never assigned therefore reads as this scenario, and the enum has no
        /// member meaning no scenario.
        /// </summary>
        GetRefreshTokenStatus,
        ExpireRefreshToken,
        ExceptionWhileSigningIn,
        ExceptionWhileSigningOut,
        DropDesktopAppConnections,
        DropStorylineConnections,
        TerminateIpcChannel,
        CrashService,
        ExpireAccessToken,
        GetAccessTokenStatus,
        RevokeConfiguration,
        RevokeSignInInformation,
        RevokeClientAssignedToServiceUpgrade,
        RevokeClientAssignedToClientUpgrade,
        RevokeServiceChannel,
        KillService,
        RevokeRefreshToken,
        RevokeAccessToken
    }

    /// <summary>
    /// Has two values, Uninstalled 0 and Installed 1, and shares no numbering with ProductState.
    /// Casting InstallState.Installed through int gives ProductState.DownloadQueued (1), not
    /// ProductState.Installed (13), so converting between the two must map by name or by case.
    /// </summary>
    public enum InstallState
    {
        Uninstalled,
        Installed
    }

    /// <summary>
    /// Numbers Install 0, Uninstall 1, Update 2 and Download 3. Install is the default value, so an
    /// unset operation reads as Install.
    /// </summary>
    public enum ProductInstallOperation
    {
        Install,
        Uninstall,
        Update,

        // A download queued in the installation scheduler before its install.
        Download
    }

    /// <summary>
    /// Packs several layers into one int. The first block runs from Uninstalled 0 to Updating 9,
    /// and the 360 names reuse three of those values. The second block runs from Unknown 10 to
    /// Obsolete 26, and Frozen is 256. Because several names share a value, a switch cannot have a
    /// case for both names of one value: the compiler rejects duplicate case labels.
    /// </summary>
    public enum ProductState
    {
        /// <summary>
        /// Uninstalled is 0, the default, so a ProductState that is never assigned reads as
        /// Uninstalled. NotInstalled below names the same 0.
        /// </summary>
        Uninstalled,
        DownloadQueued,
        Downloading,
        InstallQueued,
        Installing,
        /// <summary>
        /// UpToDate is 5 and OutOfDate is 6. UpdateLatest and UpdateAvailable below reuse these
        /// numbers, so a test for UpToDate also matches a value set as UpdateLatest.
        /// </summary>
        UpToDate,
        OutOfDate,
        UninstallQueued,
        Uninstalling,
        Updating,

        // The 360 app's names for the states above, and the states its views and automatic
        // updates tell apart (an update offered, pending and finished steps); Frozen is a flag
        // that is combined with another state.
        NotInstalled = Uninstalled,
        /// <summary>
        /// Converting 6 back to text through Enum.ToString or Enum.GetName may give either
        /// OutOfDate or UpdateAvailable, because the runtime does not promise which of two names
        /// sharing a value it returns. Compare values, not their names.
        /// </summary>
        UpdateAvailable = OutOfDate,
        UpdateLatest = UpToDate,
        /// <summary>
        /// Unknown is computed as Updating + 1, which is 10, so the second block starts just past
        /// the first whatever Updating's number is. A new member declared right after Updating
        /// would also take 10 and silently share it with Unknown. Adding a member before Updating
        /// shifts Unknown and every later member up by one.
        /// </summary>
        Unknown = Updating + 1,
        None,
        Ready,
        /// <summary>
        /// Counting on from Unknown 10 without gaps gives None 11, Ready 12 and Installed 13, and
        /// so on up to Obsolete 26. An inserted member shifts all of these by one.
        /// </summary>
        Installed,
        InstallPending,
        InstallComplete,
        InstallCanceled,
        DownloadingPending,
        Downloaded,
        WaitingToDownload,
        WaitingToInstall,
        WaitingToUninstall,
        /// <summary>
        /// Update here is 22, a value unrelated to ProductInstallOperation.Update, which is 2.
        /// </summary>
        Update,
        UpdatePending,
        UninstallPending,
        InstalledAndUpdated,
        /// <summary>
        /// Obsolete, at 26, is the largest value below Frozen. Keeping states within 0 to 255
        /// leaves Frozen's bit clear, so the second block can grow by at most 229 members before it
        /// reaches 256.
        /// </summary>
        Obsolete,
        /// <summary>
        /// Frozen is 0x100 (256). Combined with a state by bitwise OR, Frozen | UpToDate is 256 + 5
        /// = 261; (value &amp; ~Frozen) gives back 5, and (value &amp; Frozen) != 0 shows that the
        /// state is frozen. The enum has no [Flags] attribute, so ToString on 261 gives "261"
        /// rather than names. An equality test such as value == UpToDate fails for a frozen state
        /// unless the bit is masked off first. Frozen alone masks down to 0, which reads as
        /// Uninstalled.
        /// </summary>
        Frozen = 0x100,
    }

    /// <summary>
    /// Unknown is 0, so an unset PlatformOs reads as Unknown rather than Windows.
    /// </summary>
    public enum PlatformOs
    {
        Unknown,
        Windows
    }

    /// <summary>
    /// Numbers Unknown 0, Desktop 1 and X86 2 as separate values. With no [Flags] attribute, an OR
    /// such as Desktop | X86 gives 3, which has no name.
    /// </summary>
    public enum PlatformType
    {
        Unknown,
        Desktop,
        X86
    }

    /// <summary>
    /// Has three distinct numbers under six names: Interactive 0, Passive 1 and Quiet 2. The member
    /// named Default is 2, but default(ProductInstallMode) is 0, which is Interactive, so a field
    /// that is never assigned does not hold Default.
    /// </summary>
    public enum ProductInstallMode
    {
        Interactive,
        Passive,
        Quiet,

        // The 360 app's names: Silent is Quiet; an automatic update runs attended (progress shown,
        // no questions) when the user has just opened the app, and unattended (Default) otherwise.
        Silent = Quiet,
        Attended = Passive,
        /// <summary>
        /// Silent and Default both equal Quiet (2), and Attended equals Passive (1). A test on any
        /// of these names therefore also matches the other names of that value, and a switch may
        /// list only one name for each value.
        /// </summary>
        Default = Quiet
    }

    /// <summary>
    /// Numbers Unknown 0, None 1, Info 2, Warning 3, Error 4 and ZaldarenToast 5. Keeping Unknown
    /// at 0, apart from None, means an icon that is never assigned reads as Unknown and stays
    /// distinct from an explicit choice of no icon.
    /// </summary>
    public enum RemotedToolTipIcon
    {
        Unknown,

        None,

        Info,

        Warning,

        Error,

        // A notification shown as the app's own toast (no tool tip icon).
        ZaldarenToast
    }

    /// <summary>
    /// Numbers its nine channels from Unknown 0 to PrivateBeta 8, by declaration position only. A
    /// comparison such as channel &gt; Beta therefore depends on member order and changes if
    /// members are reordered.
    /// </summary>
    public enum ProductChannel
    {
        Unknown,
        Canary,
        Dev,
        Beta,
        Stable,
        Perpetual,
        Rolling,
        Master,
        PrivateBeta
    }

    /// <summary>
    /// Numbers Standing 0, Sitting 1 and Wheelchair 2. Among the poses below, 27 declare Standing,
    /// the six Table poses declare Sitting, Wheelchair alone declares Wheelchair, and KneelCross
    /// declares none.
    /// </summary>
    public enum IllustratedCharacterStance
    {
        Standing,
        Sitting,
        Wheelchair
    }

    /// <summary>
    /// Numbers 35 poses by position, from Neutral 0 to KneelCross 34. Every pose except KneelCross
    /// repeats NativeIllustratedCharacterPerspective and RenderedIllustratedCharacterPerspective on
    /// one member, and some also repeat CropType or FileNameComponents. That compiles only because
    /// those attribute types allow multiple uses on one target.
    /// </summary>
    public enum IllustratedCharacterPose
    {
        /// <summary>
        /// Neutral shows the perspective set that 33 of the 35 poses share: native Front and Left,
        /// and rendered Front, Left and Right, so Right is rendered but not native. Neutral is one
        /// of five poses with a Headshot crop besides Full; the others are Thinking, Alarmed,
        /// TablePhone and TableHeadset. It is also one of three poses, with TablePhone and
        /// TableHeadset, whose ResourceKey takes a second name.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]
        [CropType(CropType.Headshot)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("neutral")]
        [ResourceKey("PoseNeutral", "PoseNeutralHeadshot")]
        Neutral,
        /// <summary>
        /// Happy and the poses after it up to HoldingPoster, except Thinking and Alarmed, list only
        /// the Full crop.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("happy")]
        [ResourceKey("PoseHappy")]
        Happy,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("talking")]
        [ResourceKey("PoseTalking")]
        Talking,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]
        [CropType(CropType.Headshot)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("thinking")]
        [ResourceKey("PoseThinking")]
        Thinking,
        /// <summary>
        /// Surprised attaches two single-part file name components, surprised and suprised, under
        /// one resource key. Sixteen other poses, from Worried onward, likewise give one pose more
        /// than one component.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("surprised")]
        [FileNameComponents("suprised")]
        [ResourceKey("PoseSurprised")]
        Surprised,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("asking")]
        [ResourceKey("PoseAsking")]
        Asking,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("disappointed")]
        [ResourceKey("PoseDisappointed")]
        Disappointed,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("stressed")]
        [ResourceKey("PoseStressed")]
        Stressed,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("worried")]
        [FileNameComponents("warried")]
        [ResourceKey("PoseWorried")]
        Worried,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("confused")]
        [ResourceKey("PoseConfused")]
        Confused,
        /// <summary>
        /// Alarmed is the last of the three Standing poses with a Headshot crop; the other two are
        /// Neutral and Thinking.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]
        [CropType(CropType.Headshot)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("alarmed")]
        [ResourceKey("PoseAlarmed")]
        Alarmed,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("angry")]
        [ResourceKey("PoseAngry")]
        Angry,
        /// <summary>
        /// Pointer1 to Pointer5, numbered 12 to 16, differ only in their digit. The digit appears
        /// in both the file name component (pointer1 to pointer5) and the resource key
        /// (PosePointer1 to PosePointer5).
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointer1")]
        [ResourceKey("PosePointer1")]
        Pointer1,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointer2")]
        [ResourceKey("PosePointer2")]
        Pointer2,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointer3")]
        [ResourceKey("PosePointer3")]
        Pointer3,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointer4")]
        [ResourceKey("PosePointer4")]
        Pointer4,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointer5")]
        [ResourceKey("PosePointer5")]
        Pointer5,
        /// <summary>
        /// Gesturing's two components, gesture and welcome, share no text, and its resource key
        /// PoseGesturing matches neither of them exactly.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("gesture")]
        [FileNameComponents("welcome")]
        [ResourceKey("PoseGesturing")]
        Gesturing,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("pointing")]
        [ResourceKey("PosePointing")]
        Pointing,
        /// <summary>
        /// ThumbsUp here, and ThumbsDown after it, each accept both the singular and the plural
        /// thumb form as components.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("thumbup")]
        [FileNameComponents("thumbsup")]
        [ResourceKey("PoseThumbsUp")]
        ThumbsUp,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("thumbdown")]
        [FileNameComponents("thumbsdown")]
        [ResourceKey("PoseThumbsDown")]
        ThumbsDown,
        /// <summary>
        /// HoldingBriefcase is the only pose with three single-part file name components. Handshake
        /// below also has three components, but one of them has two parts.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("holdingbriefcase")]
        [FileNameComponents("withbriefcase")]
        [FileNameComponents("suitcase")]
        [ResourceKey("PoseHoldingBriefcase")]
        HoldingBriefcase,
        /// <summary>
        /// HoldingFolder, HoldingPapers and HoldingPoster each give the bare object name and the
        /// same name prefixed with holding. HoldingSign, which sits between them, gives holdingsign
        /// and smallsign instead.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("folder")]
        [FileNameComponents("holdingfolder")]
        [ResourceKey("PoseHoldingFolder")]
        HoldingFolder,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("papers")]
        [FileNameComponents("holdingpapers")]
        [ResourceKey("PoseHoldingPapers")]
        HoldingPapers,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("holdingsign")]
        [FileNameComponents("smallsign")]
        [ResourceKey("PoseHoldingSign")]
        HoldingSign,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("poster")]
        [FileNameComponents("holdingposter")]
        [ResourceKey("PoseHoldingPoster")]
        HoldingPoster,
        /// <summary>
        /// Handshake is the only pose with no Front perspective: it is native and rendered in Left
        /// and Right only. Its components are handshakeleft, handshakeright and one two-part entry,
        /// handshake with man. TableArmsCrossed is the only other pose with a two-part entry.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Standing)]

        [FileNameComponents("handshakeleft")]
        [FileNameComponents("handshakeright")]
        [FileNameComponents("handshake", "man")]
        [ResourceKey("PoseHandshake")]
        Handshake,
        /// <summary>
        /// TablePhone opens the six Sitting poses, numbered 27 to 32. Their first components run
        /// table1 to table6 in declaration order, and each adds a second component naming what is
        /// on the table. TablePhone and TableHeadset add a Headshot crop and a second resource key
        /// ending in Headshot.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]
        [CropType(CropType.Headshot)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table1")]
        [FileNameComponents("phone")]
        [ResourceKey("PoseTablePhone", "PoseTablePhoneHeadshot")]
        TablePhone,
        /// <summary>
        /// TableArmsCrossed's two-part component begins with neutral, the same text as Neutral's
        /// single component, so in file name components the two poses differ only by the added
        /// sitting part.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table2")]
        [FileNameComponents("neutral", "sitting")]
        [ResourceKey("PoseTableArmsCrossed")]
        TableArmsCrossed,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table3")]
        [FileNameComponents("computer")]
        [ResourceKey("PoseTableComputer")]
        TableComputer,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table4")]
        [FileNameComponents("phonepc")]
        [ResourceKey("PoseTableComputerPhone")]
        TableComputerPhone,
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]
        [CropType(CropType.Headshot)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table5")]
        [FileNameComponents("headset")]
        [ResourceKey("PoseTableHeadset", "PoseTableHeadsetHeadshot")]
        TableHeadset,
        /// <summary>
        /// TableHeadsetComputer pairs table6 with headsetpc, in the same way that
        /// TableComputerPhone pairs table4 with phonepc.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Sitting)]

        [FileNameComponents("table6")]
        [FileNameComponents("headsetpc")]
        [ResourceKey("PoseTableHeadsetComputer")]
        TableHeadsetComputer,
        /// <summary>
        /// Wheelchair, numbered 33, is the only pose with the Wheelchair stance and lists the Full
        /// crop alone. KneelCross, which follows it with no attributes, is 34. The pose and the
        /// stance share a name but belong to different enums, so
        /// IllustratedCharacterPose.Wheelchair (33) and IllustratedCharacterStance.Wheelchair (2)
        /// cannot stand in for each other.
        /// </summary>
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
        [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]

        [CropType(CropType.Full)]

        [IllustratedCharacterStance(IllustratedCharacterStance.Wheelchair)]

        [FileNameComponents("wheelchair")]
        [ResourceKey("PoseWheelchair")]
        Wheelchair,
        /// <summary>
        /// A pose the character packaging tool knows from artists' deliveries. It carries no
        /// perspective, crop, stance or file name, so this version neither parses nor lists it.
        /// </summary>
        KneelCross
    }
}
