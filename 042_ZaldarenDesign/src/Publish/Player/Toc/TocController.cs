/*
 * Gives the table-of-contents code one access point to the current project's table of contents
 * model. Model is looked up again on every call, so it always reflects the current ProjectFile and
 * ProjectProvider. The get, set, reset, backup and restore calls do nothing when Model is null,
 * but the deleted-item calls use Model directly and so need an open project.
 */
using System.Collections.Generic;
using Zaldaren.Design.Publish.Player.Toc.Model;

namespace Zaldaren.Design.Publish.Player.Toc
{
    internal sealed class TocController
    {
        public ITableOfContents Model
        {
            get
            {
                // ProjectFile.Current is checked first, so while no project file is open no table
                // of contents is returned, whatever the provider holds.
                if (null == ProjectFile.Current)
                    return null;

                return ProjectProvider.Current?.TableOfContents;
            }
        }

        public ITocEntries GetToc()
        {
            return Model?.GetToc(null);
        }

        public void SetToc(ITocEntries toc)
        {
            Model?.SetToc(toc);
        }

        public void ResetToc()
        {
            Model?.Reset();
        }

        public void BackupEntries()
        {
            Model?.BackupEntries();
        }

        public void RestoreEntries()
        {
            Model?.RestoreEntries();
        }

        public void RememberDeletedItem(ITocEntry tocEntry)
        {
            // The Contains checks keep DeletedItems free of duplicates, and forgetting an item
            // that was never remembered does nothing.
            if (!Model.DeletedItems.Contains(tocEntry))
                Model.DeletedItems.Add(tocEntry);
        }

        public void ForgetDeletedItem(ITocEntry tocEntry)
        {
            if (Model.DeletedItems.Contains(tocEntry))
                Model.DeletedItems.Remove(tocEntry);
        }

        public IList<ITocEntry> GetDeletedItems()
        {
            return Model.DeletedItems;
        }
    }
}
