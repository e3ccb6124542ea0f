/*
 * Context menu entry, always enabled, that only switches the given renameable into rename mode.
 * The new name is applied later, when CommitRenameAsync is called on that renameable.
 */
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class RenameContextMenuItem : IContextMenuItem
{
	private readonly IRenameable renameable;

	public bool Enabled => true;

	public string Text => Resources.Properties.Resources.Rename;
	public Image Image => StockResources.GetSharedImage(StockImages.RenameLayout);

	public RenameContextMenuItem(IRenameable renameable)
	{
		this.renameable = renameable;
	}

	public Task ExecuteAsync()
	{
		renameable.StartRename();

		// The work is synchronous, so an already completed task is returned.
		return Task.FromResult(true);
	}
}
