using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Globalization;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// What each kind of project (the story, a quiz) answers itself: whether and how it publishes,
    /// its translation upkeep, its repair and its binary serialization. The concrete project class
    /// supplies them.
    /// </summary>
    public abstract partial class Project
    {
        public abstract bool CanPublish { get; }

        public abstract int MaxLMSViewCount { get; }

        public abstract bool HasFirstLevelAnimations { get; }

        public abstract bool HasSlidesWithNavigationButtons { get; }

        public abstract IList<IPlayerTranscript> Transcripts { get; }

        public abstract int GetPublishFlags(PlayerParts parts);

        public abstract bwMeta GetMetaObject(IPlayerService service, ILanguage language);

        public abstract IList<string> GetReviewModeLayoutSlideTypes();

        public abstract void RestoreExtraData(Dictionary<object, Guid> extraData, Action<IClipboardProjectDataProvider> updateAssets);

        public abstract void UpgradeReviewPlaceholders();

        public abstract void TryUpgradeTranslationSourceCheckSums();

        public abstract bool CheckForTranslationUpdates(IEnumerable<ILanguage> languages, TranslationItemUpdateProcessor translationItemProcessor = null);

        public abstract IReadOnlyDictionary<ILanguage, TranslationUpdateCount> CountTranslationUpdates(IEnumerable<ILanguage> languages);

        public abstract IDictionary<string, object> CreatePublishStartAnalyticsProperties();

        public abstract IDictionary<string, object> CreatePublishEndAnalyticsProperties();

        public abstract void Repair(IPackageErrors errors);

        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

        public abstract void OnDeserialization(object sender);
    }
}
