/*
 * Shared base for entries in the team slides list. Selection state is read from and written to the
 * shared string selection by the item's Id, the border is always drawn, and execution is allowed
 * only while the owning template is not archived. ContextMenuItems starts empty, and subclasses
 * may replace it.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System.Collections.Generic;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.ViewModel;

internal abstract class TeamSlidesItem : CachedItem, ITeamSlidesItem
{
	protected readonly ISelection<string> selection;

	private readonly ITeamTemplate teamTemplate;

	public abstract string Id { get; }
	public IEnumerable<IContextMenuItem> ContextMenuItems { get; protected set; }

	public sealed override bool DrawBorder
	{
		get { return true; }
	}

	public sealed override bool Selected
	{
		// This is recomputed on each read from the shared selection, so adding or removing this Id
		// anywhere else changes it.
		get { return this.selection.Current.Contains(this.Id); }
	}

	protected override bool CanExecute
	{
		get { return this.teamTemplate.Archived == false; }
	}

	protected TeamSlidesItem(IExecuter executer
		,IBitmapPrimitiveProvider bitmapPrimitiveProvider
		,ISelection<string> selection
		,ITeamTemplate teamTemplate)
		: base(executer, bitmapPrimitiveProvider)
	{
		this.selection = selection;
		this.teamTemplate = teamTemplate;
		this.ContextMenuItems = Enumerable.Empty<IContextMenuItem>();
	}

	/// <summary>
	/// Select can be overridden, but Deselect is sealed and always just removes this Id.
	/// </summary>
	public override void Select()
	{
		this.selection.Add(this.Id);
	}

	public sealed override void Deselect()
	{
		this.selection.Remove(this.Id);
	}
}
