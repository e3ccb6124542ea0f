/*
 * Inserts slides in one import transaction. It builds the built-in slides, creates the importers
 * for the transaction and runs them in order under a wait cursor. It then resolves the imported
 * guids to slides and configures their results interactions. After committing, it passes the first
 * new slide's first interaction to an inserted-interaction handler. The transaction is aborted on
 * a failed importer or on any exception, and it is disposed at the end in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using IResultsInteraction = ElbeLia.Shapes.Interactions.IResultsInteraction;

namespace ElbeLia.Import.Common;

public sealed class SlideInserter(
	IProjectProvider projectProvider,
	ISelection<ISlide> slideSelection,
	IInteractionInsertedHandlerFactory interactionInsertedHandlerFactory,
	IWaitCursor waitCursor,
	IImportTransactionFactory importTransactionFactory
) : ISlideInserter
{
	public async Task<bool> InsertSlidesAsync(
		Func<IImportTransaction, Task<IEnumerable<IImporter>>> createImportersFunc,
		Func<IEnumerable<ISlide>> createBuiltInSlidesFunc,
		ResultsInteractionSource resultsInteractionSource,
		int currentView
	)
	{
		using var importTransaction = importTransactionFactory.Create();
		try
		{
			// Result slides can't be inserted from import, but we build
			// them here because they need to match a result scene from the
			// project if one doesn't exists we need to create them first.
			var builtInSlides = createBuiltInSlidesFunc.Invoke().ToList();

			var importers = (await createImportersFunc.Invoke(importTransaction))
				.ToList();

			using (waitCursor.Show())
			{
				foreach (var importer in importers)
				{
					// The first importer that fails aborts the transaction and returns false, and
					// the remaining importers are not run.
					if (!await importer.ImportAsync())
					{
						importTransaction.Abort();
						return false;
					}
				}
			}

			// Importers whose ImportedSlides is null are skipped. Each remaining guid is looked up
			// in the project, in importer order.
			var importedSlides = importers
			                     .Where(importer => importer.ImportedSlides is not null)
			                     .SelectMany(importer => importer.ImportedSlides,
				                     (importer, guid) => projectProvider.Project.GetSlide(guid)
			                     )
			                     .ToList();

			// This query runs lazily and is evaluated by the foreach below. Only Storyline slides
			// whose interaction is an IResultsInteraction are included.
			var resultsInteractions = importedSlides
			                          .OfType<IStorylineSlideBase>()
			                          .Select(sb => sb.GetInteraction())
			                          .OfType<IResultsInteraction>();

			foreach (var resultsInteraction in resultsInteractions)
			{
				resultsInteraction.Source = resultsInteractionSource;
				resultsInteraction.ReportResultSlideInsertion();
			}

			// The commit happens before the handler runs, so the handler receives slides that are
			// already committed.
			importTransaction.Commit();

			// Built-in slides come first, so when any exist, the interaction handling below acts
			// on a built-in slide.
			var newSlides = builtInSlides.Concat(importedSlides).ToList();

			// When currentView is 2, the handler runs only if there is exactly one new slide. For
			// example, three new slides return true without calling it. For any other view, it
			// runs whenever at least one new slide exists.
			if (currentView == 2 ? newSlides.Count != 1 : !newSlides.Any())
			{
				return true;
			}

			var interaction = newSlides.First()
			                           .Shapes
			                           .OfType<IInteraction>()
			                           .FirstOrDefault();

			if (interaction is not null)
			{
				interactionInsertedHandlerFactory.Create()
				                                 .OnInteractionInserted(
					                                 slideSelection,
					                                 newSlides.First(),
					                                 interaction
				                                 );
			}

			return true;
		}
		catch (Exception)
		{
			// Aborts before rethrowing, so an exception thrown after Commit also reaches Abort.
			importTransaction.Abort();
			throw;
		}
	}
}
