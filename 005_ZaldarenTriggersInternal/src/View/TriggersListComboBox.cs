/*
 * An in-place drop-down editor for trigger options, opened through Show(block), which switches
 * between single and multiple selection. In multiple-selection mode a NativeDropDownList attaches
 * to the native list window and turns left clicks on items into toggles of a pending checked state
 * kept in itemCacheState, rather than selections; OnDrawItem paints each item's check box from
 * that state. When the drop-down closes, the control hides itself and writes only the changed
 * pending states back to the items inside an update scope resolved from the container. While the
 * list is open, the row that was selected at opening keeps theme colors, and highlight moves are
 * reported to the block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Autofac;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
using Graphics = System.Drawing.Graphics;

namespace Zaldaren.Triggers.Internal.View
{
	internal sealed class TriggersListComboBox : MetroComboBox
	{
		private IComboBoxBlock block;
		private Boolean checkBoxes;
		/// <summary>
		/// Pending checked state per item; it is rebuilt on each Show and is null in
		/// single-selection mode, so item Checked values only change when the drop-down closes.
		/// </summary>
		private Dictionary<ComboBoxItem, bool> itemCacheState = new Dictionary<ComboBoxItem, bool>();
		private IntPtr dropDownHandle;
		/// <summary>
		/// Index selected when the list opened, painted in theme colors so the committed choice
		/// stays visible while the highlight moves.
		/// </summary>
		private int committedSelectedIndex;
		private readonly NativeDropDownList dropDown;

		/// <summary>
		/// The click callback flips the pending state, for example false to true; the item itself
		/// is not touched until OnDropDownClosed.
		/// </summary>
		public TriggersListComboBox() =>
			dropDown = new NativeDropDownList(this, item => itemCacheState[item] = !itemCacheState[item]);

		/// <summary>
		/// The edit portion uses the combo box colors, and the committed row in an open list uses
		/// the theme base color; every other case falls back to the base colors.
		/// </summary>
		protected override Color GetItemFillColor(DrawItemEventArgs e) =>
			e.State.HasFlag(DrawItemState.ComboBoxEdit) ?
				((IComboBoxColors)ColorTable).ComboBoxBackgroundColor :
				(DroppedDown && (e.Index == committedSelectedIndex) ?
					MetroTheme.ColorTable.BaseColor :
					base.GetItemFillColor(e));

		protected override Color GetItemTextColor(DrawItemEventArgs e) =>
			e.State.HasFlag(DrawItemState.ComboBoxEdit) ?
				((IComboBoxColors)ColorTable).ComboBoxTextColor :
					(DroppedDown && (e.Index == committedSelectedIndex) ?
						MetroTheme.ColorTable.WindowColor :
						base.GetItemTextColor(e));

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			committedSelectedIndex = SelectedIndex;
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			DoUpdateSelectedIndex();
			base.OnSelectionChangeCommitted(e);
		}

		protected override void OnHighlightIndexChanged(HighlightIndexChangedArgs e)
		{
			base.OnHighlightIndexChanged(e);
			// Ignores highlights while hidden and indexes outside the items, such as -1 when
			// nothing is highlighted.
			if (!Visible || e.Index < 0 || e.Index >= Items.Count)
				return;
			if ((Items[e.Index] as ComboBoxItem)?.Value is ITriggerOption option)
				block.OptionHighlighted(option);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Hiding reports Closed to the block, which is still null if Show(block) was never
			// called.
			if (Visible)
				Focus();
			if (!Visible)
				block?.Closed();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			// Check boxes are drawn only in multiple-selection mode, and index -1 has no item to
			// draw.
			if ((!checkBoxes) || e.Index < 0)
				return;
			if (!(Items[e.Index] is ComboBoxItem item))
				return;
			DrawItemCheckBox(e.Graphics, e.Bounds, itemCacheState[item]);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Keeps the handle of the drop-down's list window so Show can attach the
			// NativeDropDownList to it later.
			dropDownHandle = user32.GetComboBoxInfo(Handle).hwndList;
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);

			Hide();
			// In single-selection mode there are no pending states to commit.
			if (itemCacheState == null)
				return;

			// Only items whose pending state differs are assigned, all within one BeginUpdate
			// scope that is disposed after the loop.
			using (ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate())
				foreach (var updatedItem in itemCacheState)
					if (updatedItem.Key.Checked != updatedItem.Value)
						updatedItem.Key.Checked = updatedItem.Value;
		}

		internal void Show(IComboBoxBlock block)
		{
			// checkBoxes still holds the previous mode, so the list window is attached or released
			// only when the mode changes; it starts false, so the first multiple-selection Show
			// attaches.
			if (block.MultipleSelection != checkBoxes)
			{
				if (block.MultipleSelection)
					dropDown.AssignHandle(dropDownHandle);
				else
					dropDown.ReleaseHandle();
			}

			this.block = block;
			checkBoxes = block.MultipleSelection;
			itemCacheState = checkBoxes ?
				Items.OfType<ComboBoxItem>().ToDictionary(item => item, item => item.Checked) : null;
			// The wider text offset in multiple-selection mode leaves room for the check box.
			TextOffset = checkBoxes ? 20 : 10;
			Show();
		}

		static void DrawItemCheckBox(Graphics g, Rectangle itemBounds, bool isChecked) =>
			MetroRenderer.DrawCheckBox(
				g,
				isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal,
				itemBounds);

		private sealed class NativeDropDownList : NativeWindow
		{
			private readonly ComboBox parentControl;
			private readonly Action<ComboBoxItem> itemClicked;

			public NativeDropDownList(ComboBox parentControl, Action<ComboBoxItem> itemClicked)
			{
				this.parentControl = parentControl;
				this.itemClicked = itemClicked;
			}

			protected override void WndProc(ref Message m)
			{
				switch (m.Msg)
				{
					// A click on an item is consumed with result 1 and never reaches the base
					// list, so the list neither selects nor closes; clicks elsewhere fall through.
					case user32.WindowMessage.WM_LBUTTONDOWN:
						if (ItemClicked())
						{
							m.Result = new IntPtr(1);
							return;
						}
						break;
					// A double click closes the drop-down.
					case user32.WindowMessage.WM_LBUTTONDBLCLK:
						parentControl.DroppedDown = false;
						break;
				}
				base.WndProc(ref m);
			}

			private bool ItemClicked()
			{
				if (!ContainsMouse())
					return false;
				// The list's current selection, read by sending LB_GETCURSEL through this window
				// procedure, is taken as the clicked item; -1 means no item and the click passes
				// on.
				Message hitTest = Message.Create(Handle, user32.WindowMessage.LB_GETCURSEL, IntPtr.Zero, IntPtr.Zero);
				WndProc(ref hitTest);
				int itemIndex = hitTest.Result.ToInt32();
				if (itemIndex < 0)
					return false;
				itemClicked(parentControl.Items[itemIndex] as ComboBoxItem);
				// Invalidates the list so the check boxes repaint with the toggled state.
				user32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate);
				return true;
			}

			private bool ContainsMouse()
			{
				// GetWindowRect yields screen coordinates, which match Control.MousePosition.
				RECT reocrd = new RECT();
				user32.GetWindowRect(Handle, ref reocrd);
				return Rectangle.FromLTRB(
					reocrd.Left,
					reocrd.Top,
					reocrd.Right,
					reocrd.Bottom).Contains(Control.MousePosition);
			}
		}
	}
}
