/*
 * Builds picker data for one quiz sub-group. It makes a single header item named after the
 * sub-group's parent group, holding one child for each layout in that sub-group that isn't
 * excluded, in the order Enum.GetValues returns.
 */
using Zaldaren.Design;
using ElbeLia.Import.Common;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    public sealed class QuizImportViewData : ImportViewData
    {
        private List<InsertSlideLayout> excludes;
        public QuizImportViewData(InsertSlideSubGroups subGroup, List<InsertSlideLayout> excludedLayouts) : base()
        {
            // Stored before LoadSubGroupData runs, because its filter reads this list. The header
            // is added to Items only after its children are filled.
            excludes = excludedLayouts;
            var parentGrouping = new ImportViewItem(InsertSlideGroupData.GetGroupDescription(InsertSlideSubGroupData.GetGroup(subGroup)), System.Guid.NewGuid(), null);
            LoadSubGroupData(subGroup, parentGrouping);
     
            Items.Add(parentGrouping);
        }

        private void LoadSubGroupData(InsertSlideSubGroups subGroup, ImportViewItem headerItem)
        {
            foreach (InsertSlideLayout layout in System.Enum.GetValues(typeof(InsertSlideLayout)))
            {
                if(InsertSlideLayoutData.GetSubGroup(layout) == subGroup && !excludes.Contains(layout))
                {
                    headerItem.AddChild(new QuizImportViewItem(layout));
                }
            }
        }
    }
}
