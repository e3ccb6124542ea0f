/*
 * Holds the state of one avatar generation run, namely its background job, cancellation source,
 * polling client and options, and collects every avatar shape it touches.
 */
using System.Collections.Concurrent;

using Zaldaren.BackgroundJobs;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ElbeLia.Ai.Avatars
{
    public sealed class GeneratorData {
        /// <summary>
        /// Keyed by shape Guid, so adding the same shape again replaces the entry instead of
        /// duplicating it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IAiAvatarShape> avatarShapes = new();

        public IBackgroundJob BackgroundJob { get; init; }

        public CancellationTokenSource CancellationTokenSource { get; init; }

        public IAiAvatarShape AvatarShape {
            get;
            // Setting the current shape also adds it to the collection, so AvatarShapes includes
            // every shape that has been current.
            set {
                field = value;
                AddAvatarShape(value);
            }
        }

        public IEnumerable<IAiAvatarShape> AvatarShapes => avatarShapes.Values;

        public IAiMediaPollingClient AiMediaPollingClient { get; init; }

        public bool ShowToastNotification { get; set; } = true;

        public int? IterationCount { get; set; }

        public string TaskType { get; set; }

        public ILanguage TargetLanguage { get; init; }

        public string FoundryAssetId { get; set; }

        public bool IsWatermarked { get; set; }

        public bool IsDebugSimulation { get; init; }

        public void AddAvatarShape(IAiAvatarShape avatarShape) {
            // Null shapes are ignored; setting AvatarShape to null clears the current shape but
            // leaves the collection unchanged.
            if (avatarShape is not null) {
                avatarShapes[avatarShape.Guid] = avatarShape;
            }
        }
    }
}
