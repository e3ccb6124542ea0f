using Zaldaren.Analytics;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.IO;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System;
using Zaldaren.Audio.Design;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player;

public static class PlayerUtils
{
    #region Const and ReadOnly

    public const string PlayerRef = "_player";

    public const string PlayerVarsRef = "_playerVars";

    public const string ThisRef = "_this";

    public const string ParentRef = "_parent";

    public const string ChildrenRef = "_children";

    public const string VariablePlayerRef = "&_player.";

    public const string VariablePlayerVarsRef = "&_playerVars.";

    public const string VariableSlideRef = "&slide.";

    public const string LangCodePlayerVarName = "langCode";
    public const string LangIsRtlPlayerVarName = "langIsRTL";

    /// <summary>
    /// the text display for screen readers
    /// </summary>
    public const string AccessibleTextPlayerVarName = "accessibleText";

    public const string EntranceEffectId = "Entrance";

    public const string ExitEffectId = "Exit";

    #region Interaction ActionGroups

    public const string ActionGroupSetHoverState = "ActGrpSetHoverState";

    public const string ActionGroupSetVisitedState = "ActGrpSetVisitedState";

    public const string ActionGroupSetDisabledState = "ActGrpSetDisabledState";

    public const string ActionGroupSetCheckedState = "ActGrpSetCheckedState";

    public const string ActionGroupClearCheckedState = "ActGrpClearCheckedState";

    public const string ActionGroupSetDownState = "ActGrpSetDownState";

    public const string ActionGroupClearDownState = "ActGrpClearDownState";

    public const string ActionGroupSetDragOverState = "ActGrpSetDragOverState";

    public const string ActionGroupSetDropCorrectState = "ActGrpSetDropCorrectState";

    public const string ActionGroupSetDropIncorrectState = "ActGrpSetDropIncorrectState";

    public const string ActionGroupSetReviewState = "ActGrpSetReviewState";

    public const string ActionGroupClearStateVars = "ActGrpClearStateVars";

    public const string ActionGroupClearHoverState = "ActGrpClearHoverState";

    public const string ActionGroupSetStates = "_setstates";

    public const string ActionGroupShow = "_show";
    #endregion

    #region Interaction Vars

    public const string DefaultState = "_default";

    public const string StateVar = "_state";

    public const string StateNameVar = "_stateName";

    public const string HoverVar = "_hover";

    public const string DownVar = "_down";

    public const string VisitedVar = "_visited";

    public const string CheckedVar = "_checked";

    public const string DisabledVar = "_disabled";

    public const string DragOverVar = "_dragover";

    public const string DropCorrectVar = "_dropcorrect";

    public const string DropIncorrectVar = "_dropincorrect";

    public const string ReviewVar = "_review";
    #endregion

    #region Global Interaction vars

    /// <summary>
    /// Set when the slide has "Save Visited State" option enabled
    /// </summary>
    public const string SaveVisitedVar = "_savevisited";

    /// <summary>
    /// Set when the slide has "Save Checked State" option enabled
    /// </summary>
    public const string SaveCheckedVar = "_savechecked";

    public const string DefaultDragDropId = "_group1";
    #endregion

    public const string VAR_PASSSTATUS = "_PassStatus";

    public const string VAR_FAILSTATUS = "_FailStatus";

    public const string WasCompleteVar = "_wasComplete";

    public const string CurrentRetryQuizVar = "_currentRetryQuiz";

    public const string CurrentSlideQuizPointerVar = "_tempCurrentSlideQuiz";

    public const string WasCompletePointerVar = "_tempWasComplete";

    /// <summary>
    /// applied to ifids
    /// </summary>
    public const string CourseIdSuffix = "_course_id";

    public const string InitialCourseVersion = "1.0.0.0";

    public const string CurrentWindowName = "_self";

    public const string NewWindowName = "_blank";

    public const string ChromelessFrameName = "SLIDEONLY";

    private const string PathSeparator = ".";

    public const string OnStageProperty = ".OnStage";

    public const int DefaultMediaStepCount = 10;
    #endregion

    #region Properties        
    /// <summary>
    /// Joins the parts with "." so runtime references read like "_player.langCode"; null throws, an
    /// empty array gives an empty string, and a single part is returned unchanged.
    /// </summary>
    public static string BuildPath(params string[] parts)
    {
        if (parts == null)
        {
            throw new ArgumentNullException("parts");
        }

        if (parts.Length == 0)
        {
            return string.Empty;
        }

        if (parts.Length == 1)
        {
            return parts[0];
        }


        return string.Join(PathSeparator, parts);
    }

    /// <summary>
    /// Empty segments are dropped, so "a..b" and ".a.b." both split to ["a", "b"]; this is not an
    /// exact inverse of BuildPath when parts are empty.
    /// </summary>
    public static string[] SplitPath(string path)
    {
        return path.Split([PathSeparator], StringSplitOptions.RemoveEmptyEntries);
    }

    #region Publish methods

    /// <summary>
    /// While scrubbing, the step count is zero; otherwise it is DefaultMediaStepCount.
    /// </summary>
    public static int GetVideoStepCount(IPlayerServiceState service)
    {
        if (service.Scrubbing)
        {
            return 0;
        }
        return DefaultMediaStepCount;
    }

    /// <summary>
    /// Shorthand method to create a action show for an object at runtime
    /// </summary>
    /// <returns></returns>
    public static Zaldaren.Bridgewater.Player.Actions.Object.bwActShow GetShowAction(string targetId, string animationId = "")
    {
        var action = new Zaldaren.Bridgewater.Player.Actions.Object.bwActShow(targetId,
            Zaldaren.Bridgewater.Player.Objects.eValueType.str)
        { AnimationId = animationId };
        return action;
    }

    /// <summary>
    /// Shorthand method to create a action hide for an object at runtime
    /// </summary>
    /// <returns></returns>
    public static Zaldaren.Bridgewater.Player.Actions.Object.bwActHide GetHideAction(string targetId, string animationId = "")
    {
        var action = new Zaldaren.Bridgewater.Player.Actions.Object.bwActHide(targetId,
            Zaldaren.Bridgewater.Player.Objects.eValueType.str)
        { AnimationId = animationId };
        return action;
    }

    public static Zaldaren.Bridgewater.Player.Actions.Navigation.bwActGotoAndPlay GotoAndPlay(string id, Zaldaren.Bridgewater.Player.SlideMap.eSlideMapLinkType linkType, string targetWindow = "_current")
    {
        // Only null or empty ids throw here; the Guid overload passes through this check after
        // converting the guid to its key.
        if (string.IsNullOrEmpty(id)) { throw new ArgumentNullException("id"); }
        return new Zaldaren.Bridgewater.Player.Actions.Navigation.bwActGotoAndPlay(id,
            linkType,
            targetWindow,
            Zaldaren.Bridgewater.Player.Windows.eWndType.normal);
    }

    public static Zaldaren.Bridgewater.Player.Actions.Navigation.bwActGotoAndPlay GotoAndPlay(Guid guid, Zaldaren.Bridgewater.Player.SlideMap.eSlideMapLinkType linkType, string targetWindow = "_current")
    {
        return GotoAndPlay(CommonUtils.GetUniqueKey(guid), linkType, targetWindow);
    }

    /// <summary>
    /// Returns an empty string when the file does not exist; if the MD5 comes back blank, a fresh
    /// unique key is used instead, so two calls on the same file can give different keys.
    /// </summary>
    public static string GetFileKey(string filePath)
    {
        string retVal = string.Empty;
        if (File.Exists(filePath))
        {
            retVal = Id3TagV1Editor.GetMd5Hash(filePath).Trim();
            if (string.IsNullOrEmpty(retVal))
            {
                //generate a unique key if the md5 hasn't been generated
                retVal = CommonUtils.GetUniqueKey();
            }
        }
        return retVal;
    }

    /// <summary>
    /// Formats the display string for the encoding progress.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns></returns>
    public static string GetEncodingProgressDisplayString(string fileName)
    {
        return string.Format(Zaldaren.Resources.Properties.Resources.EncodingXDotDotDot, fileName);
    }

    /// <summary>
    /// Adds the audio file to the player service and creates the <see cref="bwAudio"/> object to add to a <see cref="bwScene"/> object's collection.
    /// </summary>
    /// <param name="service">Service.</param>
    /// <param name="slideobj">Slideobj.</param>
    /// <param name="id">Id.</param>
    /// <param name="asset">Asset.</param> 
    /// <param name="progress">reports progress.</param>
    /// <param name="canNormalize">Allows the audio to be normalized, this is true by default</param>
    /// <param name="closedCaptionsAsset">An optional additional closed captions asset to use for published audio</param>
    /// <returns></returns>
    public static Zaldaren.Bridgewater.Player.Objects.Media.bwAudio AddAudio(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slideobj,
        string id,
        IAudioAsset asset,
        IAudioConversionProgress progress,
        bool canNormalize = true,
        IAsset closedCaptionsAsset = null)
    {
        if (asset == null) { throw new ArgumentNullException("asset"); }
        if (!asset.AudioProperties.IsValid) { throw new InvalidOperationException("This is not a valid audio asset."); }
        // Audio held in the temp directory has a meaningless file name, so progress shows the
        // generic audio label instead.
        string displayName = asset.OriginalFilename.Contains(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, StringComparison.Ordinal) ? Zaldaren.Resources.Properties.Resources.GenericAudioProgress : Path.GetFileName(asset.OriginalFilename);
        return AddAudio(service, slideobj, id, asset.WorkingWave, null, displayName, progress, canNormalize, closedCaptionsAsset);
    }

    public static Zaldaren.Bridgewater.Player.Objects.Media.bwAudio AddAudio(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slideobj,
        string id,
        string fileName, //full path to file
        string mp3Filename,
        bool canNormalize = true)
    {
        return AddAudio(service, slideobj, id, fileName, mp3Filename, null, null, canNormalize, preserveOriginalFile: false);
    }

    /// <summary>
    /// Builds one language asset per publish language. A language without audio still gets an empty
    /// asset, so every language has an entry, and the bwAudio object always refers to the first
    /// language handled.
    /// </summary>
    public static Zaldaren.Bridgewater.Player.Objects.Media.bwAudio AddAudio(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slideObj,
        string id,
        IAudioConversionProgress progress,
        Func<ILanguage, AudioPublisher.Args> getArgsFunc,
        bool canNormalize = true,
        bool preserveOriginalFile = false)
    {
        if (slideObj is null) { throw new ArgumentNullException(nameof(slideObj)); }

        using (PublishTelemetry.Scope(PublishTelemetryPhase.AudioPublish))
        {

            // Try and find it first
            var audio = slideObj.FindAudio(id);
            // An audio already on the slide with this id is reused, so no conversion is repeated
            // for it.
            if (audio != null) { return audio; }

            foreach (var language in service.PublishSettings.Languages)
            {
                //get args
                var args = getArgsFunc(language);

                // A null args or a null asset both fall to the else branch and register an empty
                // asset.
                if (args?.Asset is not null)
                {
                    string key = args.Asset.UniqueKey;
                    string originalPath = AudioPublisher.GetPublishSource(args);
                    // Check to see if we already have this file
                    string friendlyName = args.Asset.OriginalFilename.Contains(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, StringComparison.Ordinal) ? Zaldaren.Resources.Properties.Resources.GenericAudioProgress : Path.GetFileName(args.Asset.OriginalFilename);
                    var mp3FilePath = CreateMp3AudioFile(service, originalPath, key, friendlyName, progress, out var durationInMilliseconds, canNormalize, preserveOriginalFile);
                    // If conversion fails, this language gets no asset at all, not even an empty
                    // one.
                    if (File.Exists(mp3FilePath))
                    {
                        PublishTelemetry.Increment(PublishTelemetryCounter.AudioPublishes, 1);
                        ClosedCaptionsPublishedFiles ccPublished = null;
                        var ccAsset = args.ClosedCaptionedAsset;
                        if (ccAsset != null && !ccAsset.IsMissing)
                        {
                            using (var ccParser = new ClosedCaptionsAssetParser(Zaldaren.Instances.ErrorReporter,
                                new StreamReaderFactory(),
                                ccAsset))
                            {
                                var ccPublisher = new ClosedCaptionsPublisher(service);
                                ccPublished = ccPublisher.PublishClosedCaptions(ccParser,
                                    ccAsset.UniqueKey);
                            }
                        }

                        var relativeAudioPath = service.ContentFolderName + "/" + Path.GetFileName(mp3FilePath);
                        var audioAsset = slideObj.CreateAudioAsset(key, relativeAudioPath, durationInMilliseconds, FileHelper.GetFileSizeSafe(mp3FilePath).GetValueOrDefault(),
                            ccPublished?.Html5Url, ccPublished?.FlashUrl, ccPublished?.AmpUrl, ccPublished?.OriginalCaptionsFile);
                        // The returned asset replaces the local one, and its Index is what the
                        // reference uses as LocalizedId.
                        audioAsset = service.Content.AddLanguageAsset(language, audioAsset);

                        // When we have at least one language, Create the audio object
                        if (audio == null) { audio = new Zaldaren.Bridgewater.Player.Objects.Media.bwAudio(id) { Asset = new Zaldaren.Bridgewater.Player.Objects.Data.bwLanguageAssetReference() { LocalizedId = audioAsset.Index, Asset = audioAsset } }; }
                    }
                }
                else
                {
                    // No audio for this language, register an empty asset
                    var emptyAsset = slideObj.CreateAudioAsset(DataModelExtensions.UniqueKey(Guid.Empty), string.Empty, 0, 0, null, null, null, null);
                    emptyAsset = service.Content.AddLanguageAsset(language, emptyAsset);

                    if (audio == null) { audio = new Zaldaren.Bridgewater.Player.Objects.Media.bwAudio(id) { Asset = new Zaldaren.Bridgewater.Player.Objects.Data.bwLanguageAssetReference() { LocalizedId = emptyAsset.Index, Asset = emptyAsset } }; }
                }
            }
            // Audio is still null only when Languages is empty or every conversion failed; how the
            // slide handles a null is decided in AddAudio.
            return slideObj.AddAudio(audio);
        }
    }

    /// <summary>
    /// Adds the audio file to the player service and creates the <see cref="bwAudio"/> object to add to a <see cref="bwScene"/> object's collection.
    /// </summary>
    /// <param name="service">Service.</param>
    /// <param name="slideobj">Slideobj.</param>
    /// <param name="id">Id.</param>
    /// <param name="sourceFilePath">Filename to load audio from.</param>
    /// <param name="mp3Filename">The Mp3 filename to create</param>
    /// <param name="friendlyName">Friendly name for progress.</param>
    /// <param name="progress">reports progress.</param>
    /// <param name="canNormalize">allows us to not normalize}</param>
    /// <param name="closedCaptionsAsset">Closed captions asset.</param>
    /// <param name="preserveOriginalFile">Preserve the original audio file and do not perform any conversions</param>
    /// <returns>Audio model</returns>
    public static Zaldaren.Bridgewater.Player.Objects.Media.bwAudio AddAudio(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slideobj,
        string id,
        string sourceFilePath,
        string mp3Filename,
        string friendlyName,
        IAudioConversionProgress progress,
        bool canNormalize = true,
        IAsset closedCaptionsAsset = null,
        bool preserveOriginalFile = false)
    {
        if (slideobj == null)
        {
            throw new ArgumentNullException("slideobj");
        }

        // A missing id returns null rather than throwing, unlike the slide check above.
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }

        using (PublishTelemetry.Scope(PublishTelemetryPhase.AudioPublish))
        {
            if (string.IsNullOrEmpty(mp3Filename))
            {
                // With no mp3 name given, the id becomes the base file name before the encoding
                // suffix is added.
                mp3Filename = id;
            }

            // Try to find it first
            var audio = slideobj.FindAudio(id);
            if (audio != null) { return audio; }

            // Check to see if we already have this file
            int durationInMilliseconds;//out param
            var newFile = CreateMp3AudioFile(service, sourceFilePath, mp3Filename, friendlyName, progress, out durationInMilliseconds, canNormalize, preserveOriginalFile);
            if (File.Exists(newFile))
            {
                PublishTelemetry.Increment(PublishTelemetryCounter.AudioPublishes, 1);
                ClosedCaptionsPublishedFiles ccPublised = null;
                if (closedCaptionsAsset != null && !closedCaptionsAsset.IsMissing)
                {
                    using (var ccParser = new ClosedCaptionsAssetParser(Zaldaren.Instances.ErrorReporter,
                        new StreamReaderFactory(),
                        closedCaptionsAsset))
                    {
                        var ccPublisher = new ClosedCaptionsPublisher(service);
                        ccPublised = ccPublisher.PublishClosedCaptions(ccParser,
                           id);
                    }
                }

                var relativeAudioPath = service.ContentFolderName + "/" + Path.GetFileName(newFile);
                return slideobj.AddAudio(id,
                    relativeAudioPath,
                    durationInMilliseconds,
                    FileHelper.GetFileSizeSafe(newFile).GetValueOrDefault(),
                    ccPublised?.Html5Url,
                    ccPublised?.FlashUrl,
                    ccPublised?.AmpUrl,
                    ccPublised?.OriginalCaptionsFile);
            }
            // Null when the source is missing or conversion produced no file.
            return null;
        }
    }

    /// <summary>
    /// Adds the background audio track.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <param name="audioSourcePath">path to the source audio file</param>
    /// <param name="mp3FileName">Name of the out Mp3 file</param>
    /// <returns></returns>
    public static string AddBackgroundAudioTrack(IPlayerService service, string audioSourcePath, string mp3FileName)
    {
        //normalize the background audio!
        var mp3FilePath = CreateMp3AudioFile(service, audioSourcePath, mp3FileName, null, null, out _, true, false);

        if (!File.Exists(mp3FilePath))
        {
            return string.Empty;
        }

        // The .js file sits next to the mp3 and embeds the whole mp3 as a data URI for lazy
        // loading.
        var jsFilePath = Path.ChangeExtension(mp3FilePath, ".js");

        //write out the lazyload js function
        File.WriteAllText(jsFilePath,
            
            $"window.globalLoadJsAsset('{service.ContentFolderName + "/" + Path.GetFileName(jsFilePath)}', '{{\"dataUri\": \"{(Zaldaren.Web.HttpUtility.GetAudioDataUri(File.ReadAllBytes(mp3FilePath)))}\"}}');");

        // Returns the content-relative path without an extension; callers append ".mp3" or ".js"
        // as needed.
        return service.ContentFolderName + "/" + Path.GetFileNameWithoutExtension(mp3FilePath); ;
    }

    /// <summary>
    /// For < 20KB file, we don't normalize
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool CheckFileSizeForNormalizing(string filePath, bool canNormalize)
    {
        return CheckFileSizeForNormalizing(new FileInfo(filePath).Length, canNormalize);
    }

    ///<summary>
    /// For testing
    /// </summary>
    /// <param name="fileLength">File size in bytes</param>
    internal static bool CheckFileSizeForNormalizing(long fileLength, bool canNormalize)
    {
        // Normalizing is never done when the caller disallows it, whatever the size.
        if (!canNormalize)
        {
            return false;
        }
        // Integer division truncates, so 20479 bytes gives 19 KB and is not normalized, while
        // 20480 bytes gives 20 KB and is.
        var fileSizeInKb = fileLength / 1024;
        return fileSizeInKb >= 20;
    }


    /// <summary>
    /// Creates the MP3 audio file in the content folder of the service.
    /// </summary>
    /// <param name="service">Service.</param>
    /// <param name="sourceAudioFilePath">Source audio file to convert from.</param>
    /// <param name="mp3FileNameNoExtension">Mp3 file name no extension.</param>
    /// <param name="friendlyName">Friendly name.</param>
    /// <param name="progress">Progress.</param>
    /// <param name="duration">Duration of the selected audio file</param>
    /// <param name="canNormalize">allows us to not normalize</param>
    /// <param name="preserveOriginalFile">Preserve the original audio file and do not perform any conversions</param>
    /// <returns>Filename to self contained Mp3 audio file. Returns a relative path including the publish content folder</returns>
    private static string CreateMp3AudioFile(IPlayerService service,
        string sourceAudioFilePath,
        string mp3FileNameNoExtension,
        string friendlyName,
        IAudioConversionProgress progress,
        out int duration,
        bool canNormalize,
        bool preserveOriginalFile = false)
    {
        // Duration is set first so every early return leaves it at 0.
        duration = 0;
        if (service == null) { throw new ArgumentNullException("service"); }
        // A missing source gives an empty path, which the callers' File.Exists checks treat as a
        // failure.
        if (!File.Exists(sourceAudioFilePath)) { return string.Empty; }

        var frequency = AudioDefaultsSettings.EncodingFrequency;
        var encodingRate = AudioDefaultsSettings.EncodingBitrate;
        if (canNormalize)
        {
            canNormalize = CheckFileSizeForNormalizing(sourceAudioFilePath, canNormalize);
        }
        // Both the project setting and the per-file check must allow normalizing.
        var normalize = service.PublishSettings.NormalizeAudio && canNormalize;


        // This may override the defaults, so it must run before the file name below is built.
        AudioDefaultsSettings.GetEncodingSettings(service.PublishSettings.AudioSettings, ref frequency, ref encodingRate);
        // Frequency, bitrate and the normalize flag are part of the name, e.g.
        // "intro_44100_128_1.mp3", so changing a setting yields a new cache key instead of a stale
        // file. A preserved original keeps its own name and extension.
        var mp3FileName = preserveOriginalFile switch
        {
            false => $"{mp3FileNameNoExtension}_{(int)frequency}_{(int)encodingRate}_{(normalize ? 1 : 0)}.mp3",
            _ => Path.GetFileName(sourceAudioFilePath)
        };

        // Full file path and file
        var mp3FilePath = Path.Combine(service.ContentFolder, mp3FileName);

        /*
         * The mp3 file may already exist as a "PublishBackingStoreItem" in the cache, which hasn't been
         * saved out to the content folder yet. We should _always_ check this first and instead of regenerating the file
         * simply save the "PublishBackingStoreItem" to it's final folder.
         */
        if (!File.Exists(mp3FilePath))
        {
            // A cached item is written out before any encoding is attempted; re-encoding is only
            // the fallback.
            var cachedFile = service.Cache.Get<PublishBackingStoreItem>(mp3FileName);
            if (cachedFile != null)
            {
                cachedFile.SaveToFile(mp3FilePath);
                // No duration comes from the cache path, so duration stays 0 here.
                progress?.Progress(100);
            }
        }

        // Create it, Add to Cache
        if (!File.Exists(mp3FilePath))
        {
            if (!string.IsNullOrEmpty(friendlyName) && progress != null)
            {
                service.Progress.SetDescription(GetEncodingProgressDisplayString(friendlyName));
            }

            if (preserveOriginalFile)
            {
                // Copy throws if the target exists, which the File.Exists guard above prevents.
                File.Copy(sourceAudioFilePath, mp3FilePath);
                duration = ReadAudioFileDuration(mp3FilePath);
                service.Cache.Add(mp3FileName, new PublishBackingStoreItem(mp3FilePath));
            }
            else if (AudioConversion.PublishMp3(sourceAudioFilePath, mp3FilePath, service.PublishSettings.AudioSettings, ref duration, normalize, progress))
            {
                //Hook into the audio conversion caching
                service.Cache.Add(mp3FileName, new PublishBackingStoreItem(mp3FilePath));
            }
        }
        else
        {
            //in many cases we get an existing mp3 file name when we are preserving the original source audio file and not performing any destructive conversion.
            //when this occurs, we need to read the audio duration from the file, otherwise it will end up being 0 and will cause navigation issues.
            duration = ReadAudioFileDuration(mp3FilePath);
        }

        if (File.Exists(mp3FilePath))
        {
            // Finally, our publish settings don't have a idea of the audio output filenames to calculate the total
            // duration (without expensive Mp3 Reader calls) so we increment the total at each Mp3 creation possibility
            service.AddFile(mp3FilePath);
            // Runs on every call that ends with an existing file, including reused ones, so the
            // total counts each publish use.
            service.AudioDurationInMilliseconds += duration;
        }

        // It's possible that we cannot return Mp3 file path.
        return mp3FilePath;
    }

    /// <summary>
    /// Reads the duration of an audio file in milliseconds.
    /// </summary>
    /// <param name="filePath">The full file path to the audio file.</param>
    /// <remarks>Will re-attempt a few times if there are any transient sharing issues.</remarks>
    private static int ReadAudioFileDuration(string filePath)
    {
        var attemptInterval = TimeSpan.FromMilliseconds(250);
        var attempts = 0;
        Exception durationException = null;

        // Tries up to three times, 250 ms apart, and only for IO or access errors; any other
        // exception escapes at once.
        while (++attempts <= 3)
        {
            try
            {
                return AudioConversion.GetDurationInMs(filePath);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                durationException = ex;
                //If we get a sharing violation, wait and attempt the operation again a few more times.
                Thread.Sleep(attemptInterval);
            }
        }
        Debug.Assert(durationException is not null);
        // Rethrows the last IO failure after the final attempt, so callers see the original
        // exception type.
        throw durationException;
    }

    public static void SetFocusOnTransitionIn(Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObject)
    {
        // The true argument to FindEvent presumably creates the event when absent, so focus is set
        // once the transition-in completes.
        stageObject.FindEvent(typeof(Zaldaren.Bridgewater.Player.Events.Object.bwEvtTransitionInComplete), true).AddAction(new Zaldaren.Bridgewater.Player.Actions.Object.bwActSetFocus(PlayerUtils.ThisRef, Zaldaren.Bridgewater.Player.Objects.eValueType.str));
    }

    /// <summary>
    /// Creates an action that applies the player layout to the frame when the current window is the frame,
    /// otherwise to the window controls.
    /// </summary>
    /// <returns></returns>
    public static Zaldaren.Bridgewater.Player.Actions.bwActIfThen GetPlayerFrameAction(string playerLayoutName)
    {
        var bwActIfThen = new Zaldaren.Bridgewater.Player.Actions.bwActIfThen(
            new Zaldaren.Bridgewater.Player.Conditions.bwCompare()
            {
                ValueA = "WindowId",
                TypeA = Zaldaren.Bridgewater.Player.Objects.eValueType.var,
                Operator = Zaldaren.Bridgewater.Player.Conditions.eCompareOp.eq,
                TypeB = Zaldaren.Bridgewater.Player.Objects.eValueType.str,
                ValueB = "_frame"
            }
            );
        bwActIfThen.AddThenAction(new Zaldaren.Bridgewater.Player.Actions.Frame.bwActSetFrameLayout(playerLayoutName));
        bwActIfThen.AddElseAction(new Zaldaren.Bridgewater.Player.Actions.Frame.bwActSetWindowControlLayout(playerLayoutName));
        return bwActIfThen;
    }
    #endregion
    #endregion
}
