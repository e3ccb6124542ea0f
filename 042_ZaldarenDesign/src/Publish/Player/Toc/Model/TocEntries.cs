/*
 * Holds an ordered list of table-of-contents entries in which each entry may own a nested
 * TocEntries, so together they form a tree. BuildTocFromProject turns a flat sequence of scenes
 * and slides into that tree by grouping each slide under the most recent scene entry. Search,
 * insertion, removal and pruning all recurse through each entry's Entries list. An Add is refused
 * when a matching entry already exists, unless AllowDuplicates is set; ForceAdd sets it for a
 * single Add. GetItems works on a copy, so filtering for the player outline leaves this list
 * unchanged.
 */
using System.Linq;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.History;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

[Serializable]
public sealed class TocEntries
    : HistoryCollectionBase<ITocEntry>, ITocEntries, ICloneable, IPlayerOutline
{
    /// <summary>
    /// Read by CanAdd. ForceAdd always resets it to false afterwards, even if it was true before
    /// the call.
    /// </summary>
    private bool allowDuplicates;
    private ITableOfContents toc;

    /// <summary>
    /// default ctor for serialization
    /// </summary>
    public TocEntries()
    {
    }

    public TocEntries(ITableOfContents model)
    {
        TableOfContents = model;
    }

    /// <summary>
    /// construct a toc from an existing project, with the option of using the toc order information to
    /// set the entries
    /// </summary>
    public TocEntries(IEnumerable tocOrder, ITableOfContents model)
    {
        // The entries are built before the table is assigned, so the assignment on the next line
        // stamps the table onto every top-level entry just added.
        BuildTocFromProject(tocOrder, model);
        TableOfContents = model;
    }

    /// <summary>
    /// deserialization ctor
    /// </summary>
    public TocEntries(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// copy constructor
    /// </summary>
    public TocEntries(TocEntries other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    #region ITocEntries Members

    /// <summary>
    /// if true, a duplicate entry is permitted
    /// </summary>
    public bool AllowDuplicates
    {
        get => allowDuplicates;
        set => allowDuplicates = value;
    }

    /// <summary>
    /// is it OK to add this item
    /// </summary>
    protected override bool CanAdd(ITocEntry item)
    {
        // Only this level is checked, because the one-argument Find is the base search and does
        // not descend into nested lists.
        return AllowDuplicates || !ContainsMatchingReferenceItem(item);
    }

    public void ForceAdd(ITocEntry item)
    {
        try
        {
            // The finally block restores the flag even when Add throws.
            AllowDuplicates = true;
            Add(item);
        }
        finally
        {
            AllowDuplicates = false;
        }
    }

    /// <summary>
    /// Items that arrive before any scene are dropped, because entries and slides need a current
    /// scene to join. A hidden scene still becomes the current group but is never added, so the
    /// children collected under it are left out. A slide marked HiddenInToc goes to the model's
    /// DeletedItems instead, unless ReferenceComparer finds it already there.
    /// </summary>
    private void BuildTocFromProject(IEnumerable tocOrder, ITableOfContents model)
    {
        using (new BatchOperation("Build TOC from Project", ProjectFile.Current?.Project, true, "BuildTocFromProject"))
        {
            ITocSceneEntry topScene = null;
            // A null tocOrder throws here, because foreach over null fails.
            foreach (var item in tocOrder!)
            {
                if (item is ITocSceneEntry scene)
                {
                    // clear its child items in case we are selectively adding temp view entries.
                    scene.Entries?.Clear();
                    topScene = scene;
                    if (!topScene.Hidden)
                    {
                        Add(topScene);
                    }

                    continue;
                }

                // An entry that is not a scene entry joins the current scene. With no current
                // scene it falls through to the later type checks.
                if (item is ITocEntry tocEntry && topScene != null)
                {
                    topScene.Entries?.Add(tocEntry);

                    continue;
                }

                // A bare scene opens a new group in the same way a scene entry does.
                if (item is IScene scene1)
                {
                    // no header scene was found so create a temp one
                    topScene = new TocSceneEntry(scene1, null, null);
                    if (!topScene.Hidden)
                    {
                        Add(topScene);
                    }
                    continue;
                }

                if (item is ISlide slide && topScene != null)
                {
                    // Draw slides get their own entry type, and every other slide gets a plain
                    // slide entry.
                    ITocEntry newEntry = slide is IPlayerSlideDraw drawSlide
                        ? new TocSlideDrawEntry(drawSlide)
                        : new TocSlideEntry(slide, null, null);

                    if (!slide.HiddenInToc)
                    {
                        topScene.Entries?.Add(newEntry);
                    }
                    else
                    {
                        var entriesToAdd = model?.DeletedItems;
                        if (entriesToAdd != null)
                        {
                            // The list is copied with ToList so the reference-based Contains check
                            // can run over it.
                            if (!entriesToAdd.ToList().Contains(newEntry, new ReferenceComparer()))
                            {
                                entriesToAdd.Add(newEntry);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Setting the table also pushes it to every top-level entry, and each entry's own setter
    /// passes it on to its children, so the whole tree shares one table.
    /// </summary>
    public ITableOfContents TableOfContents
    {
        get => toc;
        set
        {
            toc = value;
            if (Count > 0)
            {
                ForEach(entry => entry.TableOfContents = toc);
            }
        }
    }

    /// <summary>
    /// Pre-order depth-first walk, with each parent placed before its children. Example: scene A
    /// holding slides a1 and a2, followed by scene B, gives A, a1, a2, B.
    /// </summary>
    public List<ITocEntry> Flatten()
    {
        var result = new List<ITocEntry>();
        Flatten(result, this);
        return result;
    }

    private static void Flatten(List<ITocEntry> root, ITocEntries entries)
    {
        foreach (var tocEntry in entries)
        {
            root.Add(tocEntry);
            if (tocEntry.Entries != null)
            {
                Flatten(root, tocEntry.Entries);
            }
        }
    }

    /// <summary>
    /// When a match exists at this level, every matching top-level entry is removed and nested
    /// lists are not visited. Otherwise the removal is passed down to each child list in turn.
    /// </summary>
    public void RemoveEntry(ITocEntry toRemove)
    {
        if (ContainsMatchingReferenceItem(toRemove))
        {
            foreach (var entry in FindAll(existingEntry => existingEntry.MatchesEntry(toRemove)))
            {
                Remove(entry);
            }
        }
        else
        {
            ForEach(entry => entry.Entries?.RemoveEntry(toRemove));
        }
    }

    /// <summary>
    /// Matches on ReferenceGuid at any depth. ContainsScene is the same search taking a scene
    /// instead of a slide.
    /// </summary>
    public bool ContainsSlide(ISlide slide)
    {
        return Find(entry => entry.ReferenceGuid == slide.Guid, true) != null;
    }

    public bool ContainsScene(IScene scene)
    {
        return Find(entry => entry.ReferenceGuid == scene.Guid, true) != null;
    }

    public bool ContainsMatchingReferenceItem(ITocEntry entry)
    {
        return Find(existingEntry => existingEntry.MatchesEntry(entry)) != null;
    }

    /// <summary>
    /// Does nothing when no entry references the slide. The new entry goes into whichever list owns
    /// the found entry, which may be a nested one.
    /// </summary>
    public void InsertEntryAfter(ISlide toInsertAfter, ITocEntry toInsert)
    {
        ITocEntry tocEntryToInsertAfter = Find(entry => entry.ReferenceGuid == toInsertAfter.Guid, true);
        if (tocEntryToInsertAfter != null)
        {
            InsertEntryAfter(tocEntryToInsertAfter, toInsert);
        }
    }

    public void InsertEntryAfter(IScene toInsertAfter, ITocEntry toInsert)
    {
        ITocEntry tocEntryToInsertAfter = Find(entry => entry.ReferenceGuid == toInsertAfter.Guid, true);
        if (tocEntryToInsertAfter != null)
        {
            InsertEntryAfter(tocEntryToInsertAfter, toInsert);
        }
    }

    /// <summary>
    /// Relies on the found entry's Owner being set to the list that contains it.
    /// </summary>
    private static void InsertEntryAfter(ITocEntry tocEntryToInsertAfter, ITocEntry toInsert)
    {
        ((IThreadSafeList<ITocEntry>)tocEntryToInsertAfter.Owner).InsertAfter(tocEntryToInsertAfter, toInsert);
    }

    /// <summary>
    /// The new entry becomes the first child of the scene's entry. Nothing happens if the scene is
    /// not found.
    /// </summary>
    public void InsertEntryIntoScene(IScene toInsertInto, ITocEntry toInsert)
    {
        ITocEntry tocEntryToInsertInto = Find(entry => entry.ReferenceGuid == toInsertInto.Guid, true);
        if (tocEntryToInsertInto != null)
        {
            InsertEntryInto(tocEntryToInsertInto, toInsert);
        }
    }

    private static void InsertEntryInto(ITocEntry tocEntryToInsertInto, ITocEntry toInsert)
    {
        tocEntryToInsertInto.Entries.InsertFirst(toInsert);
    }

    /// <summary>
    /// The whole of this level is searched before any child list, so a top-level match wins over a
    /// nested one. Child lists are then searched deep in order, and the first hit is returned.
    /// </summary>
    public ITocEntry Find(Predicate<ITocEntry> predicate, bool deep)
    {
        ITocEntry entry = base.Find(predicate);
        if (deep && entry == null)
        {
            foreach (ITocEntry tocEntry in this)
            {
                if (tocEntry.Entries != null)
                {
                    entry = tocEntry.Entries.Find(predicate, true);
                    if (entry != null)
                    {
                        break;
                    }
                }
            }
        }

        return entry;
    }


    /// <summary>
    /// The project's factory picks the concrete entry class from the element name.
    /// </summary>
    protected override ITocEntry CreateChildItem(XElement xelement, IXContext context)
    {
        return ProjectFile.ProjectRules.TocEntryFactory.CreateTocEntry(xelement, context);
    }

    #endregion

    #region serialization related stuff

#pragma warning disable SYSLIB0051 // Type or member is obsolete
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private TocEntries(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        return base.SetObjectData(entry, c, context);
    }
#pragma warning restore SYSLIB0051 // Type or member is obsolete

    #endregion

    #region ICloneable Members

    /// <summary>
    /// ObjectCloner produces the deep copy. Owner is then re-pointed on every entry at every level,
    /// so each entry refers to the cloned list that holds it, and the clone shares the same
    /// TableOfContents object.
    /// </summary>
    public ITocEntries Clone()
    {
        // perform true deep clone
        var cloneResult = (ITocEntries)((ICloneable)this).Clone();
        cloneResult.TableOfContents = TableOfContents;
        SetOwner(cloneResult);
        return cloneResult;
    }

    /// <summary>
    /// Recursion stops at a null child list.
    /// </summary>
    private static void SetOwner(ITocEntries entries)
    {
        if (entries != null)
        {
            foreach (var entry1 in entries)
            {
                entry1.Owner = entries;
                SetOwner(entry1.Entries);
            }
        }
    }

    public override string ToString()
    {
        // Example: two entries that print as e1 and e2 give "[{ e1 }, { e2 }]".
        var entries = AsReadOnly().Select(entry => $"{{ {entry} }}");
        return $"[{string.Join(", ", entries)}]";
    }

    #endregion

    #region ICloneable Members

    object ICloneable.Clone()
    {
        return ObjectCloner.Clone(this);
    }

    #endregion

    #region IPlayerOutline Members

    /// <summary>
    /// With topLevel set, each top-level entry is cloned with its children cleared; otherwise the
    /// whole tree is cloned. When constrainTo is given, header entries and entries whose
    /// ReferenceGuid is listed are kept, along with the ancestors of any kept entry.
    /// </summary>
    public IList<IPlayerOutlineItem> GetItems(Zaldaren.Player.IPlayerService service, bool topLevel, List<Guid> constrainTo)
    {
        ITocEntries entries = new TocEntries();
        if (topLevel)
        {
            foreach (var entry in this)
            {
                // clone and empty nested entries list
                var clone = (ITocEntry)((ICloneable)entry).Clone();
                clone.Entries?.Clear();
                entries.Add(clone);
            }
        }
        else
        {
            entries = Clone();
        }

        if (constrainTo != null)
        {
            entries.Prune(item => item is ITocHeaderEntry || constrainTo.Contains(item.ReferenceGuid), false);
        }

        // Entries whose IsValid is false are removed before conversion.
        entries.RemoveAll(item => !item.IsValid);

        return entries.ConvertAll<IPlayerOutlineItem>(item => item);
    }

    #endregion

    /// <summary>
    /// Returns true when at least one entry survived.
    /// </summary>
    public bool Prune(Predicate<ITocEntry> match, bool ignoreChildren)
    {
        return PruneWork(this, match, ignoreChildren);
    }

    /// <summary>
    /// Children are pruned before their parent is judged. A null or empty list returns false.
    /// Example: scene S fails keepMatch but its slide x passes, so x is kept, wasChildKeep is true
    /// and S stays. With ignoreChildren set, S is removed even though x passed.
    /// </summary>
    private static bool PruneWork(ITocEntries entries, Predicate<ITocEntry> keepMatch, bool ignoreChildren)
    {
        bool wasKeep = false;
        var readOnly = entries?.AsReadOnly();
        int n = readOnly?.Count ?? 0;

        if (n == 0)
        {
            return false;
        }

        // Walking backwards means a removal does not shift the entries still to be visited.
        for (int i = n - 1; i >= 0; --i)
        {
            var entry = readOnly[i];
            bool wasChildKeep = PruneWork(entry.Entries, keepMatch, ignoreChildren);

            if (keepMatch(entry) || (!ignoreChildren && wasChildKeep))
            {
                wasKeep = true;
            }
            else
            {
                entries.Remove(entry);
            }
        }

        return wasKeep;
    }

    /// <summary>
    /// Removes scene entries that have no children at any depth. The result is always this list.
    /// </summary>
    public ITocEntries DeleteEmptyScenes()
    {
        return DeleteEmptyScenes(this);
    }

    private ITocEntries DeleteEmptyScenes(ITocEntries entries)
    {
        var r = entries.AsReadOnly();
        for (var i = r.Count - 1; i >= 0; i--)
        {
            var tocEntry = r[i];
            if (tocEntry is ITocSceneEntry scene && scene.Entries.Count == 0)
            {
                entries.Remove(scene);
            }

            var l = tocEntry.Entries;
            if (l != null && l.Count > 0)
            {
                DeleteEmptyScenes(tocEntry.Entries);
            }
        }

        return this;
    }
}
