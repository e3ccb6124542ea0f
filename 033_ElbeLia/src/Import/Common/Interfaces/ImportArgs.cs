/*
 * Arguments for an import call: the file name, the target context, the view data and the current
 * shape. ImportOperations fills in only Filename and Context.
 */
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Windows.Forms;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Import.Common.Interfaces;

public sealed class ImportArgs
{
	public string Filename { get; set; }

	public ImportContext Context { get; set; }

	public IImportViewData SlideInfo { get; set; }

	public IEngageWebObjectShape CurrentShape { get; set; }
}
