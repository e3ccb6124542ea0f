/*
 * A Size and Position dialog with Size, Position and Accessibility tabs, hosted in a TabDialog and
 * driven through static members. Show creates the SizeAndPosition instance and the TabDialog on
 * first use and reuses them after that. It also assigns the shapes and hooks
 * FormatterContext.UpdateContext, so a selection change refreshes the tabs and the object ID
 * display. Closing the form is cancelled and turned into a hide, so the same tabs persist, and the
 * instance is disposed on process exit or domain unload. While the dialog is inactive, shape moves
 * refresh the tabs; activating it removes that subscription.
 */
namespace Zaldaren.Design.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Design.Toolbox.Tools;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Resources;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Forms;

    public sealed class SizeAndPosition : DisposableBase, ITabs
    {
        /// <summary>
        /// Static state is shared by every caller: at most one dialog instance and one TabDialog
        /// exist at a time.
        /// </summary>
        private static IReadOnlyList<IShape> shapes;
        private static SizeAndPosition dialog;
        private static TabDialog tabdialog;

        /// <summary>
        /// Raised with a null sender when the form is closing; each tab subscribes when it is
        /// added.
        /// </summary>
        public static event EventHandler Closing;

        private TabCollection tabs = new TabCollection();

        private SizeAndPosition()
        {
            this.LoadTabs();
        }

        private static void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e)
        {
            Shapes = FormatterContext.Shapes;
            ShowObjectID();
        }

        private IBaseSizeTab AddTab(string name, Type tabUI, Type tabType, Image image, InProductContentId inProductContentId)
        {
            // The tab UI is constructed with the tab itself as its single argument. UI and Tab
            // then point to the same BaseSizeTab object.
            var tab = (IBaseSizeTab)Activator.CreateInstance(tabType);
            tab.Name = name;
            tab.UI = (BaseSizeTab)Activator.CreateInstance(tabUI, [tab]);
            tab.Tab = (BaseSizeTab)tab.UI;
            tab.Icon = image;
            tab.Dialog = this;
            this.SubscribeTabToClosingEvent(tab.Tab);
            this.tabs.Add(tab);
            tab.InProductContentId = inProductContentId;
            return tab;
        }

        private void SubscribeTabToClosingEvent(BaseSizeTab tab)
        {
            if (tab is not null)
            {
                Closing += tab.SizeAndPosition_Closing;
            }
        }

        public static IReadOnlyList<IShape> Shapes
        {
            get
            {
                return shapes;
            }
            set
            {
                // ValidateTabs runs while the old list is still stored and UpdateControls runs
                // after the new one is stored. Both steps are skipped while the stage is in
                // drawing mode.
                if (Commands.BaseCommand.Stage.Mode != StageMode.Drawing)
                {
                    ValidateTabs();
                }

                shapes = value;

                if (Commands.BaseCommand.Stage.Mode != StageMode.Drawing)
                {
                    // Flags mean "not a move, shapes changed".
                    UpdateControls(false, true);
                }
            }
        }

        private void LoadTabs()
        {
            this.AddTab(Zaldaren.Design.Properties.Resources.TabSize, typeof(SizeTab), typeof(IBaseSizeTab), StockResources.GetSharedImage(StockImages.icon16x16_size), InProductContentId.Chapter4_SizeAndPositionDialog_ArrangingYourObjects);

            this.AddTab(Zaldaren.Design.Properties.Resources.TabPosition, typeof(PositionTab), typeof(IBaseSizeTab), StockResources.GetSharedImage(StockImages.icon16x16_position), InProductContentId.Chapter4_SizeAndPositionDialog_ArrangingYourObjects);

            this.AddTab(Zaldaren.Design.Properties.Resources.TabAccessibility, typeof(AccessibilityTab), typeof(IBaseSizeTab), global::Zaldaren.Resources.Properties.Resources.ClosedCaptionAccessibility, InProductContentId.Chapter6_PublishTab_ADA_508_Compliance);
        }

        private void ProjectFile_ShapeMoved(object sender, ShapeMoveEventArgs e)
        {
            // A move refreshes the tabs with moved set and shapes unchanged.
            UpdateControls(true, false);
        }

        internal static void ValidateTabs()
        {
            if (dialog is not null)
            {
                foreach (IBaseSizeTab tab in dialog.Tabs)
                {
                    tab.ValidateControls();
                }
            }
        }

        internal static void UpdateControls(bool moved, bool shapesChanged)
        {
            if (dialog is not null)
            {
                foreach (IBaseSizeTab tab in dialog.Tabs)
                {
                    tab.UpdateControls(moved, shapesChanged);
                }
            }
        }

        public static void Show(IReadOnlyList<IShape> shapes, Type activeTabUiType = null)
        {
            if (dialog is null)
            {
                dialog = new SizeAndPosition();
            }

            // Goes through the Shapes setter, so tabs are validated and refreshed unless drawing.
            Shapes = shapes;

            // The handler is removed before it is added, so repeated Show calls without a close
            // keep a single subscription; tabdialog_Closing removes it.
            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;
            FormatterContext.UpdateContext += FormatterContext_UpdateContext;

            Form main = ZaldarenApplication.MainForm;

            // An active main-form window is preferred as owner over the application's main form.
            if (Form.ActiveForm is MainFormBase)
            {
                main = Form.ActiveForm;
            }

            if (tabdialog is null)
            {
                // The first Show creates the form and wires its events; later calls only re-show
                // the hidden form.
                tabdialog = TabDialog.Show(main, dialog, ZaldarenApplication.Icon, Properties.Resources.SizeAndPosition, Properties.Resources.LearnMoreDotDotDot, Properties.Resources.SizeAndPosition, false, new Size(601, 563), 150);
                tabdialog.FormClosing += tabdialog_Closing;
                tabdialog.Activated += tabdialog_Activated;
                tabdialog.Deactivate += tabdialog_Deactivate;
                tabdialog.ShowHelpLink = true;
            }
            else
            {
                tabdialog.Show();
            }

            ShowObjectID();

            int activeTabindex = -1;
            if (activeTabUiType is not null)
            {
                for (int i = 0; i < dialog.Tabs.Count; i++)
                {
                    // Selects the first tab whose UI type is the given type or a base of it. If no
                    // tab matches, the index stays -1 and the current tab is kept.
                    if (dialog.Tabs[i].UI.GetType().IsAssignableFrom(activeTabUiType))
                    {
                        activeTabindex = i;
                        break;
                    }
                }
            }

            if (activeTabindex > -1)
            {
                tabdialog.SetActiveTab(activeTabindex);
            }

            // Unhooks a previous owner that differs from main, then hooks main with
            // remove-then-add so only one subscription remains.
            if (tabdialog.Owner is not null && tabdialog.Owner != main)
            {
                tabdialog.Owner.VisibleChanged -= owner_VisibleChanged;
            }

            main.VisibleChanged -= owner_VisibleChanged;
            main.VisibleChanged += owner_VisibleChanged;

            tabdialog.BringToFront();
        }

        private static void ShowObjectID()
        {
            if (tabdialog is null)
            {
                return;
            }
            // The object ID is shown only for exactly one shape. It reads FormatterContext.Shapes,
            // not the Shapes property, and FirstOrDefault with ?. gives null on an empty list.
            tabdialog.DisplayObjectId(FormatterContext.Shapes.Count == 1, FormatterContext.Shapes.FirstOrDefault()?.UniqueKey);
        }

        static SizeAndPosition()
        {
            // Exceptions from hooking the shutdown events are swallowed, leaving the dialog
            // undisposed at exit.
            try
            {
                System.AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnShutdown);
                System.AppDomain.CurrentDomain.DomainUnload += new EventHandler(OnShutdown);
            }
            catch
            {
            }
        }

        private static void OnShutdown(object sender, EventArgs e)
        {
            if (dialog is not null)
            {
                dialog.Dispose();
                dialog = null;
            }
        }

        public static void Close()
        {
            if (tabdialog is not null)
            {
                tabdialog.Hide();
            }
        }

        private static void tabdialog_Closing(object sender, CancelEventArgs e)
        {
            // Tabs are notified before the form hides and before Shapes is cleared.
            Closing?.Invoke(null, EventArgs.Empty);

            if (tabdialog is not null)
            {
                if (tabdialog.Owner is not null)
                {
                    tabdialog.Owner.Activate();
                    tabdialog.Owner.VisibleChanged -= owner_VisibleChanged;
                }

                tabdialog.Hide();
            }

            FormatterContext.UpdateContext -= FormatterContext_UpdateContext;

            // Clearing Shapes also runs validation and refresh unless the stage is drawing.
            Shapes = null;

            if (dialog is not null)
            {
                ProjectFile.ShapeMoved -= dialog.ProjectFile_ShapeMoved;
            }

            // Cancelling keeps the form alive; it was hidden above and is reused by the next Show.
            e.Cancel = true;
        }

        private static void tabdialog_Deactivate(object sender, EventArgs e)
        {
            if (ProjectFile.Current is not null && dialog is not null && dialog.IsDisposing == false)
            {
                // Each deactivation adds the move handler and each activation removes it, so moves
                // are tracked only while the dialog is in the background.
                ProjectFile.ShapeMoved += dialog.ProjectFile_ShapeMoved;
                ValidateTabs();
            }
        }

        private static void tabdialog_Activated(object sender, EventArgs e)
        {
            if (dialog is not null)
            {
                foreach (IBaseSizeTab tab in dialog.Tabs)
                {
                    tab.Activate();
                }
            }

            if (ProjectFile.Current is not null && dialog is not null)
            {
                ProjectFile.ShapeMoved -= dialog.ProjectFile_ShapeMoved;
            }
        }

        private static void owner_VisibleChanged(object sender, EventArgs e)
        {
            // Any visibility change of the owner, whether shown or hidden, hides the dialog.
            Close();
        }

        private static void UpdateTabs()
        {
            if (dialog is not null)
            {
                foreach (IBaseSizeTab tab in dialog.Tabs)
                {
                    // Refreshes every tab with both moved and shapes-changed set to false.
                    tab.UpdateControls(false, false);
                }
            }
        }

        #region ITabs Members

        public bool CanClose
        {
            get
            {
                // Always true, so the tab host never blocks closing.
                return true;
            }
        }

        public int ActiveTabIndex
        {
            get;
            set;
        }

        public TabCollection Tabs
        {
            get
            {
                return this.tabs;
            }
        }

        public void SaveState()
        {
        }

        #endregion ITabs Members

        protected override void DisposeManagedResources()
        {
            // After disposal tabs is null, so Tabs also returns null.
            if (this.tabs is not null)
            {
                this.tabs.Dispose();
                this.tabs = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
            return;
        }
    }
}
