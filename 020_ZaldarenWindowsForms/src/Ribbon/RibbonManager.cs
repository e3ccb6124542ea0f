namespace Zaldaren.Windows.Forms.Ribbon
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Items.Menuing;
	using Zaldaren.Runtime.InteropServices;

	/// <summary>
	/// Manages <see cref="SandRibbonControlBase">user interface controls</see> that form a user
	/// interface by utilizing the various elements provided in this assembly.
	/// </summary>
	public sealed class RibbonManager : Zaldaren.Ribbon.Controls.RibbonManager
	{
		/// <summary>
		/// Backs IsRibbonCollapsed; the setter also restyles the selected tab edge.
		/// </summary>
		private bool isRibbonCollapsed;
		/// <summary>
		/// Last popup seen through a live preview; IsTabPoppedUp reads its visibility.
		/// </summary>
		private Popup ribbonPopupObject;

		/// <summary>
		/// Returns true if the ribbon is showing QuickAccess keys, false
		/// otherwise.
		/// </summary>
		public bool ShowingQuickAccessKeys => quickAccessController?.Active ?? false;

		public CustomRibbonRenderer CreateRibbonRenderer()
		{
			return new CustomRibbonRenderer { Manager = this };
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RibbonManager"/> class.
		/// </summary>
		public RibbonManager()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RibbonManager"/> class.
		/// </summary>
		public RibbonManager(IContainer container)
		{
			container?.Add(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				menuKeySuppressor.StopCapture();
			}
			base.Dispose(disposing);
		}

		#region QuickAccess Supression
		/// <summary>
		/// Suppresses the default QuickAccess/Alt menu behaviour.
		/// </summary>
		/// <param name="ownerForm">The target form.</param>
		public void SuppressQuickAccess(Form ownerForm)
		{
			// Subclasses the form's window; only one form is captured at a time.
			menuKeySuppressor.StartCapture(ownerForm);
		}

		/// <summary>
		/// Allows the default QuickAccess/Alt menu behaviour. 
		/// Use only if this RibbonManager has previously called
		/// <see cref="SuppressQuickAccess(Form)"/>
		/// </summary>
		public void AllowQuickAccess()
		{
			menuKeySuppressor.StopCapture();
		}

		private readonly MenuKeySuppressor menuKeySuppressor = new MenuKeySuppressor();

		private sealed class MenuKeySuppressor : NativeWindow
		{
			public void StartCapture(IWin32Window form)
			{
				// Release any earlier form before attaching, since a NativeWindow holds a single
				// handle.
				StopCapture();
				AssignHandle(form.Handle);
			}

			public void StopCapture()
			{
				// Safe to call when nothing is captured; AllowQuickAccess depends on that.
				ReleaseHandle();
			}

			protected override void WndProc(ref Message m)
			{
				// Only the bare Alt key-menu command (SC_KEYMENU with LParam zero) is swallowed;
				// Alt plus a mnemonic key has a nonzero LParam and still reaches the form.
				if ((m.Msg == 0x0112)   // WM_SYSCOMMAND
					&& (m.WParam.ToInt64() == 0xF100) // SC_KEYMENU
					&& (m.LParam.ToInt64() == 0))     // The ALT key
				{
					m.Result = IntPtr.Zero;
					return;
				}
				base.WndProc(ref m);
			}
		}
		#endregion

		#region QMenu Behavior
		/// <summary>
		/// Gets whether a Tab on the Ribbon is currently showing a popup.
		/// </summary>
		public bool IsTabPoppedUp => ribbonPopupObject?.PopupVisible ?? false;
		#endregion

		#region Minimized
		public bool IsRibbonCollapsed
		{
			get => isRibbonCollapsed;
			set
			{
				isRibbonCollapsed = value;
				// Assumes the renderer is a CustomRibbonRenderer, as CreateRibbonRenderer builds;
				// any other renderer makes this throw a NullReferenceException.
				CustomRibbonRenderer renderer = Renderer as CustomRibbonRenderer;
				renderer.ColorTable.RibbonTabStripSelectedTabEdge =
					isRibbonCollapsed ? System.Drawing.Color.Transparent : renderer.DefaultRibbonTabStripSelectedTabEdgeColor;
			}
		}
		#endregion

		protected override void OnLivePreview(LivePreviewEventArgs e)
		{
			// Any non-Popup preview item clears the stored popup, so IsTabPoppedUp becomes false.
			ribbonPopupObject = e.Item as Popup;
			base.OnLivePreview(e);
		}
	}
}
