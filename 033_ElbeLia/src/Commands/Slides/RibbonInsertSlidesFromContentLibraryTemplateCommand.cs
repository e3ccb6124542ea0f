/*
 * Ribbon command for content slides. It offers no built-in layouts, so the picker shows only
 * library templates. The type filter list covers every Content-category type and the quizzing
 * filter is included. After insertion it tells the current project that additional slides were
 * imported. The transaction name, text, tooltip, access key, shortcut and image are its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Properties;
using ElbeLia.Shared;
using ElbeLia.Templates;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Commands.Slides
{
    internal class RibbonInsertSlidesFromContentLibraryTemplateCommand : RibbonInsertFromContentLibraryTemplateCommand
    {
        protected override string TransactionName => Resources.InsertSlidesFromContentLibraryTemplateTransactionName;

        public override string Text => Resources.ContentNewLinePass;

        public override string ToolTipTitle => Resources.InsertSlidesFromContentLibraryTemplateToolTip;

        /// <summary>
        /// Lists the same Content types the base would derive from SlideCategories, written here as
        /// a direct filter.
        /// </summary>
        protected override IEnumerable<SlideType> IncludedSlideTypeFilters => SlideType.Valid.Where(slideType => slideType.Category == SlideCategory.Content);

        protected override IEnumerable<SlideCategory> SlideCategories => new[] { SlideCategory.Content };

        protected override IEnumerable<SlideType> SlideTypeFiltersToApply => Enumerable.Empty<SlideType>();

        protected override bool IncludeQuizzingFilter => true;

        /// <summary>
        /// An empty list leaves BuiltInSlides empty, so the picker offers no built-in slides.
        /// </summary>
        protected override IEnumerable<InsertSlideLayout> InsertSlideLayouts => Enumerable.Empty<InsertSlideLayout>();

        public RibbonInsertSlidesFromContentLibraryTemplateCommand() : base(new BuiltInSlideFactory(), new InsertInteractionOperationFactory(Zaldaren.Design.Rules.ApplicationRules, () => ProgramState.UndoManager), new SlideInsertion(new SceneSelection(), new SlideSelection()), new Factory(Zaldaren.ContentLibrary.View.Factory.SlideUsages, Zaldaren.ContentLibrary.View.Factory.TemplateUsages), new ImportTransactionFactory(ProjectProvider.Instance))
        {
            UpdateEvents = 2u;
            QuickAccessKey = "C";
            Shortcut = Shortcut.CtrlShiftM;
            Image = SR.GetSharedImage(SharedImages.CONTENT_16x16);
        }

        /// <summary>
        /// Also runs when a non-empty selection failed to insert, because the base calls it
        /// regardless of the outcome.
        /// </summary>
        protected override void OnAfterSlidesInserted()
        {
            // The cast throws if the current file is of another type; a null file or a null
            // project skips the dispatch.
            base.OnAfterSlidesInserted();
            ((ProjectFileBase<IProject>)ProjectFile.Current)?.Project?.DispatchImportedAdditionalSlides();
        }
    }
}
