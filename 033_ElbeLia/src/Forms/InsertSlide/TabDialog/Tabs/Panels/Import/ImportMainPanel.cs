/*
 * Hosts the panels of an import wizard (file type choice, slide picker, progress, completion and
 * error) in one control, and shows one panel at a time. Each public Show method suspends painting,
 * hides the other panels, shows its own panel, resumes painting and then sets View, which raises
 * ViewChanged. Subclasses can change the type chooser, the slide picker and the picker's selection
 * behaviour through virtual factories and properties that the constructor reads. Several events on
 * this panel forward their subscriptions to a child panel. LoadProject and other calls into
 * ImportTab need that property set first.
 */
using Zaldaren.Design;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    /// <summary>
    /// Keeps this panel out of the Windows Forms designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ImportMainPanel : BaseTab
    {
        /// <summary>
        /// Backing field for View; only the View setter changes it, so change notification runs in
        /// one place.
        /// </summary>
        private ImportView view;
        private IContainer components = null;
        protected Control importTypeSelection;
        protected ImportSlideSelectionPanel importSlideSelection;
        protected AutoGenerateCaptionsOptionPanel autoGenerateCaptionsOption;
        protected ProgressPanel importProgress;
        protected WorkCompletePanel importComplete;
        protected FailurePanel importError;

        public ImportMainPanel(bool isPowerPointImport)
        {
            // Double buffering and ResizeRedraw reduce flicker and repaint the whole panel when
            // its size changes.
            DoubleBuffered = true;
            ResizeRedraw = true;
            BorderStyle = BorderStyle.None;

            // Must run first: it creates the progress, complete and error panels, and
            // ShowImportType later calls Hide on them.
            InitializeComponent();

            // Wire up import type selection UI
            importTypeSelection = CreateImportTypeInstance();
            importTypeSelection.BackColor = System.Drawing.Color.Transparent;
            importTypeSelection.Dock = DockStyle.Fill;
            importTypeSelection.TabIndex = 0;
            Controls.Add(importTypeSelection);

            // Wire up import slide selection
            importSlideSelection = CreateImportSlideInstance(isPowerPointImport);
            importSlideSelection.BackColor = System.Drawing.Color.Transparent;
            importSlideSelection.Dock = DockStyle.Fill;
            importSlideSelection.TabIndex = 1;
            // The picker's selection behaviour comes from the virtual View* properties, so a
            // subclass can change it without replacing the picker.
            importSlideSelection.ViewSingleClickToSelect = ViewSingleClickToSelect;
            importSlideSelection.AllowMultiSelect = ViewAllowMultiSelect;
            importSlideSelection.AllowNoSelection = ViewAllowNoSelection;
            importSlideSelection.ViewAllowClearAllOnBackgroundSelect = ViewAllowClearAllOnBackgroundSelect;
            Controls.Add(importSlideSelection);

            // Auto-generate captions checkbox panel (hidden by default)
            autoGenerateCaptionsOption = new AutoGenerateCaptionsOptionPanel();
            // Docked to the top, unlike the panels docked to fill, so it sits above the slide list
            // when shown.
            autoGenerateCaptionsOption.Dock = DockStyle.Top;
            Controls.Add(autoGenerateCaptionsOption);

            // Starts on the type chooser and sets View to TypeSelect.
            InitializeLayout();
        }

        /// <summary>
        /// Factory hook: a subclass can return any Control to act as the type chooser.
        /// </summary>
        protected virtual Control CreateImportTypeInstance()
        {
            return new ImportTypeSelection();
        }

        /// <summary>
        /// Factory hook for the slide picker; the flag is passed through unchanged.
        /// </summary>
        protected virtual ImportSlideSelectionPanel CreateImportSlideInstance(bool isPowerPointImport)
        {
            return new ImportSlideSelectionPanel(isPowerPointImport);
        }

        /// <summary>
        /// These four defaults let the user clear the selection, select with a single click and
        /// select several slides, but background clicks do not clear all slides.
        /// </summary>
        protected virtual bool ViewAllowClearAllOnBackgroundSelect => false;

        protected virtual bool ViewAllowNoSelection => true;

        protected virtual bool ViewSingleClickToSelect => true;

        protected virtual bool ViewAllowMultiSelect => true;

        private void InitializeLayout()
        {
            ShowImportType();
        }

        public void ShowImportType()
        {
            Freeze(true);
            importProgress.Hide();
            importSlideSelection.Hide();
            autoGenerateCaptionsOption.Hide();
            importComplete.Hide();
            importError.Hide();

            // show choose import
            importTypeSelection.Show();
            importTypeSelection.BringToFront();

            Freeze(false);
            View = ImportView.TypeSelect;
        }

        public void ShowComplete()
        {
            Freeze(true);
            importProgress.Hide();
            importTypeSelection.Hide();
            importSlideSelection.Hide();
            autoGenerateCaptionsOption.Hide();
            importError.Hide();
            importComplete.Show();
            importComplete.BringToFront();
            Freeze(false);
            View = ImportView.Complete;
        }

        protected virtual void SelectAllSlides()
        {
            importSlideSelection.SelectAllItems();
        }

        /// <summary>
        /// Brackets a panel swap between the suspend and resume extension calls. Refresh after
        /// resuming forces an immediate repaint of the final layout.
        /// </summary>
        private void Freeze(bool freeze)
        {
            if (freeze) this.SuspendPainting();
            else
            {
                this.ResumePainting();
                this.Refresh();
            }
        }

        /// <summary>
        /// Binds the picker to the chosen file before showing it, so the slide list is filled when
        /// it appears.
        /// </summary>
        public void ShowSlideSelector(string filename, ImportFileType importFileType, IImportViewData projectInfo)
        {
            Freeze(true);
            importProgress.Hide();
            importTypeSelection.Hide();
            importComplete.Hide();
            importError.Hide();
            importSlideSelection.Bind(filename, importFileType, projectInfo);
            importSlideSelection.Show();
            importSlideSelection.BringToFront();

            // Show auto-generate captions checkbox for applicable file types
            if (ImportTab != null && AutoGenerateCaptionsOptionPanel.IsAvailable(ImportTab.ImportFileType))
            {
                autoGenerateCaptionsOption.SetInitialCheckedState();
                autoGenerateCaptionsOption.Show();
            }

            ResumeLayout();
            Freeze(false);
            // Sets SlideSelect last, so ViewChanged handlers see the picker already shown.
            View = ImportView.SlideSelect;
        }

        public void ShowProgress()
        {
            Freeze(true);
            importSlideSelection.Hide();
            autoGenerateCaptionsOption.Hide();
            importTypeSelection.Hide();
            importComplete.Hide();
            importError.Hide();
            importProgress.Dock = DockStyle.Fill;
            importProgress.Show();
            importProgress.BringToFront();
            Freeze(false);
            View = ImportView.Progress;
        }

        /// <summary>
        /// Percentage mode: the progress panel's ShowProgress flag is true.
        /// </summary>
        public void ShowProgressPercentage()
        {
            ShowProgress(true);
        }

        /// <summary>
        /// Busy mode: the same panel with ShowProgress false.
        /// </summary>
        public void ShowProgressBusy()
        {
            ShowProgress(false);
        }

        /// <summary>
        /// Shows the progress view first, then sets the mode. Calling it while progress is already
        /// showing only changes the mode.
        /// </summary>
        private void ShowProgress(bool showProgress)
        {
            ShowProgress();
            importProgress.ShowProgress = showProgress;
        }

        /// <summary>
        /// Unlike the other Show methods, this one leaves View unchanged, so ViewChanged is not
        /// raised and ShowingSlidePicker keeps its earlier value.
        /// </summary>
        public void ShowError(ImportErrorDescription errorDescription, MessageBoxIcon icon, bool showRetry, bool showContinue)
        {
            Freeze(true);
            importProgress.Hide();
            importTypeSelection.Hide();
            importComplete.Hide();
            importSlideSelection.Hide();
            autoGenerateCaptionsOption.Hide();
            importError.SetTitle(errorDescription.Title);
            importError.SetErrorMessage(errorDescription);
            importError.ShowRetry = showRetry;
            importError.ShowContinue = showContinue;
            importError.SetIcon(icon);
            importError.Show();
            Freeze(false);
        }

        /// <summary>
        /// Subscriptions go straight to the error panel's UserResponse event, so its Retry and
        /// Continue replies reach callers with no relay here.
        /// </summary>
        public event UserResponseHandler UserResponse
        {
            add
            {
                importError.UserResponse += value;
            }
            remove
            {
                importError.UserResponse -= value;
            }
        }

        public void UpdateProgress(int percent)
        {
            importProgress.UpdateProgress(percent);
        }

        public void SetStatusMessage(string message)
        {
            importProgress.SetStatusMessage(message);
        }

        /// <summary>
        /// True only while View is SlideSelect. Showing an error from the picker leaves this true.
        /// </summary>
        public bool ShowingSlidePicker => View == ImportView.SlideSelect;

        public event ImportTypeSelectedHandler ImportTypeSelected;

        /// <summary>
        /// Wraps the type, file name and optional user data in event args. OnImportTypeSelected can
        /// be overridden to intercept them.
        /// </summary>
        internal void NotifyImportTypeSelected(ImportFileType importType, string filename, object userData = null)
        {
            OnImportTypeSelected(new ImportTypeSelectedEventArgs(importType, filename, userData));
        }

        protected virtual void OnImportTypeSelected(ImportTypeSelectedEventArgs args)
        {
            ImportTypeSelected?.Invoke(this, args);
        }

        /// <summary>
        /// Forwards double-click subscriptions to the slide picker.
        /// </summary>
        public event EventHandler OnItemDoubleClicked
        {
            add
            {
                importSlideSelection.OnItemDoubleClicked += value;
            }
            remove
            {
                importSlideSelection.OnItemDoubleClicked -= value;
            }
        }

        /// <summary>
        /// Forwards selection-change subscriptions to the slide picker.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            add
            {
                importSlideSelection.SelectionChanged += value;
            }
            remove
            {
                importSlideSelection.SelectionChanged -= value;
            }
        }

        /// <summary>
        /// Reads and writes the picker directly, so changes after construction override
        /// ViewAllowMultiSelect.
        /// </summary>
        public bool AllowMultiSelect
        {
            get
            {
                return importSlideSelection.AllowMultiSelect;
            }
            set
            {
                importSlideSelection.AllowMultiSelect = value;
            }
        }

        /// <summary>
        /// Opens the browse dialog for the given type on ImportTab and raises ImportTypeSelected
        /// with whatever file name comes back. For example, Storyline calls
        /// BrowseForStorylineProject and then notifies with ImportFileType.Storyline.
        /// </summary>
        public void LoadProject(ImportFileType importFileType)
        {
            var filename = string.Empty;

            switch (importFileType)
            {
                case ImportFileType.PowerPoint:
                    filename = ImportTab.BrowseForPowerPointProject();
                    NotifyImportTypeSelected(ImportFileType.PowerPoint, filename);
                    break;

                case ImportFileType.QuizMaker:
                    filename = ImportTab.BrowseForQuizmakerProject();
                    NotifyImportTypeSelected(ImportFileType.QuizMaker, filename);
                    break;

                case ImportFileType.QuestionsFromFile:
                    filename = ImportTab.BrowseForQuestionFile();
                    NotifyImportTypeSelected(ImportFileType.QuestionsFromFile, filename);
                    break;

                case ImportFileType.Engage:
                    filename = ImportTab.BrowseForEngageProject();
                    NotifyImportTypeSelected(ImportFileType.Engage, filename);
                    break;

                case ImportFileType.Storyline:
                    filename = ImportTab.BrowseForStorylineProject();
                    NotifyImportTypeSelected(ImportFileType.Storyline, filename);
                    break;

                // Template and any unlisted type neither browse nor raise an event.
                case ImportFileType.Template:
                default:
                    break;
            }
        }

        /// <summary>
        /// Passes the cancellation to the error panel that is waiting for the user's reply.
        /// </summary>
        public void CancelErrorWaiting()
        {
            importError.NotifyCancel();
        }

        /// <summary>
        /// These three pass-throughs read the current state of the child panels.
        /// </summary>
        public List<Zaldaren.Design.ISlideBase> SelectedSlides => importSlideSelection.SelectedSlides;

        public bool HasSelectedItems => importSlideSelection.HasSelectedItems;

        public bool ShouldAutoGenerateCaptions => autoGenerateCaptionsOption.ShouldAutoGenerateCaptions;

        public ImportView View
        {
            get => view;
            // Notifies only on a real change: setting SlideSelect twice raises ViewChanged once.
            set
            {
                if (view != value)
                {
                    view = value;
                    NotifyViewChanged(view);
                }
            }
        }

        public event ImportViewChanged ViewChanged;

        private void NotifyViewChanged(ImportView view)
        {
            ViewChanged?.Invoke(this, view);
        }

        /// <summary>
        /// Raises ViewChanged with the current view even when it has not changed, so a listener can
        /// sync after the tab is activated.
        /// </summary>
        internal void Activated()
        {
            NotifyViewChanged(View);
        }

        /// <summary>
        /// Set from outside. LoadProject uses it without a null check, and ShowSlideSelector checks
        /// it for null.
        /// </summary>
        internal ImportTab ImportTab { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the progress, complete and error panels, each docked to fill the panel. Layout
        /// is suspended while they are configured and added, and the Show methods control which one
        /// is visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.importProgress = new ProgressPanel();
            this.importComplete = new WorkCompletePanel();
            this.importError = new FailurePanel();
            this.SuspendLayout();
            // 
            // importProgress
            // 
            this.importProgress.BackColor = System.Drawing.Color.Transparent;
            this.importProgress.Dock = DockStyle.Fill;
            this.importProgress.Location = new System.Drawing.Point(0, 0);
            this.importProgress.Name = "importProgress";
            this.importProgress.ShowProgress = true;
            this.importProgress.Size = new System.Drawing.Size(382, 424);
            this.importProgress.TabIndex = 0;
            // 
            // importComplete
            // 
            this.importComplete.AccessibleName = "BaseTab";
            this.importComplete.AllowHitTest = true;
            this.importComplete.BackColor = System.Drawing.Color.Transparent;
            this.importComplete.Dock = DockStyle.Fill;
            this.importComplete.ForeColor = System.Drawing.Color.Black;
            this.importComplete.IsValid = true;
            this.importComplete.Location = new System.Drawing.Point(0, 0);
            this.importComplete.Name = "importComplete";
            this.importComplete.Size = new System.Drawing.Size(382, 424);
            this.importComplete.Tab = null;
            this.importComplete.TabIndex = 3;
            // 
            // importError
            // 
            this.importError.AccessibleName = "BaseTab";
            this.importError.AllowHitTest = true;
            this.importError.BackColor = System.Drawing.Color.Transparent;
            this.importError.Dock = DockStyle.Fill;
            this.importError.ForeColor = System.Drawing.Color.Black;
            this.importError.HelpUrl = 0;
            this.importError.IsValid = true;
            this.importError.Location = new System.Drawing.Point(0, 0);
            this.importError.Name = "importError";
            this.importError.ShowContinue = true;
            this.importError.ShowMoreInfo = false;
            this.importError.ShowRetry = true;
            this.importError.Size = new System.Drawing.Size(382, 424);
            this.importError.Tab = null;
            this.importError.TabIndex = 3;
            // 
            // ImportMainPanel
            // 
            this.AccessibleName = "BaseTab";
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.importProgress);
            this.Controls.Add(this.importComplete);
            this.Controls.Add(this.importError);
            this.Name = "ImportMainPanel";
            this.ResumeLayout(false);
        }
    }
}
