/*
 * Builds the project's serialized XML element and, while doing so, records on the writer which
 * manifest features and media the saved content depends on; it also exposes thumbnail, metadata,
 * duration and slide-lookup helpers. CreateXElement first ensures default master guids and asset
 * metadata, then composes the element from the project's sub-collections, adds localization parts
 * only when that feature is available, and finally checks variable use counts and settings to add
 * feature references. A non-null writer.Language marks a per-language write, which gets a fresh id
 * and leaves out project-wide parts such as player languages, glossary and several feature
 * references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Localization.Internal;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    public abstract partial class Project : DisposableBase, IProject
    {
        #region THUMBNAIL


        /// <summary>
        /// Returns a new Bitmap copied from the asset's first image, made before the using block
        /// disposes the object GetImage returned; the caller owns the copy. Yields null when no
        /// thumbnail guid is set, the asset is not found or it has no image.
        /// </summary>
        public Image Thumbnail
        {
            get
            {
                if (ThumbnailAssetGuid == Guid.Empty)
                    return null;

                using (var img = this.Assets.FindAsset(ThumbnailAssetGuid)?.GetImage(0,false))
                    return img?.Image != null ? new Bitmap(img.Image) : null;
            }
        }

        /// <summary>
        /// Yields an empty string rather than null when no thumbnail is set or its asset no longer
        /// exists.
        /// </summary>
        public string ThumbnailFilePath
        {
            get
            {
                if (ThumbnailAssetGuid == Guid.Empty)
                    return string.Empty;

                var asset = this.Assets.FindAsset(ThumbnailAssetGuid);
                if (asset == null)
                    return string.Empty;

                return asset.OriginalFilename;
            }
            set
            {
                // A null or empty path clears the thumbnail; any other path goes through
                // CreateAsset and the new asset's Guid is stored.
                ThumbnailAssetGuid = string.IsNullOrEmpty(value) ? Guid.Empty : this.Assets.CreateAsset(value).Guid;

            }
        }

        /// <summary>
        /// DO NOT USE THIS OR MODIFY IT -- MORE DUCT TAPE
        /// </summary>
        public virtual Zaldaren.Model.ISlideMetadata ThumbnailSlideMetadata
        {
            // The SlideMetadata built from ThumbnailSlide is used only for its Id, which is
            // matched ordinally against every slide metadata of every scene; the first match is
            // returned, otherwise control reaches the throw.
            get
            {
                var selectedSlide = this.ThumbnailSlide;
                var tempSlideMetadata = new SlideMetadata(selectedSlide);

                foreach (var sceneMetadata in this.SceneMetadatas)
                {
                    foreach (var slideMetadata in sceneMetadata.SlideMetadatas.Where(slideMetadata =>
                        slideMetadata.Id.Equals(tempSlideMetadata.Id, StringComparison.Ordinal)))
                    {
                        return slideMetadata;
                    }
                }

                throw new NotImplementedException();
            }
            set
            {
                // The metadata Id is parsed with new Guid, so an Id that is not a guid string
                // throws FormatException; null clears the stored guid.
                this.SlideThumbnailGuid = value == null ? Guid.Empty : new Guid(value.Id);
            }
        }

        /// <summary>
        /// Each read builds a new list of fresh SceneMetadata wrappers, so adding to or removing
        /// from the returned list changes nothing in the project.
        /// </summary>
        public virtual IList<Zaldaren.Model.ISceneMetadata> SceneMetadatas
        {
            get 
               => this.GetThumbnailScenes()
                   .Select(currentScene => new SceneMetadata(currentScene))
                   .Cast<Zaldaren.Model.ISceneMetadata>()
                   .ToList();
        }

        /// <summary>
        /// Overridable hook choosing which scenes feed SceneMetadatas; the base uses all scenes.
        /// </summary>
        protected virtual IReadOnlyList<IScene> GetThumbnailScenes()
        {
            return this.GetAllScenes();
        }

        #endregion

        #region IProjectMetadata

        Zaldaren.Model.IProjectAuthor Zaldaren.Model.IProjectMetadata.Author
        {
            // A new ProjectAuthor wrapper around this project is created on every read.
            get { return new ProjectAuthor(this); }
        }

        string Zaldaren.Model.IProjectMetadata.Duration
        {
            get { return this.Duration; }
            set { this.Duration = value; }
        }

        DateTime Zaldaren.Model.IProjectMetadata.DatePublished
        {
            get { return this.DatePublished; }
            set { this.DatePublished = value; }
        }


        /// <summary>
        /// Sums every slide's Duration across all scenes as milliseconds; for example slides of
        /// 1500 and 2500 give a TimeSpan of 4 seconds, and a project with no slides gives zero.
        /// </summary>
        public TimeSpan CalculateDuration()
        {
            return TimeSpan.FromMilliseconds(this.GetAllScenes().SelectMany(currentScene => currentScene.Slides.AsReadOnly()).Sum(slide => slide.Duration));
        }

        #endregion

        #region

        /// <summary>
        /// Searches scenes in order and returns the first slide whose Guid matches, or null when
        /// none does.
        /// </summary>
        public virtual ISlide FindSlideFromGuid(Guid slideGuid)
        {
            return this.Scenes.SelectMany(currentscene => currentscene.Slides)
                .FirstOrDefault(slide => slide.Guid == slideGuid);
        }
        #endregion

        #region IBranchList
        protected virtual bool HasTriggerBranching(Zaldaren.Design.Triggers.TriggerBranchingType triggerBranchingType)
        {
            // Delegates to the Scenes collection's own branching check.
            return ((Zaldaren.Design.Triggers.ITriggerBranching)this.Scenes).HasBranching(triggerBranchingType);
        }
        /// <summary>
        /// The explicit interface member routes through the virtual method so derived projects can
        /// change the answer.
        /// </summary>
        bool Design.Triggers.ITriggerBranching.HasBranching(Zaldaren.Design.Triggers.TriggerBranchingType triggerBranchingType)
        {
            return this.HasTriggerBranching(triggerBranchingType);
        }
        #endregion

        #region feature references

        /// <summary>
        /// The LMS/LRS reporting of the stored publish settings, read from their "lms" element as the
        /// LMS publish target reads it; null when the settings hold none.
        /// </summary>
        private LmsLrsData GetLmsLrsDataFromPublishSettings()
        {
            // PublishSettings holds XML text; XElement.Parse throws on malformed text, while an
            // empty value or a missing lms element yields null.
            var settings = PublishSettings;
            if (string.IsNullOrEmpty(settings))
            {
                return null;
            }
            var lms = XElement.Parse(settings).Element(LmsTargetContext.LmsTargetNodeName);
            return lms == null ? null : LmsLrsData.FromXml(QuizData, lms.ToString());
        }

        /// <summary>
        /// Adds the LRS support feature when stored settings exist and either LMS reporting is off
        /// or LRS reporting is on, and the xAPI actor feature when the actor mode is JavaScript.
        /// </summary>
        private void WriteLrsFeatureReferences(global::Zaldaren.Runtime.Serialization.IXWriter writer)
        {
            var lrsSettings = GetLmsLrsDataFromPublishSettings();
            if (lrsSettings != null)
            {
                if (!lrsSettings.ReportToLms || lrsSettings.LrsData.ReportToLrs)
                    writer.AddFeatureReference(ManifestFeatures.LrsSupport.FeatureName);

                if (lrsSettings.LrsData?.ActorMode == LrsActorMode.JavaScript)
                    writer.AddFeatureReference(ManifestFeatures.XApiActorSupport.FeatureName);
            }
        }

        #endregion

        #region Interface Implementations

        string global::Zaldaren.Model.INamedIdentifiable.Name
        {
            // The interface Name is the project Title.
            get { return this.Title; }
        }

        #endregion

        #region Stuff

        /// <summary>
        /// These base values (-1, empty string, false, zero) are what a project reports unless a
        /// derived type overrides them.
        /// </summary>
        public virtual int PublishedSlideCount => -1;

        public virtual int PublishedNavigationCount => -1;

        public virtual int PublishedAdditionalStepCount => -1;

        public virtual string PublishedStartObjectPath => string.Empty;

        public virtual bool PublishedContentRequiresPlayerTopBar => false;

        public virtual bool PublishedContentRequiresPlayerBottomBar => false;

        public virtual string AutomationDescription => string.Empty;

        public virtual TimeSpan AutomationDuration => TimeSpan.Zero;

        /// <summary>
        /// Root element name used by CreateXElement.
        /// </summary>
        public virtual XName XName { get { return "project"; } }

        protected virtual XElement CreateXElement(global::Zaldaren.Runtime.Serialization.IXWriter writer, XName name)
        {
            // Runs before the element is built so the defmgs list and mediaLst below reflect the
            // current defaults and asset metadata.
            this.EnsureDefaultMasterGuids();

            this.EnsureAssetMetadata();

            // XElement skips null content, so each optional part whose source is null (toc,
            // guides, props, voice, background audio and others) is simply left out; aiReferences
            // is written only when it holds at least one item.
            var result =
                new XElement(this.XName,
                    new XAttribute("id", writer.Language == null ? this.guid : Guid.NewGuid()),
                    new XAttribute("pG", this.primaryguid),
                    EnumValue.ToXAttribute<RadioButtonStyle>("defRadStyle", DefaultRadioStyle),
                    EnumValue.ToXAttribute<CheckBoxStyle>("defChkStyle", DefaultCheckStyle),
                    this.Variables.CreateXElement(writer, "varLst"),
                    this.Assets.CreateXElement(writer, "mediaLst"),
                    this.Scenes.CreateXElement(writer, "sceneLst"),
                    this.toc?.CreateXElement(writer),
                    this.guides?.CreateXElement(writer, "guideLst"),
                    this.aiReferences?.Any() == true ? this.aiReferences.CreateXElement(writer) : null,
                    this.props?.CreateXElement(writer, "propLst"),
                    this.wordsToIgnoreList == null
                        ? null
                        : this.wordsToIgnoreList.CreateXElement("ignoreLst", item => new XElement("word", item)),
                    this.defaultmasterguids.CreateXElement("defmgs", item => new XElement("item", new XAttribute("key", item.Key), new XAttribute("value", item.Value))),
                    EnumValue.ToXAttribute<RenderingEngineType>("renderingEngineType", this.RenderingEngineType),
                    new XAttribute("UseNewAutofitDefaults", UseNewAutofitDefaults),
                    new XAttribute("UseNewFontScaling", UseNewFontScaling),
                    new XAttribute("autofitUpgraded", AutofitSettingsUpgraded),
                    this.defaultVoice?.CreateXElement(writer, "defaultVoice"),
                    new XAttribute("defaultGenerateCC", this.defaultGenerateCaptions),
                    this.backgroundAudio?.CreateXElement(writer, "backgroundAudio"),
                    new XAttribute("reviewItemLinkingUpgraded", this.ReviewItemLinkingUpgraded),
                    this.linkedReviewItems.CreateXElement("linkedReviewItemLst", item => new XElement("reviewItem", item))
                );

            // Localization data is written only when the feature is available and the project has
            // a languages list.
            if (Features.Localization.IsAvailable(false) && this.languages != null)
            {
                if (this.languages != null) 
                    result.Add(this.languages.CreateXElement(writer, "languages"));

                // Player languages are written only in the main write, one child per key, named by
                // that key.
                if (this.playerLanguages != null && writer.Language == null)
                {
                    result.Add(
                        this.playerLanguages.CreateXElement("playerLanguages", lang => lang.Value.CreateXElement(writer, lang.Key)));
                }
                
                 // A per-language write stores Guid.Empty as the review project id instead of
                 // LocalizationProjectId.
                 result.Add(new XAttribute("reviewProjectId", writer.Language == null ? LocalizationProjectId : Guid.Empty));

                if (reachProjectIds != null)
                {
                    result.Add(
                        reachProjectIds.CreateXElement("reachProjectIds",
                            item => new XElement(item.Key.Name, item.Value)));
                }

                // Timestamps use the round-trip "o" format with the invariant culture, so they
                // read back the same under any locale.
                if (LastAppliedChangeRequests.Keys.Any())
                {
                    result.Add(LastAppliedChangeRequests.CreateXElement("lastAppliedChangeRequests",
                        item => new XElement(item.Key, item.Value.ToString("o", CultureInfo.InvariantCulture))));
                }

                // In a per-language write only entries whose key equals the language name,
                // ignoring case, are kept; for example language "fr-FR" keeps a key "FR-fr". The
                // main write keeps all entries.
                var localizedTranslationMemoryReportIds = writer.Language != null ? translationMemoryReportIds.Where(kvp => kvp.Key.Equals(writer.Language.Name, StringComparison.OrdinalIgnoreCase)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value) : translationMemoryReportIds;
                if (localizedTranslationMemoryReportIds.Any())
                {
                    result.Add(localizedTranslationMemoryReportIds.CreateXElement("translationMemoryReportIds",
                        item => new XElement(item.Key,
                            item.Value.CreateXElement("ids", id => new XElement("id", id)))));

                }

                if (Features.Localization.IsAvailable() && this.GlossaryMeta != null && writer.Language == null)
                {
                    // With one language or fewer the glossary is not written.
                    if (this.languages?.Count <= 1)
                    {
                        // no point in allowing this since there are only 1 language so Glossary can't be used.
                    }
                    else
                    {
                        result.Add(this.GlossaryMeta.CreateXElement(writer));
                        // The multi-glossary feature reference is added together with the glossary
                        // element.
                        writer.AddFeatureReference(ManifestFeatures.MultiGlossarySupport.FeatureName);
                    }
                }
            }

            // Issue data is written only when issues exist, and the suppressed-issues feature is
            // referenced only if some are suppressed.
            if (this.IssueData.HasIssues)
            {
                result.Add(this.IssueData.CreateXElement(writer, "issueData"));

                if (this.IssueData.HasSuppressedIssues)
                {
                    writer.AddFeatureReference(ManifestFeatures.SuppressedAccessibilityIssues.FeatureName);
                }
            }

            // Both flags are added as attributes only when true, so a false value leaves no
            // attribute.
            if (AutofitUpgradable)
            {
                result.Add(new XAttribute("autofitUpgradable", AutofitUpgradable));
            }

            if (UseLegacyLmsTrackingDetection)
            {
                result.Add(new XAttribute("useLegacyLmsTrackingDetection", UseLegacyLmsTrackingDetection));
            }

            // The character name map is written only when it exists and is not empty.
            if (this.characterNameMap != null && characterNameMap.Count > 0)
            {
                result.Add(this.characterNameMap.CreateXElement(writer, "characterNameMap"));
            }

            if (this.ThumbnailAssetGuid != Guid.Empty)
            {
                // Registers the thumbnail asset with the writer as a media reference.
                writer.AddMediaReference(this.ThumbnailAssetGuid);
            }

            // Runs before the checks below that read each variable's UseCount.
            this.Variables.RefreshRefList();

            // Check feature references
            if (this.Variables.ClosedCaptionsVariable?.UseCount > 0)
            {
                writer.AddFeatureReference(ManifestFeatures.ClosedCaptionsVariable.FeatureName);
            }

            if (this.Variables.ZoomToFitVariable?.UseCount > 0 || this.Variables.AccessibleTextVariable?.UseCount > 0)
            {
                writer.AddFeatureReference(ManifestFeatures.AccessibilityVariables.FeatureName);
            }

            // The player type string "unified" is what triggers the modern player feature
            // reference.
            if (this.playerdata.PlayerTypeToSerialize == "unified")
            {
                writer.AddFeatureReference(ManifestFeatures.ModernPlayer.FeatureName);
            }

            if (this.RenderingEngineType == RenderingEngineType.DirectWrite)
            {
                writer.AddFeatureReference(ManifestFeatures.DirectWrite.FeatureName);
            }

            // Text scrolling is referenced only when new autofit defaults are on and the two
            // DocumentScale results for this project size differ.
            if (this.UseNewAutofitDefaults && FontScaler.DocumentScale(this.Size) != FontScaler.DocumentScale(this.Size, true))
            {
                writer.AddFeatureReference(ManifestFeatures.TextScrolling.FeatureName);
            }

            if (this.UseNewFontScaling)
            {
                writer.AddFeatureReference(ManifestFeatures.UseNewFontScaling.FeatureName);
            }

            if (this.Variables.QuestionCorrectVariable?.UseCount > 0)
            {
                writer.AddFeatureReference(ManifestFeatures.QuestionCorrectVariable.FeatureName);
            }

            if (this.Variables.FullScreenModeVariable?.UseCount > 0)
            {
                writer.AddFeatureReference(ManifestFeatures.FullScreenModeVariable.FeatureName);
            }

            if (Features.Localization.IsAvailable() && writer.Language == null)
            {
                // Multi-language support is referenced only in the main write and only with more
                // than one language.
                if (this.languages?.Count > 1)
                {
                    writer.AddFeatureReference(ManifestFeatures.MultiLanguageSupport.FeatureName);
                }
            }

            if (this.Variables.BackgroundAudioVolumeVariable?.UseCount > 0)
            {
                writer.AddFeatureReference(ManifestFeatures.BackgroundAudioVolumeVariable.FeatureName);
            }

            // Write LRS feature references
            WriteLrsFeatureReferences(writer);

            // Any connectivity checking mode other than Disabled adds this feature reference.
            if (this.playerdata.InternetConnectivityCheckingMode != InternetConnectivityCheckingMode.Disabled)
            {
                writer.AddFeatureReference(ManifestFeatures.ConnectivityCheckSettings.FeatureName);
            }

            if (Features.Localization.IsAvailable())
            {
                // The right-to-left variable counts only when the variable exists, is used and
                // this is the main write.
                if (this.Variables.LanguageIsRightToLeftVariable != null && this.Variables.LanguageIsRightToLeftVariable.UseCount > 0
                    && writer.Language == null)
                {
                    writer.AddFeatureReference(ManifestFeatures.LanguageIsRightToLeftVariable.FeatureName);
                }
            }

            // The element is returned; the feature and media references remain on the writer.
            return result;
        }

        #endregion
    }

}
