/*
 * Shows a modal publish dialog in which each target from an IPublishTargets source gets a tab on
 * the left and puts its UI in the container panel. Only the selected target's UI is enabled and
 * brought to the front. The static Show overloads build the form, can pick a target by type, and
 * return true only when the dialog closes with OK. Clicking Publish validates the selected target,
 * then runs its Publish with a copy of the shared actions while the Publishing state locks the
 * form. After that it records the active index, may show a success window, and saves state. The
 * container's background bitmap is rebuilt on resize, and the tab painting code also samples it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using Zaldaren;

using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Resources;
using Resources = Zaldaren.Windows.Forms.Resources;

namespace Zaldaren.Windows.Forms
{
    public class Publish : BaseForm
    {
        #region Fields (7)

        private ZaldarenButton buttonPublish;
        private ZaldarenButton buttonCancel;
        /// <summary>
        /// Holds every target UI; TargetTab and panelTabs_Paint read its BackgroundImage so the
        /// edges they draw blend into the container.
        /// </summary>
        public Panel panelContainer;
        private Panel panelTabs;

        private Container components;
        private LearnMoreLabel learnMoreLabel;
        /// <summary>
        /// The targets as loaded from publishtargets; ActiveTargetIndex and the tab lookups all
        /// refer to positions in this collection.
        /// </summary>
        private TargetCollection targets;
        private IPublishTargets publishtargets;
        private bool isvalid = true;
        private bool publishing;
        /// <summary>
        /// Height that TabHeight applies to every tab; TargetTab.OnPaint compares its own height
        /// against it.
        /// </summary>
        private int tabheight = 60;
        private TargetTab selectedtab;

        #endregion Fields 

        #region Constructors (2)

        /// <summary>
        /// Private, so the dialog can only be created through the static Show overloads.
        /// </summary>
        private Publish()
		{
			InitializeComponent();
			this.Icon = Zaldaren.ZaldarenApplication.Icon;
			
			// Hook up a panel event or two
			panelContainer.SizeChanged += new EventHandler(panelContainer_SizeChanged);

			HelpIndex = 17;
		}

		/// <summary>
		/// This runs after the parameterless constructor, so the panels that LoadTargets fills
		/// already exist.
		/// </summary>
		private Publish(IPublishTargets publishTargets) : this()
		{
			publishtargets = publishTargets;
			LoadTargets();
		}
        #endregion Constructors

        #region Properties (4)

        [DefaultValue(60)]
        public int TabHeight
        {
            get
            {
                return tabheight;
            }
            set
            {
                if (tabheight != value)
                {
                    tabheight = value;
                    if (panelTabs.Controls.Count > 0)
                    {
                        foreach (Control c in panelTabs.Controls)
                        {
                            c.Height = tabheight;
                        }
                        // Every tab gets the new height, and the last control in panelTabs is made
                        // one pixel taller than the others, which sends it down the Height >
                        // TabHeight branch of TargetTab.OnPaint.
                        panelTabs.Controls[panelTabs.Controls.Count - 1].Height++;
                    }
                }
            }
        }

        internal TargetTab SelectedTab
        {
            get
            {
                return selectedtab;
            }
            set
            {
                // The new tab and the previous tab are both invalidated so their selected look
                // repaints. The new target is activated and its UI is enabled and raised. The
                // previous UI is disabled, so only the selected target's UI stays enabled.
                if (selectedtab != value)
                {
                    TargetTab lasttab = selectedtab;
                    selectedtab = value;

                    if (selectedtab != null)
                    {
                        selectedtab.Invalidate();
                        selectedtab.Target.Activate();
                        UserControl target = selectedtab.Target.UI;
            			target.Enabled = true;
            			target.BringToFront();
            			// Only a BaseTarget reports validity; for any other UI, IsValid keeps its
            			// previous value.
            			if (target is BaseTarget)
            			{
            				IsValid = ((BaseTarget)target).IsValid;
            			}
                    }

                    if (lasttab != null)
                    {
    					lasttab.Invalidate();
            			lasttab.Target.UI.Enabled = false;
                    }
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return isvalid;
            }
            set
            {
                if (isvalid != value)
                {
                    isvalid = value;
                    // Publish is enabled only while the target is valid and no publish is running.
                    buttonPublish.Enabled = isvalid && !Publishing;
                }
            }
        }

        public bool Publishing
        {
            set
            {
                if (publishing != value)
                {
                    publishing = value;

                    // While a publish runs, the tabs and target UIs are locked and the whole
                    // application shows the wait cursor. Cancel keeps the default cursor because
                    // it is the one control still in use.
                    panelTabs.Enabled = !publishing;
                    panelContainer.Enabled = !publishing;
					buttonPublish.Enabled = isvalid && !publishing;
                    Application.UseWaitCursor = publishing;
                    buttonCancel.UseWaitCursor = false;
                    buttonCancel.Cursor = Cursors.Default;
                }
            }
            get
            {
                return publishing;
            }
        }

        #endregion Properties 

        #region Methods (17)

        // Public Methods (6) 

		/// <summary>
		/// Overrideable API that clears all controls.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Detaches the target UIs first, so disposing the form does not dispose them along
			// with its own child controls.
			panelContainer.Controls.Clear();
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            //Make sure the activated event is redirected to the active IPublishTarget 
            if (selectedtab != null && selectedtab.Target != null && selectedtab.Target.UI != null)
            {
                selectedtab.Target.UI.Focus();
            }
        }

        public static bool Show(IPublishTargets targets, Size size)
        {
            return Show(targets, (Icon)null, size);
        }

        public static bool Show(IPublishTargets targets)
        {
            return Show(targets, Size.Empty);
        }

        public static bool Show(IPublishTargets targets, Icon windowIcon)
        {
            return Show(targets, windowIcon, Size.Empty);
        }

        public static bool Show(IPublishTargets targets, Icon windowIcon, Size size)
        {
            using (Publish publish = new Publish(targets))
            {
                publish.StartPosition = FormStartPosition.CenterParent;
                if (windowIcon != null)
                {
                    publish.Icon = windowIcon;
                }
                // A non-empty size fixes the dialog at that size by setting the minimum, maximum
                // and current size to the same value.
                if (!size.IsEmpty)
                {
                    publish.MaximumSize = size;
                    publish.MinimumSize = size;
                    publish.Size = size;
                }

                // Only a successful publish sets DialogResult.OK, so Cancel or closing the window
                // makes this return false.
                return publish.ShowDialog(Form.ActiveForm) == DialogResult.OK;
            }
        }

		public static bool Show(IPublishTargets targets, Icon windowIcon, string helpTopic)
		{
			return Show(targets, windowIcon, helpTopic, Size.Empty);
		}

		public static bool Show(IPublishTargets targets, Icon windowIcon, string helpTopic, Size size)
		{
			using (Publish publish = new Publish(targets))
			{
				publish.StartPosition = FormStartPosition.CenterParent;
				if (windowIcon != null)
				{
					publish.Icon = windowIcon;
				}
				if (!size.IsEmpty)
				{
					publish.MaximumSize = size;
					publish.MinimumSize = size;
					publish.Size = size;
				}
				publish.HelpTopic = helpTopic;
				return publish.ShowDialog(Form.ActiveForm) == DialogResult.OK;
			}
		}

		public static bool Show(IPublishTargets targets, Type targetType, bool setTarget)
		{
			return Show(targets, targetType, setTarget, System.Drawing.Size.Empty);
		}

		public static bool Show(IPublishTargets targets, Type targetType, bool setTarget, System.Drawing.Size size)
		{
			if (targetType != null)
			{
				// Select the publish target....
				if (setTarget)
				{
					// The first target whose type equals targetType or derives from it becomes
					// active, and LoadTargets later opens its tab. If no target matches,
					// ActiveTargetIndex keeps its previous value.
					for (int i = 0; i < targets.Targets.Count; i++)
					{
						IPublishTarget target = ((IPublishTargets)targets).Targets[i];
						if ((target.GetType() == targetType) || (target.GetType().IsSubclassOf(targetType)))
						{
							targets.ActiveTargetIndex = i;
							break;
						}
					}
				}
			}
			return Show(targets, (Icon)null, size);
		}

        // Private Methods (11) 

		/// <summary>
		/// Clears and Sets background image to blend (refresh) alpha image
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void panelContainer_SizeChanged(object sender, System.EventArgs e)
        {
            int width = panelContainer.Width;
            int height = panelContainer.Height;

            // A Bitmap cannot have a zero or negative size, so a collapsed panel keeps its old
            // background.
            if (width <= 0 || height <= 0)
            {
                return;
            }

            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                // From here on, width and height are the coordinates of the last pixel column and
                // row. For a 477 by 439 panel they become 476 and 438. The right gradient starts
                // one column before the left one ends, so the two fills overlap and leave no gap.
                width--;
                height--;

                Color leftColor = Color.FromArgb(242, 242, 242);
                Color middleColor = Color.FromArgb(251, 252, 251);
                Color rightColor = Color.FromArgb(246, 247, 246);

                Rectangle leftRectangle = new Rectangle(0, 0, width/2, height);
                Rectangle rightRectangle = new Rectangle(width/2-1, 0, width/2+1, height);

                using (LinearBrush brushLeft = new LinearBrush(leftRectangle, leftColor, middleColor, LinearGradientMode.Horizontal))
                {
                    using (LinearBrush brushRight = new LinearBrush(rightRectangle, middleColor, rightColor, LinearGradientMode.Horizontal))
                    {
                        graphics.FillRectangle(brushLeft.Brush, 1, 1, width/2, height-1);
                        graphics.FillRectangle(brushRight.Brush, width/2 - 1, 1, width - width/2 + 1, height - 1);

                        // The tab background image is stretched over the gradients, with a
                        // one-pixel margin left inside the border.
                        using (Stream s = assembly.GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.tabbg.png"))
                        {
                            using (Image image = new Bitmap(s))
                            {
                                graphics.DrawImage(image, 1, 1, width - 2, height - 2);
                            }
                        }

                        // The border is a dark outer line, a near-white inner line and three
                        // shades of corner pixels. The straight lines stop short of the corners so
                        // those pixels can round them off.
                        using (Pen pen = new Pen(Color.FromArgb(145, 153, 161)))
                        {
                            graphics.DrawLine(pen, 2, 0, width - 3, 0);
                            graphics.DrawLine(pen, 3, height, width - 3, height);

                            graphics.DrawLine(pen, 0, 3, 0, height - 3);
                            graphics.DrawLine(pen, width, 3, width, height - 3);
                        }

                        using (Pen pen = new Pen(Color.FromArgb(254, 254, 254)))
                        {
                            graphics.DrawLine(pen, 2, 1, width - 3, 1);
                            graphics.DrawLine(pen, 3, height-1, width - 3, height-1);

                            graphics.DrawLine(pen, 1, 3, 1, height - 3);
                            graphics.DrawLine(pen, width - 1, 3, width - 1, height - 3);
                        }

                        using (Pen pen = new Pen(Color.FromArgb(161, 169, 175)))
                        {
                            graphics.DrawLine(pen, 1, 1, 0, 2);
                            graphics.DrawLine(pen, width-2, 0, width, 2);
                            graphics.DrawLine(pen, 0, height-2, 2, height);
                            graphics.DrawLine(pen, width - 2, height, width, height - 2);
                        }

                        using (Pen pen = new Pen(Color.FromArgb(180, 185, 190)))
                        {
                            graphics.DrawLine(pen, 1, 0, 0, 1);
                            graphics.DrawLine(pen, width-1, 0, width, 1);
                            graphics.DrawLine(pen, 0, height - 1, 1, height);
                            graphics.DrawLine(pen, width - 1, height, width, height - 1);
                        }

                        using (Pen pen = new Pen(Color.FromArgb(232, 233, 235)))
                        {
                            graphics.DrawLine(pen, 2, 1, 2, 1);
                            graphics.DrawLine(pen, width-1, 2, width - 2, 1);
                            graphics.DrawLine(pen, 1, height - 2, 2, height - 1);
                            graphics.DrawLine(pen, width - 1, height - 2, width - 2, height - 1);
                        }
                    }
                }
            }

            // The old image is disposed before being replaced; the panel then keeps the new bitmap
            // until the next resize.
            if (panelContainer.BackgroundImage != null)
            {
                panelContainer.BackgroundImage.Dispose();
            }
            panelContainer.BackgroundImage = bitmap;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Publish));
            this.buttonPublish = new ZaldarenButton();
            this.buttonCancel = new ZaldarenButton();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.panelTabs = new System.Windows.Forms.Panel();
            this.learnMoreLabel = new LearnMoreLabel();
            this.SuspendLayout();
            // 
            // buttonPublish
            // 
            this.buttonPublish.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonPublish.BackColor = System.Drawing.Color.White;
            this.buttonPublish.FlatStyle = FlatStyle.System;
            this.buttonPublish.Location = new System.Drawing.Point(528, 453);
            this.buttonPublish.Name = "buttonPublish";
            this.buttonPublish.Size = new System.Drawing.Size(63, 24);
            this.buttonPublish.TabIndex = 3;
            this.buttonPublish.Text = "&Publish";
            this.buttonPublish.UseVisualStyleBackColor = false;
            this.buttonPublish.Click += new System.EventHandler(this.buttonPublish_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatStyle = FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(604, 453);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(63, 24);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelContainer
            // 
            this.panelContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelContainer.BackColor = System.Drawing.Color.Transparent;
            this.panelContainer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelContainer.BackgroundImage")));
            this.panelContainer.Location = new System.Drawing.Point(191, 7);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(477, 439);
            this.panelContainer.TabIndex = 1;
            // 
            // panelTabs
            // 
            this.panelTabs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelTabs.BackColor = System.Drawing.Color.Transparent;
            this.panelTabs.Location = new System.Drawing.Point(0, 75);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.Size = new System.Drawing.Size(193, 362);
            this.panelTabs.TabIndex = 0;
            this.panelTabs.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTabs_Paint);
            this.panelTabs.Resize += new System.EventHandler(this.panelTabs_Resize);
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.learnMoreLabel.AutoSize = true;
            this.learnMoreLabel.BackColor = System.Drawing.Color.Transparent;
            this.learnMoreLabel.Command = null;
            this.learnMoreLabel.Image = ((System.Drawing.Image)(resources.GetObject("learnMoreLabel.Image")));
            this.learnMoreLabel.LeftMargin = 23;
            this.learnMoreLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.learnMoreLabel.Location = new System.Drawing.Point(8, 452);
            this.learnMoreLabel.Name = "learnMoreLabel";
            this.learnMoreLabel.Size = new System.Drawing.Size(169, 24);
            this.learnMoreLabel.TabIndex = 2;
            this.learnMoreLabel.TabStop = true;
            this.learnMoreLabel.Text = "Learn more about publishing";
            // 
            // Publish
            // 
            this.AcceptButton = this.buttonPublish;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(671, 481);
            this.Controls.Add(this.learnMoreLabel);
            this.Controls.Add(this.panelTabs);
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonPublish);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Publish";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Publish";
            this.ResumeLayout(false);

        }

		private void LoadTargets()
		{
			targets = publishtargets.Targets;
			foreach (IPublishTarget target in targets)
			{				
				// Each target UI starts disabled, and SelectedTab later enables the one that gets
				// chosen. Each tab keeps a reference back to this form.
				panelContainer.Controls.Add(target.UI);
				target.UI.Enabled = false;
				
				TargetTab tab = new TargetTab(target, this);
				panelTabs.Controls.Add(tab);
			}
			
			// Must run after the tabs exist, because SetActiveTab reads panelTabs.Controls[0].
			// With no targets there is no tab to select, and Publish stays disabled.
			if (panelTabs.Controls.Count > 0)
			{
				SetActiveTab(publishtargets.ActiveTargetIndex);
			}
			else
			{
				IsValid = false;
			}
			UpdateTabs();
			
			// BringToFront changes the z-order of the Top-docked tabs, and z-order decides the
			// order in which docked controls stack.
			foreach (Control control in panelTabs.Controls)
			{
				control.BringToFront();
			}
		}

        /// <summary>
        /// Needs at least one tab. It picks the tab whose target is at targetIndex in targets. If
        /// none is there, for example with -1 or an index past the end, it falls back to the tab at
        /// index 0.
        /// </summary>
        private void SetActiveTab(int targetIndex)
		{
			TargetTab tab = (TargetTab) panelTabs.Controls[0];
			foreach (TargetTab t in panelTabs.Controls)
			{
				if (targets.IndexOf(t.Target) == targetIndex)
				{
					tab = t;
					break;
				}
			}
			
            SelectedTab = tab;
		}

		private int GetActiveTabIndex()
		{
			// Needs a selected tab; it is called only after SelectedTab's target has published.
			return targets.IndexOf(SelectedTab.Target);
		}

		private void UpdateTabs()
		{
		}

		private void panelTabs_Resize(object sender, EventArgs e)
		{
		}

		private void buttonPublish_Click(object sender, EventArgs e)
		{
			// A true result from the selected UI's NotifyValidating stops here, before anything is
			// locked or changed.
			if (SelectedTab.NotifyValidating())
			{
				return;
			}
			
			bool viewResults = true;
			string learnMoreUrl = "Learn more about Publishing";
			string viewPublishedContentUrl = string.Empty;
			string viewPublishedContentCaption = "View Published Content";
			// The target gets a copy of the shared actions by reference, so it can change the list
			// without touching publishtargets.Actions, and the success window shows that copy. The
			// other ref values are defaults that the target may overwrite.
			ActionCollection actions = new ActionCollection(publishtargets.Actions);

			// Publishing stays true for the whole call, and the finally block resets it even if
			// Publish throws.
			Publishing = true;
			try
			{
				string output;
				string[] outputs;
				if (SelectedTab.Target.Publish(ref actions, ref viewResults, ref learnMoreUrl, ref viewPublishedContentUrl, ref viewPublishedContentCaption, out output, out outputs))
				{
					// Remembers which target succeeded, so the next dialog opens on the same tab.
					publishtargets.ActiveTargetIndex = GetActiveTabIndex();
					if (viewResults)
					{
						if (Owner != null)
						{
							Owner.Activate();
						}
						// The dialog hides before the success window opens, which gets this form's
						// Bounds to place itself. The wait cursor is turned off here because
						// Publishing is still true until the finally block runs.
						Hide();
						Application.UseWaitCursor = false;
						PublishSuccess.Show(this, publishtargets, actions, learnMoreUrl, viewPublishedContentUrl, viewPublishedContentCaption, output, outputs, Bounds);
					}
					
					publishtargets.SaveState();
					// OK closes the modal dialog once this handler returns and makes Show return
					// true.
					DialogResult = DialogResult.OK;
				}
				else
				{
					// None keeps the dialog open so the user can change the settings and try
					// again.
					DialogResult = DialogResult.None;
				}
			}
			finally
			{
				Publishing = false;
			}
		}
		
        private void panelTabs_Paint(object sender, PaintEventArgs e)
		{
        	if (panelTabs.Controls.Count == 0)
        	{
        		return;
        	}
        	
			TargetTab first = (TargetTab) panelTabs.Controls[0];

			Graphics graphics = e.Graphics;
			// Copies the leftmost two pixel columns of the container background, from the first
			// tab's bottom down, into the two columns at that tab's right edge. This carries the
			// container's left border down beside the empty area below the tabs.
			graphics.DrawImage(panelContainer.BackgroundImage, new Rectangle(first.Right - 2, first.Bottom, 2, panelTabs.Height - first.Bottom), new Rectangle(0, first.Bottom, 2, panelTabs.Height - first.Bottom), GraphicsUnit.Pixel);
		}

        protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// The skin handler is attached once a window handle exists, and it draws over the skin
			// on every paint.
			Skin.Paint += new PaintEventHandler(Skin_Paint);
		}
		
	    private void Skin_Paint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			
			Image image = StockResources.GetImage("PublishLogo.png");
			if (image != null)
			{
                // Centres the logo in the 191 by 77 area above the tabs; for example, a 100 by 40
                // logo is drawn at (45, 18).
                graphics.DrawImage(image, new Rectangle((191-image.Width) / 2, (77-image.Height)/2, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
				image.Dispose();
			}

            using (Bitmap image2 = (Bitmap)Resources.GetImage("PublishButtons.png"))
            {
                // The last two pixel rows of PublishButtons.png are stretched across the form's
                // width, just above the tab panel.
                graphics.DrawImage(image2, new Rectangle(0, panelTabs.Top - 2, this.Width, 2), new Rectangle(0, image2.Height - 2, image2.Width, 2), GraphicsUnit.Pixel);
            }
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)	
		{
			// buttonCancel has DialogResult.Cancel set, so by default it closes the dialog. During
			// a publish it asks the target to cancel and sets None, so the dialog stays open until
			// Publish returns.
			if (Publishing)
			{
				if ((SelectedTab != null) && (SelectedTab.Target != null))
				{
					SelectedTab.Target.Cancel();
					DialogResult = DialogResult.None;
				}
			}
			else
			{
				DialogResult = DialogResult.Cancel;
			}
		}
        #endregion Methods 
    }

    /// <summary>
    /// A flat button docked at the top of panelTabs that paints itself from the form skin and a
    /// strip of state images, and selects its target when clicked.
    /// </summary>
    internal class TargetTab : Button
    {
        #region Fields (2) 

        private IPublishTarget target;
        private Publish publish;

        #endregion Fields 

        #region Constructors (1) 

        public TargetTab(IPublishTarget target, Publish publish)
        {
            this.target = target;
            Dock = DockStyle.Top;
            Cursor = Cursors.Hand;
            this.publish = publish;
            Height = 60;
            FlatStyle = FlatStyle.Popup;
        }

        #endregion Constructors 

        #region Properties (5) 

        private bool IsMouseInControl
        {
            get
            {
                POINT loc = new POINT(Control.MousePosition);
                // True only when the topmost window under the cursor is this tab itself, so a
                // window lying over the tab makes it false.
                return (user32.WindowFromPoint(loc) == Handle);
            }
        }

        private bool IsMouseDown
        {
            get
            {
                return (IsMouseInControl && (Control.MouseButtons == MouseButtons.Left));
            }
        }

        public IPublishTarget Target
        {
            get
            {
                return target;
            }
        }

        public bool NotifyValidating()
        {
            if ((Target == null) || (Target.UI == null))
            {
                // With no target or UI there is nothing to validate, and the result does not stop
                // the publish.
                return false;
            }

            return Target.UI.NotifyValidating();
        }

        private bool Selected
        {
            get
            {
                return (publish.SelectedTab == this);
            }
        }

        #endregion Properties 

        #region Methods (2) 

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Setting SelectedTab invalidates this tab and the previous one, so both repaint in
            // their new state.
            publish.SelectedTab = this;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            Rectangle clientrect = RectangleToScreen(ClientRectangle);
            clientrect = publish.RectangleToClient(clientrect);
            // Converts this tab's client area into form coordinates and offsets the skin by the
            // negative of that origin, so the tab shows the part of the skin that lies behind it.
            publish.Skin.PaintTo(graphics, ClientRectangle, -clientrect.Left, -clientrect.Top);

            if ((!IsMouseDown) && Focused)
            {
                user32.GetKeyState((int)Keys.Space);
            }

            using (Bitmap image = (Bitmap)Resources.GetImage("PublishButtons.png"))
            {
                // PublishButtons.png stacks four equal state strips: row 0 is normal, 1 is hover
                // and 3 is selected. With a 240-pixel-high image each strip is 60 pixels tall, so
                // the selected state is read from y = 180.
                int index = 0;
                if (Selected)
                {
                    index = 3;
                }
                else if (IsMouseInControl)
                {
                    index = 1;
                }
                else
                {
                    index = 0;
                }

                int height = image.Height / 4;
                index *= height;

                Rectangle rectFrom = new Rectangle(0, index, image.Width, height);

                // A tab taller than TabHeight draws its strip one pixel down. Its top row then
                // comes from the container background when it is selected or hovered, and from the
                // strip plus a two-pixel corner otherwise.
                if (Height > publish.TabHeight)
                {
                    graphics.DrawImage(image, new Rectangle(0, 1, Width, Height - 1), new Rectangle(0, index + 1, image.Width, height - 1), GraphicsUnit.Pixel);
                    if (Selected || IsMouseInControl)
                    {
                        graphics.DrawImage(publish.panelContainer.BackgroundImage, new Rectangle(0, 0, Width, 1), new Rectangle(10, 0, 10, 1), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        graphics.DrawImage(image, new Rectangle(0, 0, Width, 2), new Rectangle(0, index + 1, image.Width-2, 2), GraphicsUnit.Pixel);
                        graphics.DrawImage(publish.panelContainer.BackgroundImage, new Rectangle(Width - 2, 0, 2, 2), new Rectangle(0, 0, 2, 2), GraphicsUnit.Pixel);
                    }                            
                }
                else if (Height > publish.TabHeight)
                {
                    graphics.DrawImage(image, new Rectangle(0, 1, Width, Height-1), new Rectangle(0, index + 1, image.Width, height-1), GraphicsUnit.Pixel);
                    graphics.DrawImage(image, new Rectangle(0, 0, Width, 1), new Rectangle(0, height-1, image.Width, 1), GraphicsUnit.Pixel);
                }
                else
				{
					graphics.DrawImage(image, new Rectangle(0, 0, Width, Height), rectFrom, GraphicsUnit.Pixel);
				}
                
                // An unselected tab copies the container background's two left columns at its own
                // height onto its right edge, so the container border runs past it; a selected tab
                // leaves that edge open and joins the container.
                if (!Selected)
                {
                    Rectangle rect = RectangleToScreen(ClientRectangle);
                    rect = publish.panelContainer.RectangleToClient(rect);
                    graphics.DrawImage(publish.panelContainer.BackgroundImage, new Rectangle(Width-2, 0, 2, Height), new Rectangle(0, rect.Top, 2, rect.Height), GraphicsUnit.Pixel);
                }
            }

            Image icon = Target.TabImage;
            if (icon != null)
            {
                // The icon sits 16 pixels from the left and is centred vertically; a 32-pixel icon
                // on a 60-pixel tab is drawn at y = 14.
                graphics.DrawImage(icon, 16, (Height - icon.Height) / 2, icon.Width, icon.Height);
            }


            if (Focused && ShowFocusCues)
            {
                // The focus rectangle is inset from the edges and drawn only when the control is
                // set to show focus cues.
                ControlPaint.DrawFocusRectangle(graphics, new Rectangle(2, 3, Width - 6, Height - 7));
            }
        }
        #endregion Methods 
    }
}
