/*
 * Reconciles the per-shape captions assets of media shared by several shapes, and picks which
 * shape exports captions for shared media. ConsolidateForProject and its work-sliced variant do
 * nothing unless the project is multi-language. Otherwise they collect each distinct mutable media
 * asset used by shapes of type T and hand each one to TryPromoteForMediaAsset. That method either
 * keeps the media's existing captions or installs the newest shape-specific asset chosen by
 * ChooseCanonicalCaptions, then clears every consumer's shape-specific storage inside one undo
 * grouping. The exporter helpers use the same canonical asset to pick one exporting consumer per
 * media asset.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Threading;
using Zaldaren.Undo;
using ACC = Zaldaren.ClosedCaptions;

namespace Zaldaren.Design.ClosedCaptions
{
    /// <summary>
    ///     Reconciles <see cref="IClosedCaptionedMedia{TMediaType}.ShapeSpecificClosedCaptionsStorage" />
    ///     captions assets and promotes one to primary captions (<see cref="IMediaAsset.ClosedCaptionsAsset" />).
    /// </summary>
    public static class ClosedCaptionsConsolidator
    {
        /// <summary>
        ///     Chooses deterministic canonical captions asset: newest <see cref="IAsset.DateModified" />,
        ///     tie-break by <see cref="ICollectionItem.Guid" />.
        /// </summary>
        public static IAsset ChooseCanonicalCaptions(System.Collections.Generic.IEnumerable<IAsset> captionAssets)
        {
            // Null input yields null; an empty sequence or one with only nulls also yields null
            // through FirstOrDefault.
            if (captionAssets == null) return null;
            // Duplicates by Guid keep their first occurrence, so a repeated asset cannot skew the
            // choice. Example: A modified at t=3 and B at t=5 gives B; if both were at t=5, the
            // smaller Guid wins.
            return captionAssets
                .Where(asset => asset != null)
                .GroupBy(asset => asset.Guid)
                .Select(group => group.First())
                .OrderByDescending(asset => asset.DateModified)
                .ThenBy(asset => asset.Guid)
                .FirstOrDefault();
        }

        /// <summary>
        ///     True when this consumer's captions asset is an authored multi-language review draft
        ///     (not the media's canonical <see cref="IMediaAsset.ClosedCaptionsAsset" />).
        /// </summary>
        public static bool IsReviewCaptionsAuthored(IAsset captionsAsset, IAsset primaryMediaCaptionsAsset)
        {
            // Identity is by reference, so a distinct instance carrying the same captions still
            // counts as a review draft; a null captions asset never does.
            return captionsAsset != null && !ReferenceEquals(captionsAsset, primaryMediaCaptionsAsset);
        }

        /// <summary>
        ///     True when this video represents the canonical captions asset for shared export (or is the only consumer).
        /// </summary>
        public static bool IsPrimaryVideoCaptionExporter(
            IClosedCaptionedVideo video,
            IMediaAsset primaryAsset,
            IAsset canonicalCaptions)
        {
            // With no media or no video there is nothing to share, so the caller is treated as the
            // exporter.
            if (primaryAsset == null || video == null) return true;
            // Only Video consumers compete, so audio or other consumers of the same media do not
            // affect the choice.
            var consumers = primaryAsset.Consumers.OfType<Zaldaren.Design.Shapes.Controls.Video>().ToList();
            return consumers.Count <= 1 ||
                   ReferenceEquals(video, GetPrimaryVideoCaptionExporter(consumers, canonicalCaptions));
        }

        /// <summary>
        ///     Tie-break when no consumer matches canonical captions: first matching shape order, then unique key.
        /// </summary>
        public static IClosedCaptionedVideo GetPrimaryVideoCaptionExporter(
            System.Collections.Generic.List<Zaldaren.Design.Shapes.Controls.Video> consumers,
            IAsset canonicalCaptions)
        {
            // Callers must pass a non-empty list, because the fallback's First() throws on an
            // empty one; IsPrimaryVideoCaptionExporter only calls this with two or more consumers.
            var exporter = consumers.FirstOrDefault(c =>
                ReferenceEquals(c.GetShapeSpecificClosedCaptionsAsset(), canonicalCaptions));
            // The fallback orders by UniqueKey, so the same set of consumers gives the same
            // exporter on every call, whatever the order of Consumers.
            if (exporter == null) exporter = consumers.OrderBy(c => c.UniqueKey).First();
            return exporter;
        }

        /// <summary>
        /// Audio counterpart of IsPrimaryVideoCaptionExporter: only Sound consumers are counted,
        /// and null inputs or a single consumer return true.
        /// </summary>
        public static bool IsPrimaryAudioCaptionExporter(
            IClosedCaptionedAudio audio,
            IMediaAsset primaryAsset,
            IAsset canonicalCaptions)
        {
            if (primaryAsset == null || audio == null) return true;
            var consumers = primaryAsset.Consumers.OfType<Sound>().ToList();
            return consumers.Count <= 1 ||
                   ReferenceEquals(audio, GetPrimaryAudioCaptionExporter(consumers, canonicalCaptions));
        }

        /// <summary>
        /// Same selection as the video variant. Each Sound is cast to IClosedCaptionedAudio to read
        /// its shape-specific asset, and an empty list throws in the fallback.
        /// </summary>
        public static IClosedCaptionedAudio GetPrimaryAudioCaptionExporter(
            System.Collections.Generic.List<Sound> consumers,
            IAsset canonicalCaptions)
        {
            var exporter = consumers.FirstOrDefault(c =>
                ReferenceEquals(((IClosedCaptionedAudio)c).GetShapeSpecificClosedCaptionsAsset(), canonicalCaptions));
            if (exporter == null) exporter = consumers.OrderBy(c => c.UniqueKey).First();
            return exporter;
        }

        /// <summary>
        ///     Promotes shape-specific multi-language captions for a whole project (main thread; widget SSCs).
        /// </summary>
        public static void ConsolidateForProject<T>(IProject project) where T : IClosedCaptionedMedia<T>
        {
            // Single-language projects keep their shape-specific captions untouched.
            if (project == null || !project.IsMultiLanguageProject) return;

            // Each media asset is promoted once, even when many shapes share it; shapes whose
            // media is missing or not mutable are skipped.
            var mediaAssets = project.GetAllShapes()
                .OfType<T>()
                .Select(video => video.CaptionableMediaAsset?.Asset as IMutableMediaAsset)
                .Where(asset => asset != null)
                .GroupBy(asset => asset.Guid)
                .Select(group => group.First())
                .ToList();

            foreach (var mediaAsset in mediaAssets)
                TryPromoteForMediaAsset<T>(mediaAsset);
        }

        /// <summary>
        ///     Work-sliced promotion for background project load (main thread shape walk).
        /// </summary>
        public static async Task ConsolidateForProjectInSlicesAsync<T>(
            IProject project,
            IWorkSlicer workSlicer,
            CancellationToken cancellationToken)
            where T : IClosedCaptionedMedia<T>
        {
            if (project == null || !project.IsMultiLanguageProject) return;

            // Deduplicating by Guid keeps the first shape's asset, which matches the
            // GroupBy-then-First order of the synchronous version.
            var seenAssets = new System.Collections.Generic.HashSet<Guid>();
            var mediaAssets = new System.Collections.Generic.List<IMutableMediaAsset>();

            foreach (var shape in project.GetAllShapes())
            {
                if (shape is T video)
                {
                    var mediaAsset = video.CaptionableMediaAsset?.Asset as IMutableMediaAsset;
                    if (mediaAsset != null && seenAssets.Add(mediaAsset.Guid))
                        mediaAssets.Add(mediaAsset);
                }

                // ConfigureAwait(true) resumes on the captured context, so the shape walk and the
                // later promotions stay on the calling thread; the token is passed to every yield.
                await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
            }

            foreach (var mediaAsset in mediaAssets)
            {
                TryPromoteForMediaAsset<T>(mediaAsset);
                await workSlicer.YieldIfDueAsync(cancellationToken).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Returns the captions promotion would use without changing anything.
        /// </summary>
        public static IAsset ResolvePromotedCaptions<T>(IMediaAsset mediaAsset) where T : IClosedCaptionedMedia<T>
        {
            if (mediaAsset == null) return null;
            // Captions already on the media take precedence over any shape-specific asset.
            if (mediaAsset.HasClosedCaptions) return mediaAsset.ClosedCaptionsAsset;

            return ChooseCanonicalCaptions(
                mediaAsset.Consumers.OfType<T>().Select(consumer => consumer.GetShapeSpecificClosedCaptionsAsset()));
        }

        public static void TryPromoteForMediaAsset<T>(IMutableMediaAsset mediaAsset) where T : IClosedCaptionedMedia<T>
        {
            // Nothing to reconcile without a media asset or its consumer list.
            if (mediaAsset?.Consumers == null) return;

            var consumers = mediaAsset.Consumers.OfType<T>().ToList();
            if (consumers.Count == 0) return;

            // The media already owns captions, so the shape-specific copies are redundant; they
            // are cleared and the media's captions are left as they are.
            if (mediaAsset.HasClosedCaptions)
            {
                using (var undoGroup = UndoExtensions.UndoManager
                           .BeginUndoGrouping(
                               Zaldaren.Design.Properties.Resources.SetClosedCaptionsAssetTransactionName))
                {
                    // Consumers are added to the group before their storage is cleared, so the
                    // group has them before the change. When no grouping is returned, the clearing
                    // still happens but is not grouped.
                    if (undoGroup != null)
                        foreach (var consumer in consumers)
                            undoGroup.Add(consumer);

                    foreach (var consumer in consumers)
                        consumer.ClearShapeSpecificClosedCaptionsStorage();
                }

                return;
            }

            // If no consumer holds a shape-specific asset, canonical is null and the media asset
            // is left unchanged.
            var canonical = ChooseCanonicalCaptions(consumers.Select(c =>
                c.GetShapeSpecificClosedCaptionsAsset()));
            if (canonical == null) return;

            using (var undoGroup = UndoExtensions.UndoManager
                       .BeginUndoGrouping(Zaldaren.Design.Properties.Resources.SetClosedCaptionsAssetTransactionName))
            {
                // The media asset and every consumer join the group before any mutation, so
                // setting the captions and clearing the per-shape copies are grouped as one
                // change.
                if (undoGroup != null)
                {
                    undoGroup.Add(mediaAsset);
                    foreach (var consumer in consumers)
                        undoGroup.Add(consumer);
                }

                // After this, HasClosedCaptions is true, so a later call takes the clearing branch
                // instead of choosing again.
                mediaAsset.ClosedCaptionsAsset = canonical;
                mediaAsset.HasClosedCaptions = true;

                foreach (var consumer in consumers)
                    consumer.ClearShapeSpecificClosedCaptionsStorage();
            }
        }
    }
}
