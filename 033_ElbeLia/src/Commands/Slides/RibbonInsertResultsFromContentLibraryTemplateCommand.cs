/*
 * Ribbon command for result slides. It restricts the category to Result and uses the base defaults
 * for slide types and built-in layouts, so every valid Result type and every Result layout in a
 * subgroup is offered. No filters are preselected. Unlike the base, it is visible whenever the
 * slides tab is supported, and it is enabled only when the current scene is not a question bank.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Import.Common;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using ElbeLia.Templates;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Commands.Slides
{
    internal class RibbonInsertResultsFromContentLibraryTemplateCommand : RibbonInsertFromContentLibraryTemplateCommand
    {
        public override string Text => Resources.Results;

        public override string ToolTipTitle => Resources.InsertResultsToolTip;

        protected override IEnumerable<SlideCategory> SlideCategories => new[] { SlideCategory.Result };

        protected override IEnumerable<SlideType> SlideTypeFiltersToApply => Enumerable.Empty<SlideType>();

        protected RibbonInsertResultsFromContentLibraryTemplateCommand() : base(new BuiltInSlideFactory(), new InsertInteractionOperationFactory(Rules.ApplicationRules, () => ProgramState.UndoManager), new SlideInsertion(new SceneSelection(), new SlideSelection()), new Factory(Zaldaren.ContentLibrary.View.Factory.SlideUsages, Zaldaren.ContentLibrary.View.Factory.TemplateUsages), new ImportTransactionFactory(ProjectProvider.Instance))
        {
            QuickAccessKey = "NQ";
            Image = SR.GetSharedImage(SharedImages.RESULTS_16x16);
            // Adds CurrentSlideChanged to the flags already set, without clearing any that are
            // there.
            Events |= ProjectEvent.CurrentSlideChanged;
        }

        protected override void OnUpdate()
        {
            // The View check of the base OnUpdate does not apply here.
            Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
            Enabled = Visible && ProgramState.CurrentScene is not IQuestionBankScene;
        }
    }
}
