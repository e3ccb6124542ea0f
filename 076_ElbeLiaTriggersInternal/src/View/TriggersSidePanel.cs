/*
 * Hosts the trigger manager in a floatable side panel docked to the right. The panel resolves the
 * list view model from the shared Autofac container and passes it to the TriggersManager child it
 * adds. Copy, cut and duplicate availability, and the copy action itself, are delegated to the
 * view model's trigger clipboard. Each availability check reports false when the clipboard is
 * null. Size limits are fixed: a minimum of 270 by 77 pixels and a dock height of 80.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using Autofac;
using Timer = System.Timers.Timer;
using IContainer = System.ComponentModel.IContainer;

namespace ElbeLia.Triggers.Internal.View;



public sealed class TriggersSidePanel : FloatableSidePanel, ICopyHandler {
	private const int MinimumWidth = 270;
	private const int PanelMinHeight = 30;

	private readonly TriggersListViewModel triggersListViewModel;
	private readonly TriggersManager triggersManager;
	private IContainer components;
	public override int MinSize => 77;
	public override int? MinimumDockHeight(int forWidth) => 80;

	/// <summary>
	/// The setter throws away the value it is given, so layout or designer code cannot make the
	/// minimum anything other than 270 by 77.
	/// </summary>
	public override Size MinimumSize
	{
		get => new(MinimumWidth, MinSize);
		set
		{
			//Setter does nothing, we don't want this to be set
		}
	}

	public override int HeaderTitleHeight => 39;
	public override int HeaderTotalHeight => 81;
	public override string FloatingStateSetting => "TriggersV2PaneState";

	public string ViewModeAnalyticsString => triggersListViewModel.TriggerGroupManager.GetViewModeAnalyticsString();

	public bool CanCopy => triggersListViewModel?.TriggerClipboard?.CanCopy == true;
	public bool CanCut => ((ICopyHandler)triggersListViewModel.TriggerClipboard)?.CanCut == true;
	public bool CanDuplicate => ((ICopyHandler)triggersListViewModel.TriggerClipboard)?.CanDuplicate == true;

	public TriggersSidePanel() {
		this.InitializeComponent();
		this.Dock = DockStyle.Right;
		// The container must already be configured when this panel is constructed, because
		// resolution happens here.
		this.triggersListViewModel = (ContainerFactoryBase.Container.Resolve<TriggersListViewModel>());
		this.triggersManager = new TriggersManager(this.triggersListViewModel) { Dock = DockStyle.Right };
		Controls.Add(this.triggersManager);
	}

	public void Copy() => triggersListViewModel?.TriggerClipboard?.Copy();

	protected override void Dispose(bool disposing) {
		// The manager is disposed only inside this check; InitializeComponent always creates
		// components, so the check passes on every disposing call.
		if (disposing && this.components != null) {
			this.components.Dispose();
			this.triggersManager.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		this.AutoScaleMode = AutoScaleMode.Font;
	}
}
