/*
 * Opens the rename dialog for the current slide when that slide is a layout or a master. The
 * dialog runs inside one undo group, and the group's label depends on which kind of slide it is.
 */
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonRenameLayoutCommand : BaseCommand
	{
		internal RibbonRenameLayoutCommand()
		{
			Enabled = true;
			Visible = true;
			Image = StockResources.GetSharedImage( StockImages.RenameLayout );
			QuickAccessKey = "R";
		}

		public override string Text => Resources.AndRename;

		public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.RenameLayoutToolTip;

		protected override void OnExecute( params object[] values )
		{
			if ( ProjectProvider.CurrentSlide is IBaseLayout layout )
			{
				// A master slide gets the rename-master undo label, and any other layout gets the
				// rename-layout label.
				var undoText = layout is IMasterSlide ? Resources.RenameMaster : Resources.RenameLayout;
				using ( UndoManager.BeginUndoGrouping( undoText, null ) )
				{
					RenameLayout.Show( layout );
				}
			}

			// This check is separate from the rename step. When the current slide is a master, the
			// DesignName command is updated so it reflects the rename.
			if ( ProjectProvider.CurrentSlide is IMasterSlide )
			{
				Command.GetCommand( "DesignName" ).Update();
			}
		}

		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
