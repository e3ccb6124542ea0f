/*
 * Base ribbon command that opens the content library picker, lets the user choose slides, and
 * inserts them into the current project. Subclasses narrow the picker by overriding the category,
 * slide type, filter and layout properties, which feed both the picker call and the list of
 * built-in slides offered beside library templates. On execute, the command checks the library
 * connection, shows the picker, and splits the chosen metas into built-in layouts and library
 * templates. Built-in-only choices are inserted directly inside one undo group; any library
 * template sends the whole batch through the slide inserter. OnAfterSlidesInserted is the hook
 * that runs afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.View;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Import.Common;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Templates;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands.Slides
{
    public abstract class RibbonInsertFromContentLibraryTemplateCommand : AsyncBaseCommand, IBrowserContext
    {
        /// <summary>
        /// Holds the built-in slides once BuiltInSlides has built them; null until the first
        /// execute.
        /// </summary>
        private IEnumerable<IBuiltInSlide> builtInSlides;
        /// <summary>
        /// Resolved anew on each execute rather than captured once.
        /// </summary>
        private readonly Func<Zaldaren.ContentLibrary.View.IView> view;
        private readonly ITemplateImporterFactory templateImporterFactory;
        private readonly IUsages<ISlideMeta> slideUsages;
        private readonly IBuiltInSlideFactory builtInSlideFactory;
        private readonly IInsertInteractionOperationFactory insertInteractionOperationFactory;
        private readonly IInteractionInsertedHandlerFactory interactionInsertedHandlerFactory;
        private readonly Zaldaren.Model.ISelection<ISlide> slideSelection;
        private readonly ISlideInsertion slideInsertion;
        private readonly IAspectRatioProvider aspectRatioProvider;
        private readonly ISlideInserter slideInserter;

        protected abstract IEnumerable<SlideCategory> SlideCategories { get; }
        protected abstract IEnumerable<SlideType> SlideTypeFiltersToApply { get; }

        /// <summary>
        /// Every valid slide type whose category is among SlideCategories; with categories {
        /// Question } only question types remain.
        /// </summary>
        protected virtual IEnumerable<SlideType> IncludedSlideTypes => SlideType.Valid.Where(slideType => SlideCategories.Contains(slideType.Category));

        protected virtual IEnumerable<SlideType> IncludedSlideTypeFilters => IncludedSlideTypes;

        protected virtual bool IncludeQuizzingFilter => false;

        /// <summary>
        /// Every layout in the enum whose category is in SlideCategories and which also passes
        /// FilterByFeatureFlag.
        /// </summary>
        protected virtual IEnumerable<InsertSlideLayout> InsertSlideLayouts => ((InsertSlideLayout[])Enum.GetValues(typeof(InsertSlideLayout))).Cast<InsertSlideLayout>().Where(insertSlideLayout => SlideCategories.Contains(insertSlideLayout.GetSlideCategory()) && FilterByFeatureFlag(insertSlideLayout));

        /// <summary>
        /// False only for layouts in no subgroup, so those are never offered as built-in slides.
        /// </summary>
        internal static bool FilterByFeatureFlag(InsertSlideLayout layout) => InsertSlideLayoutData.GetSubGroup(layout) != InsertSlideSubGroups.None;

        protected virtual IContentLibraryViewOptions SlideViewOptions => new Zaldaren.ContentLibrary.ViewModel.Internal.SlideViewOptions(true);

        public virtual string Caption => Resources.InsertSlide;

        public virtual string Heading
        {
            get
            {
                // Zero categories or more than one fall back to the generic library heading, and
                // Single below is reached only with exactly one.
                if (SlideCategories.Count() != 1)
                {
                    return Resources.ContentLibrary;
                }
                // A category with no arm here throws, so a subclass adding a new category must
                // also override Heading.
                return SlideCategories.Single() switch
                {
                    SlideCategory.Content => Resources.ContentLibrary,
                    SlideCategory.Question => ElbeLia.Shared.Properties.Resources.Questions,
                    SlideCategory.Result => Resources.Results,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }

        public virtual string SingularInsert => Resources.AndInsertSlide;

        public virtual string PluralInsert => Resources.AndInsertSlidesFormat;

        public virtual string SingularInsertExplicit => Resources.AndInsert1Slide;

        public virtual string OneOrMoreLockedLabelText => Resources.OneOrMoreSelectedSlides;

        /// <summary>
        /// Built on first use and then cached for the life of the command, so later changes to
        /// InsertSlideLayouts are not seen; ToList makes the factory run once per layout.
        /// </summary>
        private IEnumerable<IBuiltInSlide> BuiltInSlides => builtInSlides ?? (builtInSlides = InsertSlideLayouts.Select(insertSlideLayout => builtInSlideFactory.Create(insertSlideLayout)).ToList());

        protected virtual string TransactionName => Resources.NewSlide;

        /// <summary>
        /// Supplies default collaborators to the full constructor. The SlideInserter gets its own
        /// SlideSelection and InteractionInsertedHandlerFactory, separate from the ones this
        /// command uses on the built-in-only path.
        /// </summary>
        protected RibbonInsertFromContentLibraryTemplateCommand(IBuiltInSlideFactory builtInSlideFactory, IInsertInteractionOperationFactory insertInteractionOperationFactory, ISlideInsertion slideInsertion, Templates.IFactory factory, IImportTransactionFactory importTransactionFactory) : this(() => Zaldaren.ContentLibrary.View.Factory.View, new TemplateImporterFactory(Zaldaren.ThreeSixty.Facade.Factory.TemplateFactory, factory), Zaldaren.ContentLibrary.View.Factory.SlideUsages, builtInSlideFactory, insertInteractionOperationFactory, new InteractionInsertedHandlerFactory(), new SlideSelection(), slideInsertion, new AspectRatioProvider(), new SlideInserter(ProjectProvider.Instance, new SlideSelection(), new InteractionInsertedHandlerFactory(), new WaitCursorWrapper(), importTransactionFactory))
        {
        }

        private RibbonInsertFromContentLibraryTemplateCommand(Func<Zaldaren.ContentLibrary.View.IView> view, ITemplateImporterFactory templateImporterFactory, IUsages<ISlideMeta> slideUsages, IBuiltInSlideFactory builtInSlideFactory, IInsertInteractionOperationFactory insertInteractionOperationFactory, IInteractionInsertedHandlerFactory interactionInsertedHandlerFactory, Zaldaren.Model.ISelection<ISlide> slideSelection, ISlideInsertion slideInsertion, IAspectRatioProvider aspectRatioProvider, ISlideInserter slideInserter)
        {
            this.view = view;
            this.slideUsages = slideUsages;
            this.templateImporterFactory = templateImporterFactory;
            this.builtInSlideFactory = builtInSlideFactory;
            this.insertInteractionOperationFactory = insertInteractionOperationFactory;
            this.interactionInsertedHandlerFactory = interactionInsertedHandlerFactory;
            this.slideSelection = slideSelection;
            this.slideInsertion = slideInsertion;
            this.aspectRatioProvider = aspectRatioProvider;
            this.slideInserter = slideInserter;
        }

        protected override void OnUpdate()
        {
            // Both flags follow the same test: the command is shown and enabled unless View equals
            // 14.
            Enabled = Visible = View != 14;
        }

        protected override async System.Threading.Tasks.Task OnExecuteAsync(params object[] values)
        {
            ConnectionStatus connectionStatus;
            // The wait cursor covers only the connection check; it is disposed before the picker
            // dialog opens.
            using (new WaitCursor())
            {
                connectionStatus = await Zaldaren.ThreeSixty.Facade.Factory.Connection.CheckContentLibraryTemplatesStatusAsync().ConfigureAwait(true);
            }
            // Project must be a Story or the cast throws. The picker receives the project's in-use
            // templates and the cached built-in slides, and the chosen metas are materialized at
            // once.
            var slideMetas = view.Invoke().AddSlides(MainFormBase, connectionStatus, IncludedSlideTypes, IncludedSlideTypeFilters, SlideTypeFiltersToApply, IncludeQuizzingFilter, ((Story)Project).InUseTemplates.ToList(), BuiltInSlides, this, SlideViewOptions).ToList();

            // An empty selection means the user chose nothing, so no undo group is opened and
            // OnAfterSlidesInserted does not run.
            if (!slideMetas.Any())
            {
                return;
            }

            // Runs whenever at least one meta was chosen. The after-insert hook on the next line
            // runs even when insertion reports failure.
            await InsertSlidesAsync(ProgramState.UndoManager, new ProjectFileEvents(ProjectFile.Current), slideMetas, View).ConfigureAwait(true);
            OnAfterSlidesInserted();
        }

        private async System.Threading.Tasks.Task InsertSlidesAsync(Zaldaren.Undo.IUndoManager undoManager, IProjectFileEvents projectFileEvents, IEnumerable<ISlideMeta> slideMetas, int currentView)
        {
            // Reuses the array when the caller already passed one, to avoid a second enumeration.
            var slideMetasArray = slideMetas as ISlideMeta[] ?? slideMetas.ToArray();
            // Ids of all layouts in the enum, not only those this command offers, so any built-in
            // pick is recognized.
            var builtInSlideIds = ((InsertSlideLayout[])Enum.GetValues(typeof(InsertSlideLayout))).Select(insertSlideLayout => insertSlideLayout.GetId()).ToList();
            var builtInSlideMetas = slideMetasArray.Where(slideMeta => builtInSlideIds.Contains(slideMeta.Id)).ToList();
            // Except is a set difference, so repeated library metas also collapse into one entry
            // here.
            var contentLibrarySlideMetas = slideMetasArray.Except(builtInSlideMetas).ToList();
            var insertSuccessful = true;
            // Built-in metas mapped back to their layouts; both insertion paths below use this
            // list.
            var insertSlideLayouts = GetInsertSlideLayouts(builtInSlideMetas);

            if (!contentLibrarySlideMetas.Any())
            {
                using (var undoGroup = CommandBase.UndoManager.BeginUndoGrouping(TransactionName))
                {
                    var slides = slideInsertion.Execute(projectFileEvents, new RibbonInsertFromContentLibraryTemplateCommandSlideSource(insertInteractionOperationFactory, insertSlideLayouts)).ToList();
                    // In view 2 the handler runs only when exactly one slide was created; in any
                    // other view, whenever at least one was. Only the first slide is handed on,
                    // and it must hold exactly one interaction shape or Single throws.
                    if (currentView == 2 ? slides.Count == 1 : slides.Any())
                    {
                        insertSuccessful = interactionInsertedHandlerFactory.Create().OnInteractionInserted(slideSelection, slides.First(), slides.First().Shapes.OfType<Zaldaren.Design.Shapes.IInteraction>().Single());
                    }
                    // A false result from the handler undoes everything inserted in this group
                    // before the group is disposed.
                    if (!insertSuccessful)
                    {
                        undoGroup.Rollback();
                    }
                }
            }
            else
            {
                // With any library template present, the slide inserter runs the importers for the
                // library metas, built at the project's aspect ratio, and calls back to insert the
                // built-in layouts. Importer creation is synchronous and only wrapped in a
                // completed task.
                insertSuccessful = await slideInserter.InsertSlidesAsync(importTransaction => System.Threading.Tasks.Task.FromResult<IEnumerable<IImporter>>(templateImporterFactory.CreateImporters(contentLibrarySlideMetas, importTransaction, aspectRatioProvider.GetAspectRatio(Project))), () => slideInsertion.Execute(projectFileEvents, new RibbonInsertFromContentLibraryTemplateCommandSlideSource(insertInteractionOperationFactory, insertSlideLayouts)), ResultsInteractionSource.ContentLibrary, currentView).ConfigureAwait(true);
            }

            // Usage is recorded only for built-in metas, and only when insertion reported success.
            if (insertSuccessful)
            {
                foreach (var slideMeta in builtInSlideMetas)
                {
                    slideUsages.Use(slideMeta);
                }
            }
        }

        /// <summary>
        /// Finds each meta's layout by case-insensitive id; Single throws if no layout or more than
        /// one matches.
        /// </summary>
        protected virtual IEnumerable<InsertSlideLayout> GetInsertSlideLayouts(IEnumerable<ISlideMeta> builtInSlideMetas) => builtInSlideMetas.Select(slideMeta => ((InsertSlideLayout[])Enum.GetValues(typeof(InsertSlideLayout))).Cast<InsertSlideLayout>().Single(insertSlideLayout => insertSlideLayout.GetId().Equals(slideMeta.Id, StringComparison.OrdinalIgnoreCase))).ToList();

        /// <summary>
        /// Does nothing here; runs after every insertion attempt that had a non-empty selection.
        /// </summary>
        protected virtual void OnAfterSlidesInserted()
        {
        }
    }
}
