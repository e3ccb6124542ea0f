/*
 * Ribbon command for graded questions. It limits the picker to the graded question slide type,
 * preselects no filters, and offers only built-in layouts in the graded question subgroup. Heading
 * is fixed to the graded questions text, bypassing the base category switch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Commands.Slides
{
    internal class RibbonInsertGradedQuestionsFromContentLibraryTemplateCommand : RibbonInsertQuestionsFromContentLibraryTemplateCommand
    {
        public override string Text => Resources.RibbonInsertGradedCommandText;

        protected sealed override string TransactionName => Resources.RibbonInsertGradedCommandTransactionName;

        public sealed override string ToolTipTitle => Resources.RibbonInsertGradedQuestionsCommandToolTip;
        public sealed override string Heading => Resources.GradedQuestions;

        protected sealed override IEnumerable<SlideType> SlideTypeFiltersToApply => Enumerable.Empty<SlideType>();

        /// <summary>
        /// Narrows the base list, already limited to the Question category and to layouts in some
        /// subgroup, to the graded subgroup only.
        /// </summary>
        protected sealed override IEnumerable<InsertSlideLayout> InsertSlideLayouts => base.InsertSlideLayouts.Where(layout => InsertSlideLayoutData.GetSubGroup(layout) == InsertSlideSubGroups.GradedQuestions);

        protected sealed override IEnumerable<SlideType> IncludedSlideTypes => new[] { SlideType.GradedQuestion };

        /// <summary>
        /// Protected so that the menu variant can derive from this command.
        /// </summary>
        protected RibbonInsertGradedQuestionsFromContentLibraryTemplateCommand()
        {
            QuickAccessKey = "G";
            Image = SR.GetSharedImage(SharedImages.INTERACTION_GRADED_16x16);
            Shortcut = Shortcut.CtrlQ;
        }
    }
}
