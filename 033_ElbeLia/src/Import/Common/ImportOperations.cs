/*
 * Runs a Storyline file import through an ImportContent that is backed by an ImportStory. The
 * ImportStory is set to delete its source slides after use, and createNewVariables is passed
 * through to it. PrepareOperation reads the file's slide information into view data.
 * ImportOperation then imports into the given transaction. Importer calls these two methods in
 * that order. Progress reporting goes to a DummyProgress whose calls do nothing. Disposing this
 * object disposes the story first and then the content.
 */
using System;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.StoryLine;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.Common;

public sealed class ImportOperations : DisposableBase, IImportOperations
{
	private readonly IImportTransaction importTransaction;
	private readonly string importFilePath;
	private readonly ImportStory importStory;
	private readonly ImportContent importContent;

	public ImportOperations(
		IImportTransaction importTransaction,
		string importFilePath,
		bool createNewVariables
	)
	{
		this.importTransaction = importTransaction;
		this.importFilePath = importFilePath;

		// The source slides are disposed once they are copied.
		importStory = new ImportStory(
			deleteSlidesAfterUse: true,
			createNewVariables
		);
		importContent = new ImportContent(
			ImportFileType.Storyline,
			importStory
		);
	}

	public IImportViewData PrepareOperation() =>
		importContent.FetchImportInfo(importFilePath, new DummyProgress());

	/// <summary>
	/// The transaction is cast to ImportContext, so any other IImportTransaction implementation
	/// throws here. The import result is also cast, to SLImportResult.
	/// </summary>
	public SLImportResult ImportOperation() =>
		(SLImportResult) importContent.Import(
			new Interfaces.ImportArgs
			{
				Filename = importFilePath,
				Context = (ImportContext) importTransaction
			},
			new DummyProgress()
		);

	protected override void DisposeManagedResources()
	{
		importStory.Dispose();
		importContent.Dispose();
	}

	protected override void DisposeUnmanagedResources()
	{
	}

	/// <summary>
	/// Cancelled is always false, so an import using this object is never stopped early.
	/// </summary>
	private sealed class DummyProgress : IProgress
	{
		public bool Cancelled => false;

		public void SetProgressType(ProgressType progressType)
		{
		}

		public void SetStatusMessage(string statusMessage)
		{
		}

		public void UpdateProgress(int progressPercentage)
		{
		}
	}
}
