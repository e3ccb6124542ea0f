/*
 * Shared base for the question commands: fixes the category to Question and the caption, and wires
 * default collaborators into the base constructor. Text, ToolTipTitle and IncludedSlideTypes are
 * made abstract, so each concrete question command must supply them.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Import.Common;
using ElbeLia.Templates;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Commands.Slides
{
    internal abstract class RibbonInsertQuestionsFromContentLibraryTemplateCommand : RibbonInsertFromContentLibraryTemplateCommand
    {
        public abstract override string Text { get; }

        public abstract override string ToolTipTitle { get; }

        protected abstract override IEnumerable<SlideType> IncludedSlideTypes { get; }

        public sealed override string Caption => Properties.Resources.InsertSlide;

        protected sealed override IEnumerable<SlideCategory> SlideCategories => new[] { SlideCategory.Question };

        protected RibbonInsertQuestionsFromContentLibraryTemplateCommand() : base(new BuiltInSlideFactory(), new InsertInteractionOperationFactory(Rules.ApplicationRules, () => ProgramState.UndoManager), new SlideInsertion(new SceneSelection(), new SlideSelection()), new Factory(Zaldaren.ContentLibrary.View.Factory.SlideUsages, Zaldaren.ContentLibrary.View.Factory.TemplateUsages), new ImportTransactionFactory(ProjectProvider.Instance))
        {
        }

        protected override void OnUpdate()
        {
            // Replaces the base check and adds a second condition: both flags also require the app
            // to support the ribbon slides tab, not only View differing from 14.
            Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab && View != 14;
        }
    }
}
