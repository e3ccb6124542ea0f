using System;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Windows.Forms.Forms
{
    /// <summary>
    /// Base of the authoring program's main window: the one open instance, the view it shows, its
    /// status bar and progress display, and the start page that keeps the recent-files list.
    /// </summary>
    public abstract class MainFormBase : RibbonForm, Zaldaren.Model.IViewChangedSource
    {
        private static int currentView;

        private int suspendProgressCount;

        protected MainFormBase()
        {
            Current = this;
        }

        /// <summary>The main window that was created last.</summary>
        public static MainFormBase Current { get; private set; }

        /// <summary>The view the main window shows; setting another one raises <see cref="ViewChanged"/>.</summary>
        public static int CurrentView
        {
            get => currentView;
            set
            {
                if (currentView == value)
                {
                    return;
                }

                currentView = value;
                Current?.OnViewChanged(EventArgs.Empty);
            }
        }

        /// <summary>The view of this window.</summary>
        public int View => currentView;

        public event EventHandler ViewChanged;

        /// <summary>The status bar at the bottom of the window.</summary>
        public Zaldaren.Ribbon.Controls.StatusBar StatusBar { get; protected set; }

        /// <summary>True while <see cref="SuspendProgress"/> calls outnumber <see cref="ResumeProgress"/> calls.</summary>
        public bool IsProgressSuspended => suspendProgressCount > 0;

        /// <summary>
        /// The WPF text box of a side panel that has the keyboard focus (set and cleared by the
        /// panels), so that select-all, clipboard and undo commands reach it; null otherwise.
        /// </summary>
        public System.Windows.Controls.TextBox FocusedPanelTextBox { get; set; }

        /// <summary>Whether a side panel's text box has the keyboard focus.</summary>
        public bool PanelTextBoxHasFocus => FocusedPanelTextBox is { IsKeyboardFocused: true };

        /// <summary>The start page, which keeps the recent-files list.</summary>
        public IStartPage StartPage { get; protected set; }

        /// <summary>Stops long operations from driving the window's progress display until <see cref="ResumeProgress"/>.</summary>
        public void SuspendProgress()
        {
            suspendProgressCount++;
        }

        public void ResumeProgress()
        {
            if (suspendProgressCount > 0)
            {
                suspendProgressCount--;
            }
        }

        public void AddToMru(string fileName)
        {
            StartPage?.AddToMRU(fileName);
            RefreshMru();
        }

        public void RemoveFromMru(string fileName)
        {
            StartPage?.RemoveFromMRU(fileName);
            RefreshMru();
        }

        /// <summary>Brings the ribbon's contextual tabs in line with what is being edited.</summary>
        public virtual void UpdateEditingContext(bool selectTab = false)
        {
        }

        public virtual void ShowAnimationsTab()
        {
        }

        /// <summary>Lets go of the project the window shows.</summary>
        public virtual void UnBind()
        {
        }

        /// <summary>Shows the recent-files list again after it changed.</summary>
        protected virtual void RefreshMru()
        {
        }

        protected virtual void OnViewChanged(EventArgs e)
        {
            ViewChanged?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Current == this)
            {
                Current = null;
            }

            base.Dispose(disposing);
        }

        public static class Messages
        {
            /// <summary>Sent when the main window shows another view.</summary>
            public sealed class ViewChanged
            {
                public ViewChanged(int view)
                {
                    View = view;
                }

                public int View { get; }
            }
        }
    }
}
