/*
 * Runs a single shared, reusable "format background" dialog that shows Fill and Picture tabs for
 * the current slide appearances. Show creates the instance and its tab dialog once, then only
 * re-shows it. Closing the dialog hides it instead, and hiding the owner window closes it too.
 * Context updates, appearance refreshes and property changes all route through UpdateTabs.
 * UpdateTabs posts one deferred refresh that pushes the appearance list into every tab and
 * re-evaluates the reset button. Almost all state is static, so every caller shares one dialog,
 * one subscription set and one pending-refresh flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Undo;

using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Toolbox
{
    /// <summary>
    /// Only one instance exists, held in the static dialog field, which Show creates and OnShutdown
    /// disposes.
    /// </summary>
    public sealed class FormatBackground : DisposableBase, ITabs
    {
        /// <summary>
        /// The first appearance of the last refresh; it is the only one whose AppearanceChanged
        /// event is watched.
        /// </summary>
        private static IAppearance slideappearance;
        static FormatBackground dialog;
        static IDisposable presentAsSub;
        static TabDialog tabdialog;
        static Control visibleOwner;
        MetroButton buttonReset;

        public static void Show(ToolType tool)
        {
            // The tool argument is used only when the instance is first built; on later calls it
            // has no effect on the active tab.
            if (dialog == null)
            {
                
                dialog = new FormatBackground(tool);
                dialog.buttonReset = new MetroButton();                                
            }

            FormatShape.Close();

            // Setting the property also queues a tab refresh through UpdateTabs.
            Appearances = FormatterContext.SlideAppearances;
            // Show can run again after the dialog was hidden, so any earlier subscription is
            // removed before adding; it is also removed in the Closing handler.
            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;
            FormatterContext.UpdateContext += FormatterContext_UpdateContext;

            var owner = ZaldarenApplication.MainForm;
            // The active form is preferred as owner only when it is a MainFormBase; otherwise the
            // application's main form owns the dialog.
            if (Form.ActiveForm is MainFormBase)
            {
                owner = Form.ActiveForm;
            }

            if (tabdialog == null)
            {
                tabdialog = TabDialog.Show(owner, dialog, ZaldarenApplication.Icon, Properties.Resources.FormatBackground, "",
                    Properties.Resources.FormatBackground, false, new Size(600, 620), 150);
                tabdialog.FormClosing += tabdialog_Closing;
                tabdialog.Activated += tabdialog_Activated;
                tabdialog.ShowHelpLink = false;

                // Ideally this would be implemented as layout logic, but this is a custom form and is much easier to front run.
                MetroButton buttonOk = (MetroButton)tabdialog.AcceptButton;
                MetroButton buttonCancel = (MetroButton)tabdialog.CancelButton;
                int theButtonHeight = buttonOk.Height;
                int theTopOfButtonRowY = buttonOk.Top;
                Control theParent = buttonOk.Parent;

                MetroButton buttonApplyToAll = new MetroButton();
                // The X here is the right edge, 11 pixels left of Cancel.
                Point theButtonApplyToAllPoint = new Point(buttonCancel.Left - 11, theTopOfButtonRowY);
                // Apply-to-all is right-aligned 11 pixels left of the cancel button, sitting
                // beside it.
                LayoutAndSetupButton(buttonApplyToAll, Properties.Resources.AndApplyToAll, buttonApplyToAll_Click, 107, theButtonHeight, theButtonApplyToAllPoint,
                                     true);
                theParent.Controls.Add(buttonApplyToAll);
                
                // OK is then right-aligned 11 pixels left of apply-to-all, so the row reads OK,
                // apply-to-all, Cancel from left to right.
                Point theOkPoint = new Point(buttonApplyToAll.Left - 11, theTopOfButtonRowY);
                LayoutAndSetupButton(buttonOk, buttonOk.Text, null, buttonOk.Width, theButtonHeight, theOkPoint, true);

                // Reset is left-justified at X = 11, so it sits alone at the far left of the
                // button row.
                Point thebuttonResetPoint = new Point(11, theTopOfButtonRowY);
                LayoutAndSetupButton(dialog.buttonReset, Properties.Resources.AndResetBackGround, buttonReset_Click, 127, theButtonHeight, thebuttonResetPoint, false);
                theParent.Controls.Add(dialog.buttonReset);
            }
            else
            {
                tabdialog.Show();
            }

            // The handler is moved to the current owner so that only one owner's visibility change
            // can hide the dialog.
            if (visibleOwner != null)
                visibleOwner.VisibleChanged -= owner_VisibleChanged;
            visibleOwner = owner;
            owner.VisibleChanged += owner_VisibleChanged;
            tabdialog.BringToFront();

            // A new subscription is made on every Show, disposing the previous one first.
            presentAsSub?.Dispose();
            presentAsSub = ApplicationDispatcher.Messages.Observe<SubSlidePropertiesMessages.PresentAsChanged>().Subscribe(message =>
            {                
                    //  update
                    UpdateAppearances();
            });
        }

        /// <summary>
        /// The width is the larger of minimumWidth and the text width plus 36 pixels of padding.
        /// For example, text measuring 50 px gives 86, so a minimum of 107 wins. With a
        /// right-justified origin at X = 400, the button then spans 293 to 400.
        /// </summary>
        private static void LayoutAndSetupButton(MetroButton button, string buttonText, EventHandler clickEventHandler, int minimumWidth, int height, Point origin, bool originIsRightJustified)
        {
            // Determine left coordinate based on origin point and whether its right-justified or left-justified
            int theButtonWidth = TextRenderer.MeasureText(buttonText, button.Font).Width;
            int theButtonMinimumWidth = Math.Max(minimumWidth, theButtonWidth + 28 + 8);
            int theButtonLeftX = originIsRightJustified ? origin.X - theButtonMinimumWidth : origin.X;
            button.SetBounds(theButtonLeftX, origin.Y, theButtonMinimumWidth, height);
            button.Text = buttonText;
            // A null handler leaves existing Click handlers untouched, which is how the OK button
            // keeps its own behavior.
            if (clickEventHandler != null)
                button.Click += clickEventHandler;
        }

        public static void Show()
        {
            Show(ToolType.Fill);
        }

		public static void Close()
        {
            // Only hides; the form and its instance stay alive for the next Show.
            tabdialog?.Hide();
        }


        private static void buttonReset_Click(object sender, EventArgs e)
        {
            Command.GetCommand("ResetSlideBackground").Execute();
            UpdateAppearances();
            
            // Disabled at once; the refresh queued by UpdateAppearances later recomputes the state
            // in CheckResetButton.
            dialog.buttonReset.Enabled = false;
        }

        private static void buttonApplyToAll_Click(object sender, EventArgs e)
        {
            Command.GetCommand("SlideBackgroundApplyToAll").Execute();
        }

        private static void tabdialog_Closing(object sender, CancelEventArgs e)
        {
            // The owner is activated before hiding so focus returns to it rather than to another
            // window.
            tabdialog.Owner.Activate();
            tabdialog.Hide();

            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;
            Appearances = null;

            tabdialog.Owner.VisibleChanged -= owner_VisibleChanged;
            // Cancelling the close keeps the form alive so Show can re-display it with
            // tabdialog.Show().
            e.Cancel = true;
        }

        static void tabdialog_Activated(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                foreach (ToolPropertiesTab tab in dialog.Tabs)
                    tab.Activate();
            }
        }

        static void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e)
        {
            // Updates that carry an undo group are ignored here, so only updates without one reach
            // UpdateAppearances.
            if (e.UndoGroup != null)
                return;

            UpdateAppearances(e);
        }

        static void owner_VisibleChanged(object sender, EventArgs e)
        {
            Close();
        }

        static void UpdateAppearances(UpdateContextEventArgs e = null)
        {
            // The backing field is assigned directly, skipping the property setter, so exactly one
            // UpdateTabs call follows.
            appearances = FormatterContext.SlideAppearances;
            UpdateTabs(e);
        }

		static bool updatecalled;
        
        static void UpdateTabs(UpdateContextEventArgs e = null)
        {
            // The flag merges bursts of requests into one BeginInvoke. Only the first request's
            // event args are carried; later requests in the same burst are dropped until the
            // posted call runs.
            if (dialog != null && !updatecalled)
            {
                updatecalled = true;
                MainFormBase.Current.BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateTabsAsync(e);
                }));
            }
        }

        static void UpdateTabsAsync(UpdateContextEventArgs e = null)
        {
            // Cleared first, so a request made while this refresh runs queues another.
            updatecalled = false;

            // The previous first appearance is unhooked before a new one is chosen, so no stale
            // appearance keeps calling CheckResetButton.
            if (slideappearance != null)
                slideappearance.AppearanceChanged -= appearance_AppearanceChanged;

            foreach (ToolPropertiesTab tab in dialog.Tabs)
            {
                // A tab is skipped when the event's undo group holds the dialog's grouping token;
                // with a null event or group, every tab is refreshed.
                if (tabdialog != null && (e?.UndoGroup?.HasToken(tabdialog?.UndoGroupingToken)).GetValueOrDefault())
                    continue;

                // A null appearance list is passed to the tabs as is.
                tab.Tab.SetAppearances(appearances);
            }

            if (appearances != null && appearances.Count > 0)
            {
                slideappearance = appearances[0];
                slideappearance.AppearanceChanged += appearance_AppearanceChanged;
            }

            CheckResetButton();
        }

        static void CheckResetButton()
        {
            if (dialog != null)
            {
                //  can reset ONLY when requested and when all the appearances are using defaults
                var canReset = appearances != null && FormatterContext.Slides.Count > 0 && FormatterContext.Slides[0].CanResetBackground;

                if (canReset)
                {
                    // The loop keeps canReset true only if no appearance reports UsesDefaults; an
                    // empty list leaves it true.
                    foreach (var appearance in appearances)
                        canReset = canReset && !appearance.UsesDefaults;
                }

                dialog.buttonReset.Enabled = canReset;
            }
        }

        static void appearance_AppearanceChanged(object sender, EventArgs e)
        {
            CheckResetButton();
        }


		/// <summary>
		/// Gets or sets the <see cref="IAppearance"/> for the dialog
		/// </summary>
		public static IReadOnlyList<IAppearance> Appearances
		{
            get
            {
                return appearances;
            }
            set
            {
                // Null is accepted and is how the Closing handler detaches the tabs from the slide
                // data.
                appearances = value;
                UpdateTabs();
            }
		}
        static IReadOnlyList<IAppearance> appearances;		

        public bool CanClose
        {
            get
            {
                // Always true, so the tab host never blocks closing on this object.
                return true;
            }
        }

        /// <summary>
        /// Contains the list of tabs.
        /// </summary>
        public TabCollection Tabs
        {
            get
            {
                return tabs;
            }
        }
        TabCollection tabs = new TabCollection();

        public int ActiveTabIndex { get; set; }

        void ITabs.SaveState()
        {
           
        }

        private ToolPropertiesTab AddTool(string name, Type tabUI, Type tabType, Image image)
        {
            // Construct ToolPropertiesTab object based on specific type
            var tabObject = (ToolPropertiesTab)Activator.CreateInstance(tabType);
            // Both objects are created through parameterless constructors; a type that is not a
            // ToolPropertiesTab or ToolTab makes the cast throw.
            tabObject.Name = name;

            // set parent
            tabObject.Tab = (ToolTab)Activator.CreateInstance(tabUI);
            tabObject.Icon = image;
            // because fill tab and the background tab have the same settings for InProduct content zooming
            tabObject.InProductContentId = InProductContentId.FormatBackground;

            // add object to existing list
            tabs.Add(tabObject);

            // return constructed tab for further specialization by the client, e.g. to link Fill tab with a more constraint Picture tab
            return (tabObject);
        }

        private void LoadTools()
        {
            // Fill is added first and Picture second, which fixes their order in Tabs.
            var fill = AddTool(Properties.Resources.AndFill, typeof(BackgroundTab), typeof(ToolPropertiesTab),StockResources.GetSharedImage(StockImages.ImageFillShapeColor28x28));
            var picture = AddTool(Properties.Resources.AndPicture, typeof(PictureTab), typeof(ToolPropertiesTab), StockResources.GetSharedImage(StockImages.ImagePicture28x28));

            //  fill the picture sub-tab.
            (fill.Tab as FillTab).PictureTab = picture.Tab as PictureTab;

            //  don't allow shape formatting on the picture. It is a sub panel.
            (picture.Tab as PictureTab).ShapeFormatting = false;            
        }

        static FormatBackground()
        {
            // Hooking both events covers process exit and app-domain unload; any failure to
            // subscribe is swallowed so type initialization does not fail.
            try
            {
                AppDomain.CurrentDomain.ProcessExit += OnShutdown;
                AppDomain.CurrentDomain.DomainUnload += OnShutdown;
            }
            catch
            {

            }
        }

        static void OnShutdown(object sender, EventArgs e)
        {
            if (dialog != null)
            {
                // Disposing the instance also disposes the static tab dialog and the
                // PresentAsChanged subscription in DisposeManagedResources.
                dialog.Dispose();
                dialog = null;
            }
        }

        /// <summary>
        /// Private, so Show is the only way to create an instance.
        /// </summary>
        FormatBackground(ToolType tool)
        {
            //  set index of active tab.
            this.ActiveTabIndex = (int)tool;

            LoadTools();

        }

        /// <summary>
        /// Called when disposing. Use this to dispose managed resources
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (tabs != null)
            {
                tabs.Dispose();
                tabs = null;
            }

            if (buttonReset != null)
            {
                buttonReset.Dispose();
                buttonReset = null;
            }

            // The tab dialog and the subscription are static but are released here with the single
            // instance.
            if (tabdialog != null)
            {                
                tabdialog.Dispose();
                tabdialog = null;
            }

            if (presentAsSub != null)
            {
                presentAsSub.Dispose();
                presentAsSub = null;
            }
        }

        /// <summary>
        /// Called when disposing. Use this to dispose unmanaged resources
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }

    }
}
