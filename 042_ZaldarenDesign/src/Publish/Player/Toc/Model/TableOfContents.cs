/*
 * Keeps the player's table of contents as a tree of entries and keeps that tree in step with the
 * project's scenes and slides. The scene and slide order comes from whoever handles the
 * TocGenerating event: GetTocOrder raises it and takes whatever order a handler passes back.
 * SyncToc and SyncTocToProject build a fresh tree from that order and merge it into the existing
 * one. The merge removes entries that have gone, adds new ones next to their nearest existing
 * neighbour, and skips anything listed in DeletedItems. Scene order is rebuilt only when forced,
 * or when the user has not reordered the tree and it has no headers. The tree, the deleted list
 * and the project Guid are saved as XML or through SerializationInfo, and
 * OnDeserializationComplete must run after loading so the tree points back to this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ACM = Zaldaren.Design.Properties.Resources;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Translation;
using Microsoft.Extensions.Logging;


namespace Zaldaren.Design.Publish.Player.Toc.Model
{
    /// <summary>
    /// Treats two entries as equal when their ReferenceGuid values match, whatever their type or
    /// instance, so sets and Contains checks work per referenced scene or slide.
    /// </summary>
    internal sealed class ReferenceComparer : IEqualityComparer<ITocEntry>
    {
        public bool Equals(ITocEntry x, ITocEntry y) => x.ReferenceGuid.CompareTo(y.ReferenceGuid) == 0;

        public int GetHashCode(ITocEntry obj) => obj.ReferenceGuid.GetHashCode();
    }

    /// <summary>
    /// This is an in-memory representation of the player's Table of Contents.
    /// </summary>
    public class TableOfContents
        : HistoryCollectionItem,
            ITableOfContents,
            ITranslationItemsProvider,
            IDeserializationComplete,
            IDisplayedTranslationNode,
            IProjectNode
    {
        #region Private Members

        /// <summary>
        /// Element name written and read for this object through XName.
        /// </summary>
        public const string LocalName = "toc";
        private Guid projectId;
        ITocEntries entries;
        /// <summary>
        /// Hold the clones made by BackupEntries until RestoreEntries casts them back; both are
        /// null until a backup is taken.
        /// </summary>
        object backupEntries, backupDeletedItems;
        /// <summary>
        /// Entries the user removed or hid; sync never re-adds an entry whose ReferenceGuid is in
        /// this list.
        /// </summary>
        private List<ITocEntry> deletedItems = new List<ITocEntry>();

        #endregion Private Members

        protected override XName XName => LocalName;

        #region Constructor

        public TableOfContents(IProject project)
        {
            ProjectId = project.Guid;
        }

        public TableOfContents(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        #endregion Constructor

        #region Events

        public event TocGeneratingEventHandler TocGenerating;

        /// <summary>
        /// Handlers supply the ToC order by invoking the handler callback carried in the event
        /// args.
        /// </summary>
        private void NotifyTocGenerating(IScene scene, TocOrderProcessorHandler handler)
        {
            OnTocGenerating(new TocGeneratingEventArgs(scene, handler));
        }

        protected virtual void OnTocGenerating(TocGeneratingEventArgs args)
        {
            // With no subscriber nothing is raised, so GetTocOrder returns null.
            if (TocGenerating != null)
            {
                TocGenerating(this, args);
            }
        }

        #endregion Events

        #region Properties

        public List<ITocEntry> DeletedItems => deletedItems;

        private Guid ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        /// <summary>
        /// True once a tree has been built, set or loaded, even if that tree is empty.
        /// </summary>
        public bool HasEntries => this.entries != null;

        protected ITocEntries Entries
        {
            get { return this.entries; }

            set { this.entries = value; }
        }

        /// <summary>
        /// Gets or sets the Project that this TOC belongs to.
        /// </summary>
        public virtual IProject Project
        {
            // Resolves only to the currently open project, and only when its Guid matches
            // ProjectId; otherwise null, so a ToC whose project is not open has no project.
            get
            {
                if (ProjectProvider.Current != null &&
                     ProjectProvider.Current.Guid == ProjectId)
                {
                    return ProjectProvider.Current;
                }

                return null;
            }
        }

        #endregion

        /// <summary>
        /// Dropping the tree makes the next GetToc rebuild it from the current order, with no
        /// deleted entries to skip.
        /// </summary>
        public void Reset()
        {
            Entries = null;
            DeletedItems.Clear();

            ResetTocCore();
        }

        protected virtual void ResetTocCore()
        {
            // Makes every slide of the project visible in the ToC again; skipped when the owning
            // project is not the open one.
            if (Project != null)
                ResetHiddenInToc(Project);
        }

        private static void ResetHiddenInToc(IProject project)
        {
            if (project.Scenes != null)
            {
                foreach (var scene in project.Scenes)
                {
                    if (scene.Slides != null)
                    {
                        foreach (var slide in scene.Slides)
                        {
                            slide.HiddenInToc = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the tree against one freshly built from the current order; false when there is
        /// no tree yet or no handler supplies an order.
        /// </summary>
        public bool ItemOrderChangedByUser
        {
            get
            {
                if (Entries == null)
                    return false;

                var tocOrder = GetTocOrder();
                if (tocOrder == null)
                    return false;

                var tempTree = new TocEntries(tocOrder, this);

                return !IsItemOrderAndIntegrityInSync(tempTree, Entries);
            }
        }

        #region Synchronize

        /// <summary>
        /// Applies a TocDelta: i.e. keeps new entries and also updates
        /// the Slide-Scene relationships.
        /// </summary>
        /// <param name="delta">Detla to apply to Table of Contents</param>
        public void ApplyDelta(TocDelta delta)
        {
            // Any failure is logged and swallowed, so the ToC keeps its previous state.
            try
            {
                var oldStoryboardEntries = new TocEntries(
                    delta.OriginalTocOrder,
                    this);
                if (Entries == null)
                {
                    // No tree yet, so the new order is taken as it stands.
                    SyncToc(delta.NewTocOrder);
                }
                else
                {
                    // The new order is forced only if the ToC still matches the order from before
                    // the change, judged with the old slide-to-scene map; a ToC the user has
                    // customised is left alone.
                    if (IsItemOrderAndIntegrityInSync(oldStoryboardEntries, Entries, delta.OldSlideToSceneMap))
                    {
                        Entries = SyncTocToProject(delta.NewTocOrder, Entries, force: true);
                        oldStoryboardEntries = new TocEntries(delta.NewTocOrder, this);
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Player.LogError(ex.Message);
            }
        }

        public IEnumerable GetTocOrder(IScene scene = null)
        {
            // Stays null unless a handler calls the callback while the event is being raised; if
            // several handlers call it, the last order wins.
            IEnumerable result = null;

            NotifyTocGenerating(scene, (IEnumerable tocOrder) =>
            {
                result = tocOrder;
            });

            return result;
        }

        /// <summary>
        /// Returns true only when both flattened trees list the same references in the same order,
        /// no slide entry has children, each slide sits under its owning scene's entry, and no
        /// scene entry holds a nested scene or a slide from another scene. A slide's owning scene
        /// is taken from the map first and from the slide's Scene otherwise.
        /// </summary>
        private static bool IsItemOrderAndIntegrityInSync(ITocEntries storyboardEntries,
            ITocEntries tocEntries,
            Dictionary<Guid, Guid> slideToSceneGuidMap = null)
        {
            var flatToc = storyboardEntries.Flatten();
            var flatEntries = tocEntries.Flatten();

            var entriesByReference = new Dictionary<Guid, ITocEntry>(flatEntries.Count);
            foreach (var entry in flatEntries)
            {
                // When a reference appears twice, only the first entry is kept for lookups.
                entriesByReference.TryAdd(entry.ReferenceGuid, entry);
            }

            // Storyboard entries that no longer exist in the ToC are ignored.
            flatToc.RemoveAll(item => !entriesByReference.ContainsKey(item.ReferenceGuid));

            // After the removal, a count mismatch means the ToC holds entries the storyboard
            // lacks, for example five ToC entries against four storyboard matches.
            if (flatToc.Count != flatEntries.Count)
            {
                return false;
            }

            for (int i = 0; i < flatToc.Count; i++)
            {
                var storyboardEntry = flatToc[i];
                var tocEntry = flatEntries[i];

                // A slide entry with children is a nesting the storyboard cannot produce.
                if (tocEntry is ITocSlideEntry tocSlideEntry
                    && tocSlideEntry.Entries is {} existingzaldarenSlideEntriesinEntry
                    && existingzaldarenSlideEntriesinEntry.Count > 0)
                {
                    return false;
                }

                // Checked only when the owning scene's Guid is known and that scene has an entry
                // somewhere in the ToC.
                if (tocEntry is ITocSlideEntry owningTocSlideEntry
                    && (owningTocSlideEntry.Slide != null
                        && slideToSceneGuidMap != null
                        && slideToSceneGuidMap.TryGetValue(owningTocSlideEntry.Slide.Guid, out var sceneGuidEstimateBasedOnSlideGuidMap)
                        ? sceneGuidEstimateBasedOnSlideGuidMap
                        : (owningTocSlideEntry.Slide as IShapeContainer)?.Scene?.Guid) is {} owningSceneGuid
                    && entriesByReference.TryGetValue(owningSceneGuid, out var owningSceneTocEntryObj))
                {
                    // Comparing with false means a scene entry with null Entries does not count as
                    // a mismatch.
                    if (owningSceneTocEntryObj.Entries?.ContainsMatchingReferenceItem(owningTocSlideEntry) == false)
                    {
                        return false;
                    }
                }

                if (tocEntry is ITocSceneEntry sceneEntry)
                {
                    // Scene's tocEntries contain scenes when detached
                    if (sceneEntry.Entries?.FindAll(item =>
                    {
                        if (item is ITocSceneEntry)
                        {
                            return true;
                        }

                        // Entries that are neither scenes nor slides with a Slide do not count as
                        // detached.
                        var slide = (item as ITocSlideEntry)?.Slide;
                        if (slide == null)
                        {
                            return false;
                        }

                        var slideSceneGuid = slideToSceneGuidMap != null
                            && slideToSceneGuidMap.TryGetValue(slide.Guid, out var mappedSceneGuid)
                            ? mappedSceneGuid
                            : (slide as IShapeContainer)?.Scene?.Guid;

                        // A slide that does not belong to this scene was detached.
                        bool isDetach = slideSceneGuid != sceneEntry.ReferenceGuid;

                        return isDetach;
                    }) is {Count: > 0} )
                    {
                        return false;
                    }
                }

                // Positional check: storyboard [S1, a, b] against ToC [S1, b, a] fails at index 1.
                if (storyboardEntry.ReferenceGuid !=
                    tocEntry.ReferenceGuid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method figures out TOC which is how the player
        /// outline is presented
        /// </summary>
        /// <returns>A ToC tree</returns>
        public ITocEntries GetToc(IScene scene = null)
        {
            // When no handler supplies an order, the existing tree (possibly null) is returned
            // unchanged.
            var tocOrder = this.GetTocOrder(scene);

            if (tocOrder != null)
                this.SyncToc(tocOrder);

            return this.Entries;
        }

        /// <summary>
        /// This method syncs what is found in ToC to the TocEntries
        /// </summary>
        /// <param name="tocOrder"></param>
        public virtual void SyncToc(IEnumerable tocOrder)
        {
            // The first call builds the tree directly; later calls merge without forcing the scene
            // order.
            if (Entries == null)
            {
                Entries = new TocEntries(
                    tocOrder,
                    this);
            }
            else
            {
                Entries = SyncTocToProject(tocOrder, this.Entries);
            }

        }

        public void SetToc(ITocEntries toc)
        {
            if (toc == null)
            {
                return;
            }

            // Keeps a clone instead of the caller's tree and points the clone back at this ToC.
            this.Entries = toc.Clone();
            this.Entries.TableOfContents = this;
        }

        public void SyncTocToProject()
        {
            // With no tree, GetToc builds one from the order and no merge is needed.
            if (this.Entries == null)
            {
                GetToc();
                return;
            }

            this.Entries = SyncTocToProject(GetTocOrder(), this.Entries, force: true);
        }

        /// <summary>
        /// Gets the ToC entry for the specified item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ITocEntry GetEntry(ICollectionItem item) => (Entries ?? GetToc()).Find(entry => entry.ReferenceGuid == item.Guid, true);

        /// <summary>
        /// Gets the ToC entry with the specified correlation Guid.
        /// </summary>
        /// <param name="correlationGuid"></param>
        /// <returns></returns>
        private ITocEntry GetEntry(Guid correlationGuid) => (Entries ?? GetToc()).Find(entry => entry.CorrelationGuid == correlationGuid, true);

        /// <summary>
        /// Returns an empty string when the slide has no entry.
        /// </summary>
        public string GetSlideTitle(ISlide slide)
        {
            var slideEntry = GetEntry(slide);

            if (slideEntry != null)
            {
                return slideEntry.Text;
            }

            return "";
        }

        /// <summary>
        /// Merges by reference. Example: old tree {A, B, C}, new order {A, C, D}, DeletedItems {D}:
        /// B is removed, D is not added because it was deleted, and the result holds A and C;
        /// without D in DeletedItems, D would be inserted after its nearest preceding sibling.
        /// </summary>
        protected virtual ITocEntries SyncTocToProject(IEnumerable tocOrder,
            ITocEntries oldTree,
            bool force = false)
        {
            var newTree = new TocEntries(tocOrder, this);

            var comparer = new ReferenceComparer();
            var currentTocEntries = TocEntriesToSet(newTree);
            var oldTocEntries = TocEntriesToSet(oldTree);
            var entriesAlreadyDeleted = new HashSet<ITocEntry>(DeletedItems, comparer);

            // leave TocHeader out of it
            oldTocEntries.RemoveWhere(entry => entry is ITocHeaderEntry);

            // All edits are made on a clone, and that clone is returned instead of oldTree.
            var newTocTree = oldTree.Clone();

            // delete all the missing entries that are not already deleted
            var removedItems = oldTocEntries.Except(
                currentTocEntries, comparer);
            // New items are in the order but neither in the old tree nor deleted; ToList fixes
            // them before the tree is edited.
            var newItems = currentTocEntries.Except(
                oldTocEntries.Union(entriesAlreadyDeleted, comparer), comparer).ToList();

            foreach (var entry in removedItems)
            {
                newTocTree.RemoveEntry(entry);
            }

            // Placement uses the project's scene and slide lists, not the generated order.
            AddNewEntries(newTocTree, newItems);

            // The scene ordering is only synced when forced or when the user did not
            // change the ToC order, and never when the ToC contains header entries.
            var treeHasHeaders = newTocTree.Find(item => item is ITocHeaderEntry);
            if (force || !ItemOrderChangedByUser)
            {
                if (treeHasHeaders == null)
                {
                    newTree = new TocEntries(tocOrder, this);
                    newTocTree = SyncSceneOrderToProject(newTree, newTocTree);
                }
            }

            return newTocTree;
        }

        private ITocEntries SyncSceneOrderToProject(ITocEntries newTree, ITocEntries oldTree)
        {
            // Rebuilds the tree in the new order from the old tree's entries. Example: new flat
            // [S1, a, b, S2, c] with c absent from the old tree gives S1{a, b}, S2{}. Entries
            // absent from the old tree are dropped.
            var newFlatTree = newTree.Flatten();
            var flatOld = oldTree.Flatten();

            var syncedEntries = new TocEntries();

            ITocSceneEntry prevDetachedAncestor = null;

            foreach (var newZaldarenTocEntry in newFlatTree)
            {
                var entry = newZaldarenTocEntry;
                // A linear search for each entry, so the cost grows with the square of the tree
                // size.
                var foundEntry = flatOld.Find(item => item.ReferenceGuid == entry.ReferenceGuid);

                if (newZaldarenTocEntry is ITocSceneEntry)
                {
                    if (foundEntry == null)
                    {
                        prevDetachedAncestor = null;
                    }
                    else if (!(foundEntry is ITocSceneEntry))
                    {
                        // A scene in the new order whose old match is not a scene entry ends
                        // grouping, so the slides after it go to the top level.
                        prevDetachedAncestor = null;
                    }
                    else
                    {
                        // The old scene entry is cloned with empty children so its old children
                        // are not carried over; slides that follow are added to it until the next
                        // scene.
                        prevDetachedAncestor = (ITocSceneEntry)((ITocSceneEntry)foundEntry).Clone();
                        prevDetachedAncestor.Entries = new TocEntries();
                    }
                }

                if (foundEntry != null)
                {
                    if (prevDetachedAncestor == null
                        || newZaldarenTocEntry is ITocSceneEntry)
                    {
                        // The first entry reached under a scene is the scene itself, which adds
                        // the cloned scene once; slides found before any scene are added at the
                        // top level.
                        syncedEntries.Add(prevDetachedAncestor ?? foundEntry);
                    }
                    else
                    {
                        prevDetachedAncestor.Entries.Add(foundEntry);
                    }
                }
            }

            return syncedEntries;
        }

        private static void AddNewEntries(ITocEntries tree,
            List<ITocEntry> entriesToAdd)
        {
            // Scenes are placed before slides, so scene entries added in this pass already exist
            // when slides are placed.
            foreach (var sceneEntry in entriesToAdd.OfType<ITocSceneEntry>())
            {
                AddNewSceneEntry(tree, sceneEntry);
            }

            foreach (var slideEntry in entriesToAdd.OfType<ITocSlideEntry>())
            {
                AddNewSlideEntry(tree, slideEntry);
            }
        }

        /// <summary>
        /// Places the slide after the nearest earlier sibling already in the tree. Example: slides
        /// [a, b, c], adding c with only a present puts c after a; with none present, or when the
        /// slide is first, it goes into its scene. A slide missing from its scene's list gets index
        /// -1 and also goes into the scene.
        /// </summary>
        private static void AddNewSlideEntry(ITocEntries tree,
            ITocSlideEntry slideEntry)
        {
            var slide = slideEntry.Slide;
            if (slide == null)
            {
                return;
            }
            // The slide's Scene must be set here, because it is dereferenced without a check.
            var existingSlides = slide.Scene.Slides.AsReadOnly();
            var i = existingSlides.IndexOf(slide);
            if (i == 0)
            {
                // insert as first
                tree.InsertEntryIntoScene(slide.Scene, slideEntry);
            }
            else
            {
                var j = i - 1;
                for (; j >= 0; j--)
                {
                    var previousSlide = existingSlides[j];

                    // find atop
                    if (tree.ContainsSlide(previousSlide))
                    {
                        tree.InsertEntryAfter(
                            previousSlide,
                            slideEntry);
                        break;
                    }
                }

                if (j < 0)
                {
                    // if not found then insert it into the scene.
                    tree.InsertEntryIntoScene(slide.Scene, slideEntry);
                }
            }
        }
        /// <summary>
        /// Same placement rule as for slides, using the scene's sibling list: a first scene goes to
        /// the front, and a scene with no earlier sibling in the tree, or with index -1, is
        /// appended at the end.
        /// </summary>
        private static void AddNewSceneEntry(ITocEntries tree,
            ITocSceneEntry sceneEntry)
        {
            var scene = sceneEntry.Scene;

            if (scene == null)
                return;

            var existingScenes = scene.Scenes.AsReadOnly();
            var i = existingScenes.IndexOf(scene);

            if (i == 0)
            {
                // insert as first
                tree.InsertFirst(sceneEntry);
            }
            else
            {
                var j = i - 1;
                for (; j >= 0; j--)
                {
                    var previousScene = existingScenes[j];

                    // find atop
                    if (tree.ContainsScene(previousScene))
                    {
                        tree.InsertEntryAfter(
                            previousScene,
                            sceneEntry);
                        break;
                    }
                }

                if (j < 0)
                {
                    // if not found then append it.
                    tree.Add(sceneEntry);
                }
            }
        }

        /// <summary>
        /// Collects every entry at every depth, deduplicated by ReferenceGuid; when a reference
        /// repeats, the first entry reached is kept.
        /// </summary>
        private static HashSet<ITocEntry> TocEntriesToSet(ITocEntries entries)
        {
            var set = new HashSet<ITocEntry>(new ReferenceComparer());
            TocEntriesToSet(set, entries);
            return set;
        }

        private static void TocEntriesToSet(HashSet<ITocEntry> set, ITocEntries entries)
        {
            foreach (var entry in entries)
            {
                set.Add(entry);
                if (entry.Entries != null &&
                     entry.Entries.Count > 0)
                {
                    TocEntriesToSet(set, entry.Entries);
                }
            }
        }
        #endregion


        #region Overrides

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            // The entryLst element is written only when a tree exists, so a ToC that was never
            // built loads with no tree.
            xelement.Add(
                new XAttribute("projectId", projectId),
                entries != null ? entries.CreateXElement(writer, "entryLst") : null,
                this.deletedItems.CreateXElement("deleted", item => item.CreateXElement(writer)));

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The explicit Guid conversion throws if the projectId attribute is missing.
            projectId = (Guid)xelement.Attribute("projectId");
            // With no entryLst the tree stays null and is rebuilt from the order on first use.
            entries = xelement.HasElement("entryLst") ? new TocEntries(xelement.Element("entryLst"), context) : null;
            this.deletedItems = xelement.Element("deleted").ToList<ITocEntry>(item => CreateTocEntry(item, context));
        }

        /// <summary>
        /// Subclasses can override this to change how saved deleted entries are turned back into
        /// objects; by default the project rules' factory creates them.
        /// </summary>
        public virtual ITocEntry CreateTocEntry(XElement xelement, IXContext context)
        {
            return ProjectFile.ProjectRules.TocEntryFactory.CreateTocEntry(xelement, context);
        }

        #endregion

        #region Serialization

        protected TableOfContents(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("entries", entries);
            info.AddValue("projectId", projectId);
            info.AddValue("deletedItems", deletedItems);
        }

        /// <summary>
        /// Each call handles one serialized value and returns true once it is consumed; the base
        /// class gets the first chance.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetGuid(c, "projectId", ref projectId))
            {
                return true;
            }

            object value;
            if ((value = entry.GetValue("entries")) != null)
            {
                entries = (ITocEntries)value;
                return true;
            }
            if ((value = entry.GetValue("deletedItems")) != null)
            {
                // Only the ITocEntry items of the stored list are kept.
                this.deletedItems = ((IList)value).OfType<ITocEntry>().ToList();
                return true;
            }

            return false;
        }

        #endregion

        public override string ToString() =>
            $"{{ \"tableOfContents\": {{ \"projectId\": \"{ProjectId}\", \"entries\": {Entries} }} }}";

        /// <summary>
        /// The clones get fresh Guids and CorrelationGuids, so the backup does not share
        /// identifiers with the live entries.
        /// </summary>
        public void BackupEntries()
        {
            this.backupEntries = this.Entries.Clone(options: CopyOptions.CloneNewGuidAndCorrelationGuid);
            this.backupDeletedItems = this.deletedItems.Clone(options: CopyOptions.CloneNewGuidAndCorrelationGuid);
        }

        public void RestoreEntries()
        {
            // The backup objects themselves become live, so restoring twice without a new backup
            // reuses the same instances.
            this.Entries = (ITocEntries)this.backupEntries;
            this.deletedItems = (List<ITocEntry>)this.backupDeletedItems;
        }

        /// <summary>
        /// The sender must be the loaded IProject; the tree is pointed back at this ToC, and a
        /// non-empty tree is then checked against the project.
        /// </summary>
        public void OnDeserializationComplete(object sender)
        {
            if (Entries != null)
            {
                Entries.TableOfContents = this;
                if (Entries.Count > 0)
                {
                    ConvertLegacyFormatToNewFormat(Entries, (IProject)sender);
                }
            }
        }

        /// <summary>
        /// If Loading an old project then scenes and slides
        /// missing from the ToC are recorded as deleted items.
        /// </summary>
        protected virtual void ConvertLegacyFormatToNewFormat(ITocEntries tocEntries,
            IProject project)
        {
            tocEntries.Prune(item => !item.Hidden, true);

            // Each project scene or slide missing from the tree is recorded as deleted, so later
            // syncs do not add it back; ReferenceComparer prevents duplicates.
            foreach (var scene in project.Scenes)
            {
                if (!tocEntries.ContainsScene(scene))
                {
                    // Record the Scene Entry if it is a TocScene
                    if (IsTocScene(scene))
                    {
                        var sceneEntry = new TocSceneEntry(scene, default, default);
                        if (!DeletedItems.Contains(sceneEntry, new ReferenceComparer()))
                        {
                            DeletedItems.Add(sceneEntry);
                        }
                    }
                }

                foreach (var slide in GetTocSlides(scene))
                {
                    if (!tocEntries.ContainsSlide(slide))
                    {
                        var slideEntry = new TocSlideEntry(slide, default, default);
                        if (!DeletedItems.Contains(slideEntry, new ReferenceComparer()))
                        {
                            DeletedItems.Add(slideEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to leave scenes out of legacy conversion; by default every scene
        /// counts.
        /// </summary>
        protected virtual bool IsTocScene(IScene scene) => true;

        /// <summary>
        /// Hook for subclasses to choose which slides count; by default all slides of the scene.
        /// </summary>
        protected virtual IEnumerable<ISlide> GetTocSlides(IScene scene) => scene.Slides;

        /// <summary>
        /// Updates the ToC based on the new scene entries.
        /// Also, can be use to configure the ToC to support attach and detach.
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="newSceneEntries"></param>
        /// <param name="hiddenEntries"></param>
        public void SetEntriesForScene(IScene scene, ITocEntries newSceneEntries, List<ITocEntry> hiddenEntries)
        {
            // Removes from the current tree every entry found anywhere in newSceneEntries or
            // hiddenEntries, nests newSceneEntries under the scene's entry, and records the hidden
            // entries as deleted.
            if (GetToc() is {} existingTocEntries)
            {
                var entriesToRemoveFromToc = newSceneEntries.Flatten();

                if (hiddenEntries != null)
                {
                    entriesToRemoveFromToc.AddRange(hiddenEntries);
                }

                foreach (var entry in entriesToRemoveFromToc)
                {
                    var foundEntry = existingTocEntries.Find(
                        item => item.ReferenceGuid == entry.ReferenceGuid, true);

                    if (foundEntry != null)
                    {
                        // Each match is removed from whichever collection holds it, so nested
                        // entries are detached too.
                        foundEntry.Owner.Remove(foundEntry);
                    }
                }

                if (existingTocEntries != null)
                {
                    var sceneTocEntry = existingTocEntries.Find(
                        item => item.ReferenceGuid == scene.Guid);

                    // When the scene has no entry yet, a new scene entry is created and appended
                    // at the top level.
                    if (sceneTocEntry == null)
                    {
                        sceneTocEntry = new TocSceneEntry(scene, default, default);
                        Entries.Add(sceneTocEntry);
                    }

                    sceneTocEntry.Entries.AddRange(newSceneEntries);
                }

                if (hiddenEntries != null)
                {
                    foreach (var hiddenEntry in hiddenEntries)
                    {
                        if (!DeletedItems.Contains(hiddenEntry, new ReferenceComparer()))
                        {
                            DeletedItems.Add(hiddenEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the localization-kit translation items and keeps only those that are project nodes.
        /// </summary>
        public IEnumerable<IProjectNode> GetNodes() => ((ITranslationItemsProvider)this).GetTranslationTextItemsForTarget(TranslationTarget.LocalizationLanguageKit, default).OfType<IProjectNode>();

        public Guid TranslationNodeGuid => this.Guid;

        public string TranslationSectionHeader => ACM.Menu;

        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            // The tree is built on demand; if it still cannot be built, no items are produced.
            if (Entries == null)
                GetToc();

            if (Entries == null)
            {
                yield break;
            }

            IEnumerable<ITocEntry> tocEntries;
            // Localization platform targets get only entries whose name the author changed; other
            // targets get every entry.
            if (!target.IsLocalizationPlatformTarget())
            {
                var allTocEntriesLinearSet = TocEntriesToSet(this.Entries) as IEnumerable<ITocEntry>;
                tocEntries = allTocEntriesLinearSet;
            }
            else
            {
                var onlyEntriesWhoseNameWasChangedByTheAuthorOnTheProject = TocEntriesToSet(this.Entries).Where(entry => entry.NameOverridden);
                tocEntries = onlyEntriesWhoseNameWasChangedByTheAuthorOnTheProject;
            }

            foreach (var entry in tocEntries)
            {
                // Relies on the numeric order of TranslationTarget: any target from
                // MachineTranslation through LocalizationSyncVerification takes this branch.
                bool isSlide = target is >= TranslationTarget.MachineTranslation and <= TranslationTarget.LocalizationSyncVerification;

                if (isSlide)
                {
                    // The source text is the name in the current project's primary language, which
                    // requires the open project to be an IPlayerProject. The callback looks up the
                    // current entry by CorrelationGuid and falls back to the captured entry.
                    yield return new CultureSpecificTranslatableString(
                        entry,
                        entry.CorrelationGuid.GetUniqueKey(),
                        nameof(entry.Name),
                        entry.GetNameForLanguage(((IPlayerProject)ProjectProvider.Current).PrimaryLanguage),
                        ACM.MenuItem,
                        tocEntry => this.GetEntry(((ITocEntry)tocEntry).CorrelationGuid)?.LocalizedNameString ?? entry.LocalizedNameString,
                        entry.TranslationsPath);
                }
                else
                {
                    yield return new TranslatableString(
                        entry,
                        entry.CorrelationGuid.GetUniqueKey(),
                        nameof(entry.Name),
                        entry.Name,
                        ACM.MenuItem,
                        string.Empty,
                        path: entry.TranslationsPath);
                }
            }
        }

        public static class Messages
        {
            public sealed class Invalidated
            {
            }

            public sealed class Uninitialized
            {
            }
        }
    }

    /// <summary>
    /// Input to ApplyDelta: the order before and after a change, plus where each slide sat before
    /// it.
    /// </summary>
    public sealed class TocDelta
    {
        /// <summary>
        ///  The ordering of the ToC prior to making the changes
        /// </summary>
        public IEnumerable OriginalTocOrder { get; set; }

        /// <summary>
        /// The new ordering of the ToC after the changes
        /// </summary>
        public IEnumerable NewTocOrder { get; set; }

        /// <summary>
        /// Maps slide Guid to owning scene Guid as it was before the change; used in place of each
        /// slide's current Scene.
        /// </summary>
        public Dictionary<Guid, Guid> OldSlideToSceneMap { get; set; }
    }

}
