/*
 * Performs slide-master and layout edits for the chat tools. It switches the editor into master
 * view, computes strip order and where to land after deletions, decides whether a master or layout
 * may be deleted, and inserts, duplicates, copies, moves, renames and deletes items. Mutating
 * methods register the affected collection or item on the given IUndoGroup before changing it,
 * then return a MasterLayoutOperationOutcome with the item key, display name, localized message
 * and touched layout. Delete methods first ask GetDeleteBlockReason, pick the neighbouring strip
 * item before removing, and can then navigate there through NavigateTo, which enters master view
 * first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Undo;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;

internal sealed class MasterLayoutOperationsHelper
{
    /// <summary>
    /// Title used in InsertMaster's failure outcomes, where there is no master yet to name.
    /// </summary>
    private const string FallbackMasterTitle = "Master";

    /// <summary>
    /// Used only by InsertMaster, to reach the master collection of the project's default theme.
    /// </summary>
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;

    public MasterLayoutOperationsHelper(IStorylineContext storylineContext, ProjectModelHelper projectModelHelper)
    {
        this.storylineContext = storylineContext;
        this.projectModelHelper = projectModelHelper;
    }

    /// <summary>
    /// Instance form of the static routine, bound to this helper's project model; NavigateTo and
    /// SelectInStrip call it before touching the strip.
    /// </summary>
    public void EnsureMasterView()
    {
        EnsureContentSlideMasterView(projectModelHelper);
    }

    /// <summary>
    /// Does nothing without a slide view. With no content target it only enters master view if
    /// needed. Otherwise it shows the resolved target, entering master view first when the editor
    /// is elsewhere.
    /// </summary>
    public static void EnsureContentSlideMasterView(ProjectModelHelper projectModelHelper)
    {
        if (BaseCommand.SlideView is not { } slideView) return;

        var targetLayout = ResolveContentMasterViewTarget(projectModelHelper);
        if (targetLayout == null)
        {
            if (BaseCommand.View != ViewType.SlideMaster)
            {
                slideView.EnterMasterSlideView();
            }

            return;
        }

        // When master view is already open on a content master or layout,
        // ResolveContentMasterViewTarget has returned that same item, so it is shown without
        // re-entering the view.
        if (BaseCommand.View == ViewType.SlideMaster &&
            ProjectProvider.CurrentSlide is IBaseLayout activeLayout &&
            IsContentMasterOrLayout(activeLayout))
        {
            slideView.ShowMasterOrLayout(activeLayout);
            return;
        }
        if (BaseCommand.View != ViewType.SlideMaster)
        {
            slideView.EnterMasterSlideView();
        }

        slideView.ShowMasterOrLayout(targetLayout);
    }

    /// <summary>
    /// Adds the strip as an undo token, then opens and immediately closes a grouping on the undo
    /// manager with RefreshMasterStrip as its callback; the using block is empty, so the grouping
    /// holds no changes of its own.
    /// </summary>
    public void RegisterMasterStripUndoRefresh(IUndoGroup undoGroup)
    {
        var strip = BaseCommand.SlideView?.Strip;
        // Skips silently when there is no group or no strip.
        if (undoGroup == null || strip == null) { return; }

        undoGroup.AddToken(strip);
        using (UndoExtensions.UndoManager.BeginUndoGrouping(null, RefreshMasterStrip)) { }
    }

    /// <summary>
    /// Null is ignored. When a strip exists, the layout's theme is marked dirty before it is
    /// assigned as DefaultLayout, as RefreshMasterStrip also does; without a strip the slide view
    /// shows the layout directly.
    /// </summary>
    public void NavigateTo(IBaseLayout layout)
    {
        if (layout == null) { return; }

        EnsureMasterView();
        if (BaseCommand.SlideView?.Strip is { } strip)
        {
            layout.Theme?.MakeDirty();
            strip.DefaultLayout = layout;
            return;
        }

        BaseCommand.SlideView?.ShowMasterOrLayout(layout);
    }

    /// <summary>
    /// Each content master is followed by all its layouts, so masters A (a1, a2) and B (b1) give A,
    /// a1, a2, B, b1. A new list is built on every call.
    /// </summary>
    public IReadOnlyList<IBaseLayout> GetStripOrder()
    {
        var items = new List<IBaseLayout>();
        foreach (var master in projectModelHelper.GetContentMasters())
        {
            items.Add(master);
            items.AddRange(master.GetAllLayouts());
        }

        return items;
    }

    /// <summary>
    /// Finds deleting by reference or by case-insensitive UniqueKey, then returns the nearest
    /// non-excluded item after it, else the nearest before it, else null. With order A, a1, a2, B
    /// and a2 deleted the result is B; if B is excluded, a1.
    /// </summary>
    public IBaseLayout? GetAdjacentAfterDelete(IBaseLayout deleting, System.Collections.Generic.ISet<string>? excludingIds = null)
    {
        var items = GetStripOrder().ToList();
        var index = items.FindIndex(item => ReferenceEquals(item, deleting) ||
                                            string.Equals(item.UniqueKey, deleting.UniqueKey, StringComparison.OrdinalIgnoreCase));
        if (index < 0)
        {
            // Item not in the strip: fall back to the last non-excluded item.
            return items.LastOrDefault(item => !IsExcluded(item, excludingIds));
        }

        // The forward search runs first, so the following item wins over the preceding one.
        for (var i = index + 1; i < items.Count; i++)
        {
            if (!IsExcluded(items[i], excludingIds)) { return items[i]; }
        }

        for (var i = index - 1; i >= 0; i--)
        {
            if (!IsExcluded(items[i], excludingIds)) { return items[i]; }
        }

        return null;
    }

    /// <summary>
    /// Computes where the strip should return after master/layout deletes, skipping every
    /// item in the deleted set (including the layouts of deleted masters).
    /// </summary>
    public IBaseLayout? GetNavigationTargetAfterDeletes(IReadOnlyList<IBaseLayout> deleting)
    {
        // Null or empty input gives no target.
        if (deleting == null || deleting.Count == 0) { return null; }

        // Keys are case-insensitive to match GetAdjacentAfterDelete's lookup. A deleted master
        // also takes all its layouts, so their keys are added too.
        var removed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var item in deleting)
        {
            if (item == null) { continue; }

            removed.Add(item.UniqueKey);
            if (item is IMasterSlide master)
            {
                foreach (var layout in master.GetAllLayouts())
                {
                    removed.Add(layout.UniqueKey);
                }
            }
        }

        // Anchors at the first removed item in strip order, so the search starts from the top of
        // the deleted block; if no removed key is in the strip, deleting[0] is the anchor. With A,
        // a1, a2, B, b1 and A deleted, A, a1 and a2 are removed, the anchor is A and the result is
        // B.
        var first = GetStripOrder().ToList().FirstOrDefault(item => IsExcluded(item, removed))
                    ?? deleting[0];
        return GetAdjacentAfterDelete(first, removed);
    }

    public void SelectInStrip(IBaseLayout layout)
    {
        if (layout == null) { return; }

        EnsureMasterView();
        if (BaseCommand.SlideView?.Strip is { } strip)
        {
            strip.DefaultLayout = layout;
            return;
        }

        BaseCommand.SlideView?.ShowMasterOrLayout(layout);
    }

    /// <summary>
    /// A master may be deleted only when unused and at least two content masters share its role,
    /// counting itself if listed, so the last master of a role is kept.
    /// </summary>
    public static bool CanDeleteMaster(IMasterSlide master, IReadOnlyList<IMasterSlide> contentMasters)
    {
        if (master == null || master.UseCount > 0) { return false; }

        return contentMasters.Count(m => m.Role == master.Role) >= 2;
    }

    /// <summary>
    /// A layout may be deleted only when unused and its master has at least two layouts; a null
    /// MasterSlide makes the lifted comparison false.
    /// </summary>
    public static bool CanDeleteLayout(ILayout layout)
    {
        if (layout == null || layout.UseCount > 0) { return false; }

        return layout.MasterSlide?.LayoutCount >= 2;
    }

    /// <summary>
    /// Allows deleting a fully unused content master as long as every layout in that master
    /// is also a delete candidate in this request (so no used layout is removed).
    /// </summary>
    public static bool ShouldPromoteFullyUnusedMasterForLayoutDeletes(
        IMasterSlide master,
        IReadOnlyCollection<ILayout> requestedLayoutsUnderMaster,
        IReadOnlyList<IMasterSlide> contentMasters)
    {
        // A null or used master, or an empty request, never promotes.
        if (master == null || master.UseCount > 0 ||
            requestedLayoutsUnderMaster == null || requestedLayoutsUnderMaster.Count == 0)
        {
            return false;
        }

        if (!CanDeleteMaster(master, contentMasters))
        {
            return false;
        }

        // A master without layouts is not promoted.
        var allLayouts = master.GetAllLayouts().ToList();
        if (allLayouts.Count == 0) { return false; }
        var requestedIds = new HashSet<string>(
            requestedLayoutsUnderMaster.Select(layout => layout.UniqueKey),
            StringComparer.OrdinalIgnoreCase);

        // When some layouts are deletable one by one, only those must all be in the request; used
        // or last layouts need not be listed. For a master with unused L1 and L2, both must be
        // requested.
        var unusedLayoutCandidates = allLayouts.Where(CanDeleteLayout).ToList();
        if (unusedLayoutCandidates.Count > 0)
        {
            return unusedLayoutCandidates.All(layout => requestedIds.Contains(layout.UniqueKey));
        }

        // When no single layout can be deleted on its own, every layout of the master must be requested.
        return allLayouts.All(layout => requestedIds.Contains(layout.UniqueKey));
    }

    /// <summary>
    /// The display name is the item's Name, or null for a null item.
    /// </summary>
    public static string? GetUserFacingName(IBaseLayout? item)
    {
        return item?.Name;
    }

    /// <summary>
    /// Returns a localized reason the item can't be deleted, or null when deletion is allowed or
    /// the item is neither a master nor a layout. In-use is checked before the last-of-its-kind
    /// rule, so a used master or layout reports the in-use message.
    /// </summary>
    public static string? GetDeleteBlockReason(IBaseLayout? item, IReadOnlyList<IMasterSlide> contentMasters)
    {
        if (item is IMasterSlide master)
        {
            if (master.UseCount > 0)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.SkipDeleteInUseFormat, GetUserFacingName(master));
            }

            if (!CanDeleteMaster(master, contentMasters))
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.SkipDeleteLastMasterFormat, GetUserFacingName(master));
            }

            return null;
        }

        if (item is ILayout layout)
        {
            if (layout.UseCount > 0)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.SkipDeleteInUseFormat, GetUserFacingName(layout));
            }

            if (!CanDeleteLayout(layout))
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.SkipDeleteLastLayoutFormat, GetUserFacingName(layout));
            }

            return null;
        }

        return null;
    }

    /// <summary>
    /// Fails when there is no master collection or no content master. Otherwise it duplicates the
    /// Content master of the theme named Clean, or the first content master when that theme or role
    /// is absent, into the project's master collection.
    /// </summary>
    public MasterLayoutOperationOutcome InsertMaster(string? name, IUndoGroup undoGroup)
    {
        var masterSlides = storylineContext.Project?.DefaultTheme?.MasterSlides;
        var masters = projectModelHelper.GetContentMasters().ToList();
        if (masterSlides == null || masters.Count == 0)
        {
            return MasterLayoutOperationOutcome.Failure(null, FallbackMasterTitle, "No project is open.");
        }

        var sourceMaster = masters[0];
        var desiredMaster = ThemesProvider.Current.GetThemeByName("Clean")?.GetMasterForRole("Content");
        if (desiredMaster == null) { desiredMaster = sourceMaster; }

        // The collection is registered with the undo group before Duplicate changes it.
        undoGroup.Add(masterSlides);
        var newMasterSlide = desiredMaster.Duplicate(masterSlides, true, true);
        if (newMasterSlide == null)
        {
            return MasterLayoutOperationOutcome.Failure(null, FallbackMasterTitle, "The slide master could not be inserted.");
        }

        // New Guids for the master and every layout, so the copy never shares a Guid with its
        // source.
        newMasterSlide.Guid = Guid.NewGuid();
        foreach (var newLayout in newMasterSlide.Layouts)
        {
            newLayout.Guid = Guid.NewGuid();
        }

        // Without a name the copy keeps the name Duplicate gave it; with one, the trimmed name is
        // made unique while ignoring the new master itself in the lookup.
        if (!string.IsNullOrWhiteSpace(name))
        {
            newMasterSlide.Name = MakeUniqueMasterName(masterSlides, name.Trim(), newMasterSlide);
        }

        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.CreateMasterSuccessFormat, GetUserFacingName(newMasterSlide));
        return MasterLayoutOperationOutcome.Success(newMasterSlide.UniqueKey, GetUserFacingName(newMasterSlide), successMessage, newMasterSlide);
    }

    /// <summary>
    /// Creates a uniquely named layout in master (base name Custom when none is given). It is
    /// placed after the current slide when that is a listed layout of this master, first when it
    /// belongs to this master but isn't listed, and last otherwise.
    /// </summary>
    public MasterLayoutOperationOutcome InsertLayout(IMasterSlide master, string? name, IUndoGroup undoGroup)
    {
        undoGroup.Add(master.Layouts);
        var layoutName = string.IsNullOrWhiteSpace(name) ? MakeUniqueLayoutName(master, null) : MakeUniqueLayoutName(master, name.Trim());
        var allLayouts = master.Layouts.AsReadOnly();
        // The chained casts yield null unless the current slide is a layout.
        var insertAfter = ProjectProvider.CurrentSlide as IBaseLayout as ILayout;
        var newLayout = master.CreateLayoutInstance();
        newLayout.Name = layoutName;
        if (insertAfter != null && ReferenceEquals(insertAfter.MasterSlide, master) && allLayouts.IndexOf(insertAfter) >= 0)
        {
            // If inserting after the current layout fails, the new layout is appended.
            if (!master.Layouts.TryInsertAfter(insertAfter, newLayout))
            {
                master.Layouts.Add(newLayout);
            }
        }
        else if (insertAfter != null && ReferenceEquals(insertAfter.MasterSlide, master))
        {
            master.Layouts.InsertFirst(newLayout);
        }
        else
        {
            master.Layouts.Add(newLayout);
        }

        newLayout.ResetUseCounts();
        newLayout.ShowTitle = true;
        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.CreateLayoutSuccessFormat, GetUserFacingName(newLayout));
        return MasterLayoutOperationOutcome.Success(newLayout.UniqueKey, GetUserFacingName(newLayout), successMessage, newLayout);
    }

    /// <summary>
    /// Same steps as InsertMaster for a given source in its own collection: register, duplicate,
    /// assign new Guids, and rename uniquely when a name is given.
    /// </summary>
    public MasterLayoutOperationOutcome DuplicateMaster(IMasterSlide source, string? name, IUndoGroup undoGroup)
    {
        undoGroup.Add(source.MasterSlides);
        var duplicate = source.Duplicate(source.MasterSlides, true, true);
        if (duplicate == null)
        {
            return MasterLayoutOperationOutcome.Failure(source.UniqueKey, GetUserFacingName(source), "The slide master could not be duplicated.");
        }

        duplicate.Guid = Guid.NewGuid();
        foreach (var layout in duplicate.Layouts)
        {
            layout.Guid = Guid.NewGuid();
        }

        if (!string.IsNullOrWhiteSpace(name))
        {
            duplicate.Name = MakeUniqueMasterName(source.MasterSlides, name.Trim(), duplicate);
        }

        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.DuplicateMasterSuccessFormat, GetUserFacingName(duplicate));
        return MasterLayoutOperationOutcome.Success(duplicate.UniqueKey, GetUserFacingName(duplicate), successMessage, duplicate);
    }

    /// <summary>
    /// The clone gets a unique name within the source's master, based on Custom rather than the
    /// source's name when none is given. It goes right after the source, first if the source isn't
    /// listed, and last if inserting after the source fails.
    /// </summary>
    public MasterLayoutOperationOutcome DuplicateLayout(ILayout source, string? name, IUndoGroup undoGroup)
    {
        var masterSlide = source.MasterSlide;
        undoGroup.Add(masterSlide.Layouts);
        var duplicate = (ILayout)source.Clone();
        duplicate.Name = string.IsNullOrWhiteSpace(name) ? MakeUniqueLayoutName(masterSlide, null) : MakeUniqueLayoutName(masterSlide, name.Trim());
        if (masterSlide.Layouts.AsReadOnly().IndexOf(source) >= 0)
        {
            if (!masterSlide.Layouts.TryInsertAfter(source, duplicate))
            {
                masterSlide.Layouts.Add(duplicate);
            }
        }
        else
        {
            masterSlide.Layouts.InsertFirst(duplicate);
        }

        duplicate.ResetUseCounts();
        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.DuplicateLayoutSuccessFormat, GetUserFacingName(duplicate));
        return MasterLayoutOperationOutcome.Success(duplicate.UniqueKey, GetUserFacingName(duplicate), successMessage, duplicate);
    }

    /// <summary>
    /// Unlike DuplicateLayout, an empty name falls back to the source's name made unique in
    /// destination; Title becomes 1_Title if destination already has Title. The copy is always
    /// appended.
    /// </summary>
    public MasterLayoutOperationOutcome CopyLayoutToMaster(ILayout source, IMasterSlide destination, string? name, IUndoGroup undoGroup)
    {
        undoGroup.Add(destination.Layouts);
        var duplicate = (ILayout)source.Clone();
        duplicate.Name = string.IsNullOrWhiteSpace(name) ? MakeUniqueLayoutName(destination, source.Name) : MakeUniqueLayoutName(destination, name.Trim());
        destination.Layouts.Add(duplicate);
        duplicate.ResetUseCounts();
        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.CopyLayoutSuccessFormat, GetUserFacingName(duplicate), GetUserFacingName(destination));
        return MasterLayoutOperationOutcome.Success(duplicate.UniqueKey, GetUserFacingName(duplicate), successMessage, duplicate);
    }

    /// <summary>
    /// Moving is copy then delete. The source's delete rules are checked first, so a used layout or
    /// a master's last layout is refused before anything changes. The delete skips navigation, and
    /// the outcome carries the copy's key and title.
    /// </summary>
    public MasterLayoutOperationOutcome MoveLayoutToMaster(ILayout source, IMasterSlide destination, string? name, IUndoGroup undoGroup)
    {
        var allMasters = projectModelHelper.GetContentMasters().ToList();
        var blockReason = GetDeleteBlockReason(source, allMasters);
        if (blockReason != null)
        {
            return MasterLayoutOperationOutcome.Failure(source.UniqueKey, GetUserFacingName(source), blockReason);
        }

        // Registers the collection DeleteLayout removes the source from, so that removal joins the
        // same undo group.
        undoGroup.Add(source.Layouts);
        var copyOutcome = CopyLayoutToMaster(source, destination, name, undoGroup);
        if (!copyOutcome.IsSuccess)
        {
            return copyOutcome;
        }

        var deleteOutcome = DeleteLayout(source, undoGroup, navigateAfter: false);
        if (!deleteOutcome.IsSuccess)
        {
            return deleteOutcome;
        }

        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.MoveLayoutSuccessFormat, copyOutcome.Title, GetUserFacingName(destination));
        return MasterLayoutOperationOutcome.Success(copyOutcome.ItemId, copyOutcome.Title, successMessage, copyOutcome.TouchedLayout);
    }

    /// <summary>
    /// The trimmed name is set as given, without the uniqueness step the insert methods use; the
    /// message format depends on whether the item is a master or a layout.
    /// </summary>
    public MasterLayoutOperationOutcome Rename(IBaseLayout item, string newName, IUndoGroup undoGroup)
    {
        undoGroup.Add(item);
        var oldName = GetUserFacingName(item);
        item.Name = newName.Trim();
        var successMessage = item is IMasterSlide
            ? string.Format(CultureInfo.CurrentCulture, Resources.RenameMasterSuccessFormat, oldName, GetUserFacingName(item))
            : string.Format(CultureInfo.CurrentCulture, Resources.RenameLayoutSuccessFormat, oldName, GetUserFacingName(item));
        return MasterLayoutOperationOutcome.Success(item.UniqueKey, GetUserFacingName(item), successMessage, item);
    }

    /// <summary>
    /// The navigation target is computed while the master still appears in strip order. Passing the
    /// master alone is enough, because GetNavigationTargetAfterDeletes adds its layouts to the
    /// excluded set.
    /// </summary>
    public MasterLayoutOperationOutcome DeleteMaster(IMasterSlide master, IUndoGroup undoGroup, bool navigateAfter = true)
    {
        var masters = projectModelHelper.GetContentMasters().ToList();
        var blockReason = GetDeleteBlockReason(master, masters);
        if (blockReason != null)
        {
            return MasterLayoutOperationOutcome.Failure(master.UniqueKey, GetUserFacingName(master), blockReason);
        }

        var adjacentAfterDelete = GetNavigationTargetAfterDeletes(new IBaseLayout[] { master });
        // Title and key are captured before removal for the outcome.
        var title = GetUserFacingName(master);
        var itemId = master.UniqueKey;
        master.MasterSlides.Remove(master);
        if (navigateAfter && adjacentAfterDelete != null)
        {
            NavigateTo(adjacentAfterDelete);
        }

        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.DeleteMasterSuccessFormat, title);
        return MasterLayoutOperationOutcome.Success(itemId, title, successMessage, adjacentAfterDelete);
    }

    /// <summary>
    /// Same flow for one layout, using GetAdjacentAfterDelete without exclusions; deleting a1 in A,
    /// a1, a2 lands on a2.
    /// </summary>
    public MasterLayoutOperationOutcome DeleteLayout(ILayout layout, IUndoGroup undoGroup, bool navigateAfter = true)
    {
        var masters = projectModelHelper.GetContentMasters().ToList();
        var blockReason = GetDeleteBlockReason(layout, masters);
        if (blockReason != null)
        {
            return MasterLayoutOperationOutcome.Failure(layout.UniqueKey, GetUserFacingName(layout), blockReason);
        }

        var adjacentAfterDelete = GetAdjacentAfterDelete(layout);
        var title = GetUserFacingName(layout);
        var itemId = layout.UniqueKey;
        layout.Layouts.Remove(layout);
        if (navigateAfter && adjacentAfterDelete != null)
        {
            NavigateTo(adjacentAfterDelete);
        }

        var successMessage = string.Format(CultureInfo.CurrentCulture, Resources.DeleteLayoutSuccessFormat, title);
        return MasterLayoutOperationOutcome.Success(itemId, title, successMessage, adjacentAfterDelete);
    }

    /// <summary>
    /// Prefers the current slide if it is a content master or layout, then the current slide's
    /// master if its role is Content, then the first content master, then the project's default
    /// content master; may return null.
    /// </summary>
    private static IBaseLayout? ResolveContentMasterViewTarget(ProjectModelHelper projectModelHelper)
    {
        var currentSlide = ProjectProvider.CurrentSlide;
        if (currentSlide is IBaseLayout activeLayout && IsContentMasterOrLayout(activeLayout))
        {
            return activeLayout;
        }

        var owningMaster = currentSlide?.MasterSlide;
        if (owningMaster?.Role == "Content")
        {
            return owningMaster;
        }

        return projectModelHelper?.GetContentMasters().FirstOrDefault()
               ?? ProjectProvider.Current?.DefaultTheme?.DefaultContentMaster;
    }

    /// <summary>
    /// A master counts when its own role is Content, a layout when its master's role is.
    /// </summary>
    private static bool IsContentMasterOrLayout(IBaseLayout layout)
    {
        if (layout is IMasterSlide master)
        {
            return master.Role == "Content";
        }

        return layout?.MasterSlide?.Role == "Content";
    }

    /// <summary>
    /// Callback registered by RegisterMasterStripUndoRefresh. It marks the shown layout's theme
    /// dirty, reassigns DefaultLayout and invalidates the strip; it skips when there is no strip or
    /// the selection has no theme.
    /// </summary>
    private static void RefreshMasterStrip()
    {
        var strip = BaseCommand.SlideView?.Strip;
        if (strip == null)
        {
            return;
        }

        var layout = strip.DefaultLayout;
        if (layout?.Theme == null)
        {
            return;
        }

        layout.Theme.MakeDirty();
        strip.DefaultLayout = layout;
        strip.Invalidate();
    }

    /// <summary>
    /// A null set or null item is never excluded.
    /// </summary>
    private static bool IsExcluded(IBaseLayout item, System.Collections.Generic.ISet<string>? excludingIds)
    {
        return excludingIds != null && item != null && excludingIds.Contains(item.UniqueKey);
    }

    /// <summary>
    /// Tries the name, then 1_name, 2_name and so on until no master has it or only exclude does.
    /// An empty name uses the design library's custom-design resource string. Brand, taken by
    /// another master, becomes 1_Brand.
    /// </summary>
    private static string MakeUniqueMasterName(IMasterSlides masterSlides, string desiredName, IMasterSlide? exclude = null)
    {
        var baseName = string.IsNullOrWhiteSpace(desiredName) ? Zaldaren.Design.Properties.Resources.CustomDesign : desiredName;
        var candidate = baseName;
        var counter = 0;
        while (true)
        {
            var existing = masterSlides.GetMasterSlide(candidate);
            if (existing == null || ReferenceEquals(existing, exclude))
            {
                return candidate;
            }

            counter++;
            candidate = counter + "_" + baseName;
        }
    }

    /// <summary>
    /// Same numbering within one master's layouts, with base Custom when empty; there is no
    /// exclude, so any existing layout holding a name makes it taken.
    /// </summary>
    private static string MakeUniqueLayoutName(IMasterSlide master, string? desiredName)
    {
        var baseName = string.IsNullOrWhiteSpace(desiredName) ? "Custom" : desiredName;
        var candidate = baseName;
        var counter = 0;
        while (master.Layouts.GetLayout(candidate) != null)
        {
            counter++;
            candidate = counter + "_" + baseName;
        }

        return candidate;
    }
}
