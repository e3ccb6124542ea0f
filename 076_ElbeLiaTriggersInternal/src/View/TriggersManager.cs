/*
 * Builds a triggers panel: a toolbar of buttons over a triggers list, with each button forwarding
 * to the view model passed in. A throttled Rx stream merges selection, group-rebuild and clipboard
 * updates and refreshes button states and tooltips on the UI thread. A context menu is built on
 * the first right-click on a trigger. Time spent in classic and grouped view is accumulated and
 * sent to analytics when the view is toggled and when the control is disposed. InitializeComponent
 * must run before any control is wired.
 */
#nullable enable
using Zaldaren.Design;
using Zaldaren.Design.Triggers.UI;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Forms;
using LayoutEventArgs = System.Windows.Forms.LayoutEventArgs;
using Zaldaren.Configuration;
using Autofac;
using Component = System.ComponentModel.Component;
using IContainer = System.ComponentModel.IContainer;

namespace ElbeLia.Triggers.Internal.View;

class TriggersManager : BaseUserControl
{
	#region Fields

	/// <summary>
	/// The Stage panel top height
	/// </summary>
	public const int PanelTopHeight = 41;

	/// <summary>
	/// Created in PopulateContextMenu and null until EditMenu is first read; EditMenuBeforePopup
	/// relies on them existing.
	/// </summary>
	private RibbonMenuItem editItem;
	private RibbonMenuItem copyItem;
	private RibbonMenuItem pasteItem;
	private RibbonMenuItem pasteConditionsItem;
	private RibbonMenuItem deleteItem;


	/// <summary>
	/// Built lazily by the EditMenu property, then disposed and cleared in Dispose.
	/// </summary>
	private RibbonMenuContextPopup editMenu;
	private readonly TriggersListViewModel viewModel;
	/// <summary>
	/// Disposed in Dispose so the throttled refresh stops calling UpdateControls on a disposed
	/// control.
	/// </summary>
	private readonly IDisposable updateSubscription;

	/// <summary>
	/// The inverse of checkBoxClassic.Checked: a checked box means grouped view.
	/// </summary>
	private bool isClassicView;

	#endregion

	#region Constructor and Disposal

	public TriggersManager(TriggersListViewModel viewModel)
	{
		this.viewModel = viewModel;
		// Creates every child control; the wiring below would hit null fields without it.
		InitializeComponent();
		this.triggersList.Initialize(viewModel);
		// Overrides the Font scaling set in InitializeComponent, so controls keep their designed
		// pixel sizes.
		AutoScaleMode = AutoScaleMode.None;
		
		panelTop.BackColor = MetroTheme.ColorTable.WindowTitleColor;
		panelLine.BackColor = MetroTheme.ColorTable.StageSplitterColor;

		buttonNew.Image = StockResources.GetImage(StockImages.New);
		buttonNew.Tooltip = Zaldaren.Design.Properties.Resources.TriggersManagerNewButtonTooltip;
		buttonNew.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerNewButtonTooltip;
		buttonNew.Click += (sender, args) => viewModel.NewButton.Click();

		buttonEdit.Image = StockResources.GetImage(StockImages.Edit);
		buttonEdit.Tooltip = Zaldaren.Design.Properties.Resources.TriggersManagerEditButtonTooltip;
		buttonEdit.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerEditButtonTooltip;
		buttonEdit.Click += (sender, args) => viewModel.EditButton.Click();

		buttonDelete.Image = StockResources.GetImage(StockImages.Delete);
		// Delete, up, down, copy and paste get their tooltips in UpdateControls, because the text
		// depends on how many triggers are selected.
		buttonDelete.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerDeleteButtonTooltip;
		buttonDelete.Click += ButtonDelete_Click;

		buttonUp.Image = StockResources.GetImage(StockImages.MoveUp);
		buttonUp.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerUpButtonTooltip;
		buttonUp.Click += ButtonUp_Click;
		// Up (y 1, height 15) and down (y 15) overlap by one pixel, so the hovered button is
		// brought to the front.
		buttonUp.MouseEnter += ButtonUpDown_MouseEnter;

		buttonDown.Image = StockResources.GetImage(StockImages.MoveDown);
		buttonDown.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerDownButtonTooltip;
		buttonDown.Click += ButtonDown_Click;
		buttonDown.MouseEnter += ButtonUpDown_MouseEnter;

		buttonVariables.Image = StockResources.GetImage(StockImages.Variables);
		buttonVariables.Tooltip = Zaldaren.Design.Properties.Resources.TriggersManagerButtonVariablesTooltip;
		buttonVariables.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerButtonVariablesTooltip;
		buttonVariables.Click += ButtonVariables_Click;

		buttonCopy.Image = StockResources.GetImage(StockImages.Copy16);
		buttonCopy.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerCopyButtonTooltip;
		buttonCopy.Click += (_, __) => viewModel.TriggerClipboard.CopySelected();

		buttonPaste.Image = StockResources.GetImage(StockImages.Paste16);
		buttonPaste.AccessibleName = Zaldaren.Design.Properties.Resources.TriggersManagerPasteButtonTooltip;
		buttonPaste.Click += (_, __) => viewModel.TriggerClipboard.Paste();

		isClassicView = viewModel.TriggerGroupManager.IsClassicView;
		// Set before CheckedChanged is hooked, so construction does not fire the analytics and
		// view switch in the handler.
		checkBoxClassic.Checked = !isClassicView;
		checkBoxClassic.CheckedChanged += CheckBoxClassicOnCheckedChanged;
		checkBoxClassic.Text = Zaldaren.Design.Properties.Resources.GroupMenuCommandText;
		this.triggersList.TriggerRightClicked += TriggersListTriggersRightClicked;
		// Turns Selection.Updated into a Unit stream so it can be merged with the other two
		// streams, which Merge requires to share its element type.
		var selectionChanged = Observable.FromEventPattern<EventHandler, EventArgs>(
			handler => viewModel.Selection.Updated += handler, // Subscribe (add)
			handler => viewModel.Selection.Updated -= handler) // Unsubscribe (remove)
			.Select(_ => Unit.Default); // Convert event to Unit

		// Throttle sends one UpdateControls call once a burst has been quiet for 50 ms, for
		// example three events 10 ms apart produce one call. Throttle emits from a timer thread,
		// so ObserveOn marshals back through the context captured here, and the constructor must
		// run on the UI thread.
		updateSubscription = selectionChanged
			.Merge(viewModel.TriggerGroupManager.WhenRebuilt)
			.Merge(viewModel.TriggerClipboard.WhenClipboardUpdated)
			.Throttle(TimeSpan.FromMilliseconds(50))
			.ObserveOn(SynchronizationContext.Current)
			.Subscribe(_ => UpdateControls());

		// The stream fires only after an event, so the initial state is set here.
		UpdateControls();
	}

	private void CheckBoxClassicOnCheckedChanged(object? sender, EventArgs e)
	{
		// Both values are read before IsClassicView changes, so the duration is the time spent in
		// the view being left.
		Zaldaren.Instances.Analytics.Track("trigger-panel-view-changed", 
			new Dictionary<string, object>
			{
				{ "trigger-panel-view", viewModel.TriggerGroupManager.GetViewModeAnalyticsString() },
				{ "trigger-panel-view-duration-seconds", GetTimeInCurrentView().TotalSeconds }
			});
		// Must come before resetting the clock and flipping isClassicView: after 30 s in grouped
		// view, groupedViewTime gains 30 s and the timer then restarts at zero.
		UpdateTimeInCurrentView();
		lastClassicViewChanged = DateTime.Now;
		
		isClassicView = !checkBoxClassic.Checked;
		// ReSharper disable once PossibleNullReferenceException
		viewModel.TriggerGroupManager.IsClassicView = isClassicView;
		triggersList.ClassicViewChanged();
		triggersList.Invalidate();
		
	}

	/// <summary>
	/// Start of the current view; the field initializer sets it when the control is created.
	/// </summary>
	private DateTime lastClassicViewChanged = DateTime.Now;

	/// <summary>
	/// Adds elapsed time to the total for whichever view is active, without restarting the clock;
	/// the toggle handler restarts it afterwards.
	/// </summary>
	private void UpdateTimeInCurrentView()
	{
		var timeInCurrentView = GetTimeInCurrentView();
		if (isClassicView)
		{
			classicViewTime += timeInCurrentView;
		}
		else
		{
			groupedViewTime += timeInCurrentView;
		}

	}

	/// <summary>
	/// Uses local wall-clock time, so the result depends on the system clock between the two
	/// readings.
	/// </summary>
	private TimeSpan GetTimeInCurrentView()
	{
		return DateTime.Now.Subtract(lastClassicViewChanged);
	}

	/// <summary>
	/// Running totals, sent to analytics only in Dispose.
	/// </summary>
	private TimeSpan classicViewTime = TimeSpan.Zero;
	private TimeSpan groupedViewTime = TimeSpan.Zero;

	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout(e);
		// The checkbox gets the space between the up/down column and the variables button minus 8.
		// With the designer positions, 430 - 195 - 8 = 227 wide, starting at 195 + 4 = 199.
		var maxWidth = buttonVariables.Left - buttonUp.Right - 8;
		checkBoxClassic.SetBounds(buttonDown.Right + 4, buttonUp.Top, maxWidth, buttonVariables.Height);

	}

	private void UpdateControls()
	{
		// Turns off the whole panel, children included, when the current view is not enabled.
		Enabled = viewModel.CurrentViewProvider.CurrentViewEnabled;
		buttonNew.Enabled = viewModel.NewButton.Enabled;
		buttonEdit.Enabled = viewModel.EditButton.Enabled;
		buttonDelete.Enabled = viewModel.DeleteButton.Enabled;

		// Only exactly one selected trigger picks the singular texts; zero or several pick the
		// plural ones.
		var hasSingleTrigger = viewModel.Selection.CurrentTriggers.Length == 1;
		
		buttonDelete.Tooltip = hasSingleTrigger ? Zaldaren.Design.Properties.Resources.TriggersManagerDeleteButtonTooltip : Zaldaren.Design.Properties.Resources.TriggersManagerMultipleDeleteButtonTooltip;
		buttonDelete.AccessibleName = buttonDelete.Tooltip;
		buttonUp.Tooltip = hasSingleTrigger ? Zaldaren.Design.Properties.Resources.TriggersManagerUpButtonTooltip : Zaldaren.Design.Properties.Resources.TriggersManagerMultipleUpButtonTooltip;
		buttonUp.AccessibleName = buttonUp.Tooltip;
		buttonDown.Tooltip = hasSingleTrigger ? Zaldaren.Design.Properties.Resources.TriggersManagerDownButtonTooltip : Zaldaren.Design.Properties.Resources.TriggersManagerMultipleDownButtonTooltip;
		buttonDown.AccessibleName = buttonDown.Tooltip;
		buttonCopy.Tooltip = hasSingleTrigger ? Zaldaren.Design.Properties.Resources.TriggersManagerCopyButtonTooltip : Properties.Resources.TriggersManagerMultipleCopyButtonTooltip;
		buttonCopy.AccessibleName = buttonCopy.Tooltip;

		// Uses the same null argument that the click handlers pass to Execute.
		buttonUp.Enabled = viewModel.MoveTriggerUpCommand.CanExecute(null);
		buttonDown.Enabled = viewModel.MoveTriggerDownCommand.CanExecute(null);

		// Null when the current group result has no slide; the grouping checkbox is then disabled.
		var currentSlide = viewModel.TriggerGroupManager.CurrentGroupResult.Slide?.LegacySlide;
		checkBoxClassic.Enabled = currentSlide != null;
		
		buttonCopy.Enabled = viewModel.TriggerClipboard.CanCopy;

		// Item1 enables paste; Item2 chooses between the plural and singular tooltip texts.
		var result = viewModel.TriggerClipboard.IsPasteButtonEnabled;
		// With more than one shape selected on the slide, the paste-to-objects texts are used
		// instead.
		if (currentSlide == null || currentSlide.SelectedShapes.Count <= 1)
		{
			buttonPaste.Tooltip = result.Item2 ? Properties.Resources.TriggersManagerMultiplePasteButtonTooltip : Zaldaren.Design.Properties.Resources.TriggersManagerPasteButtonTooltip;
		}
		else
		{
			buttonPaste.Tooltip = result.Item2 ? Properties.Resources.TriggersManagerPasteTriggersToObjectsTooltip : Properties.Resources.TriggersManagerPasteTriggerToObjectsTooltip;
		}
		
		
		buttonPaste.AccessibleName = buttonPaste.Tooltip;
		buttonPaste.Enabled = result.Item1;
	}


	/// <summary>
	/// Deletes the selected trigger.
	/// </summary>
	private void DeleteSelected()
	{
		viewModel.DeleteButton.Click();
	}

	private void EditSelected()
	{
		// Unlike the toolbar Edit button, the context-menu edit goes straight to the wizard
		// launcher.
		viewModel.WizardLauncher.LaunchEdit();
	}

	#region Command menu

	/// <summary>
	/// The first read creates the popup and populates it. PopulateContextMenu reads EditMenu again,
	/// but editMenu is already assigned by then, so the creation does not repeat.
	/// </summary>
	private RibbonMenuContextPopup EditMenu
	{
		get
		{
			if (editMenu == null)
			{
				editMenu = new();
				editMenu.BeforePopup += EditMenuBeforePopup;

				PopulateContextMenu();
			}
			return editMenu;
		}
	}

	/// <summary>
	/// The menu is not on the Rx refresh stream, so its enabled states are read fresh each time it
	/// opens.
	/// </summary>
	private void EditMenuBeforePopup(object sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
	{
		editItem.Enabled = viewModel.EditButton.Enabled;
		copyItem.Enabled = viewModel.TriggerClipboard.CanCopy;
		pasteItem.Enabled = viewModel.TriggerClipboard.IsPasteButtonEnabled.Item1;
		deleteItem.Enabled = viewModel.DeleteButton.Enabled;
		pasteConditionsItem.Enabled = viewModel.TriggerClipboard.CanPasteConditions();
	}

	private void PopulateContextMenu()
	{

		// Clearing first keeps repeated population from duplicating items.
		EditMenu.Menu.Items.Clear();

		editItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.AndEdit)
		{
			GroupName = Zaldaren.Resources.Properties.Resources.Edit,
			Image = StockResources.GetSharedImage(StockImages.Edit),
		};
		editItem.Activate += EditItemActivate;
		EditMenu.Menu.Items.Add(editItem);

		// Copy, paste and delete share one group name; edit has its own group.
		copyItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.AndCopy)
		{
			GroupName = "groupclipboard",
			Image = StockResources.GetSharedImage(StockImages.Copy16),
		};
		copyItem.Activate += CopyItemActivate;
		EditMenu.Menu.Items.Add(copyItem);

		// Carries a submenu and, with EnableParentActivation, can also be clicked itself; either
		// way it pastes.
		pasteItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.AndPaste)
		{
			GroupName = "groupclipboard",
			Image = StockResources.GetSharedImage(StockImages.Paste16),
			EnableParentActivation = true,
		};
		pasteItem.Activate += PasteItemActivate;
		
		// Used only as the first entry of the paste submenu, next to Paste Conditions; it also
		// calls the plain paste.
		var pasteParent = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.AndPaste)
		{
			Image = StockResources.GetSharedImage(StockImages.Paste16),
		};
		pasteParent.Activate += PasteItemActivate;

		EditMenu.Menu.Items.Add(pasteItem);

		pasteConditionsItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.PasteConditions);
		var pasteMenu = new RibbonMenu();
		pasteMenu.Items.AddRange([pasteParent, pasteConditionsItem]);
		pasteItem.Items.Add(pasteMenu);
		
		pasteConditionsItem.Activate += (sender, e) => viewModel.TriggerClipboard.PasteConditions();

		deleteItem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.AndDelete)
		{
			GroupName = "groupclipboard",
			Image = StockResources.GetSharedImage(StockImages.Delete),

		};
		deleteItem.Activate += DeleteItemActivate;
		EditMenu.Menu.Items.Add(deleteItem);
	}

	private void DeleteItemActivate(object sender, EventArgs e)
	{
		DeleteSelected();
	}

	private void PasteItemActivate(object sender, EventArgs e)
	{
		viewModel.TriggerClipboard.Paste();
	}

	private void CopyItemActivate(object sender, EventArgs e)
	{
		viewModel.TriggerClipboard.CopySelected();
	}

	private void EditItemActivate(object sender, EventArgs e)
	{
		EditSelected();
	}

	private void TriggersListTriggersRightClicked(object sender, EventArgs e)
	{
		// Cursor.Position is in screen coordinates, so it is converted to this control's client
		// coordinates before the menu is placed.
		EditMenu.ShowStandalone(this, PointToClient(Cursor.Position));
	}

	#endregion

	#endregion
	#region Event Handler - Triggers List

	private void ButtonVariables_Click(object sender, EventArgs e)
	{
		// The update scope is held for the whole modal dialog and closed after the dialog returns,
		// even on an exception. The view resolved from the container is also disposed.
		using (viewModel.TriggerGroupManager.BeginUpdate())
		{
			using (var view = ContainerFactoryBase.Container.Resolve<IVariablesView>())
			{
				view.ShowEditVariablesDialog();
			}
		}
	}

	private void ButtonDelete_Click(object sender, EventArgs e) => DeleteSelected();
	/// <summary>
	/// The cast assumes the sender is a Control; this handler is wired only to the up and down
	/// buttons.
	/// </summary>
	private void ButtonUpDown_MouseEnter(object? sender, EventArgs? e)
	{
		((Control)sender!).BringToFront();
	}

	private void ButtonUp_Click(object sender, EventArgs e)
	{
		viewModel.MoveTriggerUpCommand.Execute(null);
		// After a move the selected triggers may be outside the visible area, so they are scrolled
		// back into view.
		viewModel.SelectionSynchronizer.ScrollSelectionIntoView();
	}

	private void ButtonDown_Click(object sender, EventArgs e)
	{
		viewModel.MoveTriggerDownCommand.Execute(null);
		viewModel.SelectionSynchronizer.ScrollSelectionIntoView();
	}

	#endregion

	#region Dispose

	/// <summary>
	/// Everything beyond base disposal runs only when disposing is true.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		if (disposing)
		{
			editMenu?.Dispose();
			editMenu = null;
			
			updateSubscription?.Dispose();
			// Adds the time since the last toggle to the current view's total before the totals
			// are reported.
			UpdateTimeInCurrentView();
			Zaldaren.Instances.Analytics.Track("trigger-panel-total-time", 
				new Dictionary<string, object>
				{
					{ "trigger-panel-classic-view-duration-seconds", classicViewTime.TotalSeconds },
					{ "trigger-panel-grouped-view-duration-seconds", groupedViewTime.TotalSeconds }
				});
		}

		base.Dispose(disposing);
	}
	#endregion

	#region Component Designer generated code

	private IContainer? components;
	private PanelEx panelTop;
	private Panel panelLine;
	private MetroToolButton buttonNew;
	private MetroToolButton buttonEdit;
	private MetroToolButton buttonDelete;
	private MetroToolButton buttonVariables;
	private TriggersList triggersList;
	private GroupingCheckBox checkBoxClassic;
	private MetroToolButton buttonPaste;
	private MetroToolButton buttonCopy;
	private MetroToolButton buttonDown;
	private MetroToolButton buttonUp;

	/// <summary>
	/// The top panel is docked at the top with height PanelTopHeight, followed by a 1-pixel line.
	/// The Fill list is added first, so it takes whatever space remains after the two top-docked
	/// panels.
	/// </summary>
	private void InitializeComponent()
	{
		this.panelTop = new PanelEx();
		this.buttonDown = new MetroToolButton();
		this.buttonUp = new MetroToolButton();
		this.buttonPaste = new MetroToolButton();
		this.buttonCopy = new MetroToolButton();
		this.buttonVariables = new MetroToolButton();
		this.buttonDelete = new MetroToolButton();
		this.buttonEdit = new MetroToolButton();
		this.buttonNew = new MetroToolButton();
		this.checkBoxClassic = new GroupingCheckBox();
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
		this.panelTop.Controls.Add(this.buttonVariables);
		this.panelTop.Controls.Add(this.buttonDelete);
		this.panelTop.Controls.Add(this.buttonEdit);
		this.panelTop.Controls.Add(this.buttonNew);
		this.panelTop.Controls.Add(this.checkBoxClassic);
		this.panelTop.Dock = DockStyle.Top;
		this.panelTop.Location = new Point(0, 0);
		this.panelTop.Name = "panelTop";
		this.panelTop.Size = new Size(474, PanelTopHeight);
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
		// checkBoxClassic
		// 
		this.checkBoxClassic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.checkBoxClassic.Location = new Point(240, 1);
		this.checkBoxClassic.Name = "comboGrouping";
		this.checkBoxClassic.Size = new Size(28, 28);
		this.checkBoxClassic.AutoSize = true;
		this.checkBoxClassic.Text = "Group";
		this.checkBoxClassic.TabStop = false;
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
		this.panelLine.Location = new Point(0, PanelTopHeight);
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
		this.AccessibleName = "Triggers";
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

	#endregion

}
