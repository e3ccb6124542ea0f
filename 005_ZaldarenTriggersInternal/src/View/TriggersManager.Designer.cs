using System;
using System.ComponentModel;
using System.Reactive;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using Zaldaren.Ribbon;

namespace Zaldaren.Triggers.Internal.View
{
	using Resources = Zaldaren.Resources.Properties.Resources;

	internal class TriggersManager  :  BaseUserControl
	{
		private RibbonMenuItem edititem;
		private RibbonMenuItem copyitem;
		private RibbonMenuItem pasteitem;
		private RibbonMenuItem deleteitem;
		private RibbonMenuItem debugItem;
		private RibbonMenuContextPopup editMenu;
		private RibbonMenuContextPopup EditMenu
		{ 
			get
			{
				if (editMenu == null)
				{
					editMenu = new RibbonMenuContextPopup();
					editMenu.BeforePopup += EditMenuBeforePopup;
					PopulateContextMenu();
				}
				return editMenu;
			}
		}

		private readonly TriggersListViewModel viewModel;
		private readonly IDisposable whenTriggersChangedSubscription;
		private readonly IDisposable whenClipboardUpdatedSubscription;

		private IContainer components;
		private PanelEx panelTop;
		private Panel panelLine;
		private MetroToolButton buttonNew;
		private MetroToolButton buttonEdit;
		private MetroToolButton buttonDelete;
		private MetroToolButton buttonVariables;
		private TriggersList triggersList;
		private TriggersManagerComboBox comboGrouping;
		private MetroToolButton buttonPaste;
		private MetroToolButton buttonCopy;
		private MetroToolButton buttonDown;
		private MetroToolButton buttonUp;

		public TriggersManager (TriggersListViewModel viewModel)
		{
			this.viewModel = viewModel;

			InitializeComponent();
			triggersList.Initialize(viewModel);

			AutoScaleMode = AutoScaleMode.None;

			panelTop.BackColor = MetroTheme.ColorTable.WindowTitleColor;
			panelLine.BackColor = MetroTheme.ColorTable.StageSplitterColor;

			// Setup new button

			buttonNew.Image = StockResources.GetImage(StockImages.New);
			buttonNew.Tooltip = Design.Properties.Resources.TriggersManagerNewButtonTooltip;
			buttonNew.Click += (sender, args) =>
			{
				viewModel.NewButton.Click();
			};
			
			// Setup edit button

			buttonEdit.Image = StockResources.GetImage(StockImages.Edit);
			buttonEdit.Tooltip = Design.Properties.Resources.TriggersManagerEditButtonTooltip;
			buttonEdit.Click += (sender, args) =>
			{
				viewModel.EditButton.Click();
			};

			//Setup delete button

			buttonDelete.Image = StockResources.GetImage(StockImages.Delete);
			buttonDelete.Tooltip = Design.Properties.Resources.TriggersManagerDeleteButtonTooltip;
			buttonDelete.Click += ButtonDelete_Click;

			// Setup up button

			buttonUp.Image = StockResources.GetImage(StockImages.UpArrow);
			buttonUp.Tooltip = Design.Properties.Resources.TriggersManagerUpButtonTooltip;
			buttonUp.Click += ButtonUp_Click;
			buttonUp.MouseEnter += ButtonUpDown_MouseEnter;

			// Setup down button
		
			buttonDown.Image = StockResources.GetImage(StockImages.DownArrow);
			buttonDown.Tooltip = Design.Properties.Resources.TriggersManagerDownButtonTooltip;
			buttonDown.Click += ButtonDown_Click;
			buttonDown.MouseEnter += ButtonUpDown_MouseEnter;

			// Setup variables button
		
			buttonVariables.Image = StockResources.GetImage(StockImages.Variables);
			buttonVariables.Tooltip = Design.Properties.Resources.TriggersManagerButtonVariablesTooltip;
			buttonVariables.Click += ButtonVariables_Click;

			// Setup copy button
			
			buttonCopy.Image = StockResources.GetImage(StockImages.Copy);
			buttonCopy.Tooltip = Design.Properties.Resources.TriggersManagerCopyButtonTooltip;
			buttonCopy.Click += (_, __) =>
			{
				viewModel.TriggerClipboard.CopySelected();
			};
		
			// Setup paste button
			
			buttonPaste.Image = StockResources.GetImage(StockImages.Paste);
			buttonPaste.Tooltip = Design.Properties.Resources.TriggersManagerPasteButtonTooltip;
			buttonPaste.Click += (_, __) =>
			{
				viewModel.TriggerClipboard.Paste();
			};

			// Setup combo

			comboGrouping.LoadEnum(typeof(Grouping));
			comboGrouping.SelectedEnum = viewModel.ComboGrouping.Grouping;
			comboGrouping.SelectedIndexChanged += ComboGrouping_SelectedIndexChanged;

			// Setup events

			triggersList.TriggerRightClicked += TriggersListTriggersRightClicked;
			viewModel.Selection.Updated += TriggersListSelectedTriggersChanged;

			// Setup ViewMode subscriptions

			whenTriggersChangedSubscription = viewModel.TriggerList.WhenTriggersChanged.Subscribe(_ =>
			{
				UpdateControls();
			});

			viewModel.TriggerGroupManager.Rebuilt += TriggerGroupManager_Rebuilt;

			whenClipboardUpdatedSubscription = viewModel.TriggerClipboard.WhenClipboardUpdated.Subscribe(
				_ => UpdateControls());
		}

		protected override void OnLayout (LayoutEventArgs e)
		{
			base.OnLayout(e);

			var comboRight = buttonVariables.Left - 2;
			var width = Math.Min(comboRight - buttonUp.Right - 4, 120);
			comboGrouping.SetBounds(comboRight - width, comboGrouping.Top, width, comboGrouping.Height);
		}

		private void UpdateControls()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateControls));
				return;
			}

			buttonNew.Enabled = viewModel.NewButton.Enabled;
			buttonEdit.Enabled = viewModel.EditButton.Enabled;
			buttonDelete.Enabled = viewModel.DeleteButton.Enabled;
			buttonUp.Enabled = viewModel.MoveTriggerUpCommand.CanExecute(null);
			buttonDown.Enabled = viewModel.MoveTriggerDownCommand.CanExecute(null);

			comboGrouping.Enabled = viewModel.ComboGrouping.Enabled;

			buttonCopy.Enabled = viewModel.TriggerClipboard.CanCopy;
			buttonPaste.Enabled = viewModel.TriggerClipboard.CanPaste;
		}

		private void DeleteSelected()
		{
			viewModel.DeleteButton.Click();
		}

		private void EditSelected()
		{
			viewModel.WizardLauncher.LaunchEdit();
		}

		private void DebugSelected()
		{
			var trigger = viewModel.Selection.CurrentTrigger?.LegacyTrigger;

			if (trigger != null) 
				DebugTriggerDialog.Show(trigger);
		}

		private void EditMenuBeforePopup(object sender, BeforePopupEventArgs e)
		{
			edititem.Enabled = viewModel.EditButton.Enabled;
			copyitem.Enabled = viewModel.TriggerClipboard.CanCopy;
			pasteitem.Enabled = viewModel.TriggerClipboard.CanPaste;
			deleteitem.Enabled = viewModel.DeleteButton.Enabled;
		}

		private void PopulateContextMenu()
		{
			EditMenu.Menu.Items.Clear();

			// Edit

			edititem = new RibbonMenuItem(Resources.AndEdit) {GroupName = Resources.Edit};
			edititem.Image = StockResources.GetSharedImage(StockImages.Edit);
			edititem.Activate += Edititem_Activate;
			EditMenu.Menu.Items.Add(edititem);

			// Copy

			copyitem = new RibbonMenuItem(Resources.AndCopy) {GroupName = "groupclipboard"};
			copyitem.Image = StockResources.GetSharedImage(StockImages.Copy);
			copyitem.Activate += Copyitem_Activate;
			EditMenu.Menu.Items.Add(copyitem);

			// Paste

			pasteitem = new RibbonMenuItem(Resources.AndPaste) {GroupName = "groupclipboard"};
			pasteitem.Image = StockResources.GetSharedImage(StockImages.Paste);
			pasteitem.Activate += Pasteitem_Activate;
			EditMenu.Menu.Items.Add(pasteitem);

			// Delete

			deleteitem = new RibbonMenuItem(Resources.AndDelete) {GroupName = "groupclipboard"};
			deleteitem.Image = StockResources.GetSharedImage(StockImages.Delete);
			deleteitem.Activate += Deleteitem_Activate;
			EditMenu.Menu.Items.Add(deleteitem);

			// Debug

			if (BuildConfiguration.IsDeveloper)
			{
				debugItem = new RibbonMenuItem("Show trigger data (Developer)") {GroupName = "Developer"};
				debugItem.Activate += DebugItem_Activate;
				EditMenu.Menu.Items.Add(debugItem);
			}
		}

		private void DebugItem_Activate(object sender, EventArgs e)
		{
			DebugSelected();
		}

		private void Deleteitem_Activate(object sender, EventArgs e)
		{
			DeleteSelected();
		}

		private void Pasteitem_Activate(object sender, EventArgs e)
		{
			viewModel.TriggerClipboard.Paste();
		}

		private void Copyitem_Activate(object sender, EventArgs e)
		{
			viewModel.TriggerClipboard.CopySelected();
		}

		private void Edititem_Activate(object sender, EventArgs e)
		{
			EditSelected();
		}

		private void TriggersListSelectedTriggersChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void TriggerGroupManager_Rebuilt(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void TriggersListTriggersRightClicked(object sender, EventArgs e)
		{
			EditMenu.ShowStandalone(this, PointToClient(Control.MousePosition));
		}

		private void ComboGrouping_SelectedIndexChanged (object sender, EventArgs e)
		{
			viewModel.ComboGrouping.Grouping = (Grouping)comboGrouping.SelectedEnum;
		}

		private void ButtonVariables_Click (object sender, EventArgs e)
		{
			using (viewModel.TriggerList.BeginUpdate())
			{
				VariablesForm.ShowVariablesForm();
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			DeleteSelected();
		}

		private void ButtonUpDown_MouseEnter(object sender, EventArgs e)
		{
			// Bring buttons to front to test mouse over events

			((Control) sender).BringToFront();
		}

		private void ButtonUp_Click (object sender, EventArgs e)
		{
			viewModel.MoveTriggerUpCommand.Execute(null);
		}

		private void ButtonDown_Click (object sender, EventArgs e)
		{
			viewModel.MoveTriggerDownCommand.Execute(null);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (disposing)
			{
				editMenu?.Dispose();
				editMenu = null;
			
				viewModel.Selection.Updated -= TriggersListSelectedTriggersChanged;
				viewModel.TriggerGroupManager.Rebuilt -= TriggerGroupManager_Rebuilt;

				whenTriggersChangedSubscription?.Dispose();
				whenClipboardUpdatedSubscription?.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.panelTop = new PanelEx();
			this.buttonDown = new MetroToolButton();
			this.buttonUp = new MetroToolButton();
			this.buttonPaste = new MetroToolButton();
			this.buttonCopy = new MetroToolButton();
			this.comboGrouping = new TriggersManagerComboBox();
			this.buttonVariables = new MetroToolButton();
			this.buttonDelete = new MetroToolButton();
			this.buttonEdit = new MetroToolButton();
			this.buttonNew = new MetroToolButton();
			this.panelLine = new Panel();
			this.triggersList = new TriggersList();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.BackColor = Color.Transparent;
			this.panelTop.Controls.Add(this.buttonDown);
			this.panelTop.Controls.Add(this.buttonUp);
			this.panelTop.Controls.Add(this.buttonPaste);
			this.panelTop.Controls.Add(this.buttonCopy);
			this.panelTop.Controls.Add(this.comboGrouping);
			this.panelTop.Controls.Add(this.buttonVariables);
			this.panelTop.Controls.Add(this.buttonDelete);
			this.panelTop.Controls.Add(this.buttonEdit);
			this.panelTop.Controls.Add(this.buttonNew);
			this.panelTop.Dock = DockStyle.Top;
			this.panelTop.Location = new Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new Size(474, 41);
			this.panelTop.TabIndex = 0;
			// 
			// buttonDown
			// 
			this.buttonDown.ImeMode = ImeMode.NoControl;
			this.buttonDown.Location = new Point(167, 15);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new Size(28, 14);
			this.buttonDown.TabIndex = 10;
			this.buttonDown.TabStop = false;
			// 
			// buttonUp
			// 
			this.buttonUp.ImeMode = ImeMode.NoControl;
			this.buttonUp.Location = new Point(167, 1);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new Size(28, 15);
			this.buttonUp.TabIndex = 9;
			this.buttonUp.TabStop = false;
			// 
			// buttonPaste
			// 
			this.buttonPaste.ImeMode = ImeMode.NoControl;
			this.buttonPaste.Location = new Point(107, 1);
			this.buttonPaste.Name = "buttonPaste";
			this.buttonPaste.Size = new Size(28, 28);
			this.buttonPaste.TabIndex = 8;
			this.buttonPaste.TabStop = false;
			// 
			// buttonCopy
			// 
			this.buttonCopy.ImeMode = ImeMode.NoControl;
			this.buttonCopy.Location = new Point(77, 1);
			this.buttonCopy.Name = "buttonCopy";
			this.buttonCopy.Size = new Size(28, 28);
			this.buttonCopy.TabIndex = 7;
			this.buttonCopy.TabStop = false;
			// 
			// comboGrouping
			// 
			this.comboGrouping.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.comboGrouping.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboGrouping.FormattingEnabled = true;
			this.comboGrouping.Location = new Point(270, 1);
			this.comboGrouping.Name = "comboGrouping";
			this.comboGrouping.Size = new Size(158, 28);
			this.comboGrouping.TabIndex = 6;
			this.comboGrouping.TabStop = false;
			// 
			// buttonVariables
			// 
			this.buttonVariables.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonVariables.ImeMode = ImeMode.NoControl;
			this.buttonVariables.Location = new Point(430, 1);
			this.buttonVariables.Name = "buttonVariables";
			this.buttonVariables.Size = new Size(28, 28);
			this.buttonVariables.TabIndex = 3;
			this.buttonVariables.TabStop = false;
			// 
			// buttonDelete
			// 
			this.buttonDelete.ImeMode = ImeMode.NoControl;
			this.buttonDelete.Location = new Point(137, 1);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new Size(28, 28);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.TabStop = false;
			// 
			// buttonEdit
			// 
			this.buttonEdit.ImeMode = ImeMode.NoControl;
			this.buttonEdit.Location = new Point(47, 1);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new Size(28, 28);
			this.buttonEdit.TabIndex = 1;
			this.buttonEdit.TabStop = false;
			// 
			// buttonNew
			// 
			this.buttonNew.ImeMode = ImeMode.NoControl;
			this.buttonNew.Location = new Point(17, 1);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new Size(28, 28);
			this.buttonNew.TabIndex = 0;
			this.buttonNew.TabStop = false;
			// 
			// panelLine
			// 
			this.panelLine.BackColor = Color.Transparent;
			this.panelLine.Dock = DockStyle.Top;
			this.panelLine.Location = new Point(0, 41);
			this.panelLine.Name = "panelLine";
			this.panelLine.Size = new Size(474, 1);
			this.panelLine.TabIndex = 2;
			// 
			// triggersList
			// 
			this.triggersList.AutoScroll = true;
			this.triggersList.BackColor = Color.White;
			this.triggersList.Dock = DockStyle.Fill;
			this.triggersList.Location = new Point(0, 42);
			this.triggersList.Margin = new Padding(0);
			this.triggersList.Name = "triggersList";
			this.triggersList.Size = new Size(474, 108);
			this.triggersList.TabIndex = 1;
			// 
			// TriggersManager
			// 
			this.AccessibleName = "BaseUserControl";
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.triggersList);
			this.Controls.Add(this.panelLine);
			this.Controls.Add(this.panelTop);
			this.Name = "TriggersManager";
			this.Size = new Size(474, 150);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
