/*
 * Hosts the AI side panel in a floating window whose caption can hold an extra info button, which
 * an IInfoButtonProvider draws and handles. The button is created once the window handle exists.
 * It is then re-placed on every resize, layout, show and dock change, staying right-aligned but
 * never left of x = 184 and never narrower than 16 pixels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ai.SidePanel;

[ToolboxItem(false)]
internal class AiSidePanelFloatingWindow : FloatingWindow
{
	private sealed class InfoMetroCaptionButton : Zaldaren.Windows.Forms.Metro.MetroCaptionButton
	{
		private readonly IInfoButtonProvider infoButtonProvider;

		public InfoMetroCaptionButton(Form form, IInfoButtonProvider infoButtonProvider)
			: base(form, Zaldaren.Windows.Forms.Metro.MetroCaptionButtonStyle.Custom)
		{
			this.infoButtonProvider = infoButtonProvider;
			base.Bounds = infoButtonProvider.GetInfoButtonRectangle();
			base.HandCursor = true;
		}

		/// <summary>
		/// Drawing is left entirely to the provider, whatever the button state.
		/// </summary>
		protected override void Paint(Graphics g, Zaldaren.Windows.Forms.Metro.MetroCaptionButtonState buttonState)
		{
			infoButtonProvider?.PaintInfoButton(g, base.Bounds);
		}
	}

	private const int MinButtonX = 184;

	private const int MinButtonWidth = 16;

	private const int RightOffset = 4;

	private const int ClosedButtonWidth = 38;

	private readonly IInfoButtonProvider infoButtonProvider;

	private Zaldaren.Windows.Forms.Metro.MetroCaptionButton infoButton;

	public IInfoButtonProvider InfoButtonProvider
	{
		get
		{
			return infoButtonProvider;
		}
		init
		{
			infoButtonProvider = value;
			// If the handle does not exist yet, OnHandleCreated builds the button later.
			if (infoButtonProvider != null && base.IsHandleCreated)
			{
				CreateInfoButton();
			}
		}
	}

	public AiSidePanelFloatingWindow()
	{
	}

	public static AiSidePanelFloatingWindow Create(Form owner, string windowText, IInfoButtonProvider infoButtonProvider, int headerTitleHeight = 42, int headerTotalHeight = 42, Zaldaren.Model.ICallout callout = null)
	{
		return new AiSidePanelFloatingWindow
		{
			Text = windowText,
			Size = Size.Empty,
			Owner = owner,
			IsSizeSet = false,
			HeaderTitleHeight = headerTitleHeight,
			HeaderTotalHeight = headerTotalHeight,
			Callout = callout,
			InfoButtonProvider = infoButtonProvider
		};
	}

	/// <summary>
	/// Clicks go to the provider only while the info button exists and is visible; otherwise the
	/// window keeps its usual custom-button behaviour.
	/// </summary>
	protected override void HandleCustomButton()
	{
		if (infoButton != null && infoButtonProvider != null && infoButton.Visible)
		{
			infoButtonProvider.HandleInfoButtonClick();
		}
		else
		{
			base.HandleCustomButton();
		}
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		if (infoButtonProvider != null)
		{
			CreateInfoButton();
		}
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		UpdateInfoButtonPosition();
	}

	protected override void OnLayout(LayoutEventArgs levent)
	{
		base.OnLayout(levent);
		UpdateInfoButtonPosition();
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		UpdateInfoButtonPosition();
	}

	protected override void OnDockChanged(EventArgs e)
	{
		base.OnDockChanged(e);
		UpdateInfoButtonPosition();
	}

	private void CreateInfoButton()
	{
		// The null check on infoButton stops a second button from being made when both the init
		// setter and OnHandleCreated reach here.
		if (infoButtonProvider != null && infoButton == null)
		{
			infoButton = new InfoMetroCaptionButton(this, infoButtonProvider);
			AddCustomCaptionButton(infoButton);
			UpdateInfoButtonPosition();
		}
	}

	private void UpdateInfoButtonPosition()
	{
		// Does nothing until there is a button, a handle and a positive width; until then the
		// bounds the provider gave at construction stay.
		if (!(infoButton == null) && base.IsHandleCreated && base.Width > 0)
		{
			Rectangle infoButtonRectangle = infoButtonProvider.GetInfoButtonRectangle();
			int val = infoButtonRectangle.Width;
			int num = base.Width - 35;
			int val2 = num - val + 4;
			// Example: a width of 300 and a button of 24 give num 265 and x 245, which is kept. A
			// width of 220 gives num 185 and x 165, so the button width drops to 16 (its limit of
			// 5 is raised to the minimum). That makes x 173, still too far left, so x is pinned at
			// 184 with width 16.
			if (val2 < 184)
			{
				val = Math.Max(16, Math.Min(val, num - 184 + 4));
				val2 = num - val + 4;
				if (val2 < 184)
				{
					val2 = 184;
					val = Math.Max(16, num - 184 + 4);
				}
			}
			// The button keeps the provider's height and is centred vertically in the caption
			// height minus 2.
			infoButton.Bounds = new Rectangle(val2, (CaptionHeight - 2 - infoButtonRectangle.Height) / 2, val, infoButtonRectangle.Height);
			DrawButton(infoButton);
		}
	}
}
