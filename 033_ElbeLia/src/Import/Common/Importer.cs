/*
 * Base class for importers that run a whole import on a Task.Run task. The task prepares view data
 * and stops with an error message when preparation reports a failure. It then selects the children
 * that ShouldImport accepts and calls the PrepareForImport hook. Finally it runs the import, and
 * on success records the guids of the created slides and calls TrackUsage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Resources.Properties;
using ElbeLia.Import.StoryLine;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.Common;

public abstract class Importer : IImporter
{
	protected internal abstract void TrackUsage(
		SLImportResult importResult,
		IImportViewData viewData
	);

	protected internal abstract bool ShouldImport(Guid guid);

	public Task<bool> ImportAsync() =>
		Task.Run(() =>
		{
			// The view data, and through it every item, is disposed when the task ends, including
			// on every early return.
			using var viewData = importOperations.PrepareOperation();

			//Check if the import initialization failed
			if (viewData.Status is SLImportResult importResult)
			{
				switch (importResult.Result)
				{
					case _ImportResult.success:
						break;
					case _ImportResult.failure:
					case _ImportResult.fileinuse:
						MessageBoxEx.ShowError(Zaldaren.Resources.Properties.Resources.ErrorOpeningProject);
						return false;
					case _ImportResult.missingfeatures:
						var entryAssembly = Zaldaren.Configuration.AssemblyEx.GetEntryAssembly();
						string message = string.Format(
							Zaldaren.Resources.Properties.Resources.MissingFeatures,
							entryAssembly.GetName().Name
						);
						MessageBoxEx.ShowError(message);
						return false;
					case _ImportResult.storagefilenotsupported:
						MessageBoxEx.Show(
							Zaldaren.Resources.Properties.Resources.StorageFilesNotSupported,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
						);
						return false;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			SetSelectedViewData(viewData);

			PrepareForImport();

			var result = importOperations.ImportOperation();

			bool success = result.Result == _ImportResult.success;

			if (success)
			{
				// The Select runs lazily. ImportedSlides stays null when the import fails or
				// before ImportAsync completes.
				ImportedSlides = result.SlidesCreated.Select(
					(slide => slide.Guid)
				);

				TrackUsage(result, viewData);
			}

			return success;
		});

	/// <summary>
	/// Sets Selected to true only on second-level children that ShouldImport accepts. Existing
	/// selections are never cleared.
	/// </summary>
	protected internal virtual void SetSelectedViewData(IImportViewData viewData)
	{
		var importSelections =
			from parent in viewData.Items
			from child in parent.Children
			where ShouldImport(child.Guid)
			select child;

		foreach (var importViewItem in importSelections)
		{
			importViewItem.Selected = true;
		}
	}

	private readonly IImportOperations importOperations;

	protected Importer(IImportOperations importOperations) =>
		this.importOperations = importOperations;

	protected virtual void PrepareForImport()
	{
	}

	public IEnumerable<Guid> ImportedSlides { get; private set; }
}
