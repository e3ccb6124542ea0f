/*
 * Builds a player outline that shows only selected items from the project's table of contents.
 * GetItems reads the TOC afresh and asks the subclass for selected guids. It adds the guid of
 * every ancestor of a selected entry, then rebuilds the tree from clones of the kept entries. The
 * scene variant selects each scene with all its slides; the slide variant selects slides only, so
 * their scenes and headers enter as ancestors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Player;

namespace Zaldaren.Design
{
	public abstract class SelectedItemsPlayerOutlineBase : IPlayerOutline
	{
		/// <summary>
		/// Selected guids plus ancestor guids. BuildGuidList sets it and TryCreateNewEntry reads
		/// it, so it is filled in by each GetItems call.
		/// </summary>
		private List<Guid> guids;

		private ITocEntries projectToc;

		public IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null)
		{
			projectToc = ProjectProvider.Current.TableOfContents.GetToc(null);

			BuildGuidList();

			return projectToc.SelectMany(BuildToc).ToList().Cast<IPlayerOutlineItem>().ToList();
		}

		private void BuildGuidList()
		{
			var selectedGuids = GetSelectedGuids();
			var parentGuids = projectToc.SelectMany(t => BuildParentGuidList(t, selectedGuids));

			this.guids = selectedGuids.Concat(parentGuids).ToList();
		}

		/// <summary>
		/// Returns the entry's guid when a direct child is selected or any descendant produced
		/// guids, followed by those descendant guids. For example, header H holding scene S holding
		/// selected slide L gives S at S's level and H, S at H's level.
		/// </summary>
		private IEnumerable<Guid> BuildParentGuidList(ITocEntry entry, IEnumerable<Guid> selectedGuids)
		{
			var guidList = new List<Guid>();

			if (entry.Entries.Any(t => selectedGuids.Contains(t.ReferenceGuid)))
			{
				guidList.Add(entry.ReferenceGuid);
			}
			var childGuids = entry.Entries.SelectMany(e => BuildParentGuidList(e, selectedGuids));

			if (!childGuids.Any())
			{
				return guidList;
			}
			if (!guidList.Contains(entry.ReferenceGuid))
			{
				guidList.Add(entry.ReferenceGuid);
			}
			guidList.AddRange(childGuids);
			return guidList;
		}

		/// <summary>
		/// A kept entry becomes a clone whose children are its kept descendants. A dropped entry is
		/// replaced in the returned list by its kept descendants, which move up a level. When the
		/// clone's Entries is null, its children land beside it.
		/// </summary>
		private IEnumerable<ITocEntry> BuildToc(ITocEntry entry)
		{
			var tocEntries = new TocEntries();
			var newEntry = TryCreateNewEntry(entry);
			var childEntryList = (newEntry != null ? newEntry.Entries : null) ?? tocEntries;
			childEntryList.AddRange(AddSelectedChildren(entry));
			if (newEntry != null)
			{
				tocEntries.Add(newEntry);
			}
			return tocEntries;
		}

		private IEnumerable<ITocEntry> AddSelectedChildren(ITocEntry sourceEntry)
		{
			return sourceEntry.Entries.SelectMany(BuildToc);
		}

		/// <summary>
		/// Clones copy only the fields shown below and none of the source's child entries; any
		/// other entry type throws ArgumentException.
		/// </summary>
		private ITocEntry TryCreateNewEntry(ITocEntry entry)
		{
			if (!guids.Contains(entry.ReferenceGuid))
			{
				return null;
			}

			switch (entry)
			{
				case TocSlideDrawEntry slideDrawEntry:
					return CloneSlideDrawEntry(slideDrawEntry);
				case TocSceneEntry sceneEntry:
					return CloneSceneEntry(sceneEntry);
				case TocSlideEntry slideEntry:
					return CloneSlideEntry(slideEntry);
				case IPlayerSlideDraw playerSlideDraw:
					return CloneSlideDraw(playerSlideDraw);
				case TocHeaderEntry headerEntry:
					return CloneHeaderEntry(headerEntry);
				default:
					throw new ArgumentException("SelectedSlidesPlayerOutline.CreateNewEntry entry type not expected. Type: " + entry.GetType().FullName);
			}
		}

		private ITocEntry CloneSlideDrawEntry(TocSlideDrawEntry entry)
		{
			return new TocSlideDrawEntry(entry.SlideDraw)
			{
				ShowSlideDrawContent = entry.ShowSlideDrawContent
			};
		}

		private ITocEntry CloneSceneEntry(TocSceneEntry entry)
		{
			return new TocSceneEntry(entry.Scene);
		}

		private ITocEntry CloneSlideEntry(TocSlideEntry entry)
		{
			return new TocSlideEntry(entry.Slide);
		}

		private ITocEntry CloneSlideDraw(IPlayerSlideDraw entry)
		{
			return new TocSlideDrawEntry(entry);
		}

		private ITocEntry CloneHeaderEntry(TocHeaderEntry entry)
		{
			return new TocHeaderEntry
			{
				Name = entry.Name
			};
		}

		protected abstract IEnumerable<Guid> GetSelectedGuids();
	}

	public sealed class SelectedScenesPlayerOutline : SelectedItemsPlayerOutlineBase
	{
		private readonly ISelectedScenesProvider selectedScenesProvider;

		public SelectedScenesPlayerOutline(ISelectedScenesProvider selectedScenesProvider)
		{
			this.selectedScenesProvider = selectedScenesProvider;
		}

		protected override IEnumerable<Guid> GetSelectedGuids()
		{
			var scenes = this.selectedScenesProvider.SelectedScenes;
			if (scenes.Any())
			{
				// Each scene's own guid plus the guids of all its slides, so whole scenes are
				// kept.
				return scenes.Select(s => s.Guid).Concat(scenes.SelectMany(s => s.Slides).Select(s => s.Guid));
			}
			return Enumerable.Empty<Guid>();
		}
	}

	public sealed class SelectedSlidesPlayerOutline : SelectedItemsPlayerOutlineBase
	{
		private readonly ISelectedSlidesProvider selectedSlidesProvider;

		public SelectedSlidesPlayerOutline(ISelectedSlidesProvider selectedSlidesProvider)
		{
			this.selectedSlidesProvider = selectedSlidesProvider;
		}

		protected override IEnumerable<Guid> GetSelectedGuids()
		{
			return selectedSlidesProvider.SelectedSlides.Select(s => s.Guid);
		}
	}
}
