namespace Zaldaren.Analytics
{
    /// <summary>
    /// All 360 instrumentation events and properties used by Storyline.
    /// There is a basic integration checklist for new events in the internal product analytics wiki.
    /// There is a formal process to add and change existing event names and properties in the 360 Analytics Instrumentation Standards wiki.  
    /// </summary>
    /// <remarks>
    /// These constants should be sorted by constant name.
    /// </remarks>
    public static class AnalyticsProperties
    {
        #region Analytics constants in alphabetical order
        /// <summary>
        /// Each key is a compile-time const, so its string is copied into every assembly that uses
        /// it. A changed value reaches a caller only after that caller is rebuilt. Keep each
        /// literal stable once events have been sent with it, because data already stored under the
        /// old string will not match a new one.
        /// </summary>
        public const string A360VersionBuild = "a360-version-build";
        public const string A360VersionMajor = "a360-version-major";
        public const string A360VersionMinor = "a360-version-minor";
        public const string AccCheckerAiBulkGenButtonLocation = "acc-checker-ai-bulk-gen-button-location";
        /// <summary>
        /// The value is in seconds. The sibling duration keys mix ms, sec, secs, seconds and bare
        /// names, so check each suffix before sending.
        /// </summary>
        public const string AccCheckerAiBulkGenElapsedSeconds = "acc-checker-ai-bulk-gen-elapsed-seconds";
        public const string AccCheckerAiBulkGenName = "acc-checker-ai-bulk-gen-name";
        public const string AccCheckerAiBulkGenSource = "acc-checker-ai-bulk-gen-source";
        public const string AccCheckerFilterName = "acc-checker-filter-name";
        public const string AccCheckerFilterValue = "acc-checker-filter-value";
        public const string AccCheckerNumberOfBulkGenIssues = "acc-checker-number-of-bulk-gen-issues";
        public const string AccCheckerOpenedSource = "acc-checker-opened-source";
        public const string AccCheckerSortValue = "acc-checker-sort-value";
        public const string AccCheckerSummaryTileType = "acc-checker-summary-tile-type";
        public const string AccCheckerSummaryTileIssueCount = "acc-checker-summary-tile-issue-count";
        public const string AccCheckerToggleHiddenValue = "acc-checker-toggle-hidden-value";
        public const string AccCheckerColorContrastRemainingFailureCount = "acc-checker-color-contrast-remaining-failure-count";
        public const string AccVisibilityTimelineToggleTargetCount = "acc-visibility-timeline-toggle-target-count";
        public const string AccVisibilityTimelineToggleSource = "acc-visibility-timeline-toggle-source";
        public const string AccTabShapeName = "acc-tab-shape-name";
        public const string AccTabShapeType = "acc-tab-shape-type";
        public const string AccTabAltText = "acc-tab-alt-text";
        public const string AccessibilityPublishBannerReview = "accessibility-publish-banner-review";
        public const string AccessibilityPublishBannerClose = "accessibility-publish-banner-close";
        public const string AccessibilityIssueCode = "accessibility-issue-code";
        public const string AccessibilityIssueCount = "accessibility-issue-count";
        public const string AccessibilityIssueShortName = "accessibility-issue-short-name";
        public const string AccessibleTextVariable = "accessible-text-variable";
        public const string AiAudioGenerationAudioType = "ai-audio-generation-audio-type";
        public const string AiAudioGenerationContext = "ai-audio-generation-context";
        /// <summary>
        /// The session-id keys group several events of one generation run. Reuse the same id for
        /// every event in that run.
        /// </summary>
        public const string AiAudioGenerationSessionId = "ai-audio-generation-session-id";
        /// <summary>
        /// The value is an attempt number within a session, used to count retries.
        /// </summary>
        public const string AiAudioGenerationGenerateAttempt = "ai-audio-generation-generate-attempt";
        /// <summary>
        /// The value is the item's position within one batch generation.
        /// </summary>
        public const string AiAudioGenerationIndex = "ai-audio-generation-index"; //for batch audio generation
        public const string AiAudioGenerationModelId = "ai-audio-generation-model-id";
        public const string AiAudioGenerationNumberOfFails = "ai-audio-generation-number-of-fails";
        public const string AiAudioGenerationVoiceId = "ai-audio-generation-voice-id";
        public const string AiAudioGenerationVoicePublicId = "ai-audio-generation-voice-public-id";
        public const string AiAudioGenerationVoiceSource = "ai-audio-generation-voice-source";
        public const string AiAudioGenerationVoiceLanguage = "ai-audio-generation-voice-language";
        public const string AiAudioGenerationVoiceAccent = "ai-audio-generation-voice-accent";
        public const string AiAudioGenerationCharacterCount = "ai-audio-generation-character-count";
        public const string AiAudioGenerationAutoDuration = "ai-audio-generation-auto-duration";
        public const string AiAudioGenerationDuration = "ai-audio-generation-duration";
        public const string AiAudioGenerationGenerateClosedCaptions = "ai-audio-generation-generate-closed-captions";
        public const string AiAudioGenerationPromptInfluence = "ai-audio-generation-prompt-influence";
        public const string AiAudioGenerationStability = "ai-audio-generation-stability";
        public const string AiAudioGenerationSpeed = "ai-audio-generation-speed";
        public const string AiAudioGenerationSimilarityBoost = "ai-audio-generation-similarity-boost";
        public const string AiAudioGenerationStyle = "ai-audio-generation-style";
        public const string AiAudioGenerationSpeakerBoost = "ai-audio-generation-speaker-boost";
        public const string AiAudioVoiceLibrarySessionId = "ai-audio-voice-library-session-id";
        public const string AiAudioVoiceLibraryCurrentCount = "ai-audio-voice-library-current-count";
        public const string AiCaptionsGenerationSource = "ai-captions-generation-source";
        public const string AiCaptionsGenerationTime = "ai-captions-generation-time";
        public const string AiCaptionsGenerationStatus = "ai-captions-generation-status";
        public const string AiCaptionsGenerationError = "ai-captions-generation-error";
        public const string AiExportOption = "ai-export-option";
        public const string AiGeneratedContentType = "ai-generated-content-type";
        public const string AiGeneratedPublishSlideCount = "ai-generated-publish-slide-count";
        public const string AiGeneratedSlideCount = "ai-generated-slide-count";
        public const string AiImageGenerationAttempt = "ai-image-generation-attempt";
        public const string AiImageGenerationInsertedCount = "ai-image-generation-inserted-count";
        /// <summary>
        /// This key uses underscores where its neighbours use hyphens. Send it exactly as written
        /// so new events match the ones already recorded under it.
        /// </summary>
        public const string AiImageGenerationModelId = "ai_image_generation_model_id";
        public const string AiImageGenerationOffensiveImages = "ai-image-generation-offensive-images";
        public const string AiImageGenerationOffensivePrompt = "ai-image-generation-offensive-prompt";
        public const string AiImageGenerationOffensiveStyle = "ai-image-generation-offensive-style";
        public const string AiImageGenerationOrientation = "ai-image-generation-orientation";
        public const string AiImageGenerationPromptLength = "ai-image-generation-prompt-length";
        public const string AiImageGenerationSessionId = "ai-image-generation-session-id";
        public const string AiImageGenerationStyleId = "ai-image-generation-style-id";
        public const string AiImageGenerationStyleName = "ai-image-generation-style-name";
        public const string AiImageGenerationStyleVersion = "ai-image-generation-style-version";
        /// <summary>
        /// The public URl for an image that has been uploaded to the system
        /// </summary>
        public const string AiImageGenerationUrl = "ai-image-generation-url";
        /// <summary>
        /// The number of multiple choice questions in the AI content project.
        /// </summary>
        public const string AiMultipleChoiceQuestionCount = "ai-multiple-choice-question-count";
        /// <summary>
        /// The number of multiple response questions in the AI content project.
        /// </summary>
        public const string AiMultipleResponseQuestionCount = "ai-multiple-response-question-count";
        /// <summary>
        /// Duration of one activity where there is a long-running loading scenario involved. (application startup, slide rendering)
        /// </summary>
        public const string AiOperationDurationSeconds = "ai-operation-duration-seconds";
        /// <summary>
        /// The type of activity.
        /// </summary>
        public const string AiOperationType = "ai-operation-type";
        /// <summary>
        /// The number of questions in the AI-generated content.
        /// </summary>
        public const string AiQuestionCount = "ai-question-count";
        /// <summary>
        /// The number of slides selected for AI generated content creation.
        /// </summary>
        public const string AiSelectedSlideCount = "ai-selected-slide-count";
        /// <summary>
        /// The number of sounds in the AI content project.
        /// </summary>
        public const string AiSoundsCount = "ai-sounds-count";
        public const string AiSubscriptionStatus = "ai-subscription-status";
        public const string AiSummaryType = "ai-summary-type";
        /// <summary>
        /// The id of a single analytics event. 
        /// This is useful for counting events per user that we do not want to take unique counts on.
        /// </summary>
        public const string AnalyticsId = "analytics-id";
        public const string AssetTargetName = "asset-target-name";
        public const string AssetCreatedVersion = "asset-created-version";
        public const string AssetDateAdded = "asset-date-added";
        /// <summary>
        /// The bit rate per second of one audio clip or one publish.
        /// </summary>
        public const string AudioBitRate = "audio-bit-rate";
        /// <summary>
        /// Channels used in publishing.
        /// </summary>
        public const string AudioChannels = "audio-channels";
        /// <summary>
        /// The duration in seconds of a mp3 audio clip that was imported.
        /// </summary>
        public const string AudioDurationSeconds = "audio-duration-seconds";
        /// <summary>
        /// How the audio was added to the project. (file dialog, voiceover gallery, drag and drop)
        /// </summary>
        public const string AudioImportSource = "audio-import-source";
        public const string AudioOriginalFileExtension = "audio-original-file-extension";
        /// <summary>
        /// The audio samples per second of one audio clip or one publish.
        /// </summary>
        public const string AudioSamplesPerSecond = "audio-samples-per-second";
        public const string AudioSourceChannels = "audio-source-channels";
        /// <summary>
        /// Generated or source from import samples per second.
        /// </summary>
        public const string AudioSourceSamplesPerSecond = "audio-source-samples-per-second";
        /// <summary>
        /// The key is "autofit-upgraded", without "settings".
        /// </summary>
        public const string AutofitSettingsUpgraded = "autofit-upgraded";
        public const string AutofitUpgradeCompleted = "autofit-upgrade-completed";
        public const string AutomaticUpdateFailureType = "automatic-update-failure-type";
        public const string AutoRecovered = "auto-recovered";
        public const string AutoRecoveryFiles = "auto-recovery-files";
        public const string AutoRecoveryResult = "auto-recovery-result";
        public const string BackgroundAudioAdjustVolPct = "background-audio-adjust-vol-pct";
        public const string BackgroundAudioDipForAudio = "background-audio-dip-for-audio";
        public const string BackgroundAudioDisabled = "background-audio-disabled";
        public const string BackgroundAudioFade = "background-audio-fade";
        public const string BackgroundAudioHasPlaylist = "background-audio-has-playlist";
        public const string BackgroundAudioLoop = "background-audio-loop";
        /// <summary>
        /// A value indicating whether background audio gets paused when a video is playing.
        /// </summary>
        public const string BackgroundAudioPauseForVideo = "background-audio-pause-for-video";
        public const string BackgroundAudioPauseTriggerCount = "background-audio-pause-trigger-count";
        /// <summary>
        /// The value is in milliseconds. A 3 min playlist is sent as 180000.
        /// </summary>
        public const string BackgroundAudioPlaylistDurationMs = "background-audio-playlist-duration-ms";
        public const string BackgroundAudioPlayTriggerCount = "background-audio-play-trigger-count";
        public const string BackgroundAudioStopTriggerCount = "background-audio-stop-trigger-count";
        public const string BackgroundAudioTrackCount = "background-audio-track-count";
        public const string BackgroundAudioVolumeVariableUseCount = "background-audio-volume-variable-use-count";
        public const string BackupRecovered = "backup-recovered";
        public const string CaptionAuthoringTool = "caption-authoring-tool";
        public const string CaptionAuthoringToolVersion = "caption-authoring-tool-version";
        public const string CaptionCount = "caption-count";
        public const string CaptionedMediaType = "captioned-media-type";
        public const string CaptionedMediaDurationSeconds = "captioned-media-duration-seconds";
        /// <summary>
        /// The URL domain of the current RSS feed channel.  
        /// </summary>
        public const string ChannelId = "channel-id";
        public const string CharacterName = "character-name";
        public const string ChildrenWithEmfText = "children-with-emf-text";
        public const string ClassicPlayerEolWarningContext = "classic-player-eol-warning-context";
        public const string ClassicPlayerEolWarningUseModern = "classic-player-eol-warning-use-modern";
        public const string ClrVersion = "clr-version";
        public const string CommandName = "command-name";
        /// <summary>
        /// The key spells "bowser" where the constant says "Browser". Search the data by the
        /// literal, and keep it unchanged so counts stay continuous.
        /// </summary>
        public const string CommentsBrowserPageLoadCount = "comments-bowser-page-load-count";
        /// <summary>
        /// Same "bowser" spelling as the key above; keep the literal unchanged.
        /// </summary>
        public const string CommentsBrowserPageLoadFailedCount = "comments-bowser-page-load-failed-count";
        public const string CommentsSidePanelVisibleDurationMs = "comments-side-panel-visible-duration-ms";
        public const string CommentsSidePanelExpandedDurationMs = "comments-side-panel-expanded-duration-ms";
        public const string ContentLibrarySlideDisplayName = "content-library-slide-display-name";
        public const string ContentLibrarySlideNameTemplateDisplayName = "content-library-slide-name-template-display-name";
        /// <summary>
        /// The constant ends in DisplayName, but the key is "content-library-template-name".
        /// </summary>
        public const string ContentLibraryTemplateDisplayName = "content-library-template-name";
        public const string CopyFileWithRetryAttemptCount = "copy-file-with-retry-attempt-count";
        public const string CopyFileWithRetryDestinationFileName = "copy-file-with-retry-destination-file-name";
        public const string CopyFileWithRetryFailed = "copy-file-with-retry-failed";
        /// <summary>
        /// The key includes "source-" between "retry" and "locking", which is not in the constant
        /// name.
        /// </summary>
        public const string CopyFileWithRetryLockingProcessName = "copy-file-with-retry-source-locking-process-name";
        public const string CopyFileWithRetrySourceFileName = "copy-file-with-retry-source-file-name";
        public const string CourseThumbnailFillFrame = "course-thumbnail-fill-frame";
        public const string CrashProductVersion = "crash-product-version";
        public const string CrashProductVersionString = "crash-product-version-string";
        public const string CrashSessionId = "crash-session-id";
        public const string Culture = "culture";
        public const string DefaultBrowser = "default-browser";
        public const string DiagnosticsExceptionType = "diagnostics-exceptiontype";
        public const string DiagnosticsMessage = "diagnostics-message";
        public const string DiagnosticsStackTrace = "diagnostics-stacktrace";
        public const string DiagnosticsInnerExceptionType = "diagnostics-inner-exceptiontype";
        public const string DiagnosticsInnerMessage = "diagnostics-inner-message";
        public const string DiagnosticsInnerStackTrace = "diagnostics-inner-stacktrace";
        /// <summary>
        /// Value of -DisableGpuAcceleration argument used to launch product
        /// </summary>
        public const string DisableGpuAcceleration = "disable-gpu-acceleration";
        public const string DialogLayerCount = "dialog-layer-count";
        public const string DialogLayerFeedbackLayerCount = "dialog-layer-feedback-layer-count";
        public const string DialogLayerWithCustomBackgroundCount = "dialog-layer-with-custom-background-count";
        public const string DialogLayerWithTransitionCount = "dialog-layer-with-transition-count";
        public const string DisplayLanguageChangeCount = "display-language-change-count";
        /// <summary>
        /// This key carries no unit, unlike DurationMs below and the many keys that end in -ms or
        /// -seconds. The sender decides the unit, so keep it the same at every call site.
        /// </summary>
        public const string Duration = "duration";
        /// <summary>
        /// The value is in milliseconds. For example, 2.5 s is sent as 2500.
        /// </summary>
        public const string DurationMs = "duration-ms";
        public const string EmphasizeBounceTriggerCount = "emphasize-bounce-trigger-count";
        public const string EmphasizeElasticTriggerCount = "emphasize-elastic-trigger-count";
        public const string EmphasizeFlashTriggerCount = "emphasize-flash-trigger-count";
        public const string EmphasizeFloatTriggerCount = "emphasize-float-trigger-count";
        public const string EmphasizeGrowTriggerCount = "emphasize-grow-trigger-count";
        public const string EmphasizePulseTriggerCount = "emphasize-pulse-trigger-count";
        public const string EmphasizeRotateTriggerCount = "emphasize-rotate-trigger-count";
        public const string EmphasizeShakeTriggerCount = "emphasize-shake-trigger-count";
        public const string EmphasizeShrinkTriggerCount = "emphasize-shrink-trigger-count";
        public const string EmphasizeTeeterTriggerCount = "emphasize-teeter-trigger-count";
        public const string EmphasizeTiltAndGrowTriggerCount = "emphasize-tilt-and-grow-trigger-count";
        public const string EmphasizeTiltTriggerCount = "emphasize-tilt-trigger-count";
        public const string EmphasizeTriggerCount = "emphasize-trigger-count";
        public const string EnableCefAccessibility = "enable-cef-accessibility";
        public const string EngageInteractionCount = "engage-interaction-count";
        public const string EngageImportResult = "engage-import-result";
        public const string ErrorId = "error-id";
        public const string ErrorDescription = "error-description";
        public const string FailureIsUserActionable = "failure-is-user-actionable";
        public const string FileCharacterCount = "file-character-count";
        /// <summary>
        /// Filename from the user's perspective. In a perfect world, this would be the value of Path.GetFileName().
        /// </summary>
        public const string FilePath = "file-path";
        /// <summary>
        /// The value is a hash of the file name, not the name itself.
        /// </summary>
        public const string FileNameHash = "file-name-hash";
        /// <summary>
        /// The key "fullscreen-control" has no "-on" suffix, unlike the constant name.
        /// </summary>
        public const string FullscreenControlOn = "fullscreen-control";
        /// <summary>
        /// The value is in seconds.
        /// </summary>
        public const string FocusOrderDurationSec = "focus-order-duration-sec";
        public const string FocusOrderMoveCount = "focus-order-move-count";
        public const string ForceSignOut = "force-sign-out";
        public const string FrameworkReleaseNumber = "framework-release-number";
        public const string FrozenProduct = "frozen-product";
        public const string FrozenProductVersion = "frozen-product-version";
        public const string GlossaryAverageDefinitionLength = "glossary-average-definition-length";
        public const string GlossaryTotalExportedItems = "glossary-total-exported-items";
        public const string GlossaryTotalImportedItems = "glossary-total-imported-items";
        public const string GlossaryTotalItems = "glossary-total-items";

        /// <summary>
        /// The main network adapter id.  (unique device hash)
        /// </summary>
        public const string HardwareId = "hardware-id";
        public const string HasLongDescription = "has-long-description";
        public const string HasShortDescription = "has-short-description";
        /// <summary>
        /// The value is the whole status line, including its protocol and text, not just the
        /// numeric code.
        /// </summary>
        public const string HttpError = "http-error";         //Example: "HTTP/1.1 403 Forbidden"
        public const string ImageFileFormat = "image-file-format";
        public const string ImageHeightPixels = "image-height-pixels";
        /// <summary>
        /// How the image got into project.
        /// </summary>
        public const string ImageImportSource = "image-import-source";
        public const string ImagePixelFormatName = "image-pixel-format-name";
        public const string ImageWidthPixels = "image-width-pixels";
        /// <summary>
        /// Used to know when a 360 product imported a project file.
        /// </summary>
        public const string ImportEvent = "import-event";
        public const string InstalledBrowsers = "installed-browsers";
        /// <summary>
        /// When i/o errors occur, the exe name of the locking process.
        /// </summary>
        public const string IoErrorLockingProcess = "io-error-locking-process";
        public const string Is32BitEnabled = "is-32-bit-enabled";
        public const string IsAborted = "is-aborted";
        public const string IsAdministrator = "is-administrator";
        public const string IsAutomaticUpdatesEnabled = "is-automatic-updates-enabled";
        public const string IsStorylineAutomaticUpdatesEnabled = "is-storyline-automatic-updates-enabled";
        public const string IsStorylineAutomaticUpdateOnCloseEnabled = "is-storyline-automatic-update-on-close-enabled";
        public const string IsFailed = "is-failed";
        public const string IsFirstTranslation = "is-first-translation";
        /// <summary>
        /// 360 user (internal) is use TONET as midware server.
        /// </summary>
        public const string IsInternal = "is-internal";
        public const string IsNotificationEnabled = "is-notification-enabled";
        public const string IsPublishing = "is-publishing";
        public const string IsSourceLanguage = "is-source-language";
        public const string IsSubscription = "is-subscription";
        public const string IsTerminating = "is-terminating";
        public const string IsUserReport = "is-user-report";
        public const string ItemsWithEmfText = "items-with-emf-text";
        public const string JavaScriptTriggerCount = "javascript-trigger-count";
        public const string JpegQuality = "jpeg-quality";
        public const string JsFileSizes = "js-file-sizes";
        public const string JsApiMemberName = "jsapi-member-name";
        public const string JsApiMemberCount = "jsapi-member-count";
        public const string JsApiIsUsed = "jsapi-is-used";
        /// <summary>
        /// These single-word keys, such as "language" and "culture", carry no feature prefix. They
        /// are shared by every event that sends them.
        /// </summary>
        public const string Language = "language";
        public const string LayerCount = "layer-count";
        public const string LayerWithTransitionCount = "layer-with-transition-count";
        /// <summary>
        /// The value is a JSON string inside one property. Long JSON may exceed limits set on the
        /// receiving side.
        /// </summary>
        public const string LayoutIssueJson = "layout-issue-json";
        public const string LayoutIssueFinderLoadCount = "layout-issue-finder-load-count";
        public const string LayoutIssueFinderWithActionsLoadCount = "layout-issue-finder-with-actions-load-count";
        public const string LayoutIssueFinderIssueType = "layout-issue-finder-issue-type";
        public const string LayoutIssueFinderIssueTypeCount = "layout-issue-finder-issue-type-count";
        public const string LayoutIssueFinderResolvedCount = "layout-issue-finder-resolved-count";
        public const string LayoutIssueFinderNoActionTakenCount = "layout-issue-finder-no-action-taken-count";
        public const string LayoutIssueFinderNoActionSavedCount = "layout-issue-finder-no-action-saved-count";
        public const string LayoutIssueFinderUsedAndIssuesRemainResolved = "layout-issue-finder-used-and-issues-remain-resolved";
        public const string LayoutIssueFinderUsedAndIssuesRemainUnresolved = "layout-issue-finder-used-and-issues-remain-unresolved";
        public const string LayoutIssueFinderNotUsedButIssuesResolved = "layout-issue-finder-not-used-but-issues-resolved";
        public const string LayoutIssueFinderUsedButChangesMade = "layout-issue-finder-used-changes-made";
        public const string LayoutIssueFinderActionTypeCount = "layout-issue-finder-action-type-count";
        public const string LegacyProject = "legacy-project";
        /// <summary>
        /// The key is a single generic word, "links".
        /// </summary>
        public const string Links = "links";
        /// <summary>
        /// App Store Publishing selected. (Canvas, Blackboard, etc.)
        /// </summary>
        public const string Lms = "lms";
        /// <summary>
        /// //Lms reporting options. (Passed, Completion, Status)
        /// </summary>
        public const string LmsReporting = "lms-reporting";
        /// <summary>
        /// Lms tracking options.  (Slide view, question submitted result)
        /// </summary>
        public const string LmsTracking = "lms-tracking";
        public const string LrsActorMode = "lrs-actor-mode";
        public const string LrsConfigurationMode = "lrs-configuration-mode";
        public const string LocalizationExperience = "localization-experience";
        public const string LocalizationNewVisionLighthouseAvailable = "localization-new-vision-lighthouse-available";
        public const string LocalizationPaidAvailable = "localization-paid-available";
        public const string LocalizationPlgAvailable = "localization-plg-available";
        public const string LocalizationPlgBlockedReason = "localization-plg-blocked-reason";
        public const string LocalizationProfile = "localization-profile";
        public const string LocalizationProjectId = "localization-project-id";
        public const string IsLocalizationDemoFile = "is-localization-demo-file";
        /// <summary>
        /// User canceled during login.
        /// </summary>
        public const string LoginCanceled = "login-canceled";
        public const string Manufacturer = "manufacturer";
        public const string MediaLibraryDeleteCount = "media-library-delete-count";
        public const string MediaLibraryEditTool = "media-library-edit-tool";
        /// <summary>
        /// Number of times the user exported an asset.
        /// </summary>
        public const string MediaLibraryExportCount = "media-library-export-count";
        /// <summary>
        /// How the media was added to the project. (Drag and Drop, Record in editor, File Selector, Recorder Browser)
        /// </summary>
        public const string MediaLibraryImportSource = "media-library-import-source";
        /// <summary>
        /// User imported media file. ({time} {Image, Video, Audio})
        /// </summary>
        public const string MediaLibraryImportCount = "media-library-import-count";
        /// <summary>
        /// Number of audio file the user has not imported yet and has not been changed in the project.
        /// </summary>
        public const string MediaLibraryDragDropAudioCount = "media-library-drag-drop-audio-count";
        /// <summary>
        /// Number of images file the user has not imported yet and has not been changed in the project.
        /// </summary>
        public const string MediaLibraryDragDropImageCount = "media-library-drag-drop-image-count";
        /// <summary>
        /// Number of media file the user has not imported yet and has not been changed in the project.
        /// </summary>
        public const string MediaLibraryDragDropUnimportedCount = "media-library-drag-drop-unimported-count";
        /// <summary>
        /// Number of video file the user has not imported yet and has not been changed in the project.
        /// </summary>
        public const string MediaLibraryDragDropVideoCount = "media-library-drag-drop-video-count";
        /// <summary>
        /// The type of media scope in the media library.
        /// </summary>
        public const string MediaLibraryScopeType = "media-library-scope-type";
        /// <summary>
        /// Media type. (image, video, audio)
        /// </summary>
        public const string MediaLibraryType = "media-library-type";
        /// <summary>
        /// Scrolling direction.(Next, previous)
        /// </summary>
        public const string MediaLibraryUsageScrollDirection = "media-library-usage-scroll-direction";
        /// <summary>
        /// Source is toggle button or context menu.
        /// </summary>
        public const string MediaLibraryCommandSource = "media-library-command-source";
        public const string MinimumVersionDisabled = "minimum-version-disabled";
        /// <summary>
        /// The value is in minutes since publish. For example, 2 hours is sent as 120.
        /// </summary>
        public const string MinutesSincePublish = "minutes-since-publish";
        public const string MissingFeatures = "missing-features";
        public const string Model = "model";
        public const string MorphTransitionCount = "morph-transition-count";
        /// <summary>
        /// The URl domain of the current RSS feed channel.  
        /// </summary>
        public const string NewChannel = "new-channel";
        /// <summary>
        /// The New and Old version keys are meant to be sent as a pair on one event, to record a
        /// change from one version to the other.
        /// </summary>
        public const string NewVersionBuild = "new-version-build";
        public const string NewVersionMajor = "new-version-major";
        public const string NewVersionMinor = "new-version-minor";
        public const string NextButtonStyle = "next-button-style";
        /// <summary>
        /// The value is a flag that is set when the product detects a port other than the default.
        /// </summary>
        public const string NonDefaultPort = "non-default-port"; //Used to indicate that the product has detected that the user is not using the default port
        public const string NormalizeAudio = "normalize-audio";
        public const string NotificationChannels = "notification-channels";
        public const string NotificationEventType = "notification-event-type";
        public const string NotificationId = "notification-id";
        public const string NotificationTitle = "notification-title";
        public const string NotificationUrl = "notification-url";
        public const string Offline = "offline";
        /// <summary>
        /// The URl domain of the current RSS feed channel.  
        /// </summary>
        public const string OldChannel = "old-channel";
        public const string OldVersionBuild = "old-version-build";
        public const string OldVersionMajor = "old-version-major";
        public const string OldVersionMinor = "old-version-minor";
        public const string OpenStreamWithRetryAttemptCount = "open-stream-with-retry-attempt-count";
        public const string OpenStreamWithRetryFailed = "open-stream-with-retry-failed";
        /// <summary>
        /// When i/o errors occur, the exe name of the locking process.
        /// Must be in format: open-stream-with-retry-source-locking-process-name
        /// This string is confusing because it reads "open stream with retry" but the property name is "open-stream-with-retry-source-locking-process-name".
        /// Don't fix this because it must be consistent across end user Storyline, Storyline CDN, 360 Apps Data, 360 Apps CDN and the Intellij Storyline plug-in. 
        /// </summary>
        public const string OpenStreamWithRetryLockingProcessName = "open-stream-with-retry-source-locking-process-name";
        /// <summary>
        /// Full path to the file being opened.
        /// </summary>
        public const string OpenStreamWithRetryPath = "open-stream-with-retry-path";
        /// <summary>
        /// User has opted out of data collection.
        /// </summary>
        public const string OptedOut = "opted-out";
        public const string OutputSize = "output-size";
        /// <summary>
        /// An identifier of the operation being performance tested.  .e. startup, loading-slide, loading-asset-library
        /// </summary>
        public const string PerformanceOperation = "performance-operation";
        public const string PlayerMenuOrderChangedByUser = "player-menu-order-changed-by-user";
        public const string PlayerPropertiesPreviewGenerationSource = "player-properties-preview-generation-source";
        /// <summary>
        /// A value indicating whether the project was published with the operation speed control on.
        /// </summary>
        public const string PlayerSpeedControlOn = "player-speed-control-on";
        public const string PlayerType = "player-type";
        public const string PlayerFrameLanguage = "player-frame-language";
        public const string PlayerSizeOption = "player-size-option";
        public const string PostPublishAction = "post-publish-action";
        public const string PowerPointFetchDurationMs = "powerpoint-fetch-duration-ms";
        /// <summary>
        /// The encoded message of the exception thrown.
        /// </summary>
        public const string PowerPointFetchImportDataError = "powerpoint-fetch-import-data-error";
        public const string PowerPointFetchResult = "powerpoint-fetch-result";
        public const string PowerPointFetchSlideCount = "powerpoint-fetch-slide-count";
        public const string PowerPointImportDurationMs = "powerpoint-import-duration-ms";
        public const string PowerPointImportIdentifier = "powerpoint-import-identifier";
        public const string PowerPointImportIsNewStory = "powerpoint-import-is-new-story";
        public const string PowerPointImportPptVersion = "powerpoint-import-ppt-version";
        public const string PowerPointImportResult = "powerpoint-import-result";
        public const string PowerPointImportSelectedSlideCount = "powerpoint-import-selected-slide-count";
        public const string PreviousButtonStyle = "previous-button-style";
        public const string ProcessorCount = "processor-count";
        /// <summary>
        /// Examples: PlayPoint, Assist, Replay, AIContent.
        /// </summary>
        public const string Product = "product";
        public const string ProductArchitecture = "product-architecture";
        public const string ProductFamily = "product-family";
        public const string ProductFeedbackContext = "product-feedback-context";
        public const string ProductFeedbackOptedOut = "product-feedback-opted-out";
        public const string ProductFeedbackCanContact = "product-feedback-can-contact";
        public const string ProductFeedbackOption = "product-feedback-option";
        public const string ProductFeedbackSkipped = "product-feedback-skipped";
        public const string ProductFeedbackText = "product-feedback-text";
        public const string ProductInstallNewVersion = "product-install-new-version";
        public const string ProductInstallCurrentVersion = "product-install-current-version";
        public const string ProductInstallName = "product-install-name";
        public const string ProductInstallType = "product-install-type";
        public const string ProductUpdatesDisabled = "product-updates-disabled";
        public const string ProductVersion = "product-version";
        public const string ProjectAudioCount = "project-audio-count";
        public const string ProjectAudioCountWithCaptions = "project-audio-count-with-captions";
        public const string ProjectAudioCountWithAiCaptions = "project-audio-count-with-ai-captions";
        public const string ProjectAudioCountWithModifiedAiCaptions = "project-audio-count-with-modified-ai-captions";
        public const string ProjectAudioCountWithVariants = "project-audio-count-with-variants";
        /// <summary>
        /// count of audio clips created using AI voices.
        /// </summary>
        public const string ProjectAudioCountAiTts = "project-audio-count-ai-tts";
        /// <summary>
        /// count of audio clips created using Classic voices.
        /// </summary>
        public const string ProjectAudioCountClassicTts = "project-audio-count-classic-tts";
        public const string ProjectAudioCountWithAiTtsVariants = "project-audio-count-with-ai-tts-variants";
        public const string ProjectAudioCountWithClassicTtsVariants = "project-audio-count-with-classic-tts-variants";
        public const string ProjectDisplayLanguage = "project-display-language";
        /// <summary>
        /// The constant says "Source", but the key is "project-primary-language". The sent string
        /// decides where the value lands.
        /// </summary>
        public const string ProjectSourceLanguage = "project-primary-language";
        /// <summary>
        /// File Size of the .story file, in bytes, that has been opened or saved.
        /// </summary>
        public const string ProjectFileSizeBytes = "project-file-size-bytes";
        public const string ProjectFileVersion = "project-file-version";
        public const string ProjectFileCreationTime = "project-file-creation-time";
        /// <summary>
        /// True if the project has a first level animation somewhere in the project.
        /// </summary>
        public const string ProjectHasFirstLevelAnimations = "project-has-first-level-animations";
        public const string ProjectId = "project-id";
        public const string ProjectIsMultiLanguage = "project-is-multilanguage";
        public const string ProjectLanguage = "project-language";
        /// <summary>
        /// Word order in the key, "project-product-last-modified-version", differs from the
        /// constant name.
        /// </summary>
        public const string ProjectLastModifiedProductVersion = "project-product-last-modified-version";
        public const string ProjectOpenResult = "project-open-result"; //(Example: success, cancel, error)
        public const string ProjectProductVersion = "project-product-version";
        /// <summary>
        /// The ProjectPublish constants send keys starting with "publish-", with no "project-"
        /// prefix.
        /// </summary>
        public const string ProjectPublishCancelled = "publish-cancelled";
        /// <summary>
        /// The count of number of items added to the cache while publishing.
        /// </summary>
        public const string ProjectPublishCacheAdds = "publish-cache-adds";
        /// <summary>
        /// The count of number of items retrieved from the cache while publishing.
        /// </summary>
        public const string ProjectPublishCacheRetrievals = "publish-cache-retrievals";
        public const string ProjectPublishFailedPhase = "publish-failed-phase";
        public const string ProjectPublishIsTranslated = "publish-is-translated";
        /// <summary>
        /// The most detailed language output at any level of the output (share=true -> single, multilanguage=true -> multi, langLevel=language -> unique)
        /// </summary>
        public const string ProjectPublishLanguageOutputType = "publish-language-output-type";
        public const string ProjectPublishLastCompletedPhase = "publish-last-completed-phase";
        public const string ProjectPublishNormalizedErrorCategory = "publish-normalized-error-category";
        /// <summary>
        /// Publish output size in bytes. Compare it with OutputSize, which carries no unit.
        /// </summary>
        public const string ProjectPublishOutputBytes = "publish-output-bytes";
        public const string ProjectPublishOutputFileCount = "publish-output-file-count";
        public const string ProjectPublishPhaseAudioDurationMs = "publish-phase-audio-duration-ms";
        public const string ProjectPublishPhaseCaptionsDurationMs = "publish-phase-captions-duration-ms";
        public const string ProjectPublishPhaseTranscriptsDurationMs = "publish-phase-transcripts-duration-ms";
        public const string ProjectPublishPhaseVideoObjectDataDurationMs = "publish-phase-video-object-data-duration-ms";
        public const string ProjectPublishPhaseWriteContentDurationMs = "publish-phase-write-content-duration-ms";
        public const string ProjectPublishPhaseWriteFrameDurationMs = "publish-phase-write-frame-duration-ms";
        /// <summary>
        /// The count of times an audio media file was added to the frame data.
        /// </summary>
        public const string ProjectPublishTelemetryAudioFilesOpened = "publish-telemetry-audio-files-opened";
        /// <summary>
        /// The amount of audio file that were touched by the publishing during the slide publishing phase.
        /// </summary>
        public const string ProjectPublishTelemetryAudioPublishes = "publish-telemetry-audio-publishes";
        /// <summary>
        /// The count of captions that were published.
        /// </summary>
        public const string ProjectPublishTelemetryCaptionsPublished = "publish-telemetry-captions-published";
        /// <summary>
        /// The count of transcript documents published.
        /// </summary>
        public const string ProjectPublishTelemetryTranscriptsPublished = "publish-telemetry-transcripts-published";
        public const string ProjectPublishTelemetryVideoObjectDataCreated = "publish-telemetry-video-object-data-created";
        public const string ProjectPublishTranslationTargetLanguageCode = "publish-translation-target-language-code";
        /// <summary>
        /// The value is a list of languages in one property. The matching count, where one exists,
        /// is sent under its own -count key.
        /// </summary>
        public const string ProjectPublishTranslationTargetLanguages = "publish-translation-target-languages";
        public const string ProjectPublishSelectedLanguages = "publish-selected-languages";
        public const string ProjectPublishSourceLanguageOnly = "publish-source-language-only";
        public const string ProjectPublishTranslationMethod = "publish-translation-method";
        public const string ProjectPublishTranslationVersion = "publish-translation-version";
        public const string ProjectRecoveredAndSaved = "project-recovered-saved";
        public const string ProjectSize = "project-size";
        /// <summary>
        /// The height of the slide area in pixels.
        /// </summary>
        public const string ProjectOutputHeight = "project-output-height";
        public const string ProjectOutputWidth = "project-output-width";
        public const string ProjectStateCount = "project-state-count";
        public const string ProjectAssetCount = "project-asset-count";
        public const string ProjectAssetBytes = "project-asset-bytes";
        public const string ProjectAudioAssetBytes = "project-audio-asset-bytes";
        public const string ProjectAudioAssetCount = "project-audio-asset-count";
        public const string ProjectCaptionAssetCount = "project-caption-asset-count";
        public const string ProjectImageAssetBytes = "project-image-asset-bytes";
        public const string ProjectImageAssetCount = "project-image-asset-count";
        public const string ProjectVideoCount = "project-video-count";
        public const string ProjectVideoAssetBytes = "project-video-asset-bytes";
        public const string ProjectVideoAssetCount = "project-video-asset-count";
        public const string ProjectVideoCountWithVariants = "project-video-count-with-variants";
        public const string ProjectVideoNativeCount = "project-video-native-count";
        /// <summary>
        /// The constant says "Web", but the key says "embedded".
        /// </summary>
        public const string ProjectVideoWebCount = "project-video-embedded-count";
        public const string ProjectVideoShowControlsCount = "project-video-show-controls-count";
        /// <summary>
        /// The constant says "WithCaption", but the key reads "using-captions". The two AI-caption
        /// video keys below follow the same "using" wording.
        /// </summary>
        public const string ProjectVideoWithCaptionCount = "project-video-using-captions-count";
        public const string ProjectVideoWithAiCaptionsCount = "project-video-using-ai-captions-count";
        public const string ProjectVideoWithModifiedAiCaptionsCount = "project-video-using-modified-ai-captions-count";
        /// <summary>
        /// The key reads "show-in-browser", without "new".
        /// </summary>
        public const string ProjectVideoShowInNewBrowserCount = "project-video-show-in-browser-count";
        public const string ProjectVideoMediaTriggerCount = "project-video-media-trigger-count";
        public const string ProjectVideoPosterFrameCount = "project-video-poster-frame-count";
        public const string PublishAiAltTextUsageCount = "publish-ai-alt-text-usage-count";
        public const string PublishAiAltTextModificationCount = "publish-ai-alt-text-modification-count";
        public const string PublishAiAnimationUsageCount = "publish-ai-animation-usage-count";
        public const string PublishAiAnimationModificationCount = "publish-ai-animation-modification-count";
        public const string PublishAiImageCount = "publish-ai-image-count";
        public const string PublishAiJavascriptTriggerCount = "publish-ai-javascript-trigger-count";
        public const string PublishAiJavascriptTriggerModifiedCount = "publish-ai-javascript-trigger-modified-count";
        public const string PublishFormat = "publish-format";
        /// <summary>
        /// The project has a backup zip file.
        /// </summary>
        public const string PublishHasBackup = "publish-has-backup";
        public const string PublishLmsSinglePackage = "publish-lms-single-package";
        public const string PublishLmsUniqueLmsIdsPerLanguage = "publish-lms-unique-lms-ids-per-language";
        public const string PublishMergedShapesPicturesCount = "publish-merged-shapes-pictures-count";
        /// <summary>
        /// Total number of any type of shapes merged during publish.
        /// </summary>
        public const string PublishMergedShapesTotalCount = "publish-merged-shapes-total-count";
        public const string PublishMobilePlayer = "publish-mobile";
        public const string PublishRoundedCornersShapeTotalCount = "publish-rounded-corners-shapes-total-count";
        public const string PublishRoundedCornersPercentTotalCount = "publish-rounded-corners-percent-total-count";
        public const string PublishTarget = "publish-target";
        /// <summary>
        /// The instance from which the overall publish job is started.
        /// </summary>
        public const string PublishInstanceId = "publish-instance-id";
        /// <summary>
        /// The three question-layer keys are shortened, "questions-with-review", "custom-review"
        /// and "classic-layouts", and do not repeat the full constant names.
        /// </summary>
        public const string QuestionsWithFeedbackReviewLayers = "questions-with-review";
        public const string QuestionsWithCustomReviewLayers = "questions-with-custom-review";
        public const string QuestionsWithClassicFeedbackLayouts = "questions-with-classic-layouts";
        public const string QuestionSidePanelExpandedDurationMs = "question-side-panel-expanded-duration-ms";
        public const string QuestionSidePanelVisibleDurationMs = "question-side-panel-visible-duration-ms";
        /// <summary>
        /// The key is "questions-in-project", not "questions-total".
        /// </summary>
        public const string QuestionsTotal = "questions-in-project";
        public const string QuizmakerVersion = "quizmaker-version";
        /// <summary>
        /// The result of a Quini Import.
        /// </summary>
        public const string QuizmakerImportResult = "quizmaker-import-result";
        public const string QuizzesCustom = "quizzes-custom";
        public const string QuizzesFinalAssessment = "quizzes-final-assessment";
        public const string QuizzesKnowledgeCheck = "quizzes-knowledge-check";
        public const string QuizzesPreCheck = "quizzes-pre-check";
        public const string QuizzesModeQuestions = "quizzes-mode-questions";
        public const string QuizzesModeResults = "quizzes-mode-results";
        public const string QuizzesMustPass = "quizzes-must-pass";
        public const string QuizzesRoundScorePercent = "quizzes-round-score-percent";
        public const string RemotingType = "remoting-type";
        public const string RenderingEngine = "rendering-engine";
        public const string ReportToLms = "report-to-lms";
        public const string ReportToLrs = "report-to-lrs";
        /// <summary>
        /// How the results slide was added.
        /// </summary>
        public const string ResultsSlideSource = "results-slide-source";
        /// <summary>
        /// The type of the result slide being added.
        /// </summary>
        public const string ResultsSlideType = "results-slide-type";
        // Used on ResultsSlideAdded Event
        public const string ResultSourceUnknown = "results-slide-source-unknown";
        public const string ResultSourceBuiltIn = "results-slide-source-builtin";
        public const string ResultSourceContentLibrary = "results-slide-source-contentlibrary";
        public const string ResultSourceTeamSlides = "results-slide-source-teamslides";
        public const string ResultSourcePasted = "results-slide-source-pasted";
        public const string ResultSourceQuizmakerImport = "results-slide-source-quizmakerimport";
        public const string ResultSourceStorylineImport = "results-slide-source-storylineimport";
        public const string ResultSourceScreenRecording = "results-slide-source-screenrecording";
        /// <summary>
        /// These are values for ResultsSlideType.
        /// </summary>
        public const string ResultTypeGraded = "results-slide-type-graded";
        public const string ResultTypeSurvey = "results-slide-type-survey";
        public const string ResultTypeBlank = "results-slide-type-blank";
        // Used on ResultsSlideCreated Event
        public const string ResultsWithReviewTrigger = "results-slide-with-reivew";
        public const string ResultsWithRetryTrigger = "results-slide-with-retry";
        public const string RevisitNavigationDisabled = "revisit-navigation-disabled";
        /// <summary>
        /// The guid of the review project that caused an event.  Includes all review events for a single project.
        /// </summary>
        public const string ReviewProjectId = "review-project-id";
        public const string SaveToLibrary = "save-to-library";
        public const string SceneCount = "scene-count";
        public const string ScreenCount = "screen-count";
        public const string ScreenDpi = "screen-dpi";
        /// <summary>
        /// The value is a percent, so 150 means 1.5 times scaling. ScreenDpi above carries the raw
        /// DPI.
        /// </summary>
        public const string ScreenDpiPercent = "screen-dpi-percent";
        public const string ScreenRecordingResolutionWidth = "screen-recording-resolution-width";
        public const string ScreenRecordingResolutionHeight = "screen-recording-resolution-height";
        public const string ScreenRecordingDurationSeconds = "screen-recording-duration-seconds";
        public const string ScreenRecordingInsertModeString = "screen-recording-insert-mode-string";
        public const string SetFocusTriggerCount = "set-focus-trigger-count";
        /// <summary>
        /// True if the project has a single slide in the entire project.
        /// </summary>
        public const string SingleSlide = "single-slide";
        /// <summary>
        /// The unit is taken from "-min" in the key.
        /// </summary>
        public const string StaggeredRolloutDelayMin = "staggered-rollout-delay-min";
        public const string VideoEncoderReason = "video-encoder-reason";
        public const string VideoEncoderSourceDuration = "video-encoder-source-duration";
        public const string VideoEncoderArgs = "video-encoder-args";
        public const string VideoEncoderWorkDuration = "video-encoder-work-duration";
        public const string VideoEncoderExitCode = "video-encoder-exit-code";
        public const string ViewMode = "view-mode";
        public const string CaptionsLanguage = "captions-language"; //For video with captions
        public const string AddCaptions = "add-captions"; //For video with captions
        public const string ShowMouseCursor = "show-mouse-cursor"; //For screen recording
        public const string IndicateClick = "indicate-clicks"; //For screen recording
        public const string TryMode = "try-mode";
        public const string ShapeType = "shape-type";
        public const string ShowCorrectFeedback = "show-correct-feedback";
        public const string ShowHandCursor = "show-hand-cursor";
        public const string ShowHintCaptions = "show-hint-captions"; //For video with captions & video without captions
        /// <summary>
        /// Don’t show hints for video with captions & video without captions
        /// </summary>
        public const string DoNotShow = "do-not-show";
        /// <summary>
        /// Show hints when captions are hover for video with captions & video without captions
        /// </summary>
        public const string WhenHover = "when-hovered";
        /// <summary>
        /// This is the third ShowHintCaptions option value, alongside DoNotShow and WhenHover.
        /// </summary>
        public const string Always = "always";
        public const string TestMode = "test-mode";
        public const string ShowIncorrectFeedback = "show-incorrect-feedback";
        public const string CreateResultSlide = "create-result-slide";
        public const string TranslationItemsCount = "translation-items-count";
        public const string TranslationItemsCharCount = "translation-items-char-count";
        public const string TranslationVersion = "translation-version";
        public const string TranslationSourceLanguage = "source-language"; //Used with mt process
        public const string TranslationTargetLanguage = "target-language"; //Used with mt process
        /// <summary>
        /// The value is a flag telling whether the machine translation engine supports the target
        /// language.
        /// </summary>
        public const string TranslationTargetLanguageSupported = "is-target-language-supported"; //Checks if the target language is supported by the mt engine.
        public const string TranslationFirstExported = "translation-first-exported";
        public const string TranslationLastExported = "translation-last-exported";
        public const string TranslationOneClickEndTime = "translation-one-click-end-time";
        public const string TranslationOneClickExecuted = "translation-one-click-executed";
        /// <summary>
        /// "langauges" in this key is part of the recorded string and has to match exactly. The
        /// same spelling is used by the failed and success language keys.
        /// </summary>
        public const string TranslationOneClickExpiredLanguages = "translation-one-click-expired-langauges";
        /// <summary>
        /// Same "langauges" spelling as the expired-languages key.
        /// </summary>
        public const string TranslationOneClickFailedLanguages = "translation-one-click-failed-langauges";
        public const string TranslationOneClickFormality = "translation-one-click-formality";
        public const string TranslationOneClickInsufficientCreditsLanguages = "translation-one-click-insufficient-credits-languages";
        public const string TranslationOneClickLayoutIssueCount = "translation-one-click-layout-issue-count";
        public const string TranslationOneClickMenuShownId = "translation-one-click-menu-shown-id";
        public const string TranslationOneClickResult = "translation-one-click-result";
        /// <summary>
        /// Same "langauges" spelling. TranslationOneClickInsufficientCreditsLanguages spells
        /// "languages" normally, so the sibling keys do not share one spelling.
        /// </summary>
        public const string TranslationOneClickSuccessLanguages = "translation-one-click-success-langauges";
        /// <summary>
        /// Free Text Type: "LIGHT", "STANDARD", "GENAI"
        /// </summary>
        public const string TranslationOneClickType = "translation-one-click-type";
        public const string TranslationOneClickSettingsChanged = "translation-one-click-settings-changed";
        public const string TranslationOneClickSourceLanguage = "translation-one-click-source-language";
        public const string TranslationOneClickTargetLanguages = "translation-one-click-target-languages";
        /// <summary>
        /// The value is a count that matches the list under TranslationOneClickTargetLanguages.
        /// </summary>
        public const string TranslationOneClickTargetLanguagesCount = "translation-one-click-target-languages-count";
        public const string TranslationOneClickVideoCount = "translation-one-click-video-count";
        public const string TranslationOneClickOverwriteTargets = "translation-one-click-overwrite-targets";
        public const string TranslationOneClickHasFirstLevelAnimations = "translation-one-click-has-first-level-animations";
        public const string TranslationOneClickTotalSegments = "translation-one-click-total-segments";
        /// <summary>
        /// The value is a JSON string inside one property.
        /// </summary>
        public const string TranslationOneClickFontFallbackJson = "translation-one-click-font-fallback-json";
        public const string TranslationRequestId = "translation-request-id";
        public const string TranslationUpdatesAvailable = "translation-updates-available";
        public const string TryAgainFeedback = "try-again-feedback";
        public const string ScreenRecordingCanceled = "screen-recording-canceled";
        public const string ScreenRecordingTargetScene = "screen-recording-target-scene";
        public const string ScreenRecordingSlideCount = "screen-recording-slide-count";
        public const string ScreenResolutionPrimary = "screen-resolution-primary";
        public const string ScreenResolutions = "screen-resolutions";
        public const string SearchText = "search-text";
        public const string SessionErrorDialogCount = "session-error-dialog-count";
        public const string SessionSuppressedErrorCount = "session-suppressed-error-count";
        public const string SessionDurationMs = "session-duration-ms";
        /// <summary>
        /// The value is a GUID string shared by every event in one session.
        /// </summary>
        public const string SessionGuid = "session-guid";
        public const string ShapeCount = "shape-count";
        /// <summary>
        /// The sign-in keys are bare generic words such as "content-length", "operation",
        /// "message", "reason" and "result", with no "sign-in" prefix. Any other constant given one
        /// of these strings would share its key in the data.
        /// </summary>
        public const string SignInCallbackContentLength = "content-length";
        public const string SignInCallbackHttpMethod = "http-method";
        public const string SignInCallbackProtocolVersion = "protocol-version";
        public const string SignInCallbackUserAgent = "user-agent";
        /// <summary>
        /// This is the same generic "operation" key, with no sign-in prefix.
        /// </summary>
        public const string SignInOperation = "operation"; //(Example: "CompleteSignInWithCallbackAsync", "OpenIdSignIn")
        public const string SignInMessage = "message";
        public const string SignInMessageDetails = "message-details";
        public const string SignInReason = "reason";
        public const string SignInResult = "result";
        public const string SlideCount = "slide-count";
        public const string SlideNumbersInUse = "slide-numbers-in-use";
        public const string SlideLayerSidePanelVisibleDurationMs = "slide-layer-side-panel-visible-duration-ms";
        public const string SlideLayerSidePanelExpandedDurationMs = "slide-layer-side-panel-expanded-duration-ms";
        public const string SlidePropertiesSidePanelVisibleDurationMs = "slide-properties-side-panel-visible-duration-ms";
        public const string SlidePropertiesSidePanelExpandedDurationMs = "slide-properties-side-panel-expanded-duration-ms";
        /// <summary>
        /// The number of slides that have been viewed since the start of the session and when a project is opened.
        /// </summary>
        public const string SlidesViewedNumber = "slides-viewed-number";
        /// <summary>
        /// Source of slide views.
        /// </summary>
        public const string SlidesViewedSource = "slides-viewed-source";
        /// <summary>
        /// The unit of the slides viewed count.  (project, session)
        /// </summary>
        public const string SlidesViewedUnit = "slides-viewed-unit";
        public const string SnoozeDuration = "snooze-duration";
        public const string StatesWithEmfText = "states-with-emf-text";
        public const string StockMediaDuration = "stock-media-duration";
        public const string StockMediaHeight = "stock-media-height";
        public const string StockMediaId = "stock-media-id";
        public const string StockMediaPage = "stock-media-page"; //Used when reporting a stock media search occurred.
        public const string StockMediaProvider = "stock-media-provider"; //The name of the stock media provider.  Example, Getty.
        public const string StockMediaType = "stock-media-type";
        public const string StockMediaWidth = "stock-media-width";
        public const string StorylineLabsFeatureName = "storyline-labs-feature-name";
        public const string StorylineLabsFeatureIsEnabling = "storyline-labs-feature-is-enabling";
        public const string StorylineLabsFeatureIsEnabledAtPublish = "storyline-labs-feature-is-enabled-at-publish";
        public const string StorylineLabsFeaturesEnabled = "storyline-labs-features-enabled";
        public const string StorylineVersionBuild = "storyline-version-build";
        public const string StorylineVersionMajor = "storyline-version-major";
        public const string StorylineVersionMinor = "storyline-version-minor";
        public const string StreamingVideo = "streaming-video";
        public const string SubmitButtonStyle = "submit-button-style";
        public const string SubscriptionFeatureName = "subscription-feature-name";
        public const string SubscriptionFeatureStatus = "subscription-feature-status";
        public const string SubscriptionId = "subscription-id";
        public const string SubscriptionRegion = "subscription-region";
        public const string SubscriptionValidationError = "subscription-validation-error";
        public const string TextEntryCharacterLimitDisabledCount = "text-entry-character-limit-disabled-count";
        public const string TextEntryCharacterLimitEnabledCount = "text-entry-character-limit-enabled-count";
        public const string TextStylesApplied = "text-styles-applied";
        public const string TextStylesEditingNotes = "text-styles-editing-notes";
        public const string TextStylesMasterGuid = "text-styles-master-guid";
        public const string TextStylesMixedMasters = "text-styles-mixed-masters";
        public const string TextStylesModified = "text-styles-modified";
        public const string TextStylesPasteFormatting = "text-styles-paste-formatting";
        public const string TextStylesStyleCount = "text-styles-style-count";
        public const string TextStylesStyleLevel = "text-styles-style-level";
        public const string TextStylesStyleType = "text-styles-style-type";
        /// <summary>
        /// Where the generation was invoked from. (Trigger, panel, toolbar)
        /// </summary>
        public const string TextToSpeechGenerationContext = "text-to-speech-generation-context";
        /// <summary>
        /// True if the audio was added (create new), false if it was regenerated (modify existing).
        /// </summary>
        public const string TextToSpeechIsNewShape = "text-to-speech-is-new-shape";
        public const string TextToSpeechRecordedEngine = "text-to-speech-recorded-engine";
        /// <summary>
        /// Number of shapes that had TTS voices applied to them.
        /// </summary>
        public const string TextToSpeechShapesCount = "text-to-speech-shapes-count";
        /// <summary>
        /// TTS ID specific to each shape.  (NA - this would need to be done in analytics).
        /// </summary>
        public const string TextToSpeechShapeGuid = "text-to-speech-shape-guid";
        /// <summary>
        /// This key has the same string as TextToSpeechSsmlVoice, "text-to-speech-voice". Values
        /// sent under either constant land under one key and cannot be told apart by name alone.
        /// </summary>
        public const string TextToSpeechShapeVoice = "text-to-speech-voice";
        public const string TextToSpeechShapeLocale = "text-to-speech-shape-locale";
        public const string TextToSpeechShapeTextLength = "text-to-speech-shape-text-length";
        /// <summary>
        /// The number of characters AudioAPI bills for. This value excludes SSML tags, whitespace, and punctuation.
        /// </summary>
        public const string TextToSpeechSsmlBilledTextLength = "text-to-speech-billed-text-length";
        public const string TextToSpeechSsmlEngine = "text-to-speech-engine";
        /// <summary>
        /// BCP-47 language tag.
        /// </summary>
        public const string TextToSpeechSsmlLanguage = "text-to-speech-language";
        /// <summary>
        /// The TextToSpeechSsml keys are unprefixed "text-to-speech-..." strings, not
        /// "text-to-speech-ssml-...". Only TextToSpeechSsmlTags carries "ssml" in its key, so look
        /// a key up by its string, not by the constant name.
        /// </summary>
        public const string TextToSpeechSsmlResult = "text-to-speech-result";
        public const string TextToSpeechSsmlTags = "text-to-speech-ssml-tags";
        /// <summary>
        /// The total number of characters including SSML tags, whitespace, and punctuation.
        /// </summary>
        public const string TextToSpeechSsmlTotalTextLength = "text-to-speech-total-text-length";
        /// <summary>
        /// Used for success and failure.  Examples:  Brian, en-US_MichaelV2Voice, es-US_SofiaV3Voice
        /// </summary>
        public const string TextToSpeechSsmlVoice = "text-to-speech-voice";
        public const string ThemeCustomFeedback = "theme-custom-feedback-colors";
        public const string ThemeEventType = "theme-event-type";
        /// <summary>
        /// A hash of all theme values.
        /// </summary>
        public const string ThemeHash = "theme-hash";
        /// <summary>
        /// 360media editor close type.
        /// </summary>
        public const string ThreeSixtyDegreeMediaEditorCloseType = "360media-editor-close-type";
        public const string ThreeSixtyDegreeMediaFileBytes = "360media-file-bytes";
        public const string ThreeSixtyDegreeMediaFileExtension = "360media-file-extension";
        public const string ThreeSixtyDegreeMediaHotspotCount = "360media-hotspot-count";
        public const string ThreeSixtyDegreeMediaHotspotHintCount = "360media-hotspot-hint-count";
        public const string ThreeSixtyDegreeMediaIconString = "360media-icon-string";
        /// <summary>
        /// The key reads "build-in-icon", while the constant says BuiltIn.
        /// </summary>
        public const string ThreeSixtyDegreeMediaIconBuiltIn = "360media-build-in-icon";
        public const string ThreeSixtyDegreeMediaImagePublishCount = "360media-image-publish-count";
        public const string ThreeSixtyDegreeMediaImageDimensions = "360media-image-dimensions";
        public const string ThreeSixtyDegreeMediaImageGuid = "360media-image-guid";
        public const string ThreeSixtyDegreeMediaImportSuccess = "360media-import-success";
        /// <summary>
        /// The 360 media image's initial heading and pitch.
        /// </summary>
        public const string ThreeSixtyDegreeMediaInitialView = "360media-initial-view";
        /// <summary>
        /// The number of labels visited on the project.
        /// </summary>
        public const string ThreeSixtyDegreeMediaLabelCount = "360media-label-count";
        public const string ThreeSixtyDegreeMediaLabelMediaSource = "360media-label-media-source";
        public const string ThreeSixtyDegreeMediaLabelMediaType = "360media-label-media-type";
        public const string ThreeSixtyDegreeMediaMarkerBorderRadius = "360media-marker-border-radius";
        /// <summary>
        /// Indicates if slide properties to add a connector between a label and its respective hotspot was checked.
        /// </summary>
        public const string ThreeSixtyDegreeMediaMarkerConnectors = "360media-marker-connectors";
        public const string ThreeSixtyDegreeMediaMarkerCount = "360media-marker-count";
        public const string ThreeSixtyDegreeMediaMarkerAudioOnlyCount = "360media-marker-audio-only-count";
        /// <summary>
        /// Markers that have both an image and audio
        /// </summary>
        public const string ThreeSixtyDegreeMediaMarkerImageAndAudioCount = "360media-marker-image-and-audio-count";
        public const string ThreeSixtyDegreeMediaMarkerImageOnlyCount = "360media-marker-image-only-count";
        /// <summary>
        /// The constant says "WithTriggers", but the key is "marker-trigger-count".
        /// </summary>
        public const string ThreeSixtyDegreeMediaMarkerWithTriggersCount = "360media-marker-trigger-count";
        public const string ThreeSixtyDegreeMediaMarkerVideoOnlyCount = "360media-marker-video-only-count";
        public const string ThreeSixtyDegreeMediaMetaCropAreaImageWidthPx = "360media-image-metadata-croppedareaimagewidthpixels";
        public const string ThreeSixtyDegreeMediaMetaCropAreaImageHeightPx = "360media-image-metadata-croppedareaimageheightpixels";
        public const string ThreeSixtyDegreeMediaMetaCropAreaLeftPx = "360media-image-metadata-croppedarealeftpixels";
        public const string ThreeSixtyDegreeMediaMetaCropAreaTopPx = "360media-image-metadata-croppedareatoppixels";
        public const string ThreeSixtyDegreeMediaMetaFullPanoHeightPx = "360media-image-metadata-fullpanoheightpixels";
        public const string ThreeSixtyDegreeMediaMetaFullPanoWidthPx = "360media-image-metadata-fullpanowidthpixels";
        public const string ThreeSixtyDegreeMediaMetaInitialCameraDolly = "360media-image-metadata-initialcameradolly";
        public const string ThreeSixtyDegreeMediaMetaInitialHorzFovDeg = "360media-image-metadata-initialhorizontalfovdegrees";
        public const string ThreeSixtyDegreeMediaMetaInitialVertFovDeg = "360media-image-metadata-initialverticalfovdegrees";
        public const string ThreeSixtyDegreeMediaMetaInitialViewHeadingDeg = "360media-image-metadata-initialviewheadingdegrees";
        public const string ThreeSixtyDegreeMediaMetaInitialViewPitchDeg = "360media-image-metadata-initialviewpitchdegrees";
        public const string ThreeSixtyDegreeMediaMetaInitialViewRollDeg = "360media-image-metadata-initialviewrolldegrees";
        public const string ThreeSixtyDegreeMediaMetaPoseHeadingDeg = "360media-image-metadata-poseheadingdegrees";
        public const string ThreeSixtyDegreeMediaMetaPosePitchDeg = "360media-image-metadata-posepitchdegrees";
        public const string ThreeSixtyDegreeMediaMetaPoseRollDeg = "360media-image-metadata-poserolldegrees";
        public const string ThreeSixtyDegreeMediaMetaProjectionType = "360media-image-metadata-projectiontype";
        public const string ThreeSixtyDegreeMediaNavigationType = "360media-navigation-type";
        public const string ThreeSixtyDegreeMediaProgressIndicator = "360media-progress-indicator";
        public const string ThreeSixtyDegreeMediaPulseMarkersType = "360media-pulse-markers-type";
        public const string ThreeSixtyDegreeMediaPulseHotspotsType = "360media-pulse-hotspots-type";
        /// <summary>
        /// Boolean for whether slide property to show hotspot image on mouse hover was set.
        /// </summary>
        public const string ThreeSixtyDegreeMediaRevealHotspotsUsed = "360media-reveal-hotspots-used";
        public const string ThreeSixtyDegreeMediaTheme = "360media-theme";
        /// <summary>
        /// The value is in seconds.
        /// </summary>
        public const string ThreeSixtyDegreeMediaTimeInEditorSecs = "360media-time-in-editor-secs";
        /// <summary>
        /// Total the number of trigger adjust variable actions on all labels.
        /// </summary>
        public const string ThreeSixtyDegreeMediaTriggerAdjustVarCount = "360media-trigger-adjust-var-count";
        public const string ThreeSixtyDegreeMediaTriggerExecuteJsCount = "360media-trigger-execute-javascript-count";
        public const string ThreeSixtyDegreeMediaTriggerHideSubslideCount = "360media-trigger-hide-subslide-count";
        public const string ThreeSixtyDegreeMediaTriggerLightboxSlideCount = "360media-trigger-lightbox-slide-count";
        public const string ThreeSixtyDegreeMediaTriggerJumpToSceneCount = "360media-trigger-jump-to-scene-count";
        public const string ThreeSixtyDegreeMediaTriggerJumpToSlideCount = "360media-trigger-jump-to-slide-count";
        /// <summary>
        /// The constant mentions FileUrl, but the key is "jump-to-url-count".
        /// </summary>
        public const string ThreeSixtyDegreeMediaTriggerJumpToFileUrlCount = "360media-trigger-jump-to-url-count";
        public const string ThreeSixtyDegreeMediaTriggerSendXApiCount = "360media-trigger-send-xapi-count";
        public const string ThreeSixtyDegreeMediaTriggerShowSubslideCount = "360media-trigger-show-subslide-count";
        /// <summary>
        /// Total number of references in the project to 360media variables.
        /// </summary>
        public const string ThreeSixtyDegreeMediaVariableTotalRefCount = "360media-total-variable-ref-count";
        public const string ThreeSixtyDegreeMediaVariableVisitedRefCount = "360media-visited-variable-ref-count";
        /// <summary>
        /// The Offline and Online keys record the same token condition, split by connection state.
        /// </summary>
        public const string TokenNullOrEmptyOffline = "token-null-or-empty-offline";
        public const string TokenNullOrEmptyOnline = "token-null-or-empty-online";
        public const string TokenRefreshError = "token-refresh-error";
        public const string TokenValidationError = "token-validation-error";
        /// <summary>
        /// The value is in gigabytes. For example, 16 GiB of memory is sent as 16, not as a byte
        /// count.
        /// </summary>
        public const string TotalPhysicalMemoryGigabytes = "total-physical-memory-gigabytes";
        /// <summary>
        /// The value is a GUID string.
        /// </summary>
        public const string TrackingGuid = "tracking-guid";
        public const string TriggerCount = "trigger-count";
        public const string TriggerOptionName = "trigger-option-name";
        public const string TriggerPanelView = "trigger-panel-view";
        public const string TriggerPanelViewDurationSeconds = "trigger-panel-view-duration-seconds";
        /// <summary>
        /// Spend time in classic panel layout
        /// </summary>
        public const string TriggerPanelClassicViewDurationSeconds = "trigger-panel-classic-view-duration-seconds";
        /// <summary>
        /// Spend time in grouped panel layout
        /// </summary>
        public const string TriggerPanelGroupedViewDurationSeconds = "trigger-panel-grouped-view-duration-seconds";
        /// <summary>
        /// Used for tracking the adding of triggers, a UI-level operation.
        /// </summary>
        public const string TriggerUsingNewWorkflow = "trigger-using-new-workflow";
        /// <summary>
        /// The key spells "visble", unlike its expanded-duration sibling. Match the literal exactly
        /// when querying.
        /// </summary>
        public const string TriggerSidePanelVisibleDurationMs = "trigger-side-panel-visble-duration-ms";
        public const string TriggerSidePanelExpandedDurationMs = "trigger-side-panel-expanded-duration-ms";
        public const string TypeName = "type-name";
        public const string UseNewAutofitDefaults = "use-new-autofit-defaults";
        /// <summary>
        /// The user id of the user that has logged in.
        /// </summary>
        public const string UserId = "user-id";
        public const string VariableCount = "variable-count";
        public const string VideoByteCount = "video-byte-count";
        public const string VideoDurationSeconds = "video-duration-seconds";
        /// <summary>
        /// The video's main track file format. In Storyline this will be avi or mp4 and CDN will include webm.
        /// </summary>
        public const string VideoFileFormat = "video-file-format";
        /// <summary>
        /// Sources: film strip, file selector, drag and drop, media library, import master slide content.
        /// </summary>
        public const string VideoImportSource = "video-import-source";
        public const string VideoResolutionWidth = "video-resolution-width";
        public const string VideoResolutionHeight = "video-resolution-height";
        public const string VideoQuality = "video-quality";
        /// <summary>
        /// The value records how long the wait cursor was shown.
        /// </summary>
        public const string WaitCursor = "wait-cursor"; //Used to record how much time product has the wait cursor enabled.
        public const string WindowsIs64Bit = "windows-is-64-bit";
        public const string WindowsLanguage = "windows-language";
        public const string WindowsPlatformId = "windows-platform-id";
        public const string WindowsServicePack = "windows-service-pack";
        public const string WindowsVersion = "windows-version";
        /// <summary>
        /// The "-v2" suffix is part of the key. Values sent under a key without it are counted
        /// apart.
        /// </summary>
        public const string XApiStatementType = "xapi-statement-type-v2";
        public const string XApiTargetType = "xapi-target-type";
        public const string XApiVerb = "xapi-verb";
        /// <summary>
        /// A value indicating whether the project was published with the zoom variable set to enabled.
        /// </summary>
        public const string ZoomToFitVariable = "zoom-to-fit-variable";
        /// <summary>
        /// Number Manifest Features
        /// what the product is supporting.
        /// </summary>
        public const string ManifestFeatures = "manifest-features";  
        /// <summary>
        /// Number Features enabled within the project
        /// what the project has selected.
        /// </summary>
        public const string EnabledFeatures = "enabled-features";
        #endregion
    }
}
